/*
 * Declares a map builder that takes the player and two corner points, northEast and southWest,
 * which bound the mapped area.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using UnityEngine;
    #endregion

    public interface IMapBuilder
    {
        #region Public Methods

        void Build(IPlayer player, Vector3 northEast, Vector3 southWest);

        #endregion

    }
}
