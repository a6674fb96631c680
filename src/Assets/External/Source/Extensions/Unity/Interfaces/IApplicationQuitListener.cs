/*
 * Declares a receiver that is called when the application quits.
 */
namespace Engine.Extensions.Unity.Interfaces
{
    public interface IApplicationQuitListener
    {
        void OnApplicationQuit();
    }
}
