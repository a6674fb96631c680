/*
 * Declares a builder whose single Build call takes the IPlayer that the HUD controller is built
 * for.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using Engine.LBV.Interfaces;

    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IHudControllerBuilder
    {
        #region Public Methods

        void Build(IPlayer player);

        #endregion
    }
}
