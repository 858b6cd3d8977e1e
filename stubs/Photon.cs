// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime): no Photon server, but a link between two
// running copies of the game over TCP. The first copy that finds nobody at the settings' address
// makes the room and waits (master client); the second joins it. RPCs travel as JSON lines of plain
// values and are dispatched once a frame, each to a scene PhotonView whose object has a [PunRPC]
// method of that name (held until one exists, as while the other scene loads).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Realtime
{
    public class Player { }

    /// <summary>The room's size, which the Photon server keeps; the stand-in's room always holds two.</summary>
    public class RoomOptions
    {
        public int MaxPlayers;
    }
}

namespace Photon.Pun
{
    /// <summary>
    /// Only Others exists here. Photon's RpcTarget also has All, MasterClient and buffered targets.
    /// </summary>
    public enum RpcTarget { Others }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute { }

    public class AppSettings
    {
        /// <summary>Where the rooms are: 127.0.0.1 unless the environment sets PHOTON_SERVER / PHOTON_PORT.</summary>
        public string Server = Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1";
        public int Port = int.TryParse(Environment.GetEnvironmentVariable("PHOTON_PORT"), out int port) ? port : 5055;
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public class PhotonView : MonoBehaviour
    {
        public void RPC(string methodName, RpcTarget target, params object[] parameters) =>
            PhotonNetwork.Send(JsonSerializer.Serialize(new object[] { methodName, parameters }));
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }

    public static class PhotonNetwork
    {
        public static readonly ServerSettings PhotonServerSettings = new ServerSettings();
        public static bool IsMasterClient { get; private set; }
        public static bool InRoom { get; private set; }

        static readonly ConcurrentQueue<string> incoming = new ConcurrentQueue<string>();
        static TcpListener listener;
        static TcpClient link;
        static StreamWriter writer;
        const string Left = "\"left\"";

        public static void ConnectUsingSettings()
        {
            Disconnect();
            Engine.frameHook = Dispatch;
            // No server is contacted. The callback only waits for the next dispatch, unlike
            // Photon, which calls it once the master server answers.
            incoming.Enqueue("\"OnConnectedToMaster\"");
        }

        public static void Disconnect()
        {
            InRoom = IsMasterClient = false;
            listener?.Stop();
            link?.Close();
            listener = null;
            link = null;
            incoming.Clear();
        }

        public static void JoinRandomRoom()
        {
            var client = new TcpClient();
            try
            {
                // Blocks until the connect succeeds or fails, where Photon's JoinRandomRoom
                // returns at once and answers by callback.
                client.Connect(PhotonServerSettings.AppSettings.Server, PhotonServerSettings.AppSettings.Port);
            }
            catch (SocketException)
            {
                incoming.Enqueue("\"OnJoinRandomFailed\"");
                return;
            }
            Open(client);
            incoming.Enqueue("\"OnJoinedRoom\"");
        }

        public static void CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            // roomName is ignored here, while Photon gives the room that name or, for null, one
            // the server picks.
            listener = new TcpListener(IPAddress.Parse(PhotonServerSettings.AppSettings.Server), PhotonServerSettings.AppSettings.Port);
            try { listener.Start(); }
            catch (SocketException)
            {
                // Someone made the room meanwhile: join it instead.
                listener = null;
                incoming.Enqueue("\"OnConnectedToMaster\"");
                return;
            }
            IsMasterClient = true;
            TcpListener waiting = listener;
            new Thread(() =>
            {
                try { Open(waiting.AcceptTcpClient()); waiting.Stop(); }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            incoming.Enqueue("\"OnJoinedRoom\"");
        }

        static void Open(TcpClient client)
        {
            link = client;
            InRoom = true;
            writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null) incoming.Enqueue(line);
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                if (link == client) incoming.Enqueue(Left);
            }) { IsBackground = true }.Start();
        }

        internal static void Send(string message)
        {
            if (link == null) { Debug.LogError("PhotonView.RPC: not in a room"); return; }
            try { writer.WriteLine(message); }
            catch (IOException) { }
        }

        /// <summary>Whether a message waits that a scene object can take now.</summary>
        internal static bool Deliverable => incoming.TryPeek(out string message) && Receiver(message) != null;

        /// <summary>Delivers what has come in, in order; stops at a message that nothing in the scene takes yet.</summary>
        static bool Dispatch()
        {
            bool any = false;
            while (incoming.TryPeek(out string message))
            {
                Action deliver = Receiver(message);
                if (deliver == null) return any;
                incoming.TryDequeue(out _);
                any = true;
                try { deliver(); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        static Action Receiver(string message)
        {
            JsonElement json = JsonDocument.Parse(message).RootElement;
            var behaviours = Engine.Behaviours();
            if (json.ValueKind == JsonValueKind.String)
            {
                string callback = message == Left ? "OnPlayerLeftRoom" : json.GetString();
                var targets = behaviours.OfType<MonoBehaviourPunCallbacks>().ToList();
                if (targets.Count == 0) return null;
                return () =>
                {
                    if (message == Left) InRoom = false;
                    foreach (MonoBehaviourPunCallbacks target in targets)
                        switch (callback)
                        {
                            case "OnConnectedToMaster": target.OnConnectedToMaster(); break;
                            case "OnJoinRandomFailed": target.OnJoinRandomFailed(32760, "No match found"); break;
                            case "OnJoinedRoom": target.OnJoinedRoom(); break;
                            default: target.OnPlayerLeftRoom(new Player()); break;
                        }
                };
            }
            string name = json[0].GetString();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.GetComponent<PhotonView>() == null) continue;
                MethodInfo method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null || !method.IsDefined(typeof(PunRPC))) continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = json[1].EnumerateArray().Select((a, i) => a.Deserialize(parameters[i].ParameterType)).ToArray();
                return () => method.Invoke(b, args);
            }
            return null;
        }
    }
}
