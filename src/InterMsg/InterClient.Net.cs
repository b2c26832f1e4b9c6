/*
 * Connects the client to the game server, sends JSON commands and applies the server's replies to
 * shared client state. Connect creates a NetConnection and registers OnServerMessage as its reply
 * handler. If the socket fails, the connection is left null, so Send logs and drops messages
 * instead of throwing. Each request method builds one JsonObject keyed by "cmd" and passes it to
 * Send. OnServerMessage writes definitions into mItemDesp2 and removes main-character items under
 * locks, because other code, such as RewardItem's polling loop, reads mItemDesp2 under the same
 * lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using AF.Net;

namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Null before Connect and after a failed Connect; Send and Close both check for null.
        /// </summary>
        private NetConnection connection;

        /// <summary>
        /// Opens the connection to the game server; its replies are handled as they arrive.
        /// </summary>
        public void Connect(string ip, int port)
        {
            try
            {
                connection = new NetConnection();
                connection.Connect(ip, port, OnServerMessage);
            }
            catch (SocketException e)
            {
                // Clearing the half-made connection makes later Sends log "Not connected" instead
                // of using it.
                connection = null;
                UnityEngine.Debug.LogError("Cannot reach the game server " + ip + ":" + port + ": " + e.Message);
            }
        }

        public void Close()
        {
            // Close before any Connect, or after a failed one, does nothing.
            if (connection != null)
            {
                connection.Close();
            }
        }

        private void Send(JsonObject msg)
        {
            if (connection == null)
            {
                UnityEngine.Debug.LogError("Not connected; not sent: " + msg.ToJsonString());
                return;
            }
            connection.Send(msg);
        }

        public void GetItemDesp(int typeID, string param)
        {
            Send(new JsonObject { ["cmd"] = "itemdesp", ["typeID"] = typeID, ["param"] = param });
        }

        public void ServerScript(string name)
        {
            Send(new JsonObject { ["cmd"] = "script", ["name"] = name });
        }

        public void DecomposeEquip(int position, int typeID)
        {
            Send(new JsonObject { ["cmd"] = "decompose", ["position"] = position, ["typeID"] = typeID });
        }

        /// <summary>
        /// Recycles the items at positions inside container bigPosition.
        /// </summary>
        public void RecycleEquipment(int bigPosition, int[] positions)
        {
            // Each int is cast to JsonNode so the array holds JSON numbers; for example, positions
            // {3, 7} is sent as "positions":[3,7].
            Send(new JsonObject { ["cmd"] = "recycle", ["bigPosition"] = bigPosition, ["positions"] = new JsonArray(positions.Select(p => (JsonNode)p).ToArray()) });
        }

        /// <summary>
        /// On the connection's thread: a definition goes into mItemDesp2; a removed item leaves the
        /// main character's items and is posted to the main thread as message 1024.
        /// </summary>
        private void OnServerMessage(JsonObject msg)
        {
            // Only "itemdef" and "remove" are handled; any other command, or a missing "cmd"
            // (which casts to null), is ignored.
            switch ((string)msg["cmd"])
            {
                case "itemdef":
                    InterItemDef def = msg["def"].Deserialize<InterItemDef>(JsonParse.Options);
                    lock (mItemDesp2)
                    {
                        // The indexer replaces an earlier definition of the same type id instead
                        // of throwing on the duplicate.
                        mItemDesp2[def.mTypeID] = def;
                    }
                    break;
                case "remove":
                    int position = (int)msg["position"];
                    lock (mMainCharacter.mItems)
                    {
                        mMainCharacter.mItems.Remove(position);
                    }
                    // The post is made after the lock is released and carries only the position,
                    // such as {"position": 5}.
                    AFEngine.MsgDispatch.Post(1024, new Dictionary<string, int> { { "position", position } });
                    break;
            }
        }
    }
}
