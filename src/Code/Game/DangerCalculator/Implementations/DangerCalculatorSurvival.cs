/*
 * Estimates the local player's internal and public danger ratings in survival mode with an
 * Elo-style formula. Each rating is the player's stored rating plus a weighted difference between
 * an actual score and an expected score, and the expected score compares the player with the
 * averaged danger of opponents. The constructor subscribes OnKill to character kill events.
 * Initialize must run before kills arrive, so that the local player and the per-bot danger values
 * are known. OnKill feeds two shared histories, intermediate internal results and the dangers of
 * killed characters, which GetInternalDanger and GetPublicDanger then read; Dispose removes the
 * kill subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.DangerCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.DangerCalculator.Implementations
{
    public class DangerCalculatorSurvival : IDangerCalculator, IDisposable
    {
        private readonly SharedData _sharedData;
        private readonly ICharacterEvents _characterEvents;
        private readonly IRankCalculator _rankCalculator;
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        
        private ICharacter _localPlayer;
        /// <summary>
        /// History of internal danger samples, with one entry per kill or death of the local player
        /// plus one per GetInternalDanger call; GetInternalDanger averages all of them.
        /// </summary>
        private readonly IList<float> _internalDangerValues;
        /// <summary>
        /// Internal and public dangers of killed characters, filled in the same order by OnKill;
        /// their averages serve as the opponent rating in the last-danger and public formulas.
        /// </summary>
        private readonly IList<float> _previouslyKilledInternalDangers;
        private readonly IList<float> _previouslyKilledPublicDangers;
        /// <summary>
        /// Bots have no statistics of their own, so every bot is treated as having the local
        /// player's own danger values, copied once in Initialize.
        /// </summary>
        private int _internalDangerForEveryBot;
        private int _publicDangerForEveryBot;

        public DangerCalculatorSurvival(SharedData sharedData, ICharacterEvents characterEvents,
            IAliveCounterBehavior aliveCounterBehavior, IRankCalculator rankCalculator,
            IConfigsProvider<EConfigProperty> configsProvider)
        {
            _sharedData = sharedData;
            _characterEvents = characterEvents;
            _rankCalculator = rankCalculator;
            _aliveCounterBehavior = aliveCounterBehavior;
            _configsProvider = configsProvider;

            _internalDangerValues = new List<float>();
            _previouslyKilledInternalDangers = new List<float>();
            _previouslyKilledPublicDangers = new List<float>();

            _characterEvents.OnKill += OnKill;
        }

        public void Initialize(ICharacter localPlayer)
        {
            _localPlayer = localPlayer;
            _internalDangerForEveryBot = _sharedData.PlayerDangerInternal;
            _publicDangerForEveryBot = _sharedData.PlayerDangerPublic;
        }
        
        public int GetInternalDanger()
        {
            // Each call appends one more sample, so the returned average shifts with the number of
            // calls as well as with kills. Example: samples 1000 and 1003.5 average to 1001.75,
            // returned as 1001.
            float internalDanger = CalculateLastInternalDanger();
            _internalDangerValues.Add(internalDanger);
            float avgInternalDanger = _internalDangerValues.Sum() / _internalDangerValues.Count;
            // Throws on NaN or infinity before clamping, so an invalid value is never turned into
            // zero; negative averages are clamped to 0 and the result is floored.
            CheckDangerValue(avgInternalDanger);
            if (avgInternalDanger < 0)
                avgInternalDanger = 0;

            return Mathf.FloorToInt(avgInternalDanger);
        }

        public int GetPublicDanger()
        {
            float publicDanger = CalculatePublicDanger();
            CheckDangerValue(publicDanger);
            if (publicDanger < 0)
                publicDanger = 0;

            return Mathf.FloorToInt(publicDanger);
        }

        private void OnKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType,
            EWeaponType weaponType, EDamageType damageType)
        {
            // A self-kill by the local player sets neither flag, so it adds no intermediate sample
            // but still lands in the killed lists below.
            bool isKilled = killer != _localPlayer && killed == _localPlayer;
            bool isKiller = killer == _localPlayer && killed != _localPlayer;

            if (isKiller)
            {
                // Tag 1 is the actual score for a win; the opponent rating is the victim's
                // internal danger.
                int killerTag = 1;
                int killedInternalDanger =
                    killed.IsBot ? _internalDangerForEveryBot : killed.StatisticContainer.InternalDanger;

                float newInternalDanger = CalculateIntermediateInternalDanger(killerTag, killedInternalDanger);
                
                _internalDangerValues.Add(newInternalDanger);
            }
            else if (isKilled)
            {
                // Tag 0 is the actual score for a loss; the opponent rating is the killer's
                // internal danger.
                int killerTag = 0;
                int killerInternalDanger =
                    killer.IsBot ? _internalDangerForEveryBot : killer.StatisticContainer.InternalDanger;

                float newInternalDanger = CalculateIntermediateInternalDanger(killerTag, killerInternalDanger);
                
                _internalDangerValues.Add(newInternalDanger);
            }

            // Every kill except the local player's death at another character's hand is recorded
            // here, including kills between other characters, so the averages cover all victims
            // seen.
            if (!isKilled)
            {
                if (killed.IsBot)
                {
                    _previouslyKilledInternalDangers.Add(_internalDangerForEveryBot);
                    _previouslyKilledPublicDangers.Add(_publicDangerForEveryBot);
                }
                else
                {
                    _previouslyKilledInternalDangers.Add(killed.StatisticContainer.InternalDanger);
                    _previouslyKilledPublicDangers.Add(killed.StatisticContainer.PublicDanger);
                }
            }
        }

        /// <summary>
        /// s is the actual score (1 for a kill, 0 for a death) and r0b is the opponent rating. The
        /// weight m is the current rank on a death and n minus the rank on a kill. Example: r0a =
        /// r0b = 1000 gives an expected score of 0.5. With n = 10 and rank 3, a kill returns 1000 +
        /// 7 * 0.5 = 1003.5 and a death returns 1000 + 3 * (0 - 0.5) = 998.5.
        /// </summary>
        private float CalculateIntermediateInternalDanger(int s, float r0b)
        {
            // A zero MaxCharactersCount means the match size was never set, so the configured
            // survival maximum is used instead; the other two formulas use the same fallback.
            int n = _aliveCounterBehavior.MaxCharactersCount == 0
                ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival)
                : _aliveCounterBehavior.MaxCharactersCount;

            int m = s == 0 ? _rankCalculator.CalculateRank() : n - _rankCalculator.CalculateRank();
            int r0a = _sharedData.PlayerDangerInternal;
            float r0d = (r0b - r0a) / 400;
            return r0a + m * (s - 1 / (1 + Mathf.Pow(10, r0d)));
        }

        private float CalculateLastInternalDanger()
        {
            int n = _aliveCounterBehavior.MaxCharactersCount == 0
                ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival)
                : _aliveCounterBehavior.MaxCharactersCount;

            int r0a = _sharedData.PlayerDangerInternal;

            // With no kills recorded the opponent rating is 0, which drives the expected score
            // close to 1. For r0a = 1000, r0d = -2.5 and the expected score is about 0.997, which
            // leaves only a small gain.
            float r0b = _previouslyKilledInternalDangers.Count == 0
                ? 0
                : _previouslyKilledInternalDangers.Sum() / _previouslyKilledInternalDangers.Count;
            
            // The score is fixed at 1, so this sample treats the current standing as a win
            // weighted by how many places lie below the player.
            int m = n - _rankCalculator.CalculateRank();
            int s = 1;
            float r0d = (r0b - r0a) / 400;
            
            return r0a + m * (s - 1 / (1 + Mathf.Pow(10, r0d)));
        }
        
        private float CalculatePublicDanger()
        {
            int n = _aliveCounterBehavior.MaxCharactersCount == 0
                ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival)
                : _aliveCounterBehavior.MaxCharactersCount;
            
            int r1a = _sharedData.PlayerDangerPublic;

            float r1b = _previouslyKilledPublicDangers.Count == 0
                ? 0
                : _previouslyKilledPublicDangers.Sum() / _previouslyKilledPublicDangers.Count;

            // l maps rank to an actual score between 0 and 1: rank 1 gives 1 and rank n gives 0.
            // With n of 1 or less it is 0, which avoids dividing by zero. Example: n = 10, rank 1
            // and r1a = r1b = 1000 give 1000 + 20 * (1 - 0.5) = 1010.
            float l = n - 1 > 0 ? (float) (n - _rankCalculator.CalculateRank()) / (n - 1) : 0;
            float r1d = (r1b - r1a) / 400;
            
            // The factor 20 bounds the move away from the stored public danger to under 20 either
            // way while the rank lies between 1 and n.
            return r1a + 20 * (l - 1 / (1 + Mathf.Pow(10, r1d)));
        }

        private void CheckDangerValue(float dangerToCheck)
        {
            if (float.IsNaN(dangerToCheck) || float.IsInfinity(dangerToCheck))
            {
                throw new Exception($"Error. Danger value: {dangerToCheck} is not valid.");
            }
        }

        public void Dispose()
        {
            // Removes the handler added in the constructor; without this call the event source
            // keeps calling OnKill on this instance.
            _characterEvents.OnKill -= OnKill;
        }
    }
}
