/*
 * Immutable pair of a barrel's position and hit points, both fixed by the constructor.
 */
namespace ShooterEngine.GameCore.Game.Common.Barrels.Data
{
    public class BarrelSyncData
    {
        public BarrelSyncData(UnityEngine.Vector3 position, int hp)
        {
            Position = position;
            Hp = hp;
        }

        public UnityEngine.Vector3 Position { get; }
        public int Hp { get; }
    }
}
