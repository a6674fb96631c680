/*
 * Keeps two reusable lists of map point views: hidden ones, and shown ones each paired with a
 * Vector2; both are created empty once.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Map.View;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Map.Radar.Data {
    public class RadarPointsData {
        public List<MapPointView> HiddenPoints;
        public List<KeyValuePair<MapPointView, Vector2>> ShowedPoints;

        public RadarPointsData() {
            HiddenPoints   = new List<MapPointView>();
            ShowedPoints   = new List<KeyValuePair<MapPointView, Vector2>>();
        }

        /// <summary>
        /// Empties both lists in place, so references already held to them stay valid.
        /// </summary>
        public void Crear() {
            HiddenPoints.Clear();
            ShowedPoints.Clear();
        }
    }
}
