/*
 * Loads Unity scenes by an enum key whose ToString must match the scene name, and builds each
 * scene's infrastructure once it has loaded. LoadScene switches synchronously and finishes in the
 * sceneLoaded handler. LoadSceneAsync first loads a loading scene, then runs a coroutine that
 * loads the target in the background, activates it and initializes it. Both paths dispose the
 * previously loaded scene's infrastructure and refuse to start while another load is pending.
 * CustomUpdate publishes the progress, and StopLoadScene aborts a background load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = System.Object;

namespace Engine.Extensions.SceneNavigation.Controllers
{
	public class SceneNavigation<TSceneType> : ISceneNavigation<TSceneType>,
	                                           IUpdatable
		where TSceneType : struct
	{
		private readonly IDictionary<TSceneType, IScene> _scenes;
		private readonly IUnityAPI                       _unityApi;

		/// <summary>
		/// These are static, so all instances of the same closed generic type share one pending
		/// load, one loaded scene and one loading scene.
		/// </summary>
		private static TSceneType _currentLoadingSceneName;
		private static IScene     _currentLoadingScene;
		private static IScene     _currentLoadedScene;

		private static TSceneType _loadingSceneName;
		private static IScene     _loadingScene;

		private AsyncOperation _asyncOperation;

		public bool SceneIsLoading       { get; private set; }
		public float SceneLoadingProgress { get; private set; }

		public SceneNavigation(IUnityAPI unityApi)
		{
			_scenes = new Dictionary<TSceneType, IScene>();
			_unityApi = unityApi;

			SceneIsLoading = false;
		}

		public void AddScene(TSceneType sceneType, IScene scene)
		{
			if (_scenes.ContainsKey(sceneType))
			{
				throw new Exception($"Error. Scene, for sceneType: {sceneType} - exist");
			}

			Debug.Log($"SceneNavigation: added scene - {sceneType}");
			
			_scenes[sceneType] = scene;
		}

		public void SetLoadingScene(TSceneType sceneType, IScene loadingScene)
		{
			_loadingSceneName = sceneType;
			_loadingScene     = loadingScene;
		}

		public void LoadScene(TSceneType sceneType)
		{
			if (!_scenes.ContainsKey(sceneType))
			{
				throw new Exception($"Error. Scene, for sceneType: {sceneType} - not exist");
			}

			// When the target is already the active scene, nothing is reloaded. On the first such
			// call its infrastructure is only created and initialized; later calls return at once.
			if (SceneManager.GetActiveScene().name == sceneType.ToString())
			{
				if (_currentLoadedScene == null)
				{
					_currentLoadedScene = _scenes[sceneType];
					_currentLoadedScene.CreateInfrastucture();
					_currentLoadedScene.Infrastructure.Initialization();

					SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
				}

				return;
			}

			// A pending load blocks any new one until its handler or coroutine clears
			// _currentLoadingScene.
			if (_currentLoadingScene != null)
			{
				throw new Exception($"Error. Current loading scene: {_currentLoadingSceneName}. Skip this load");
			}

			_currentLoadingSceneName = sceneType;
			_currentLoadingScene     = _scenes[_currentLoadingSceneName];

			// The old scene is torn down before the switch, then garbage and unused assets are
			// released so both scenes are not held in memory at once.
			_currentLoadedScene?.Infrastructure.Dispose();

			GC.Collect();
			Resources.UnloadUnusedAssets();

			// The handler unsubscribes itself once it has handled the target scene.
			SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;

			SceneManager.LoadScene(_currentLoadingSceneName.ToString());
		}

		public void LoadSceneAsync(TSceneType sceneType)
		{
			SceneLoadingProgress = 0;
			
			if (!_scenes.ContainsKey(sceneType))
			{
				throw new Exception($"Error. Scene, for sceneType: {sceneType} - not exist");
			}

			if (_currentLoadingScene != null)
			{
				throw new Exception($"Error. Current loading scene: {_currentLoadingSceneName}. Skip this load");
			}

			_currentLoadingSceneName = sceneType;
			_currentLoadingScene     = _scenes[_currentLoadingSceneName];

			_currentLoadedScene?.Infrastructure.Dispose();

			GC.Collect();
			Resources.UnloadUnusedAssets();

			SceneManager.sceneLoaded += SceneManagerOnSceneLoadedAsync;

			// This loads the scene set by SetLoadingScene, not the requested one, so
			// SetLoadingScene must be called first. The requested scene is loaded later by the
			// coroutine.
			SceneManager.LoadScene(_loadingSceneName.ToString());
		}

		private void SceneManagerOnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode loadSceneMode)
		{
			if (_currentLoadingScene != null && scene.name == _currentLoadingSceneName.ToString())
			{
				_currentLoadingScene.CreateInfrastucture();
				_currentLoadingScene.Infrastructure.Initialization();

				_currentLoadedScene =
					_scenes[_currentLoadingSceneName];

				_currentLoadingScene = null;

				SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
			}
		}
		
		private void SceneManagerOnSceneLoadedAsync(UnityEngine.SceneManagement.Scene scene, LoadSceneMode loadSceneMode)
		{
			// Handles only the first sceneLoaded callback, which is for the loading scene. Its
			// infrastructure is created but not initialized, and then the background load starts.
			if (!SceneIsLoading)
			{
				SceneIsLoading = true;

				_loadingScene.CreateInfrastucture();

				SceneManager.sceneLoaded -= SceneManagerOnSceneLoadedAsync;

				_unityApi.StartCoroutineDelegate.Invoke(LoadSceneAsyncCoroutine(_currentLoadingSceneName));
			}
		}

		private IEnumerator LoadSceneAsyncCoroutine(TSceneType sceneType)
		{
			yield return new WaitForSeconds(0.1f);

			_asyncOperation = SceneManager.LoadSceneAsync(_currentLoadingSceneName.ToString());
			// With activation held back, Unity stops progress at 0.9 until activation is allowed,
			// which is why the loop waits for 0.9 rather than 1.
			_asyncOperation.allowSceneActivation = false;
			while (_asyncOperation != null && _asyncOperation.progress < 0.9f)
			{
				yield return null;
			}

			_asyncOperation.allowSceneActivation = true;
			while (_asyncOperation != null && !_asyncOperation.isDone)
			{
				yield return null;
			}

			// A null operation here means StopLoadScene cleared it, so initialization and
			// bookkeeping are skipped.
			if (_asyncOperation != null)
			{
				_currentLoadingScene.CreateInfrastucture();
				_currentLoadingScene.Infrastructure.Initialization();

				// The one-frame wait lets the new scene run a frame before the load is marked
				// complete, and the check is repeated because a stop can happen in between.
				yield return null;

				if (_asyncOperation != null)
				{
					_currentLoadedScene =
						_scenes[_currentLoadingSceneName];

					_currentLoadingScene = null;
					_asyncOperation      = null;
				}
			}

			SceneIsLoading = false;
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_asyncOperation != null)
			{
				// This maps Unity's 0..0.9 range onto 0..1. For example, progress 0.45 is reported
				// as 0.5.
				SceneLoadingProgress = _asyncOperation.progress / 0.9f;
			}
		}

		public void StopLoadScene()
		{
			// Halts the loading coroutine and clears the pending state, so a new load can start.
			// The last loaded scene is disposed, but _currentLoadedScene still refers to it.
			_unityApi.StopAllCoroutines();

			_asyncOperation      = null;
			_currentLoadingScene = null;

			_currentLoadedScene?.Infrastructure.Dispose();

			SceneIsLoading = false;

			GC.Collect();
		}
	}
}
