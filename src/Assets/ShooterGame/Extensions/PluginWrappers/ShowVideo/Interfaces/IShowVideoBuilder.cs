/*
 * Contract that wires an IShowVideo logic to a given GameObject.
 */
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Interfaces
{
    public interface IShowVideoBuilder
    {
        void Build(IShowVideo logic, GameObject gameObject);
    }
}
