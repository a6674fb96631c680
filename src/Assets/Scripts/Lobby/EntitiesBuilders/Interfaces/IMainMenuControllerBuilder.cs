/*
 * Builds the main menu controller through one parameterless call.
 */
namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IMainMenuControllerBuilder
    {
        void Build();
    }
}
