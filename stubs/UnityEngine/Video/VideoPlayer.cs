// Stand-in for UnityEngine.Video.VideoPlayer (Unity video module): nothing is decoded; a prepare finds the local clip file (next frame: prepared, or an error) and play/stop keep state.
using System.IO;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        private bool _preparing;

        public delegate void EventHandler(VideoPlayer source);

        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;

        public event ErrorEventHandler errorReceived;

        public bool playOnAwake { get; set; } = true;

        public string url { get; set; }

        internal bool IsPlaying { get; private set; }

        public void Prepare() => _preparing = true;

        public void Play() => IsPlaying = true;

        public void Stop() => IsPlaying = false;

        private void Update()
        {
            if (!_preparing)
            {
                return;
            }

            _preparing = false;
            var path = url != null && url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (path != null && Path.IsPathRooted(path) && File.Exists(path))
            {
                prepareCompleted?.Invoke(this);
            }
            else
            {
                errorReceived?.Invoke(this, "Can't open URL " + url);
            }
        }
    }
}
