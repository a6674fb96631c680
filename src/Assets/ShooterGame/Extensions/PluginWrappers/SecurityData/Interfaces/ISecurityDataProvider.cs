/*
 * Contract that extracts a string from JSON and reports success through its return value.
 */
namespace Engine.PluginWrappers.SecurityData.Interfaces
{
    public interface ISecurityDataProvider
    {
        bool GetDataFromJson(string jsonData, out string result);
    }
}
