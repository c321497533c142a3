using System;
using System.Net.Http;

namespace Util
{
    /// <summary>
    /// HTTP GET whose callback runs on the main thread through Loom.
    /// This build has no network: every request fails as it does on an offline device, without opening a connection.
    /// </summary>
    public static class Http
    {
        public static void DownloadStringAsync(string url, Action<Exception, string> done)
        {
            Exception error = new HttpRequestException("No network connection: " + url);
            Loom.QueueOnMainThread(() => done(error, null));
        }
    }
}
