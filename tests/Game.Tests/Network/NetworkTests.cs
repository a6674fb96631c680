/*
 * Checks the Photon networking layer with components built directly on GameObjects, without the
 * UI. ConnectToLobby resets UnityHost, configures a PhotonConnector and reconnects it into the
 * lobby. JoinRoom then adds PhotonRooms and creates or joins a Survival room, so tests that need a
 * room call the two in that order. Simulated time moves forward through UnityHost.Run and
 * UnityHost.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityEventMediator.Controllers;
using Network.Interfaces;
using Network.PhotonCloud;
using PluginWrappers.Analytics.UnityAnalytics;
using PluginWrappers.PhotonTypes.Data;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Containers;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.AnalyticsEvents.Implementations;
using ShooterEngine.General.AutoConnector.Controllers;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace NetworkTests
{
    public class NetworkTests
    {
        private static GameObject ConnectToLobby()
        {
            UnityHost.Reset();
            var network = new GameObject("Network");
            network.AddComponent<PhotonConnector>().Configure("Jsons/PhotonConfig");
            Reconnect(network.GetComponent<PhotonConnector>());
            return network;
        }

        private static void Reconnect(PhotonConnector connector)
        {
            connector.Disconnect();
            // The lobby join runs as the callback after the game server connects; Run(0.2f) gives
            // both steps time to finish before JoinedInLobby is asserted.
            connector.ConnectToGameServer(CloudRegionCode.eu, () => connector.ConnectAndJoinLobby("lobby", null, null), null);
            UnityHost.Run(0.2f);
            Assert.True(connector.JoinedInLobby);
        }

        private static void JoinRoom(GameObject network)
        {
            // Creates or joins a room named Room on Map02 in Survival mode; Run lets the join
            // complete.
            network.AddComponent<PhotonRooms<EGameMode>>().CreateJoinRoom("Room", "Map02", 20, EGameMode.Survival, 1000, 0, null);
            UnityHost.Run(0.2f);
        }

        [Fact]
        public void AutoConnectorConnectsToTheBestRegionAndJoinsTheLobby()
        {
            UnityHost.Reset();
            var network = new GameObject("Network");
            var connector = network.AddComponent<PhotonConnector>();
            var sharedData = SharedData.GetDefault();
            var analytics = new AnalyticsEvents(new UnityAnalyticsController(), sharedData, null, null);
            // The auto connector gets the connector, a ping provider, shared data and analytics,
            // and stores the chosen region in sharedData.PreferredRegion.
            var autoConnector = new AutoConnector(connector, network.AddComponent<PhotonPingProvider>(), sharedData, analytics);
            var mediator = new UnityEventMediator();
            mediator.Register(autoConnector);
            var regions = new[] { CloudRegionCode.asia, CloudRegionCode.ru, CloudRegionCode.us };
            var completed = false;

            autoConnector.ConnectToBestServer(regions, () => completed = true);
            // For 15 frames, advances both the mediator's update, which drives the auto connector,
            // and the host frame.
            for (var frame = 0; frame < 15; frame++)
            {
                mediator.CustomUpdate(Time.deltaTime);
                UnityHost.Frame();
            }

            Assert.True(completed);
            Assert.True(connector.JoinedInLobby);
            // The preferred region must be one of the three candidates passed in.
            Assert.Contains(sharedData.PreferredRegion, regions);
        }

        [Fact]
        public void PlayerPropertySetReachesTheStatisticContainerSubscribedToIt()
        {
            var network = ConnectToLobby();
            JoinRoom(network);
            var playerView = new PhotonObjectCreator().Instantiate("Characters/Players/Soldier", Vector3.zero, Quaternion.identity, 0);
            var properties = playerView.AddComponent<PhotonPlayerProperties>();
            var statistics = new StatisticContainer();
            statistics.SetNetworkPlayerProperties(properties);

            // Setting kills on the player properties must reach the subscribed StatisticContainer
            // after one frame.
            properties.SetProperty("kills", 3);
            UnityHost.Frame();

            Assert.Equal(3, statistics.Kills);
        }

        [Fact]
        public void BotSyncDatumCrossesTheWireThroughItsSerializer()
        {
            var network = ConnectToLobby();
            JoinRoom(network);
            var events = network.AddComponent<PhotonEventSystem>();
            var sent = new PhotonAiMoveBotData { Id = 42, AiState = EBotAiState.Moving, TargetPosition = new Vector3(10f, 2f, -35f) };
            object received = null;
            events.OnReciveEvent += (code, content, sender) => received = content;

            // Event code 111 is raised to all players, so the sender also receives it through
            // OnReciveEvent.
            events.MasterRaiseEvent(111, sent, ETargetGroup.All);
            UnityHost.Run(0.2f);

            var datum = Assert.IsType<PhotonAiMoveBotData>(received);
            // A different instance arriving shows that the datum went through serialization and
            // was not passed by reference.
            Assert.NotSame(sent, datum);
            Assert.Equal((42, EBotAiState.Moving), (datum.Id, datum.AiState));
            // The position is compared within 0.05 and not exactly.
            Assert.True(Vector3.Distance(sent.TargetPosition, datum.TargetPosition) < 0.05f);
        }
    }
}
