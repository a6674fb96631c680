/*
 * Gathers one battle's analytics values from many callers and turns them into a flat parameter
 * dictionary for a battle-finish event. Setters overwrite fields and the Add methods accumulate
 * counters. GetParameters maps enum fields to their event strings and packs the balance, mini-map
 * and per-weapon data as JSON strings. WasDataCreated records that parameters were built since the
 * last Clear or ResetWasDataCreated. Clear returns every field except the game stage to its
 * starting value for the next battle.
 */
using System.Collections.Generic;
using LitJson;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishController : IAnalyticsBattleFinishController
    {
        /// <summary>
        /// These tables map enum values to the strings written into the event. GetParameters
        /// indexes them directly, so building parameters with a value that has no entry here throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<EBattleFinishReason, string> _battleFinishReason;
        private readonly IDictionary<EBattleFinishMap, string> _battleFinishMap;
        private readonly IDictionary<EBattleFinishPlayerResult, string> _battleFinishPlayerResult;
        private readonly IDictionary<EStageGameType, string> _battleFinishStageGameType;

        private string _battleId;
        private string _skinSpawns;
        private int _gamesCount;
        private EBattleFinishMap _map;
        private int _duration;
        private EBattleFinishReason _finishReason;
        private EBattleFinishPlayerResult _playerResult;
        private int _softReward;
        private int _rank;
        private int _averageFps;
        private int _averagePing;
        private int _maxPing;
        private int _botsCount;
        private int _playersCount;
        private int _lootTakeCount;
        private int _miniMapOpenCount;
        private int _miniMapZoomInCount;
        private int _miniMapZoomOutCount;
        private EStageGameType _gameStage;
        private bool _useManualLanding;
        private bool _adsWatch;
        /// <summary>
        /// Maps weapon name to stat name ("shots", "hits", "kills" or "damage") and then to a
        /// running total; the whole structure is serialized into "use_weapons".
        /// </summary>
        private IDictionary<string, IDictionary<string, int>> _weaponsInfo;
        private EGameMode _gameMode;

        /// <summary>
        /// GetParameters sets this, and ResetWasDataCreated or Clear clears it, so callers can tell
        /// whether this battle's event data has already been produced.
        /// </summary>
        public bool WasDataCreated { get; private set; }

        public AnalyticsBattleFinishController()
        {
            _battleFinishReason = new Dictionary<EBattleFinishReason, string>();
            _battleFinishMap = new Dictionary<EBattleFinishMap, string>();
            _battleFinishPlayerResult = new Dictionary<EBattleFinishPlayerResult, string>();
            _battleFinishStageGameType = new Dictionary<EStageGameType, string>();

            _battleFinishReason.Add(EBattleFinishReason.CloseGame, "close_game");
            _battleFinishReason.Add(EBattleFinishReason.Disconnect, "disconnect");
            _battleFinishReason.Add(EBattleFinishReason.Leave, "leave");
            _battleFinishReason.Add(EBattleFinishReason.Normal, "normal");

            _battleFinishMap.Add(EBattleFinishMap.GameOne, "game_1");

            _battleFinishPlayerResult.Add(EBattleFinishPlayerResult.Lose, "lose");
            _battleFinishPlayerResult.Add(EBattleFinishPlayerResult.Win, "win");
            // NoResult is sent as an empty player_result string.
            _battleFinishPlayerResult.Add(EBattleFinishPlayerResult.NoResult, string.Empty);

            _battleFinishStageGameType.Add(EStageGameType.Load, "load");
            _battleFinishStageGameType.Add(EStageGameType.Airport, "prep_takeof");
            _battleFinishStageGameType.Add(EStageGameType.Flight, "flight");
            _battleFinishStageGameType.Add(EStageGameType.Landing, "landing");
            _battleFinishStageGameType.Add(EStageGameType.Game, "game");
            _battleFinishStageGameType.Add(EStageGameType.GameFinish, "game_finish");
            
            _weaponsInfo = new Dictionary<string, IDictionary<string, int>>();
        }

        public void SetBattleData(string battleId, string skinSpawns, int gamesCount, EBattleFinishMap map)
        {
            _battleId = battleId;
            _skinSpawns = skinSpawns;
            _gamesCount = gamesCount;
            _map = map;
        }

        public void SetValues(int duration, EBattleFinishReason finishReason, EBattleFinishPlayerResult playerResult,
            int softReward, int rank, int averageFps, int averagePing, int maxPing, EGameMode gameMode)
        {
            _duration = duration;
            _finishReason = finishReason;
            _playerResult = playerResult;
            _softReward = softReward;
            _rank = rank;
            _averageFps = averageFps;
            _averagePing = averagePing;
            _maxPing = maxPing;

            _gameMode = gameMode;

            // A Survival battle with no result reports one player and no bots. A later SetBalance
            // call, such as the per-second sample from the characters calculator, overwrites this.
            if (_playerResult == EBattleFinishPlayerResult.NoResult && _gameMode == EGameMode.Survival)
            {
                _playersCount = 1;
                _botsCount = 0;
            }
        }

        public void SetBalance(int botsCount, int playersCount)
        {
            _botsCount = botsCount;
            _playersCount = playersCount;
            
            // Clamps each count at zero from below; for example, 3 characters with 4 players gives
            // a bot count of -1, which is stored as 0.
            CheckValues(_botsCount, _playersCount);
        }

        private void CheckValues(int botsCount, int playersCount)
        {
            if (botsCount < 0)
            {
                _botsCount = 0;
            }

            if (playersCount < 0)
            {
                _playersCount = 0;
            }
        }
        
        public void AddLootTake(int count)
        {
            // This and the other Add counters only grow until Clear. Callers pass an increment,
            // not a total.
            _lootTakeCount += count;
        }

        public void AddMapOpen(int count)
        {
            _miniMapOpenCount += count;
        }

        public void AddMapZoomIn(int count)
        {
            _miniMapZoomInCount += count;
        }

        public void AddMapZoomOut(int count)
        {
            _miniMapZoomOutCount += count;
        }

        public void AddUseWeaponShot(string weaponName, int shotsCount)
        {
            AddValueToWeaponDictionary("shots", weaponName, shotsCount);
        }

        public void AddUseWeaponHit(string weaponName, int hitsCount)
        {
            AddValueToWeaponDictionary("hits", weaponName, hitsCount);
        }

        public void AddUseWeaponKill(string weaponName, int killsCount)
        {
            AddValueToWeaponDictionary("kills", weaponName, killsCount);
        }

        public void AddUseWeaponDamage(string weaponName, int damageValue)
        {
            AddValueToWeaponDictionary("damage", weaponName, damageValue);
        }

        private void AddValueToWeaponDictionary(string key, string weaponName, int count)
        {
            // Creates the inner dictionary and stat entries on first use, so weapons need no
            // registration. AddUseWeaponShot("rifle", 3) followed by AddUseWeaponShot("rifle", 2)
            // leaves {"rifle": {"shots": 5}}, and a later AddUseWeaponHit("rifle", 1) adds "hits":
            // 1 beside it.
            if (!_weaponsInfo.ContainsKey(weaponName))
            {
                _weaponsInfo[weaponName] = new Dictionary<string, int>();
                _weaponsInfo[weaponName][key] = 0;
                _weaponsInfo[weaponName][key] += count;
            }
            else
            {
                if (!_weaponsInfo[weaponName].ContainsKey(key))
                {
                    _weaponsInfo[weaponName][key] = 0;
                    _weaponsInfo[weaponName][key] += count;
                }
                else
                {
                    _weaponsInfo[weaponName][key] += count;                    
                }
            }
        }

        public void SetGameStage(EStageGameType gameStage)
        {
            _gameStage = gameStage;
        }

        /// <summary>
        /// This flag and the ads flag are one-way for the battle; only Clear sets them back to
        /// false.
        /// </summary>
        public void SetUseManualLanding()
        {
            _useManualLanding = true;
        }

        public void SetAdsWatch()
        {
            _adsWatch = true;
        }

        public Dictionary<string, object> GetParameters()
        {
            // The flag is set before anything is built, so it stays true even if a lookup below
            // throws.
            WasDataCreated = true;

            // LitJson serializes the balance and mini-map groups into JSON strings, so the event
            // holds only flat values.
            var iBalance = new Dictionary<string, int>()
            {
                {"count_bots", _botsCount},
                {"count_players", _playersCount}
            };

            var iMiniMap = new Dictionary<string, int>()
            {
                {"use_count", _miniMapOpenCount},
                {"zoom_in_count", _miniMapZoomInCount},
                {"zoom_out_count", _miniMapZoomOutCount}
            };

            // Enum fields go through the lookup tables, except current_mode, which uses the enum's
            // own name. The booleans and ints are passed as they are.
            var iParameters = new Dictionary<string, object>()
            {
                {"battle_id", _battleId},
                {"skin_spawns", _skinSpawns},
                {"games_count", _gamesCount},
                {"duration", _duration},
                {"finish_reason", _battleFinishReason[_finishReason]},
                {"map", _battleFinishMap[_map]},
                {"player_result", _battleFinishPlayerResult[_playerResult]},
                {"soft_reward", _softReward},
                {"rank", _rank},
                {"avg_fps", _averageFps},
                {"avg_ping", _averagePing},
                {"max_ping", _maxPing},
                {"current_mode", _gameMode.ToString()},
                {"player_balance", JsonMapper.ToJson(iBalance)},
                {"count_loot", _lootTakeCount},
                {"mini_map", JsonMapper.ToJson(iMiniMap)},
                {"use_weapons", JsonMapper.ToJson(_weaponsInfo)},
                {"stage_game", _battleFinishStageGameType[_gameStage]},
                {"use_manual_landing", _useManualLanding},
                {"ads_watch", _adsWatch},
            };

            return iParameters;
        }

        public void ResetWasDataCreated()
        {
            WasDataCreated = false;
        }

        public void Clear()
        {
            _battleId = null;
            _skinSpawns = null;
            _gamesCount = 0;
            _map = EBattleFinishMap.GameOne;
            _duration = 0;
            // After Clear the enum fields read GameOne, Disconnect, Win and Nothing until new
            // values are set.
            _finishReason = EBattleFinishReason.Disconnect;
            _playerResult = EBattleFinishPlayerResult.Win;
            _softReward = 0;
            _rank = 0;
            _averageFps = 0;
            _averagePing = 0;
            _maxPing = 0;
            _gameMode = EGameMode.Nothing;

            // Empties the same dictionary instance created in the constructor.
            _weaponsInfo.Clear();

            _botsCount = 0;
            _playersCount = 0;
            _lootTakeCount = 0;
            _miniMapOpenCount = 0;
            _miniMapZoomInCount = 0;
            _miniMapZoomOutCount = 0;

            _useManualLanding = false;
            _adsWatch = false;

            WasDataCreated = false;
        }
    }
}
