/*
 * Watches a binder for a list of players and reports the first one the main camera is aimed almost
 * straight at with a clear line of sight. BinderInitialize must run first so the listener is
 * registered and the same binder carries the FindedTarget result back; OnDestroy disposes it.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Views
{
	public class LockTargetView : MonoBehaviour, IView<ELockTargetLogicUnit>
	{
		private const float TargetCenterObjectOffset = 0.02f;

		private IBinder<ELockTargetLogicUnit> _binder;

		public void BinderInitialize(IBinder<ELockTargetLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ELockTargetLogicUnit.FindTargetFromPlayers, FindTargetFromPlayers);
		}

		private void FindTargetFromPlayers(object someObject)
		{
			var playerDics = (IEnumerable<IPlayer>)someObject;
			
			foreach (var player in playerDics)
			{
				// Skips only the local human player, so a local bot can still be picked.
				if (player.IsLocal && !player.IsBot)
				{
					continue;
				}
				
				var dir = Camera.main.transform.InverseTransformPoint(player.Position).normalized;
				// This is one minus the cosine of the angle off the camera's forward axis, so the
				// 0.02 limit accepts about 11.5 degrees or less.
				var zDot = Math.Abs(1f - Vector3.Dot(dir, Vector3.forward));

				if (zDot <= TargetCenterObjectOffset && CheckRay(player.Position))
				{
					_binder.InvokeEvent(ELockTargetLogicUnit.FindedTarget, player);
					return;
				}
			}
		}

		private bool CheckRay(Vector3 position)
		{
			// The ray reaches 1.5 times the target distance, and a hit counts only if the struck
			// object's origin is within one unit of the target, so a nearer obstacle fails the
			// check.
			return Physics.Raycast(Camera.main.transform.position, 
				(position - Camera.main.transform.position).normalized,
				out var hitInfo, Vector3.Distance(Camera.main.transform.position, position) * 1.5f)
				&& Vector3.Distance(hitInfo.transform.position, position) <= 1f;
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
