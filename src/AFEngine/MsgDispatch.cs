/*
 * Keeps one multicast callback per message id. Dispatch calls it at once on the caller's thread,
 * while Post only queues the message in a concurrent queue. DispatchPosted then drains that queue
 * in order through Dispatch. The listener dictionary itself is not thread-safe, so adding,
 * removing and dispatching belong to the main thread.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace AFEngine
{
    public delegate void LoadCallback(object retValue, object param);

    public delegate void MsgCallback(object param);

    /// <summary>
    /// Message listeners by id, called on the main thread. Post may be called from any thread: the
    /// message reaches the listeners when the UI root's Update calls DispatchPosted.
    /// </summary>
    public static class MsgDispatch
    {
        private static readonly Dictionary<int, MsgCallback> listeners = new Dictionary<int, MsgCallback>();
        private static readonly ConcurrentQueue<KeyValuePair<int, object>> posted = new ConcurrentQueue<KeyValuePair<int, object>>();

        public static void AddListener(int id, MsgCallback callback)
        {
            MsgCallback current;
            listeners.TryGetValue(id, out current);
            // An absent id leaves current null, and null plus the callback is just the callback;
            // adding the same callback twice makes it run twice.
            listeners[id] = current + callback;
        }

        public static void RemoveListener(int id, MsgCallback callback)
        {
            MsgCallback current;
            if (listeners.TryGetValue(id, out current))
            {
                // Removing the last callback leaves null under the id, which Dispatch skips.
                listeners[id] = current - callback;
            }
        }

        public static void Dispatch(int id, object param)
        {
            MsgCallback current;
            if (listeners.TryGetValue(id, out current) && current != null)
            {
                current(param);
            }
        }

        public static void Post(int id, object param)
        {
            posted.Enqueue(new KeyValuePair<int, object>(id, param));
        }

        public static void DispatchPosted()
        {
            KeyValuePair<int, object> msg;
            // The loop drains until the queue is empty, so messages posted while it runs are
            // delivered in the same call.
            while (posted.TryDequeue(out msg))
            {
                Dispatch(msg.Key, msg.Value);
            }
        }
    }
}
