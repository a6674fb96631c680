// Stand-in for UnityEngine.WWW (Unity web module): no network, so a web address ends at once with a network error, but a
// Google Drive file download, which the Google Drive replacement answers (stubs/GoogleDrive: files by id, in the folder
// that GOOGLE_DRIVE_PATH names, else the GoogleDrive folder next to the build); a local file path is read.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private const string GoogleDriveDownload = "https://drive.google.com/uc?id=";

        private readonly byte[] _bytes;

        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (url.StartsWith(GoogleDriveDownload))
            {
                var file = Path.Combine(GoogleDriveFolder, url.Substring(GoogleDriveDownload.Length).Split('&')[0]);
                if (File.Exists(file))
                {
                    _bytes = File.ReadAllBytes(file);
                }
                else
                {
                    error = "404 Not Found";
                }
            }
            else if (!Path.IsPathRooted(path))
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

        private static string GoogleDriveFolder => Environment.GetEnvironmentVariable("GOOGLE_DRIVE_PATH") ?? Path.Combine(AppContext.BaseDirectory, "GoogleDrive");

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
