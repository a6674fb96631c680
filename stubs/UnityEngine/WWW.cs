// Stand-in for UnityEngine.WWW (Unity web module): no network, so a web address ends at once with a network error; a local file path is read.
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly byte[] _bytes;

        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (!Path.IsPathRooted(path))
            {
                error = "Cannot resolve destination host";
            }
            else if (File.Exists(path))
            {
                _bytes = File.ReadAllBytes(path);
            }
            else
            {
                error = "Couldn't open file " + path;
            }
        }

        public override bool keepWaiting => !isDone;

        public bool isDone => true;

        public string error { get; }

        public string text => _bytes == null ? string.Empty : new StreamReader(new MemoryStream(_bytes)).ReadToEnd();

        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(8, 8);
                if (_bytes != null)
                {
                    result.LoadImage(_bytes);
                }

                return result;
            }
        }
    }
}
