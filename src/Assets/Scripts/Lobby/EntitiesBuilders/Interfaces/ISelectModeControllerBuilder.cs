/*
 * Defines a builder whose single Build call sets up the select mode controller.
 */
namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface ISelectModeControllerBuilder
    {
        void Build();
    }
}
