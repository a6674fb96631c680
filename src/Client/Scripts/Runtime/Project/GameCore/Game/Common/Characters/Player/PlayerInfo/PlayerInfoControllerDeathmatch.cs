/*
 * Drives the player HUD for deathmatch by pushing values through an IBinder keyed by
 * EPlayerInfoLogicUnit. BinderInitialize must run before Initialization, because Initialization
 * sends through the binder straight away. Initialization subscribes to language and character
 * events, stores the model and statistics, and sends the first nickname, visibility, kill, rank,
 * HP and armor values. Each CustomUpdate call eases the shown HP and armor toward the model and
 * resends the kill count when it changes, while rank is recalculated only on kill, join and exit
 * events. Dispose removes the four event handlers.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo
{
    public class PlayerInfoControllerDeathmatch : IPlayerInfoController
    {
        /// <summary>
        /// Multiplied by Time.deltaTime to give the Lerp fraction t, which is about 0.167 at 60
        /// frames per second. Mathf.Lerp clamps t to 1 once a frame lasts 0.1 seconds or more, so
        /// the shown value then jumps straight to the target.
        /// </summary>
        private const float LerpSmoothing = 10f;

        private readonly IRankCalculator _rankCalculator;
        private readonly ITranslator _translator;
        private readonly ICharacterEvents _characterEvents;
        private readonly ICharactersStorage _charactersStorage;

        /// <summary>
        /// Last kill count sent from CustomUpdate. It starts at 0 and Initialization does not set
        /// it, so a nonzero starting count is sent once more on the first CustomUpdate.
        /// </summary>
        private int _currentKills;
        /// <summary>
        /// Shown HP and armor, eased toward the model values rather than copied, so the bars and
        /// text animate.
        /// </summary>
        private float _currentHp;
        private float _currentArmor;
        
        private ICharacterModel _model;
        private IStatisticContainer _statisticContainer;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        public PlayerInfoControllerDeathmatch(IRankCalculator rankCalculator, ITranslator translator, ICharacterEvents characterEvents, ICharactersStorage charactersStorage)
        {
            _rankCalculator = rankCalculator;
            _translator = translator;
            _characterEvents = characterEvents;
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialization(ICharacterModel model, IStatisticContainer statisticContainer)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetTranslator, _translator);
            _translator.OnLanguageChange += OnLanguageChange;
            _characterEvents.OnKill += OnCharacterKill;
            _characterEvents.OnCharacterJoin += OnCharactersChanged; 
            _characterEvents.OnCharacterExit += OnCharactersChanged; 
            
            _model = model;
            _statisticContainer = statisticContainer;

            _currentHp = _model.Hp;
            _currentArmor = _model.Armor;
            
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetNickname, _model.Nickname);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAliveTextState, false);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRankTextState, true);
            // Placeholder pair that the UpdateRank call below replaces within the same
            // Initialization.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRank, new KeyValuePair<int, int>(0, 0));
            
            SetKilledCharactersText(_statisticContainer.Kills);
            UpdateRank();
            UpdateHp();
            UpdateArmor();
        }

        private void SetKilledCharactersText(int currentKills)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetKilled, currentKills);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.Retranslate, null);
        }

        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assistCharacters,
            EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            UpdateRank();
        }
        
        private void OnCharactersChanged(ICharacter character)
        {
            UpdateRank();
        }

        public void CustomUpdate(float deltaTime)
        {
            // Compares the rounded shown value with the model, so easing stops once they round to
            // the same number. The deltaTime argument is not used; UpdateHp reads Time.deltaTime
            // instead.
            if(Mathf.Round(_currentHp) != _model.Hp) UpdateHp();
            if(Mathf.Round(_currentArmor) != _model.Armor) UpdateArmor();
            
            if (_currentKills != _statisticContainer.Kills)
            {
                _currentKills = _statisticContainer.Kills;
                SetKilledCharactersText(_currentKills);
            }
        }
        
        private void UpdateHp()
        {
            // Moves a fixed fraction of the remaining gap on each call. For example, shown 100,
            // model 50 and t 0.167 give about 91.7, then about 84.8, so the steps shrink as the
            // gap closes.
            _currentHp = Mathf.Lerp(_currentHp, _model.Hp, LerpSmoothing * Time.deltaTime); 
            
            // The text shows the rounded eased value over MaxHp, such as "92/100%", while the bar
            // gets the unrounded ratio.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpText, $"{Mathf.Round(_currentHp)}/{_model.MaxHp}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpBar, _currentHp / _model.MaxHp);
        }

        private void UpdateArmor()
        {
            _currentArmor = Mathf.Lerp(_currentArmor, _model.Armor, LerpSmoothing * Time.deltaTime);
            
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorText, $"{Mathf.Round(_currentArmor)}/{_model.MaxArmor}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorBar, _currentArmor / _model.MaxArmor);
        }
        
        private void UpdateRank()
        {
            // The key is the player's calculated rank and the value is the current character
            // count, so the view can show the rank out of the total number of players.
            KeyValuePair<int, int> rank = new KeyValuePair<int, int>(_rankCalculator.CalculateRank(), _charactersStorage.CharactersCount);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRank, rank);
        }

        public void Dispose()
        {
            // Removes the same handlers that Initialization added, so this controller stops
            // reacting to these events after disposal.
            _translator.OnLanguageChange -= OnLanguageChange;
            _characterEvents.OnKill -= OnCharacterKill;
            _characterEvents.OnCharacterJoin -= OnCharactersChanged;
            _characterEvents.OnCharacterExit -= OnCharactersChanged;
        }
    }
}
