/*
 * Returns a Rect of screen coordinates for the given RectTransform UI element.
 */
using UnityEngine;

namespace ShooterEngine.General.UiUtility
{
	public interface IUiUtility
	{
		Rect GetScreenCoordinates(RectTransform uiElement);
	}
}
