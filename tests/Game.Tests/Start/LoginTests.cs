/*
 * Scripts the login screen: a two-character nickname must show an error, then a valid one must
 * load the Lobby scene and be saved.
 */
using System.IO;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;

namespace StartTests
{
    public class LoginTests
    {
        [Fact]
        public void LoginRefusesAShortNicknameThenSavesAValidOneAndLoadsTheLobby()
        {
            // A random name under the temp folder gives each run an unused path.
            Player.Start(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Player.Execute("wait 1");

            Player.Execute("type _nicknameInputField ab");
            Player.Execute("click _loginButton");
            Assert.Contains("_errorText: \"Nickname must be 4 to 12 characters long\"", Player.Screen());

            Player.Execute("type _nicknameInputField Player42");
            Player.Execute("click _loginButton");
            Player.Execute("wait 1");

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            // Reading back through the loader checks that the nickname was saved.
            Assert.Equal("Player42", new SharedDataLoader().Load().PlayerNickname);
            // Any exception the host recorded during the run fails the test.
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
