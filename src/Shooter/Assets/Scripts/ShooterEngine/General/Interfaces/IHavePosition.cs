/*
 * Exposes a get-only Vector3 Position.
 */
using UnityEngine;

namespace ShooterEngine.General.Interfaces
{
	public interface IHavePosition
	{
		Vector3 Position { get; }
	}
}
