/*
 * Measures a UI element's screen-space rectangle from its world corners.
 */
using UnityEngine;

namespace ShooterEngine.General.UiUtility
{
	public class UiUtility : IUiUtility
	{
		public Rect GetScreenCoordinates(RectTransform uiElement)
		{
			var corners = new Vector3[4];
			uiElement.GetWorldCorners(corners);
			// Corners 0 and 2 are bottom-left and top-right. For example, corners (10,20) and
			// (110,70) give a 100 by 50 rect at (10,20).
			return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
		}
	}
}
