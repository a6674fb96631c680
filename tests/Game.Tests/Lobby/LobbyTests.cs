/*
 * Drives the running game through UnityPlayer's Player commands (start, type, click, drag, wait)
 * to check the lobby end to end: window navigation, matchmaking, the room selector and settings
 * persistence. Every test begins with StartInLobby, which logs in as Player42 and asserts that the
 * Lobby scene is active. StartInLobbyWithRooms also seeds a PlayerPrefs file and the PHOTON_ROOMS
 * variable, so that other players' rooms exist when the world starts. Assertions read the scene
 * text from Player.Screen, the active scene, Photon room state and saved shared data. Tests that
 * pass one data path to several Player.Start calls depend on what was written to that folder
 * carrying over.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Views;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;

namespace LobbyTests
{
    public class LobbyTests
    {
        /// <summary>
        /// Fails at once if login did not reach the Lobby scene, so later steps never run against
        /// the login screen; the waits of 1 and 2 give the login UI and the scene load time to
        /// finish.
        /// </summary>
        private static void StartInLobby(string dataPath)
        {
            Player.Start(dataPath);
            Player.Execute("wait 1");
            Player.Execute("type _nicknameInputField Player42");
            Player.Execute("click _loginButton");
            Player.Execute("wait 2");
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Returns a new random path under the temp folder without creating it; only
        /// StartInLobbyWithRooms creates the folder, because it writes a file there first.
        /// </summary>
        private static string NewDataPath() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        // The README's rooms file of other players (a Survival room 5/30 on City, a full Deathmatch room, a Deathmatch room on Desert
        // for the danger and AB group 0 of a new player) is read when the world starts; the player is put in AB group 0.
        private static void StartInLobbyWithRooms([CallerFilePath] string here = null)
        {
            var dataPath = NewDataPath();
            Directory.CreateDirectory(dataPath);
            // ABTestsGroups is stored as a JSON string inside the JSON object, which is why its
            // quotes are escaped twice.
            File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs.json"), "{\"ABTestsGroups\":\"[{\\\"Id\\\":2,\\\"GroupValue\\\":0}]\"}");
            // CallerFilePath is filled in at compile time with this source file's path, so the
            // rooms stub is found relative to the test source and not the working directory.
            System.Environment.SetEnvironmentVariable("PHOTON_ROOMS", Path.Combine(Path.GetDirectoryName(here), "../../../stubs/Photon/Rooms.json"));
            try
            {
                StartInLobby(dataPath);
            }
            finally
            {
                // Cleared in finally, even when the login assertion throws, so that later tests
                // using plain StartInLobby start without the seeded rooms.
                System.Environment.SetEnvironmentVariable("PHOTON_ROOMS", null);
            }
        }

        [Fact]
        public void TheLobbyShowsTheMainMenuAndRefusesAClosedWindowsButton()
        {
            StartInLobby(NewDataPath());
            Assert.Contains("MainMenuView/_battleGameButton", Player.Screen());
            Assert.DoesNotContain("ShopSkinsView", Player.Screen());

            // The bank button belongs to ShopSkinsView, which the screen check above shows is not
            // open; the click must leave the bank hidden (alpha 0) and raise no exception.
            Player.Execute("click ShopSkinsView/_openBankButton");

            Assert.Equal(0f, Object.FindObjectOfType<ShopBankView>().GetComponent<CanvasGroup>().alpha);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void EveryTabOpensItsWindowFromTheMainMenuAndTheRoomsTabHidesWithIt()
        {
            var dataPath = NewDataPath();
            StartInLobby(dataPath);
            // Tab names are taken from paths shaped like "SomethingView/Name/Button" on the first
            // screen, so the test follows whatever tabs the lobby shows.
            var tabs = Regex.Matches(Player.Screen(), @"View/(\w+)/Button").Select(m => m.Groups[1].Value).ToList();
            var opened = new List<ELobbyWindowType>();
            foreach (var tab in tabs)
            {
                // Restarts in the same folder before each tab, so every click starts from the main
                // menu.
                StartInLobby(dataPath);
                // Each restart builds a new window state machine, so the subscription is made
                // again each time; the count check at the end expects one window change per tab
                // click.
                GameTests.GameTests.GameContainer().Resolve<IWindowFSM<ELobbyWindowType>>().OnChangeWindow += opened.Add;
                Player.Execute($"click {tab}/Button");
                Assert.Empty(UnityHost.Exceptions);
            }

            StartInLobby(dataPath);
            // Opening the skins shop from a fresh main menu must still show the SelectMode tab but
            // hide the RoomSelectorWindow tab.
            Player.Execute("click ShopSkins/Button");
            Player.Execute("wait 1");
            Assert.Contains("LobbyWindowsView/SelectMode/Button", Player.Screen());
            Assert.DoesNotContain("RoomSelectorWindow/Button", Player.Screen());
            // Confirms the rooms tab was among those on the main menu, so its absence above comes
            // from leaving the main menu.
            Assert.Contains("RoomSelectorWindow", tabs);
            Assert.Equal(tabs.Count, opened.Count);
        }

        [Fact]
        public void SurvivalFromTheModeWindowMatchesIntoARoomAndLoadsTheGameScene()
        {
            StartInLobby(NewDataPath());

            Player.Execute("click _battleGameButton");
            Player.Execute("click SelectModeView/_survivalButton");
            Player.Execute("wait 3");

            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // The room's "C2" custom property holds the mode name that matchmaking used.
            Assert.Equal("Survival", PhotonNetwork.room.CustomProperties["C2"]);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ARoomMadeInTheRoomCreatorIsPlayedAndGoneFromTheRoomSelectorAfterLeaving()
        {
            StartInLobby(NewDataPath());
            Player.Execute("click RoomSelectorWindow/Button");
            Player.Execute("click RoomSelectorControllerView/_createButton");
            Player.Execute("click RoomCreatorControllerView/_survivalButton");
            Player.Execute("type _roomNameInputField MyRoom");
            Player.Execute("click _createRoomButton");
            Player.Execute("wait 3");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal("MyRoom", PhotonNetwork.room.Name);

            // Leaving needs the exit button and then the confirming action in the message box
            // before the lobby loads again.
            Player.Execute("click _exitButton");
            Player.Execute("click MessageBoxControllerView/_actionButton");
            Player.Execute("wait 3");
            Player.Execute("click RoomSelectorWindow/Button");
            Player.Execute("wait 0.5");

            // After the only player leaves, the room created by this test must no longer be
            // listed.
            Assert.Contains("RoomSelectorControllerView/_noRoomsFoundText", Player.Screen());
            Assert.DoesNotContain("RoomRow", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheRoomSelectorListsTheRoomsOfOtherPlayersJoinsOneAndRefusesAFullOne()
        {
            StartInLobbyWithRooms();
            Player.Execute("click RoomSelectorWindow/Button");
            Player.Execute("wait 0.5");
            Assert.Contains("_mapNameText: \"City\"", Player.Screen());
            Assert.Contains("_playerCountText: \"5/30\"", Player.Screen());
            Assert.Contains("_playerCountText: \"10/10\"", Player.Screen());

            // Rows are picked by the index after the button path; joining row 2, which the test
            // expects to be refused, must leave the player in the Lobby.
            Player.Execute("click RoomRow/_joinButton 2");
            Player.Execute("wait 1");
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);

            Player.Execute("click RoomRow/_joinButton 1");
            Player.Execute("wait 3");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // Row 1 is the Survival room on City; a tuple compares the name and the mode in one
            // assertion.
            Assert.Equal(("CitySurvivors", "Survival"), (PhotonNetwork.room.Name, PhotonNetwork.room.CustomProperties["C2"]));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void MatchmakingJoinsTheListedRoomThatFitsAndItKeepsItsPlayersAfterLeaving()
        {
            StartInLobbyWithRooms();
            Player.Execute("click _battleGameButton");
            // From the seeded rooms, Deathmatch matchmaking is expected to pick DesertDuel and not
            // the full Deathmatch room.
            Player.Execute("click SelectModeView/_deathmatchButton");
            Player.Execute("wait 3");
            Assert.Equal("DesertDuel", PhotonNetwork.room.Name);

            Player.Execute("click _exitButton");
            Player.Execute("click MessageBoxControllerView/_actionButton");
            Player.Execute("wait 3");
            Player.Execute("click RoomSelectorWindow/Button");
            Player.Execute("wait 0.5");

            // Once this player has left, the room still lists 3 of 10 players.
            Assert.Contains("_playerCountText: \"3/10\"", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ANicknameTypedInTheSettingsIsSavedAndAShortOneIsRefusedWithTheOldOneBack()
        {
            var log = new List<string>();
            StartInLobby(NewDataPath());
            // Output is sent to a list so the analytics line can be checked; it goes back to the
            // console before the assertions.
            UnityHost.Output = log.Add;
            Player.Execute("click SettingsGeneralView/_openButton");
            Player.Execute("type SettingsGeneralView/_nicknameInputField NewName7");
            // "ab" has 2 characters, below the 4 to 12 range, so it must be rejected and the field
            // must show the last valid name, NewName7.
            Player.Execute("type SettingsGeneralView/_nicknameInputField ab");
            Player.Execute("wait 0.5");
            Assert.Contains("_nicknameErrorText: \"Nickname must be 4 to 12 characters long\"", Player.Screen());
            Assert.Contains("_nicknameInputField: \"NewName7\"", Player.Screen());
            Player.Execute("click SettingsGeneralView/_closeButton");
            UnityHost.Output = System.Console.WriteLine;

            Assert.Equal("NewName7", new SharedDataLoader().Load().PlayerNickname);
            // The analytics event records both the old name, Player42, and the new name, with
            // Lobby as the source.
            Assert.Contains("[Analytics] change_settings {\"old_name\":\"Player42\",\"new_name\":\"NewName7\",\"source\":\"Lobby\"}", log);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void MusicVolumeAndLanguageSetInTheSettingsAreKeptAfterARestart()
        {
            var dataPath = NewDataPath();
            StartInLobby(dataPath);
            Player.Execute("click SettingsGeneralView/_openButton");
            // Drags the slider 30 units to the left; the test expects it to stop at 0.2.
            Player.Execute("drag _musicVolumeSlider -30 0");
            Player.Execute("click SettingsLanguageView/_openButton");
            Player.Execute("click _russianButton");
            // Quitting and starting again in the same folder checks that the volume and the
            // language were saved, not just held in memory.
            UnityHost.Quit();

            StartInLobby(dataPath);
            Player.Execute("click SettingsGeneralView/_openButton");
            Player.Execute("wait 0.5");

            Assert.Equal(0.2f, new SharedDataLoader().Load().MusicVolume);
            Assert.Contains("_musicVolumeSlider: 0.2", Player.Screen());
            // The danger label now appears in Russian, which shows that the language choice
            // survived the restart.
            Assert.Contains("_playerDangerText: \"Уважение: 1000\"", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
