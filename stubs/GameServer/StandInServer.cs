// Stand-in game server (not the game's server), on loopback only. Over TCP it takes one JSON object
// a line: it answers an item-definition request from its data file (data/items.json), answers a
// recycle or decompose with the removal of each item sent, and logs script calls. Over HTTP it
// serves its resource folder (res/: blank placeholder icons).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class StandInServer : IDisposable
    {
        private readonly Dictionary<int, JsonNode> items = new Dictionary<int, JsonNode>();
        private readonly string resRoot = Path.Combine(AppContext.BaseDirectory, "res");
        private TcpListener listener;
        private HttpListener http;

        private readonly List<string> received = new List<string>();
        private readonly List<string> scripts = new List<string>();

        // Every request line received, and the names of the scripts called, in order.
        public string[] Received { get { lock (received) return received.ToArray(); } }
        public string[] Scripts { get { lock (scripts) return scripts.ToArray(); } }
        public int Port { get; private set; }
        public string ResUrl { get; private set; }

        /// <summary>
        /// Starts both servers on free loopback ports.
        /// </summary>
        public StandInServer()
        {
            foreach (JsonNode item in JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "items.json"))).AsArray())
            {
                items[(int)item["mTypeID"]] = item;
            }
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Start(Accept);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ResUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            http = new HttpListener();
            http.Prefixes.Add(ResUrl);
            http.Start();
            Start(ServeFiles);
        }

        private static void Start(ThreadStart loop)
        {
            new Thread(loop) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Start(() => Serve(client));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stopped.
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lock (received) received.Add(line);
                        foreach (JsonObject reply in Answer(JsonNode.Parse(line).AsObject()))
                        {
                            writer.WriteLine(reply.ToJsonString());
                        }
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private IEnumerable<JsonObject> Answer(JsonObject msg)
        {
            switch ((string)msg["cmd"])
            {
                case "itemdesp":
                    JsonNode def;
                    if (items.TryGetValue((int)msg["typeID"], out def))
                    {
                        yield return new JsonObject { ["cmd"] = "itemdef", ["def"] = def.DeepClone() };
                    }
                    break;
                case "script":
                    lock (scripts) scripts.Add((string)msg["name"]);
                    Console.WriteLine("server: script " + msg["name"]);
                    break;
                case "decompose":
                    yield return Removal((int)msg["position"]);
                    break;
                case "recycle":
                    // A position in the bag is the container times 1000 plus the place inside it.
                    int bigPosition = (int)msg["bigPosition"];
                    foreach (JsonNode position in msg["positions"].AsArray())
                    {
                        yield return Removal(bigPosition * 1000 + (int)position);
                    }
                    break;
            }
        }

        private static JsonObject Removal(int position)
        {
            return new JsonObject { ["cmd"] = "remove", ["position"] = position };
        }

        private void ServeFiles()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = http.GetContext();
                    string file = Path.GetFullPath(Path.Combine(resRoot, context.Request.Url.AbsolutePath.TrimStart('/')));
                    if (file.StartsWith(resRoot) && File.Exists(file))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        context.Response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stopped.
            }
        }

        public void Dispose()
        {
            listener.Stop();
            http.Close();
        }
    }
}
