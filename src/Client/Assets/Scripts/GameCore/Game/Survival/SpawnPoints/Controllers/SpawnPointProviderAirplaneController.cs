/*
 * Supplies airplane spawn points obtained through a binder event. BinderInitialize must run before
 * Initialize, whose event delivers a Transform array to SetSpawnPoints. That method wraps each
 * transform with its name as id and shuffles the order. Every getter reads that wrapped array, so
 * none works before the points have arrived.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Controllers
{
	public class SpawnPointProviderAirplaneController : ISpawnPointProviderAirplane, ILogic<ESpawnPointProviderAirplaneLogicUnit>
	{
		private Transform[] _spawnPoints;

		private SpawnPointInfo[] _spawnPointsInfo;
		private IBinder<ESpawnPointProviderAirplaneLogicUnit> _binder;

		public void BinderInitialize(IBinder<ESpawnPointProviderAirplaneLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, SetSpawnPoints);
		}

		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, null);
		}

		/// <summary>
		/// The payload must be a Transform array; any other object becomes null and fails on
		/// Length.
		/// </summary>
		private void SetSpawnPoints(object someObject)
		{
			_spawnPoints = someObject as Transform[];

			_spawnPointsInfo = new SpawnPointInfo[_spawnPoints.Length];
			for (var i = 0; i < _spawnPoints.Length; i++)
			{
				_spawnPointsInfo[i] = new SpawnPointInfo(_spawnPoints[i], _spawnPoints[i].name);
			}

			Shuffle(_spawnPointsInfo);
		}

		/// <summary>
		/// Requires at least one point, since an empty array leaves index 0 out of range.
		/// </summary>
		public SpawnPointInfo GetRandomAirplaneSpawnPoint()
		{
			return _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];
		}

		/// <summary>
		/// Sorts by squared distance, which keeps the same order as true distance without square
		/// roots; gives default when there are no points.
		/// </summary>
		public SpawnPointInfo GetFarAirplaneSpawnPoint(Vector3 position)
		{
			var spawnPointInfo = _spawnPointsInfo.OrderByDescending(s => (s.Position - position).sqrMagnitude).FirstOrDefault();
			return spawnPointInfo;
		}

		public SpawnPointInfo GetSpawnPointById(string id)
		{
			// Returns default when no point has the given id.
			return _spawnPointsInfo.FirstOrDefault(s => s.Id == id);
		}

		public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
		{
			// Hands out the internal array itself, in shuffled order.
			return _spawnPointsInfo;
		}

		/// <summary>
		/// Swaps each index with a random index anywhere in the array, changing it in place.
		/// </summary>
		private void Shuffle<T>(T[] array)
		{
			for (var i = 0; i < array.Length; i++)
			{
				var randomIndex = Random.Range(0, array.Length);
				var item = array[i];
				array[i] = array[randomIndex];
				array[randomIndex] = item;
			}
		}
	}
}
