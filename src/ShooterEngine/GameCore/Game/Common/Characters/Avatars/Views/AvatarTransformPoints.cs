/*
 * Maps string keys to transforms set in the inspector; GetTransformByKey returns the transform of
 * the first entry whose key matches exactly, or null when none does.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views
{
    using System.Linq;
    using UnityEngine;

    [System.Serializable]
    public class TransformInfo
    {
        public string Key;
        public Transform Transform;
    }

    public class AvatarTransformPoints : MonoBehaviour
    {
        public TransformInfo[] TransformInfos;

        public Transform GetTransformByKey(string key)
        {
            return TransformInfos.FirstOrDefault(t => t.Key == key)?.Transform;
        }
    }
}
