/*
 * Reads configuration values as int, float or bool under a struct key such as an enum; a value can
 * be set only as a float.
 */
namespace Engine.Extensions.ConfigsProvider.Interfaces
{
    public interface IConfigsProvider<TConfigProperty> where TConfigProperty : struct
    {
        int GetIntegerValue(TConfigProperty configProperty);
        float GetFloatValue(TConfigProperty configProperty);
        bool GetBooleanValue(TConfigProperty configProperty);
        void SetValue(TConfigProperty configProperty, float value);
    }
}
