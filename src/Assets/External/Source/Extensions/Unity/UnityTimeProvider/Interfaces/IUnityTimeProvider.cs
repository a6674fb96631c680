/*
 * Exposes the current time both as a float and as a DateTime.
 */
using System;

namespace Engine.Extensions.Unity.UnityTimeProvider.Interfaces
{
    public interface IUnityTimeProvider
    {
        float Time { get; }
        DateTime DateTime { get; }
    }
}
