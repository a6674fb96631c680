/*
 * Delegate shape for starting a coroutine from an IEnumerator and returning Unity's Coroutine
 * handle.
 */
using System.Collections;
using UnityEngine;

namespace Engine.Extensions.Unity.UnityApi.Interfaces
{
    public delegate Coroutine StartCoroutineDelegate(IEnumerator routine);
}
