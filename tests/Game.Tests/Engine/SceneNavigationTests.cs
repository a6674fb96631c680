/*
 * Checks that loading a registered scene makes it the active Unity scene, runs the scene's factory
 * to build an infrastructure, and calls its Initialization exactly once. Loading a scene that was
 * never added must throw.
 */
using System;
using Engine.Extensions.SceneNavigation.Controllers;
using Engine.Extensions.Unity.UnityApi.Controllers;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure;
using UnityEngine;

namespace EngineTests
{
    public class SceneNavigationTests
    {
        private enum ETestScene
        {
            Login,
            Lobby
        }

        private class CoroutineHost : MonoBehaviour
        {
        }

        private class TestInfrastructure : InfrastructureTemplate
        {
            public int Initializations;

            public TestInfrastructure(IUnityAPI unityApi) : base(unityApi)
            {
            }

            public override void Initialization()
            {
                Initializations++;
            }
        }

        [Fact]
        public void LoadSceneCreatesTheInfrastructureAndInitializesIt()
        {
            UnityHost.Reset();
            // The empty component supplies StartCoroutine, StopCoroutine and StopAllCoroutines as
            // delegates to UnityAPI.
            var host = new GameObject("Host").AddComponent<CoroutineHost>();
            var unityApi = new UnityAPI(host.StartCoroutine, host.StopCoroutine, host.StopAllCoroutines);
            var sceneNavigation = new SceneNavigation<ETestScene>(unityApi);
            TestInfrastructure infrastructure = null;
            sceneNavigation.AddScene(ETestScene.Login, new Scene(() => infrastructure = new TestInfrastructure(unityApi)));

            sceneNavigation.LoadScene(ETestScene.Login);
            // The assertions run after one frame has been stepped, so the load and initialization
            // are expected to be done by then.
            UnityHost.Frame();

            Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(1, infrastructure.Initializations);
            // Lobby was never registered with AddScene.
            Assert.Throws<Exception>(() => sceneNavigation.LoadScene(ETestScene.Lobby));
        }
    }
}
