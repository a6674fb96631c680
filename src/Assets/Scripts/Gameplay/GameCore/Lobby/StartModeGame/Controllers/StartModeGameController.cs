/*
 * Starts an online match for a chosen game mode. It reads the room size limit and the ping
 * threshold from config, picks a random enabled map, and then either creates or joins a randomly
 * named room or goes through filtered matchmaking, depending on the current ping. Both paths share
 * the same callback shape: success loads the mode's scene asynchronously, and failure shows a
 * localized error box whose OK returns to the Login scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Network.Interfaces;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Matchmaking.Interafeces;
using ShooterEngine.GameCore.Lobby.StartModeGame.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using EConfigProperty = ShooterEngine.General.Enums.EConfigProperty;
using ESceneType = global::General.Enums.ESceneType;

namespace ShooterEngine.GameCore.Lobby.StartModeGame.Controllers
{
	public class StartModeGameController : IStartModeGameController
	{

		private readonly IConfigsProvider<EConfigProperty> _configsProvider;

		private readonly IMapInfoDataProvider _mapInfoDataProvider;

		private readonly IMatchmakingRules _matchmakingRules;

		private readonly IMessageBox _messageBox;

		private readonly INetworkMatchmaking<EGameMode> _networkMatchmaking;

		private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;

		private readonly INetworkRoomCreator<EGameMode> _networkRoomCreator;
		
		private readonly ISceneNavigation<ESceneType> _sceneNavigation;

		private readonly ITranslator _translator;

		private readonly IABTestLandingAreaTime _aBTestLandingAreaTime;
		
		private readonly SharedData _sharedData;

		public StartModeGameController(IConfigsProvider<EConfigProperty> configsProvider, ISceneNavigation<ESceneType> sceneNavigation, INetworkRoomCreator<EGameMode> networkRoomCreator, IMapInfoDataProvider mapInfoDataProvider, IMessageBox messageBox, INetworkPingProvider<CloudRegionCode> networkPingProvider, INetworkMatchmaking<EGameMode> networkMatchmaking, IMatchmakingRules matchmakingRules, ITranslator translator, SharedData sharedData, IABTestLandingAreaTime aBTestLandingAreaTime)
		{
			_configsProvider = configsProvider;
			_mapInfoDataProvider = mapInfoDataProvider;
			_matchmakingRules = matchmakingRules;
			_messageBox = messageBox;
			_networkMatchmaking = networkMatchmaking;
			_networkPingProvider = networkPingProvider;
			_networkRoomCreator = networkRoomCreator;
			_sceneNavigation = sceneNavigation;
			_sharedData = sharedData;
			_translator = translator;
			_aBTestLandingAreaTime = aBTestLandingAreaTime;
		}

		public void StartGame(EGameMode gameMode)
		{
			// Only these three modes have a room size entry; any other mode makes the lookup below
			// throw KeyNotFoundException.
			var gameModeToConfigEnum = new Dictionary<EGameMode, EConfigProperty>
			{
				{EGameMode.Deathmatch, EConfigProperty.MaxCharactersCountInDeathmatch},
				{EGameMode.Survival, EConfigProperty.MaxCharactersCountInSurvival},
				{EGameMode.Polygon, EConfigProperty.MaxCharactersCountInPolygon},
			};

			// Polygon has its own scene, and every other mode loads the shared Game scene.
			ESceneType sceneForLoading =
				gameMode == EGameMode.Polygon ? ESceneType.Polygon : ESceneType.Game;

			int maxPing = _configsProvider.GetIntegerValue(EConfigProperty.MaxPingForOnlinePlay);
			int maxCharactersInRoom = _configsProvider.GetIntegerValue(gameModeToConfigEnum[gameMode]);
			// Ordering by a random value for each element shuffles the maps, and the first enabled
			// one in that order is taken, so the pick varies among enabled maps from call to call.
			string randomMapName = _mapInfoDataProvider.GetAllMapsInfo().
				OrderBy(m => UnityEngine.Random.value).
				FirstOrDefault(m => m.Enabled).Key;

			// When the measured ping exceeds the configured maximum, no matchmaking filter is used
			// and a room named Room plus a number from 1000 to 9998 is created or joined directly
			// (the int upper bound of Random.Range is exclusive). Otherwise JoinOrCreateRoom
			// matches against the filter built for this mode and room size.
			if (_networkPingProvider.GetPing() > maxPing)
			{
				_networkRoomCreator.CreateJoinRoom($"Room{UnityEngine.Random.Range(1000, 9999)}",
				randomMapName,
				maxCharactersInRoom,
				gameMode,
				_sharedData.PlayerDangerInternal,
				_aBTestLandingAreaTime.GroupId,
				(bool roomCreated) =>
				{
					if (roomCreated)
					{
						_sceneNavigation.LoadSceneAsync(sceneForLoading);
					}
					else
					{
						// The OK handler uses the synchronous LoadScene and sends the player to
						// Login instead of retrying.
						_messageBox.ShowMessage(_translator.Get("ERROR"), _translator.Get("CONNECTION_FAILED"), () =>
						{
							_sceneNavigation.LoadScene(ESceneType.Login);
						}, _translator.Get("OK"));
					}
				});
			}
			else
			{
				_networkMatchmaking.JoinOrCreateRoom(randomMapName,
				maxCharactersInRoom,
				gameMode,
				_matchmakingRules.GetSqlFilter(gameMode, maxCharactersInRoom),
				_sharedData.PlayerDangerInternal,
				_aBTestLandingAreaTime.GroupId,
				(bool result) =>
				{
					if (result)
					{
						_sceneNavigation.LoadSceneAsync(sceneForLoading);
					}
					else
					{
						_messageBox.ShowMessage(_translator.Get("ERROR"), _translator.Get("CONNECTION_FAILED"), () =>
						{
							_sceneNavigation.LoadScene(ESceneType.Login);
						}, _translator.Get("OK"));
					}
				});
			}
		}
	}
}
