/*
 * Exposes coroutine start, stop and stop-all operations as delegate properties, plus a physics
 * linecast between two points filtered by a layer mask.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Engine.Extensions.Unity.UnityApi.Interfaces
{
    public interface IUnityAPI
    {
        StartCoroutineDelegate StartCoroutineDelegate { get; }
        Action<IEnumerator> StopCoroutineDelegate { get; }
        Action StopAllCoroutines { get; }

        bool PhysicsLinecast(Vector3 start, Vector3 end, int layerMask);
    }
}
