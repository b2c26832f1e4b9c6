/*
 * Carries JSON objects as single lines over one TCP connection. Connect opens the socket and
 * starts a background reader thread, which passes every line that parses to a JSON object to
 * onMessage on that thread; other JSON values are skipped. Send writes one line under a lock, and
 * Close shuts the socket, which ends the reader. Connect must run before Send.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace AF.Net
{
    /// <summary>
    /// One TCP connection to the game server, carrying one JSON object a line both ways. The
    /// objects read are handed on from the connection's own thread.
    /// </summary>
    public class NetConnection
    {
        private TcpClient client;
        private StreamWriter writer;

        public void Connect(string ip, int port, Action<JsonObject> onMessage)
        {
            client = new TcpClient();
            client.Connect(ip, port);
            NetworkStream stream = client.GetStream();
            // The encoding writes no byte-order mark ahead of the first line, and AutoFlush sends
            // each line as soon as it is written.
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            Thread thread = new Thread(() => Read(reader, onMessage));
            // A background thread does not keep the process alive after the main thread ends.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Read(StreamReader reader, Action<JsonObject> onMessage)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (JsonNode.Parse(line) is JsonObject msg)
                    {
                        onMessage(msg);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The connection was closed.
            }
        }

        public void Send(JsonObject msg)
        {
            // Locking on the writer keeps lines from concurrent senders from interleaving.
            lock (writer)
            {
                writer.WriteLine(msg.ToJsonString());
            }
        }

        public void Close()
        {
            client.Close();
        }
    }
}
