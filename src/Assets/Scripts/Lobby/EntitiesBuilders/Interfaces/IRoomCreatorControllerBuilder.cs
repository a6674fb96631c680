/*
 * Builds the room creator controller through one parameterless call.
 */
namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IRoomCreatorControllerBuilder
    {
        void Build();
    }
}
