/*
 * Subscribes to the kill event and turns each kill into daily-task progress and per-character
 * statistics. Bind must be called after construction to attach the handler. It adds a lambda that
 * nothing here removes, so each extra call makes every kill count once more. Task progress goes
 * only to the local non-bot character from storage and depends on hit type, weapon type and the
 * current game mode. Kill, death and assist counters are bumped on any character flagged IsLocal.
 */
using ShooterEngine.GameCore.Game.Common.Characters;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using UnityEngine;


namespace ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents 
{
    public class CharacterEventBinder : ICharacterEventsBinder
    {
        private readonly ICharacterEvents _characterEvents;
        private readonly IGameRoundController _gameRoundController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;

        public CharacterEventBinder(ICharacterEvents characterEvents, IGameRoundController gameRoundController,
            ICharactersStorage charactersStorage, IDailyTasksProgressStorage dailyTasksProgressStorage)
        {
            _characterEvents = characterEvents;
            _gameRoundController = gameRoundController;
            _charactersStorage = charactersStorage;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
        }

        public void Bind()
        {
            _characterEvents.OnKill += (killer, killed, assists, hitType, weaponType, damageType) =>
            {
                // Storage lookups return null for unknown ids, so a kill whose killer or victim
                // cannot be resolved is ignored entirely, including the victim's death count.
                if (killer == null || killed == null || assists == null)
                    return;
                
                // A self-kill, where killer equals killed, gives no task progress.
                // GetLocalCharacter excludes bots, so a bot flagged as local never earns tasks
                // here.
                if (killer == _charactersStorage.GetLocalCharacter() && killer != killed)
                {
                    if (hitType == EHitType.Headshot)
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.MakeHeadshots, 1);

                    // The Default weapon type is what counts toward the melee task.
                    if (weaponType == EWeaponType.Default)
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithMelee, 1);

                    // A Deathmatch kill adds 1 to its mode task. A Survival kill adds 1 to the
                    // battle royale task plus 1 to at most one weapon task, so a Survival pistol
                    // headshot makes three increments: headshots, battle royale and pistol. Weapon
                    // types without a case add nothing extra, and any other mode earns only the
                    // headshot and melee tasks.
                    if (_gameRoundController.CurrentGameMode == General.Enums.EGameMode.Deathmatch)
                    {
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesInDeatmatch, 1);
                    }
                    else if(_gameRoundController.CurrentGameMode == General.Enums.EGameMode.Survival)
                    {
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesInBattleRoyale, 1);

                        switch (weaponType)
                        {
                            case EWeaponType.Pistol:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithPistolsInBatlleRoyale, 1);
                                break;

                            case EWeaponType.Shotgun:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithShotgunInBatlleRoyale, 1);
                                break;

                            case EWeaponType.Sniper:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWitchSniperRifleInBatlleRoyale, 1);
                                break;

                            case EWeaponType.Rifle:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithRifleInBatlleRoyale, 1);
                                break;

                            case EWeaponType.SubmashineGun:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithSubmashineGunInBatlleRoyale, 1);
                                break;

                            case EWeaponType.MashineGun:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithMashineGunInBatlleRoyale, 1);
                                break;
                        }
                    }
                }
                
                // Statistics use each character's own IsLocal, unlike the task branch above, so
                // local bots also get counts. A self-kill adds a death but no kill.
                if (killer.IsLocal && killer != killed)
                    killer.StatisticContainer.SetKills(killer.StatisticContainer.Kills + 1);

                if (killed.IsLocal)
                    killed.StatisticContainer.SetDeaths(killed.StatisticContainer.Deaths + 1);

                // Assist ids that no longer resolve arrive as null entries and are skipped.
                foreach (var assist in assists)
                {
                    if (assist != null && assist.IsLocal)
                        assist.StatisticContainer.SetAssists(assist.StatisticContainer.Assists + 1);
                }
            };
        }
    }
}
