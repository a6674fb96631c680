/*
 * Holds a weapon's left and right hand transforms and a right-hand weight offset, and in the
 * editor draws small red spheres at whichever hand points are assigned.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Components
{
    public class WeaponHandPoints : MonoBehaviour
    {
        public Transform LeftHandPoint;
        public Transform RightHandPoint;
        public float WeightRightOffset = 0.06f;
        
        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            if(LeftHandPoint != null)
                Gizmos.DrawSphere(LeftHandPoint.position, 0.03f);
            if(RightHandPoint != null)
                Gizmos.DrawSphere(RightHandPoint.position, 0.03f);
        }
    }
}
