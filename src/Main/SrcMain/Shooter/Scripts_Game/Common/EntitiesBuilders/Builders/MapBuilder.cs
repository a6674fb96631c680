/*
 * Initializes the radar and the full-screen map with the same player and the same map bounds,
 * given as north-east and south-west corners.
 */
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class MapBuilder : IMapBuilder
    {
        private readonly IRadar _radar;
        private readonly IFullScreenMap _screenMap;

        public MapBuilder(IRadar rader, IFullScreenMap screenMap)
        {
            _radar = rader;
            _screenMap = screenMap;
        }
        
        public void Build(IPlayer player, Vector3 northEast,  Vector3 southWest)
        {
            // Both views receive identical arguments, so they share one player reference and one
            // pair of bounds.
            _radar.Initialize(player, northEast, southWest);
            _screenMap.Initialize(player, northEast, southWest);
        }
    }
}
