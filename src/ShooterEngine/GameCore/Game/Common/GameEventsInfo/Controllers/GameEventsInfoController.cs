/*
 * Keeps a short, capped feed of event rows on screen. LoadGameEventIcons caches one sprite per
 * EGameEvent value, and it must run before DrawEvent, which looks up icons by event type.
 * DrawEvent takes a row from the pool, fills it, tracks it in _spawnedQueue and sends the row
 * object to the view through the binder. Rows that despawn on their own leave the list through the
 * RemoveRowView callback. ClearAll despawns every tracked row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Enums;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Data;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Enums;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Views;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Controllers
{
    public class GameEventsInfoController : IGameEventsInfoController, ILogic<EGameEventsInfoLogicUnit>
    {
        /// <summary>
        /// Once four rows are tracked, a fifth call to DrawEvent first removes the oldest active
        /// row.
        /// </summary>
        private const int MaxEventsInQueue = 4;
        
        private const string GameEventIconsPathFormat = "GameEventsInfoIcons/{0}";
        private const string GameEventsRowPrefabName = "GameEventsInfoRow";

        private IBinder<EGameEventsInfoLogicUnit> _binder;

        private readonly IPoolWrapper _poolWrapper;
        private readonly IUnityResourceProvider _resourceProvider;

        private readonly IDictionary<EGameEvent, Sprite> _gameEventIcons;
        private readonly IList<GameEventsInfoRowView> _spawnedQueue;

        public GameEventsInfoController(IPoolWrapper poolWrapper, IUnityResourceProvider resourceProvider)
        {
            _poolWrapper = poolWrapper;
            _resourceProvider = resourceProvider;

            _gameEventIcons = new Dictionary<EGameEvent, Sprite>();
            _spawnedQueue = new List<GameEventsInfoRowView>();
        }

        public void BinderInitialize(IBinder<EGameEventsInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void LoadGameEventIcons()
        {
            foreach (EGameEvent type in Enum.GetValues(typeof(EGameEvent)))
            {
                // The enum name fills the format, so PlayerJoin loads
                // "GameEventsInfoIcons/PlayerJoin".
                Sprite sprite = _resourceProvider.LoadAsset<Sprite>(string.Format(GameEventIconsPathFormat, type));
                _gameEventIcons[type] = sprite;
            }
        }

        public void DrawEvent(GameEventInfo gameEventInfo)
        {
            if (_spawnedQueue.Count >= MaxEventsInQueue)
            {
                // Inactive rows are skipped. If none of the tracked rows is active, nothing is
                // removed and the list grows past the cap.
                GameEventsInfoRowView rowFirst =
                    _spawnedQueue.FirstOrDefault(v => v.gameObject.activeSelf);

                if (rowFirst != null)
                {
                    rowFirst.DespawnRowView();
                    _spawnedQueue.Remove(rowFirst);
                }
            }

            // The dictionary indexer throws KeyNotFoundException if the icons were not loaded
            // first.
            gameEventInfo.SetIcon(_gameEventIcons[gameEventInfo.EventType]);
            
            GameObject gameEventsGameObject = _poolWrapper.Spawn(GameEventsRowPrefabName, Vector3.zero, null);
            GameEventsInfoRowView gameEventsRowView = gameEventsGameObject.GetComponent<GameEventsInfoRowView>();
            
            gameEventsRowView.SetDependences(_poolWrapper);
            gameEventsRowView.SetData(gameEventInfo);
            // This callback lets a row that despawns by itself drop out of _spawnedQueue.
            gameEventsRowView.SetDespawnCallback(RemoveRowView);
            
            _spawnedQueue.Add(gameEventsRowView);

            _binder.InvokeEvent(EGameEventsInfoLogicUnit.ShowInfoRow, gameEventsGameObject);
        }

        private void RemoveRowView(GameEventsInfoRowView rowView)
        {
            if (_spawnedQueue.Contains(rowView))
            {
                _spawnedQueue.Remove(rowView);
            }
        }

        public void ClearAll()
        {
            // A copy is iterated so that a despawn callback removing entries from _spawnedQueue
            // does not change the list being enumerated.
            foreach (GameEventsInfoRowView gameEvent in _spawnedQueue.ToList())
            {
                gameEvent.DespawnRowView();
            }
            // Clear also drops any row whose despawn did not remove it.
            _spawnedQueue.Clear();
        }
    }
}
