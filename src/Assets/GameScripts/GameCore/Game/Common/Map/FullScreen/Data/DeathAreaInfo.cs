/*
 * Carries the death-area values FullScreenMapController computes for the view in map units;
 * ToString prints all of them except DirectionPosition.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Data
{
    public class DeathAreaInfo
    {
        public Vector2 Position { get; set; }
        public float Radius { get; set; }

        public float DirectionAngle { get; set; }
        public float DirectionLength { get; set; }
        public Vector2 DirectionPosition { get; set; }

        public override string ToString()
        {
            return string.Format("Position {0}; Radius {1}; Angle {2}; Length {3}", Position, Radius, DirectionAngle, DirectionLength);
        }
    }
}
