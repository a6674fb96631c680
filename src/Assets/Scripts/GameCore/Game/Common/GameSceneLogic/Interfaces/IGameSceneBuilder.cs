/*
 * Declares a scene builder whose single Build call takes no arguments.
 */
namespace ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces
{
    #region Usings
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using UnityEngine;
    #endregion

    public interface IGameSceneBuilder
    {
        #region Public Methods

        void Build();

        #endregion
    }
}
