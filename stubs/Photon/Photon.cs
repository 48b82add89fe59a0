// Replacement for the Photon client library (not Photon's code): the members the game calls, talking
// to the game server stand-in (stubs/GameServer) over loopback TCP, one JSON object a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol { Udp, Tcp }

    public enum StatusCode { Connect = 1024, Disconnect = 1025, ExceptionOnConnect = 1023 }

    public interface IPhotonPeerListener
    {
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    /// <summary>The line format, shared by the client and the server stand-in. Values are strings or ints (enums as ints).</summary>
    public static class LineProtocol
    {
        public static string Encode(string kind, byte code, Dictionary<byte, object> parameters, short returnCode = 0, string debugMessage = null)
        {
            var p = new JsonData();
            p.SetJsonType(JsonType.Object);
            foreach (var kv in parameters)
                p[kv.Key.ToString()] = kv.Value is string s ? new JsonData(s) : new JsonData(Convert.ToInt32(kv.Value));
            var d = new JsonData();
            d["Kind"] = kind;
            d["Code"] = (int)code;
            d["ReturnCode"] = (int)returnCode;
            d["DebugMessage"] = debugMessage;
            d["Parameters"] = p;
            return d.ToJson();
        }

        public static OperationResponse Decode(string line, out string kind)
        {
            JsonData d = JsonMapper.ToObject(line);
            kind = (string)d["Kind"];
            var r = new OperationResponse
            {
                OperationCode = (byte)(int)d["Code"],
                ReturnCode = (short)(int)d["ReturnCode"],
                DebugMessage = d["DebugMessage"] == null ? null : (string)d["DebugMessage"]
            };
            foreach (string key in d["Parameters"].Keys)
            {
                JsonData v = d["Parameters"][key];
                r.Parameters[byte.Parse(key)] = v.IsString ? (object)(string)v : (int)v;
            }
            return r;
        }
    }

    public class PhotonPeer
    {
        readonly IPhotonPeerListener listener;
        readonly ConcurrentQueue<Action> arrived = new ConcurrentQueue<Action>();
        TcpClient client;
        StreamWriter writer;
        int pending;

        /// <summary>
        /// The protocol type is ignored: this stub always connects over TCP, while Photon's peer
        /// uses the protocol it is given.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        /// <summary>Connects to "host:port"; the status reaches the listener in Service().</summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            // The application name is ignored and the connection is made synchronously here;
            // Photon uses the name to pick the server application and connects in the background.
            string[] parts = serverAddress.Split(':');
            try
            {
                client = new TcpClient();
                client.Connect(parts[0], int.Parse(parts[1]));
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            }
            catch (Exception)
            {
                client = null;
                arrived.Enqueue(() => listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
                return false;
            }
            var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            new Thread(() => Read(reader)) { IsBackground = true }.Start();
            arrived.Enqueue(() => listener.OnStatusChanged(StatusCode.Connect));
            return true;
        }

        void Read(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    OperationResponse r = LineProtocol.Decode(line, out string kind);
                    if (kind == "event")
                        arrived.Enqueue(() => listener.OnEvent(new EventData { Code = r.OperationCode, Parameters = r.Parameters }));
                    else
                    {
                        arrived.Enqueue(() => listener.OnOperationResponse(r));
                        Interlocked.Decrement(ref pending);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            Interlocked.Exchange(ref pending, 0);
            arrived.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
        }

        /// <summary>
        /// sendReliable is ignored, since every request goes over one TCP stream, whereas Photon
        /// can send an operation unreliably when asked.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (client == null) return false;
            Interlocked.Increment(ref pending);
            try
            {
                writer.WriteLine(LineProtocol.Encode("request", customOpCode, customOpParameters));
                return true;
            }
            catch (Exception)
            {
                Interlocked.Decrement(ref pending);
                return false;
            }
        }

        /// <summary>
        /// Hands what has arrived to the listener on the caller's thread. Answers to the requests sent
        /// so far are awaited (up to 5 s), so each lands in the frame after its request.
        /// </summary>
        public void Service()
        {
            SpinWait.SpinUntil(() => Volatile.Read(ref pending) <= 0, 5000);
            while (arrived.TryDequeue(out Action a))
                a();
        }

        public void Disconnect()
        {
            client?.Close();
            client = null;
        }
    }
}
