/*
 * Keeps a bot's aim locked onto one player and shares that lock with every IHaveLockTarget holder.
 * A target arrives through the binder's FindedTarget message and becomes a LockTarget handed to
 * all holders. The lock is cleared when accumulated aim input passes a threshold, when the target
 * or owner dies, or when the target leaves character storage. BinderInitialize must run before any
 * target can be set.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Enums;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Controllers
{
	public class LockTargetController : ILockTargetController
	{
		private const float	MaxTargetDistance = 60f;
		private const float FindTargetTimerDelay = 1f;
		private const float MagnitudeForResetTarget = 20f;

		private readonly IPlayer _owner;
		private readonly IEnumerable<IHaveLockTarget> _haveLockTargets;
		private readonly ICharactersStorage _charactersStorage;

		private IBinder<ELockTargetLogicUnit> _binder;
		private IPlayer _targetPlayer;
		private ILockTarget _lockTarget;

		private float _findTargetTimer;

		public LockTargetController(IPlayer owner, 
			IEnumerable<IHaveLockTarget> haveLockTargets,
			ICharactersStorage charactersStorage)
		{
			_owner = owner;
			_haveLockTargets = haveLockTargets;
			_charactersStorage = charactersStorage;
			// Clears the lock when the locked player is removed from storage, so holders are not
			// left pointing at a player that is gone.
			_charactersStorage.OnRemoveCharacter += player =>
			{
				if (player == _targetPlayer)
				{
					ResetTarget();
				}
			};
		}

		public void BinderInitialize(IBinder<ELockTargetLogicUnit> binder)
		{
			_binder = binder;
			// Wires the binder's found-target message to SetLockTargetFromView; until this runs,
			// nothing can set a target.
			_binder.AddListenerObject(ELockTargetLogicUnit.FindedTarget, SetLockTargetFromView);
		}

		public void SetInputAimAxis(Vector2 direction)
		{
			if (_lockTarget != null)
			{
				// Each aim input adds its length to the lock's counter. For example, inputs of
				// length 0.5 release the lock on the 40th call, when the total reaches 20.
				_lockTarget.UnlockMagniture += Mathf.Abs(direction.magnitude);
				
				if (_lockTarget.UnlockMagniture >= MagnitudeForResetTarget)
				{
					ResetTarget();
				}
			}
		}

		public void ResetTarget()
		{
			// With no locked player this skips the unsubscribe but still pushes null to every
			// holder.
			if (_targetPlayer != null)
			{
				_targetPlayer.OnDie -= ResetTarget;
				_targetPlayer = null;
			}
			
			_lockTarget = null;

			foreach (var haveLocker in _haveLockTargets)
			{
				haveLocker.SetLockTarget(null);
			}
		}

		private void SetLockTargetFromView(object obj)
		{
			// A null payload passes the cast and is ignored below; a non-null object that is not
			// an IPlayer makes the cast throw.
			var playerFromView = (IPlayer)obj;
			
			if (playerFromView != null)
			{
				_targetPlayer = playerFromView;
				_targetPlayer.OnDie += ResetTarget;
				_owner.OnDie += ResetTarget;
				// One LockTarget instance is shared by all holders, so its UnlockMagniture counter
				// is the single value that SetInputAimAxis reads and writes.
				_lockTarget = new LockTarget(_owner, _targetPlayer, 0.3f);

				foreach (var haveLocker in _haveLockTargets)
				{
					haveLocker.SetLockTarget(_lockTarget);
				}
			}
		}

		public void CustomUpdate(float deltaTime)
		{
		}
	}
}
