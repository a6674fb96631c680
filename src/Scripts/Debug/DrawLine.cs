/*
 * Draws a magenta gizmo line between two assigned objects and stores the distance between them.
 */
using UnityEngine;

namespace Unity
{
	public class DrawLine : MonoBehaviour
	{
		public GameObject One;
		public GameObject Two;
		public float Distance;
		
		public void OnDrawGizmos()
		{
			Gizmos.color = Color.magenta;

			if (One != null && Two != null)
			{
				Gizmos.DrawLine(One.transform.position, Two.transform.position);
				// Distance changes only when gizmos are drawn, and only while both objects are
				// set.
				Distance = Vector3.Distance(One.transform.position,Two.transform.position);
			}
		}
	}
}
