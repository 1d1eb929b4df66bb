// Stand-in for the Unity engine: a web request that reads the file at its path. The read is done when the
// request is sent, so a coroutine that yields it goes on in the next frame.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError
        }

        private readonly string _url;

        private UnityWebRequest(string url)
        {
            _url = url;
        }

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        /// <summary>
        /// Returns the finished request itself; Unity returns an async operation instead.
        /// </summary>
        public UnityWebRequest SendWebRequest()
        {
            try
            {
                downloadHandler.text = File.ReadAllText(_url);
                result = Result.Success;
            }
            catch (IOException e)
            {
                error = e.Message;
                result = Result.ConnectionError;
            }
            return this;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
