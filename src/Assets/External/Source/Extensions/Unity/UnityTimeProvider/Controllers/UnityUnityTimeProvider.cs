/*
 * Gives Unity's game time plus a wall-clock DateTime that can be corrected against the Date header
 * of a web response. The request runs as a coroutine started through the injected API, and on
 * success it stores the offset between local time and server time.
 */
using System;
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using UnityEngine.Networking;

namespace Engine.Extensions.Unity.UnityTimeProvider.Controllers
{
	internal class UnityUnityTimeProvider : IUnityTimeProvider
	{
		private readonly IUnityAPI _unityApi;

		private TimeSpan? _timeDiff;

		public float    Time     => UnityEngine.Time.time;
		/// <summary>
		/// Before a successful sync, or after a failed one, this is the plain local time.
		/// </summary>
		public DateTime DateTime => _timeDiff.HasValue ? DateTime.Now.Subtract(_timeDiff.Value) : DateTime.Now;

		public UnityUnityTimeProvider(IUnityAPI unityApi)
		{
			_unityApi = unityApi;
		}

		public void SyncDateTimeFromServer()
		{
			_unityApi.StartCoroutineDelegate(GetDateFromInternet());
		}

		private IEnumerator GetDateFromInternet()
		{
			using (var request = UnityWebRequest.Get("time1.google.com"))
			{
				yield return request.SendWebRequest();

				if (string.IsNullOrEmpty(request.error))
				{
					var localTime = DateTime.Now.ToUniversalTime();
					var lastModified = DateTime.Parse(request.GetResponseHeader("date")).ToUniversalTime();

					// For example, a local time of 12:00:05 against a server time of 12:00:00
					// gives an offset of 5 s, and DateTime then returns Now minus 5 s.
					_timeDiff = localTime - lastModified;
				}
			}
		}
	}
}
