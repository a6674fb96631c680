/*
 * A pooled UI row that shows one game event for a fixed time and then returns itself to the pool.
 * SetData fills the names and icon and starts the countdown. Update lowers the countdown each
 * frame, and when it runs out DespawnRowView hands the object back to the pool wrapper and fires
 * the despawn callback once. The wrapper from SetDependences must therefore be set before the
 * countdown expires or DespawnRowView is called.
 */
using System;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Enums;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Views
{
    public class GameEventsInfoRowView : MonoBehaviour
    {
        private const float ShowTimeDuration = 3.5f;
        
        [SerializeField] private Text _playerSenderText;
        [SerializeField] private Text _playerTargetText;
        [SerializeField] private Image _iconImage;

        private Action<GameEventsInfoRowView> _onDespawnCallback;
        private IPoolWrapper _poolsWrapper;
        /// <summary>
        /// Null means no countdown is running, so Update does nothing until SetData sets the timer.
        /// </summary>
        private float? _timer;

        public void SetDespawnCallback(Action<GameEventsInfoRowView> callback)
        {
            _onDespawnCallback = callback;
        }

        public void SetDependences(IPoolWrapper poolsWrapper)
        {
            _poolsWrapper = poolsWrapper;
        }
        
        public void SetData(GameEventInfo gameEventInfo)
        {
            // Join and leave events show only the sender's name, written into the target text
            // field, with the sender field hidden. Every other event shows both names.
            if (gameEventInfo.EventType == EGameEvent.PlayerJoin)
            {
                _playerTargetText.text = gameEventInfo.PlayerSender;
                _playerSenderText.gameObject.SetActive(false);
                _playerTargetText.gameObject.SetActive(true);
            }
            else if (gameEventInfo.EventType == EGameEvent.PlayerLeave)
            {
                _playerTargetText.text = gameEventInfo.PlayerSender;
                _playerSenderText.gameObject.SetActive(false);
                _playerTargetText.gameObject.SetActive(true);
            }
            else
            {
                _playerSenderText.text =  gameEventInfo.PlayerSender;
                _playerTargetText.text = gameEventInfo.PlayerTarget;
                _playerSenderText.gameObject.SetActive(true);
                _playerTargetText.gameObject.SetActive(true);
            }

            _iconImage.sprite = gameEventInfo.Icon;
            
            _timer = ShowTimeDuration;
        }
        
        public void DespawnRowView()
        {
            _timer = null;
            _poolsWrapper.Despawn(gameObject);
            _onDespawnCallback?.Invoke(this);
            // The callback is cleared after it is invoked, so it fires at most once for each time
            // it is set, and a reused row does not notify an earlier owner.
            _onDespawnCallback = null;
        }

        private void Update()
        {
            if (_timer.HasValue)
            {
                _timer -= Time.deltaTime;

                if (_timer <= 0)
                {
                    DespawnRowView();
                }
            }
        }
    }
}
