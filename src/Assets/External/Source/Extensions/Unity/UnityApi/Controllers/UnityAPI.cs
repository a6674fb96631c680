/*
 * Bundles coroutine control delegates supplied at construction with thin pass-throughs to
 * UnityEngine.Physics, so callers reach both through one IUnityAPI object. The physics methods add
 * no logic and forward their arguments and out results unchanged.
 */
using System;
using Engine.Extensions.Unity.UnityApi.Interfaces;

namespace Engine.Extensions.Unity.UnityApi.Controllers
{
	public class UnityAPI : IUnityAPI
	{
		public StartCoroutineDelegate StartCoroutineDelegate { get; }
		public Action<System.Collections.IEnumerator> StopCoroutineDelegate { get; }
		public Action StopAllCoroutines { get; }

		public UnityAPI(StartCoroutineDelegate startCoroutineDelegate, 
		                Action<System.Collections.IEnumerator> stopCoroutineDelegate,
		                Action stopAllCoroutines)
		{
			StartCoroutineDelegate = startCoroutineDelegate;
			StopCoroutineDelegate  = stopCoroutineDelegate;
			StopAllCoroutines      = stopAllCoroutines;
		}
		
		/// <summary>
		/// Returns true when the ray hits a collider within maxDistance, and hitInfo is then filled
		/// from that hit.
		/// </summary>
		public bool PhysicsRaycast(UnityEngine.Ray ray, out UnityEngine.RaycastHit hitInfo, float maxDistance)
		{
			return UnityEngine.Physics.Raycast(ray, out hitInfo, maxDistance);
		}

		/// <summary>
		/// This overload filters by layerMask but only reports whether something was hit; the
		/// overload below returns hit details but uses Unity's default layer mask.
		/// </summary>
		public bool PhysicsLinecast(UnityEngine.Vector3 start, UnityEngine.Vector3 end, int layerMask)
		{
			return UnityEngine.Physics.Linecast(start, end, layerMask);
		}
		
		public bool PhysicsLinecast(UnityEngine.Vector3 start, UnityEngine.Vector3 end, out UnityEngine.RaycastHit hitInfo)
		{
			return UnityEngine.Physics.Linecast(start, end, out hitInfo);
		}
	}
}
