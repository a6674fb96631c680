/*
 * Combines Unity's begin-drag, drag and end-drag callbacks with IUpdatable, and adds setters for
 * the move state, an item count and a callback for when the dragged item is thrown.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine.EventSystems;

namespace ShooterEngine.General.Interfaces
{

	public interface IDragEntity : IBeginDragHandler, IDragHandler, IEndDragHandler, IUpdatable
	{
		void SetMoveState(EDragEntityMoveState state);
		void SetItemsCount(int count);
		void SetOnDraggingItemThrown(Action onItemThrown);
	}
}
