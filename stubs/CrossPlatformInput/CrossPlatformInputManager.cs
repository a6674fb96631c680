// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Unity Standard Assets): named virtual axes set by on-screen controls, gone with the host's world.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> Axes = new Dictionary<string, VirtualAxis>();

        static CrossPlatformInputManager() => UnityHost.Resetting += Axes.Clear;

        public class VirtualAxis
        {
            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; }
            public float value { get; private set; }

            public void Update(float value) => this.value = value;
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (Axes.ContainsKey(axis.name))
            {
                Debug.LogError($"Virtual axis {axis.name} is registered already");
                return;
            }

            Axes[axis.name] = axis;
        }

        public static void UnRegisterVirtualAxis(string name) => Axes.Remove(name);

        public static bool AxisExists(string name) => Axes.ContainsKey(name);

        /// <summary>
        /// Unknown names give 0 here; the real manager's mobile input registers a new axis instead,
        /// and standalone input asks Unity's Input.
        /// </summary>
        public static float GetAxis(string name) => Axes.TryGetValue(name, out var axis) ? axis.value : 0f;
    }
}
