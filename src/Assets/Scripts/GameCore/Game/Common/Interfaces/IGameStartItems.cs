/*
 * Declares the start items award: a single Award call that takes the receiving IPlayer.
 */
namespace ShooterEngine.GameCore.Game.Common.Interfaces
{
    #region Usings
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IGameStartItems
    {
        #region Public Methods

        void Award(IPlayer player);

        #endregion
    }
}
