/*
 * A builder with one parameterless Build and no disposal.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    public interface INetworkDisconnectBuilder
    {
        #region Public Methods

        void Build();

        #endregion
    }
}
