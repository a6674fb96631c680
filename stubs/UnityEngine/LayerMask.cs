// Stand-in for UnityEngine.LayerMask (Unity engine): Unity's layers keep their numbers; the project's (no TagManager here) take 8, 9... as first asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        public static int NameToLayer(string layerName)
        {
            var layer = Names.IndexOf(layerName);
            if (layer < 0 && !string.IsNullOrEmpty(layerName) && Names.Count < 32)
            {
                Names.Add(layerName);
                layer = Names.Count - 1;
            }

            return layer;
        }
    }
}
