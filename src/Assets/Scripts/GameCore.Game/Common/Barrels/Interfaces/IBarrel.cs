/*
 * Declares a barrel with a world position that can be read and set.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrel
    {
        Vector3 Position { get; }

        void SetPosition(Vector3 position);
    }
}
