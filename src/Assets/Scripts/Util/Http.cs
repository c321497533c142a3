/*
 * Runs a GET on a pool thread through one shared client with a 10-second timeout. It catches any
 * failure and then queues the callback on Loom, so the error or body arrives on the main thread.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Util
{
    /// <summary>
    /// HTTP GET whose callback runs on the main thread through Loom.
    /// </summary>
    public static class Http
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static void DownloadStringAsync(string url, Action<Exception, string> done)
        {
            // This creates the Loom object here, on the calling thread, before the background task
            // queues onto it.
            Loom.Initialize();
            Task.Run(async () =>
            {
                Exception error = null;
                string content = null;
                try
                {
                    content = await Client.GetStringAsync(url);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                Loom.QueueOnMainThread(() => done(error, content));
            });
        }
    }
}
