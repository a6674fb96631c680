// Stand-in for UnityEngine.AudioClip (Unity audio): a named clip without samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public bool LoadAudioData() => true;
    }
}
