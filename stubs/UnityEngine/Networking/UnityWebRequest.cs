// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity web requests): there is no network, so every request ends with a network error.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            error = "Cannot resolve destination host";
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
        }

        public string GetResponseHeader(string name) => null;

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
