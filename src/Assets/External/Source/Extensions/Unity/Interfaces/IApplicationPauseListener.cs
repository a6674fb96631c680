/*
 * Declares a receiver for application pause changes, given the pause flag.
 */
namespace Engine.Extensions.Unity.Interfaces
{
    public interface IApplicationPauseListener
    {
        void OnApplicationPause(bool pauseStatus);
    }
}
