/*
 * Produces a per-frame aim point from an owner toward a target character, raised 1.6 units above
 * the target's position. CustomUpdate leads the target by its velocity, scaled with distance, and
 * adds a random jitter that is re-rolled every 0.2 seconds and blended smoothly from the previous
 * roll to the new one.
 */
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Controllers
{
	public class LockTarget : ILockTarget, IUpdatable
	{
		private const float DefaultDispersion = 0.3f;
		private const float DeltaTimeGetRandomVector = 0.2f;

		private readonly Vector3 _upOffset;
		private readonly ICharacter _ownerPlayer;
		private readonly ICharacter _targetPlayer;
		private readonly float _dipersion;

		private float counterTime;
		private Vector3 randomVectorTo;
		private Vector3 randomVectorFrom;

		public LockTarget(ICharacter ownerPlayer, ICharacter targetPlayer, float dipersion)
		{
			_ownerPlayer = ownerPlayer;
			_targetPlayer = targetPlayer;
			_dipersion = dipersion;
			_upOffset = Vector3.up * 1.6f;
			Position = TargetPosition;

			// A dispersion of exactly zero becomes 0.3, so the jitter never switches off.
			if (_dipersion == 0)
			{
				_dipersion = DefaultDispersion;
			}
		}

		public Vector3 Position { get; private set; }
		public float UnlockMagniture { get; set; }

		private Vector3 TargetPosition => _targetPlayer.Position + _upOffset;

		private Vector3 CalculatePredictPosition(float distanceToTarget)
		{
			var defaultDistance = 100f;
			// At 50 units the lead is velocity times 1.5 times 0.5, so 0.75; at 100 it is 1, and
			// at 200 it drops to zero.
			var impressionForTargetSize = 2f - distanceToTarget / defaultDistance;
			var dynamicImpression = distanceToTarget / defaultDistance;
			var predictPosition =
				TargetPosition + _targetPlayer.Model.Velocity * impressionForTargetSize * dynamicImpression;
			return predictPosition;
		}

		public void CustomUpdate(float deltaTime)
		{
			var distanceToTarget = Vector3.Distance(_ownerPlayer.Model.ViewPosition, _targetPlayer.Model.ViewPosition);
			var predictPosition = CalculatePredictPosition(distanceToTarget);

			// counterTime starts at zero, so the first update rolls at once; adding the interval
			// instead of resetting it keeps the cadence steady.
			if((counterTime -= deltaTime) < 0f)
			{
				randomVectorFrom = randomVectorTo;
				// At 20 units the jitter radius is 0.3 times 3 to the power 0.3, about 0.42.
				randomVectorTo = Random.onUnitSphere * (_dipersion * Mathf.Pow(distanceToTarget * 0.15f, 0.3f));
				counterTime += DeltaTimeGetRandomVector;
			}
			
			// The blend factor falls from 1 to 0 over the interval, moving from the old vector to
			// the new one; the first roll ramps in from zero.
			Position = predictPosition + Vector3.Lerp(randomVectorTo, randomVectorFrom, counterTime / DeltaTimeGetRandomVector);
		}
	}
}
