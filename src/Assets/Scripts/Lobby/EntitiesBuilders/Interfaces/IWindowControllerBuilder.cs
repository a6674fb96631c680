/*
 * Builds a window controller through one parameterless call.
 */
namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IWindowControllerBuilder
    {
        void Build();
    }
}
