/*
 * Applies bot state that arrives as network events to the local bots. Each incoming event carries
 * a byte code, which selects the handler registered for it, and that handler receives the event
 * content. The handlers look up bots by id through the bot manager and change their roster, spawn
 * position, hp, statistics, AI state, weapon and movement. BindReceiveEvents must run before any
 * event is handled, and Dispose detaches the handler from the network event system.
 */
using System.Collections.Generic;
using Network.Interfaces;
using PluginWrappers.PhotonTypes.Data;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.General.Enums;

using UnityEngine;


namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync {
    /// <summary>
    /// Keeps no bot state of its own: every handler reads or changes bots held by the bot manager,
    /// so events for ids it does not know are mostly ignored.
    /// </summary>
    public   class BotSyncReceiver : IBotSyncReceiver, System.IDisposable
    {
        readonly IBotManager _botManager;
        readonly ICharactersStorage _charactersStorage;
        readonly INetworkEventSystem _networkEventSystem;
        readonly INetworkRoomDataProvider<EGameMode> _networkRoomDataProvider;
        readonly IInventoryItemFactory _inventoryItemFactory;
        readonly IWeaponDataProvider _weaponDataProvider;

        /// <summary>
        /// Maps each event code to its handler and is filled only by BindReceiveEvents.
        /// </summary>
        readonly IDictionary<byte,System.Action<object>> _eventHandlers;

        public   BotSyncReceiver(IBotManager botManager,ICharactersStorage charactersStorage, INetworkEventSystem networkEventSystem,
        INetworkRoomDataProvider<EGameMode> networkRoomDataProvider,IInventoryItemFactory inventoryItemFactory,IWeaponDataProvider weaponDataProvider)
        {
            _botManager=botManager;
            _charactersStorage=charactersStorage;
            _networkEventSystem=networkEventSystem;
            _networkRoomDataProvider=networkRoomDataProvider;
            _inventoryItemFactory=inventoryItemFactory;
            _weaponDataProvider=weaponDataProvider;
            // The handler table starts empty, so events received before binding match no code and
            // do nothing.
            _eventHandlers=new Dictionary<byte, System.Action<object>>();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so calling this a second time throws after the
        /// subscription has already been added again. This includes a call after Dispose, because
        /// Dispose does not clear the table.
        /// </summary>
        public   void BindReceiveEvents() {
            _networkEventSystem.OnReciveEvent+=OnReciveEvent;

            _eventHandlers.Add(100,BotListEvent);
            _eventHandlers.Add(101,AddBotEvent);
            _eventHandlers.Add(102,RemoveBotEvent);
            _eventHandlers.Add(104,BotSpawnEvent);
            _eventHandlers.Add(105,BotDieEvent);
            _eventHandlers.Add(106,BotStatisticEvent);
            _eventHandlers.Add(114,BotAirdropEvent);
            _eventHandlers.Add(111,BotChangeAiMoveState);
            _eventHandlers.Add(113,BotChangeAiAimState);
            _eventHandlers.Add(116,BotChangeShotAvailable);
            _eventHandlers.Add(115,BotChangeWeaponEvent);

            _eventHandlers.Add(109,BotsData);
        }

        /// <summary>
        /// The sender id is not used. A code with no registered handler is dropped without error.
        /// </summary>
        private   void OnReciveEvent(byte eventId, object content, int senderid)
        {
           if(_eventHandlers.ContainsKey(eventId))
           {
               _eventHandlers[eventId].Invoke(content);
           }
        }

        /// <summary>
        /// Creates each listed bot that does not exist yet and then copies its statistics and AI
        /// state. Bots already known are skipped entirely, so their state is left unchanged.
        /// </summary>
        private  void BotListEvent(object content) {
            if(content is  PhotonStartBotData[] botLists) {
                for(int i=0;i<botLists.Length;i++) {
                    if(_botManager.GetBotById(botLists[i].Id)==null) {
                        IBot startBot=null;
                        // Only Deathmatch bots get a weapon and ammo here. In any mode other than
                        // Deathmatch or Survival, no bot is created and the state copy below is
                        // skipped.
                        if(_networkRoomDataProvider.GetGameMode()==EGameMode.Deathmatch) {
                            startBot=_botManager.CreateSpawnDetmatchBot(botLists[i].Id,false);
                            var test  = _weaponDataProvider.GetWeaponDataById(botLists[i].WeaponId);
                            var mainWeapon=_inventoryItemFactory.CreateWeapon(startBot,test.WeaponName);
                            var mainWeaponAmmo=_inventoryItemFactory.CreateAmmo(startBot,test.BulletName);

                            mainWeaponAmmo.Data.ChangeQuantity(9999999);

                            // The weapon and ammo must be in the inventory before the weapon is
                            // made current, and the animation controller is told last, after the
                            // current weapon has changed.
                            startBot.Inventory.Weapons.Push(mainWeapon);
                            startBot.Inventory.Ammos.Push(mainWeaponAmmo);
                            startBot.WeaponsContainer.SetCurrentWeapon(mainWeapon);
                            startBot.AvatarAnimationController.OnWeaponChange();
                        } else if(_networkRoomDataProvider.GetGameMode()==EGameMode.Survival) {
                             startBot=_botManager.CreateSpawnSurvivalBot(botLists[i].Id,false);
                        }

                        if(startBot!=null) {
                            startBot.StatisticContainer.SetKills(botLists[i].Kills);
                            startBot.StatisticContainer.SetDeaths(botLists[i].Deaths);
                            startBot.StatisticContainer.SetAssists(botLists[i].Assits);

                            startBot.AiModel.SetShotAvaialble(botLists[i].ShotAvailable);
                            startBot.AiModel.SetCurrentAiAimState(botLists[i].AimAimState,_charactersStorage.GetCharacterById(botLists[i].TargetCharacterId));
                            // A zero target position is the marker for no move target. For
                            // example, (0,0,0) becomes null, while (3,0,2) is passed on as a
                            // target.
                            Vector3? mTarget= botLists[i].TargetPosition!=Vector3.zero ? (Vector3?)botLists[i].TargetPosition : null;
                            startBot.AiModel.SetCurrentAiMoveState(botLists[i].AimMoveState,mTarget);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The content is unboxed directly, so anything other than a boxed int throws
        /// InvalidCastException instead of being skipped as the other handlers do.
        /// </summary>
        private  void AddBotEvent(object content) {
            var botId = (int)content;
            if(_networkRoomDataProvider.GetGameMode()==EGameMode.Deathmatch) {
                _botManager.CreateSpawnDetmatchBot(botId,false);
            } else if(_networkRoomDataProvider.GetGameMode()==EGameMode.Survival) {
                _botManager.CreateSpawnSurvivalBot(botId,false);
            }
        }
        private  void RemoveBotEvent(object content) {
            _botManager.RemoveBot((int)content);
        }
        /// <summary>
        /// Moves the bot to its spawn position, spawns it and then resets its hp to the maximum.
        /// </summary>
        private  void BotSpawnEvent(object content) {
            if(content is PhotonSpawnBotData spawnBotData) {
                var bot=_botManager.GetBotById(spawnBotData.Id);
                if(bot!=null) {
                    // If the agent state is on, it is switched off while the position is set and
                    // switched back on afterwards, so in both branches the position is set while
                    // the agent state is off.
                    if(bot.ControllersContainer.AvatarController.NavMeshAgentState) {
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
                        bot.ControllersContainer.AvatarController.SetPosition(spawnBotData.Position);
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                    } else {
                        bot.ControllersContainer.AvatarController.SetPosition(spawnBotData.Position);
                    }
                    bot.Spawn();
                    // Hp is set after Spawn, so the bot ends up at full health whatever Spawn did
                    // to it.
                    bot.Model.SetHp(bot.Model.MaxHp);
                }
            }
        }
        /// <summary>
        /// Passes the hit, weapon, damage, killer and assist data on to the bot model's die event.
        /// An unknown id is ignored.
        /// </summary>
        private  void BotDieEvent(object content){
            if(content is PhotonDieBotData dieBotData) {
                _botManager.GetBotById(dieBotData.Id)?.Model.RaiseDieEvent(
                    dieBotData.HitType,dieBotData.WeaponType,dieBotData.DamageType,dieBotData.KillerId,dieBotData.WeaponId,dieBotData.AssistsId
                );
            }
        }
        /// <summary>
        /// Overwrites the kill, death and assist counts with the received values; the values are
        /// not added to the existing counts.
        /// </summary>
        private  void BotStatisticEvent(object content) {
            if(content is PhotonStatBotData statData) {
                var bot=_botManager.GetBotById(statData.Id);
                if(bot!=null) {
                    bot.StatisticContainer.SetKills(statData.Kills);
                    bot.StatisticContainer.SetDeaths(statData.Deaths);
                    bot.StatisticContainer.SetAssists(statData.Assists);
                }
            }
        }
        private  void BotAirdropEvent(object content) {
            if(content is  PhotonAirdropBotData airdropBotData) {
                _botManager.GetBotById(airdropBotData.Id)?.AiModel.RaiseOnAirdrop(airdropBotData.StartPosition,airdropBotData.FinishPosition);
            }
        }
        /// <summary>
        /// Uses the same zero-means-no-target rule as the bot list before setting the move state.
        /// </summary>
        private void BotChangeAiMoveState(object content) {
            if(content is PhotonAiMoveBotData aiMoveBotData) {
                var bot=_botManager.GetBotById(aiMoveBotData.Id);
                Vector3? mTarget= aiMoveBotData.TargetPosition!=Vector3.zero ? (Vector3?)aiMoveBotData.TargetPosition : null;
                if(bot!=null) {
                    bot.AiModel.SetCurrentAiMoveState(aiMoveBotData.AiState,mTarget);
                }
            }
        }

        /// <summary>
        /// The aim state and target go to the AI model twice, first through the raise call and then
        /// through the set call, in that order. If no character is found for the target id, the
        /// result of that lookup is passed to both calls as it is.
        /// </summary>
        private  void BotChangeAiAimState(object content) {
            if(content is PhotonAiAimBotData photonAiAimBotData) {
                 var bot=_botManager.GetBotById(photonAiAimBotData.Id);
                 var target=_charactersStorage.GetCharacterById(photonAiAimBotData.TargetCharacterId);
                 if(bot!=null) {
                     bot.AiModel.RaiseCurrentAiAimState(photonAiAimBotData.AiState,target);
                 }
                if(bot!=null) {
                    bot.AiModel.SetCurrentAiAimState(photonAiAimBotData.AiState,target);
                }
            }
        }

        private   void BotChangeShotAvailable(object content) {
            if(content is PhotonBoolBotData botShotAData) {
                var bot=_botManager.GetBotById(botShotAData.Id);
                bot?.AiModel.SetShotAvaialble(botShotAData.Boolean);
            }
        }

        /// <summary>
        /// Adds a new weapon and ammo item on top of the inventory stacks and makes that weapon
        /// current. Only in Deathmatch is the ammo quantity changed.
        /// </summary>
        private   void BotChangeWeaponEvent(object content) {
            if(content is  PhotonWeaponBotData botWeaponData) {
                var bot=_botManager.GetBotById(botWeaponData.Id);
                if(bot!=null) {
                    var test  = _weaponDataProvider.GetWeaponDataById(botWeaponData.WeaponId);
                    var mainWeapon=_inventoryItemFactory.CreateWeapon(bot,test.WeaponName);
                    var mainWeaponAmmo=_inventoryItemFactory.CreateAmmo(bot,test.BulletName);

                    if(_networkRoomDataProvider.GetGameMode()==EGameMode.Deathmatch) {
                        mainWeaponAmmo.Data.ChangeQuantity(9999999);
                    }

                    bot.Inventory.Weapons.Push(mainWeapon);
                    bot.Inventory.Ammos.Push(mainWeaponAmmo);
                    bot.WeaponsContainer.SetCurrentWeapon(mainWeapon);
                    bot.AvatarAnimationController.OnWeaponChange();
                }
            }
        }

        /// <summary>
        /// The explicit cast gives null for null content, which is then skipped, but it throws
        /// InvalidCastException for content of any other type.
        /// </summary>
        private   void BotsData(object someObject) {
            var botDatas = (PhotonUpdateBotData[])someObject;
            if(botDatas != null) {
                for(int i=0;i<botDatas.Length;i++) {
                    var currBot=_botManager.GetBotById(botDatas[i].Id);
                    if(currBot!=null) {
                        // Hp is always taken from the update. The position is then corrected
                        // according to how far the local bot is from the received position.
                        currBot.Model.SetHp(botDatas[i].Hp);

                        float dist = Vector3.Distance(currBot.Position, botDatas[i].Position);
                        // Worked distances: 7 units teleports the bot, 3 units interpolates toward
                        // the new position at the bot's move speed, and 0.5 units clears the
                        // interpolation target with a null position and zero speed.
                        if(dist >= 5.0f) {
                            currBot?.ControllersContainer.AvatarController.SetPosition(botDatas[i].Position);
                        } else if(dist >= 1.0f) {
                            currBot?.ControllersContainer.AvatarController.SetIntepolatePosition(botDatas[i].Position, currBot.Model.MoveSpeed);
                        } else {
                            currBot?.ControllersContainer.AvatarController.SetIntepolatePosition(null, 0f);
                        }
                   }
                }
            }
        }
        /// <summary>
        /// Only unsubscribes from the network event system. The handler table is kept, so binding
        /// again afterwards throws.
        /// </summary>
        public   void Dispose() {
            _networkEventSystem.OnReciveEvent-=OnReciveEvent;
        }
    }
}
