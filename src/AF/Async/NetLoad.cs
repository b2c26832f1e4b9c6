using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using AFEngine;

namespace AF.Async
{
    /// <summary>
    /// Loads resources from config.serverRes off the main thread; the callbacks run on the main
    /// thread, in this component's Update.
    /// </summary>
    public class NetLoad : MonoBehaviour
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly ConcurrentQueue<Action> done = new ConcurrentQueue<Action>();

        /// <summary>
        /// Calls callback(bytes, param), with null bytes when the load fails. keep is not read:
        /// every load is fetched anew.
        /// </summary>
        public void LoadData(string path, LoadCallback callback, object param, bool keep)
        {
            string url = config.serverRes + path;
            Task.Run(async () =>
            {
                byte[] data = null;
                try
                {
                    data = await http.GetByteArrayAsync(url);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Load failed: " + url + " " + e.Message);
                }
                done.Enqueue(() => callback(data, param));
            });
        }

        void Update()
        {
            Action callback;
            while (done.TryDequeue(out callback))
            {
                callback();
            }
        }
    }
}
