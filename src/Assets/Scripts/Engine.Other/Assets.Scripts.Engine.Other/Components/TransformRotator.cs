/*
 * Builds rotations about one axis relative to the transform's local or world rotation captured at
 * construction, keeping an accumulated Angle. Rotate returns the new quaternion without applying
 * it. UpdateAngles re-reads Angle from the transform's current rotation.
 */
using UnityEngine;

namespace Unity.Components
{
	public class TransformRotator
	{
		public float Angle { get; private set; }

		private readonly Transform _transform;
		private Vector3 _axis;
		private readonly bool _isLocalRotation;

		private readonly Quaternion _originalRotation;
		private float? _minAngle;
		private float? _maxAngle;

		public TransformRotator(Transform transform, Vector3 axis, bool isLocalRotation)
		{
			_transform = transform;
			_axis = axis;
			_isLocalRotation = isLocalRotation;
			
			_originalRotation = _isLocalRotation ? transform.localRotation : transform.rotation;
		}

		public void SetClamp(float minAngle, float maxAngle)
		{
			_minAngle = minAngle;
			_maxAngle = maxAngle;
		}

		public Quaternion Rotate(float value)
		{
			Angle += value;

			if (_minAngle != null && _maxAngle != null)
			{
				// Clamping happens only after SetClamp has supplied both limits.
				Angle = Mathf.Clamp(Angle, _minAngle.Value, _maxAngle.Value);
			}
			
			// A full turn in either direction restarts Angle at 0, which gives the same
			// orientation as ±360.
			if (Angle >= 360f || Angle <= -360f)
			{
				Angle = 0f;
			}
				
			// The axis is applied in the captured rotation's frame, so the result is the original
			// rotation followed by Angle degrees about _axis.
			var newRotation = _originalRotation * Quaternion.AngleAxis(Angle, _axis);
			return newRotation;
		}

		public void UpdateAngles()
		{
			var angle = 0f;
			var axis = _axis;
			
			if (_isLocalRotation)
			{
				_transform.localRotation.ToAngleAxis(out angle, out axis);
			}
			else
			{
				_transform.rotation.ToAngleAxis(out angle, out axis);
			}

			// The first non-zero component of _axis picks which quaternion component decides the
			// sign of Angle. The x branch uses the opposite sign convention to the y and z
			// branches.
			if (_axis.x != 0)
			{
				if (_isLocalRotation)
				{
					Angle = _transform.localRotation.x >= 0 ? -angle : angle;
				}
				else
				{
					Angle = _transform.rotation.x >= 0 ? -angle : angle;
				}
			}
			else if (_axis.y != 0)
			{
				if (_isLocalRotation)
				{
					Angle = _transform.localRotation.y >= 0 ? angle : -angle;
				}
				else
				{
					Angle = _transform.rotation.y >= 0 ? angle : -angle;
				}
			}
			else if (_axis.z != 0)
			{
				if (_isLocalRotation)
				{
					Angle = _transform.localRotation.z >= 0 ? angle : -angle;
				}
				else
				{
					Angle = _transform.rotation.z >= 0 ? angle : -angle;
				}
			}
		}
	}
}
