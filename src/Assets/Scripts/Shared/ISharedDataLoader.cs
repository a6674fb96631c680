/*
 * Loads and returns a SharedData instance through one parameterless call.
 */
namespace ShooterEngine.GameCore.Shared.Interfaces
{
    public interface ISharedDataLoader
    {
        SharedData Load();
    }
}
