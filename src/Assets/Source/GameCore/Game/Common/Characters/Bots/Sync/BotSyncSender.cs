/*
 * Sends this client's bot state to other room members as network events. BindSendEvents subscribes
 * to connection, master-change and character add/remove events, and Dispose removes those four
 * subscriptions. When a bot is added, handlers are attached to its spawn, death, statistics, AI
 * and weapon events; these forward changes only while the bot is local. CustomUpdate runs only on
 * the master while bots exist and sends batched health and position updates on a fixed interval. A
 * newly connected player receives one full snapshot of every bot from the master.
 */
using System;
using System.Collections.Generic;
using Network.Interfaces;
using PluginWrappers.PhotonTypes.Data;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.NetworkEvents;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync
{
	public class BotSyncSender : IBotSyncSender
	{
		/// <summary>
		/// Interval in seconds between batched update events; SyncBotData counts _syncBotDataTimer
		/// down from this value.
		/// </summary>
		private const float SyncBotDataDelay = 0.15f;
		
		private readonly IBotManager _botManager;
		private readonly ICharactersStorage _charactersStorage;
		private readonly INetworkEventSystem _networkEventSystem;

		private float _syncBotDataTimer;

		public BotSyncSender(IBotManager botManager, ICharactersStorage charactersStorage,
			INetworkEventSystem networkEventSystem)
		{
			_botManager = botManager;
			_charactersStorage = charactersStorage;
			_networkEventSystem = networkEventSystem;
		}

		public void BindSendEvents()
		{
			// Nothing is sent until this runs. Handlers attached to each bot in OnAddCharacter are
			// not removed by Dispose.
			_networkEventSystem.OnPlayerConnected += OnPlayerConnected;
			_networkEventSystem.OnChangeMaster += OnChangeMaster;
			_charactersStorage.OnAddCharacter += OnAddCharacter;
			_charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
		}

		private void OnPlayerConnected(int playerId)
		{
			if (_botManager.BotsCount == 0)
			{
				return;
			}

			// Only the master answers a new connection, so the joining player gets one snapshot
			// and not one from every client.
			if (!_networkEventSystem.LocalPlayerIsMaster)
			{
				return;
			}

			var photonDatas = new List<PhotonStartBotData>();
			
			foreach (var bot in _botManager.GetBots())
			{
				// Empty values become sentinels: no target character gives id -1, no target
				// position gives Vector3.zero, and no current weapon gives weapon id 0.
				var photonData = new PhotonStartBotData
				{
					Id = bot.Id,
					Kills = bot.StatisticContainer.Kills,
					Deaths = bot.StatisticContainer.Deaths,
					Assits = bot.StatisticContainer.Assists,
					ShotAvailable = bot.AiModel.ShotAvaialble,
					TargetCharacterId = bot.AiModel.TargetCharacter?.Id ?? -1,
					Position = bot.Position,
					TargetPosition = bot.AiModel.TargetPosition ?? Vector3.zero,
					AimAimState = bot.AiModel.CurrentAiAimState,
					AimMoveState = bot.AiModel.CurrentAiMoveState,
					WeaponId = bot.WeaponsContainer.CurrentWeapon?.WeaponData.Id ?? 0
				};
				
				photonDatas.Add(photonData);
			}
			
			_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_START_BOTS, photonDatas.ToArray(),
				ETargetGroup.Others);
		}

		private void OnChangeMaster(int masterId)
		{
			// When this client becomes master, it marks every bot local, so the IsLocal checks in
			// the per-bot handlers let this client send their events from then on.
			if (_networkEventSystem.LocalPlayerIsMaster)
			{
				foreach (var bot in _botManager.GetBots())
				{
					bot.SetIsLocal(true);
				}
			}
		}
		
		private void OnAddCharacter(ICharacter character)
		{
			if (character.IsBot)
			{
				// Announces the bot id first, then hooks the bot's events. The add event goes out
				// for any character flagged IsBot, but the handlers are attached only if it also
				// implements IBot.
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_ADD_BOT, character.Id, ETargetGroup.Others);

				if (character is IBot bot)
				{
					character.OnSpawn += () => OnBotSpawn(character);
					character.StatisticContainer.OnChange += () => OnStatisticChange(character);
					character.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) =>
						OnBotDie(character, hitType, weaponType, damageOwnerId, weaponId, assits);
					bot.AiModel.OnAirdrop += (start, finish) =>
						OnBotAirDrop(bot, start, finish);
					bot.AiModel.OnChangeMoveAiState += (state, position) => OnBotChangeMoveAiState(bot, state, position);
					bot.AiModel.OnChangeAimAiState += (state, target) => OnBotChangeAimState(bot, state, target);
					bot.AiModel.OnChangeShotAvaialble += (state) => OnBotChangeShotAvailable(bot, state);
					bot.WeaponsContainer.OnChangeCurrentWeapon += weaponKey => BotCurrentWeaponChange(bot);
					// Sends the current weapon right away, so other clients know it before the
					// first weapon change.
					BotCurrentWeaponChange(bot);
				}
			}
		}

		private void OnRemoveCharacter(ICharacter character)
		{
			if (character.IsBot)
			{
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_REMOVE_BOT, character.Id,
					ETargetGroup.Others);
			}
		}
		
		private void BotCurrentWeaponChange(ICharacter character)
		{
			if (character.WeaponsContainer.HasWeapon)
			{
				var data = new PhotonWeaponBotData() {Id = character.Id, WeaponId = character.WeaponsContainer.CurrentWeapon.WeaponData.Id};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_CHANGE_WEAPON, data, ETargetGroup.Others);
			}
		}

		private void OnBotSpawn(ICharacter character)
		{
			// The IsLocal check keeps clients that do not control this bot from sending duplicate
			// events; the same check guards each per-bot handler below.
			if (character.IsLocal)
			{
				var data = new PhotonSpawnBotData() {Id = character.Id, Position = character.Position};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_SPAWN_BOT, data, ETargetGroup.Others);
			}
		}

		private void OnBotDie(ICharacter character, EHitType hitType, EWeaponType weaponType, int killerId, int weaponId,
			int[] assistIds)
		{
			if (character.IsLocal)
			{
				var data = new PhotonDieBotData()
				{
					Id = character.Id, KillerId = killerId, AssistsId = assistIds, HitType = hitType,
					WeaponType = weaponType, WeaponId = weaponId
				};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_DIE_BOT, data, ETargetGroup.Others);
			}
		}
		
		private void OnStatisticChange(ICharacter character)
		{
			if (character.IsLocal)
			{
				var data = new PhotonStatBotData()
				{
					Id = character.Id, Kills = character.StatisticContainer.Kills,
					Deaths = character.StatisticContainer.Deaths, Assists = character.StatisticContainer.Assists
				};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_STAT_BOT, data, ETargetGroup.Others);
			}
		}

		private void OnBotAirDrop(ICharacter character, Vector3 positionStart, Vector3 positionFinish)
		{
			if (character.IsLocal)
			{
				var data = new PhotonAirdropBotData() {Id = character.Id, StartPosition = positionStart, FinishPosition = positionFinish};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_AIRDROP_BOT, data, ETargetGroup.Others);
			}
		}

		private void OnBotChangeMoveAiState(ICharacter character, EBotAiState state, Vector3? targetPosition)
		{
			if (character.IsLocal)
			{
				// A missing target position is sent as Vector3.one. This event goes to All,
				// including the sender, while the other bot events go to Others.
				var data = new PhotonAiMoveBotData() {Id = character.Id, AiState = state, TargetPosition = targetPosition ?? Vector3.one};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_CHANGE_MOVE_AI_BOT, data, ETargetGroup.All);
			}
		}

		private void OnBotChangeAimState(ICharacter character, EBotAiState state, ICharacter targetCharacter)
		{
			if (character.IsLocal)
			{
				var data = new PhotonAiAimBotData()
					{Id = character.Id, AiState = state, TargetCharacterId = targetCharacter?.Id ?? -1};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_CHANGE_AIM_AI_BOT, data,
					ETargetGroup.Others);
			}
		}
		
		private void OnBotChangeShotAvailable(ICharacter character, bool state)
		{
			if (character.IsLocal)
			{
				var data = new PhotonBoolBotData() {Id = character.Id, Boolean = state};
				_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_CHANGE_SHOT_AVAILABLE, data,
					ETargetGroup.Others);
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_botManager.BotsCount == 0)
			{
				return;
			}
			
			if (!_networkEventSystem.LocalPlayerIsMaster)
			{
				return;
			}
			
			SyncBotData(deltaTime);
		}

		private void SyncBotData(float deltaTime)
		{
			// The timer starts at 0, so the first call sends at once. It is reset to the full
			// delay, not carried over, so at 0.1 s frames it goes 0, -0.1 (send), 0.15, 0.05,
			// -0.05 (send), which sends every 0.2 s.
			_syncBotDataTimer -= deltaTime;
			
			if (_syncBotDataTimer <= 0f)
			{
				_syncBotDataTimer = SyncBotDataDelay;

				if (_botManager.BotsCount > 0)
				{
					var dataPhotons = new List<PhotonUpdateBotData>();

					foreach (var bot in _botManager.GetBots())
					{
						if (bot.IsLocal)
						{
							var data = new PhotonUpdateBotData()
							{
								Id = bot.Id, Hp = bot.Model.Hp, Position = bot.Position + bot.Model.Velocity / 2f,
							};
							
							dataPhotons.Add(data);
						}
					}

					// If no bot is local, no update event is raised.
					if (dataPhotons.Count > 0)
					{
						_networkEventSystem.MasterRaiseEvent(NetworkBotEventCodes.RPC_UPDATE_BOTS, dataPhotons.ToArray(),
							ETargetGroup.Others);	
					}
				}
			}
		}

		public void Dispose()
		{
			_charactersStorage.OnAddCharacter -= OnAddCharacter;
			_charactersStorage.OnRemoveCharacter-= OnRemoveCharacter;
			_networkEventSystem.OnPlayerConnected -= OnPlayerConnected;
			_networkEventSystem.OnChangeMaster -= OnChangeMaster;
		}
	}
}
