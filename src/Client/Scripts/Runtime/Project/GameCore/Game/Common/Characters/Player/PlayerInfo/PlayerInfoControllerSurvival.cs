/*
 * Drives the player HUD for survival mode through the same binder events as the deathmatch
 * controller, but shows an alive counter instead of a rank. BinderInitialize must come before
 * Initialization. Initialization subscribes only to language changes and pushes the nickname,
 * visibility flags, kills, an alive count of 1 and the first HP and armor values. CustomUpdate
 * polls the model, statistics and alive counter on each call. It eases HP and armor and resends
 * kills and the alive count only when they change, and Dispose removes the single language
 * handler.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo
{
    public class PlayerInfoControllerSurvival : IPlayerInfoController
    {
        private const float LerpSmoothing = 10f;

        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly ITranslator _translator;

        private ICharacterModel _model;
        private IStatisticContainer _statisticContainer;
        private IBinder<EPlayerInfoLogicUnit> _binder;
        private float _currentHp;
        private float _currentArmor;
        /// <summary>
        /// These caches start at 0 and are set only in CustomUpdate, so the first call resends any
        /// nonzero kill or alive count.
        /// </summary>
        private int _currentKills;
        private int _currentAlive;

        public PlayerInfoControllerSurvival(IAliveCounterBehavior aliveCounterBehavior, ITranslator translator)
        {
            _aliveCounterBehavior = aliveCounterBehavior;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialization(ICharacterModel model, IStatisticContainer statisticContainer)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetTranslator, _translator);
            _translator.OnLanguageChange += OnLanguageChange;
            
            _model = model;
            _statisticContainer = statisticContainer;

            _currentHp = _model.Hp;
            _currentArmor = _model.Armor;
            
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetNickname, _model.Nickname);
            // Turns the alive text on and the rank text off, the reverse of deathmatch.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAliveTextState, true);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRankTextState, false);
            
            SetKilledCharacters(_statisticContainer.Kills);
            // Fixed starting value. If CurrentAlive is 0 when CustomUpdate first runs, it matches
            // the cached 0, and this 1 stays shown until the count changes.
            SetAliveCharacters(1);
            
            UpdateHp();
            UpdateArmor();
        }

        private void SetAliveCharacters(int aliveCount)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAlive, aliveCount);
        }

        private void SetKilledCharacters(int currentKills)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetKilled, currentKills);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.Retranslate, null);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Eases only while the rounded shown value differs from the model. The deltaTime
            // parameter is unused here and in the Update methods, which read Time.deltaTime.
            if(Mathf.Round(_currentHp) != _model.Hp) UpdateHp();
            if(Mathf.Round(_currentArmor) != _model.Armor) UpdateArmor();
            
            if (_currentKills != _statisticContainer.Kills)
            {
                _currentKills = _statisticContainer.Kills;
                SetKilledCharacters(_currentKills);
            }

            // The alive count is polled from IAliveCounterBehavior on each call, since no event
            // for it is subscribed here.
            if (_currentAlive != _aliveCounterBehavior.CurrentAlive)
            {
                _currentAlive = _aliveCounterBehavior.CurrentAlive;
                SetAliveCharacters(_currentAlive);
            }
        }
        
        private void UpdateHp()
        {
            // Lerp with t = 10 * Time.deltaTime closes a fixed share of the gap per call, about
            // 17% at 60 frames per second, and lands on the target once t reaches 1.
            _currentHp = Mathf.Lerp(_currentHp, _model.Hp, LerpSmoothing * Time.deltaTime);
            
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpText, $"{Mathf.Round(_currentHp)}/{_model.MaxHp}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpBar, _currentHp / _model.MaxHp);
        }

        private void UpdateArmor()
        {
            _currentArmor = Mathf.Lerp(_currentArmor, _model.Armor, LerpSmoothing * Time.deltaTime);
            
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorText, $"{Mathf.Round(_currentArmor)}/{_model.MaxArmor}%");
            // The bar takes the unrounded ratio of shown armor to MaxArmor, so it moves smoothly
            // while the text shows a rounded whole number.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorBar, _currentArmor / _model.MaxArmor);
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
