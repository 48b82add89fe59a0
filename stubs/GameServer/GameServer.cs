// Stand-in for the game's Photon server (a game's server, not rebuilt): a console program on
// 127.0.0.1 that answers the client's operations, one connection a client, every record in memory.
// It speaks the line format of the Photon replacement (stubs/Photon).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using Common.Model;
using ExitGames.Client.Photon;
using LitJson;

namespace GameServer
{
    public class Server
    {
        class Session
        {
            public User user;
        }

        /// <summary>The records of one operation: id → (owner's user id, record as JSON).</summary>
        public class Table
        {
            public readonly Dictionary<int, (int owner, JsonData record)> rows = new Dictionary<int, (int, JsonData)>();
            public int nextId = 1;
        }

        static readonly Dictionary<OperationCode, ParameterCode> recordParameter = new Dictionary<OperationCode, ParameterCode>
        {
            { OperationCode.Role, ParameterCode.role },
            { OperationCode.Level, ParameterCode.level },
            { OperationCode.LevelTime, ParameterCode.levelTime },
            { OperationCode.Adventurer, ParameterCode.adventurers },
        };

        public readonly string version;
        public readonly Dictionary<string, User> users = new Dictionary<string, User>();
        public readonly Dictionary<OperationCode, Table> tables = recordParameter.Keys.ToDictionary(k => k, k => new Table());
        TcpListener listener;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public Server(string version)
        {
            this.version = version;
        }

        public static void Main(string[] args)
        {
            var server = new Server(args.Length > 1 ? args[1] : "1.0");
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 5055);
            Console.WriteLine("GameServer stand-in on 127.0.0.1:" + server.Port + ", version " + server.version);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on the loopback port (0: any free one).</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Stop();

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            var session = new Session();
            using (client)
            {
                try
                {
                    var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                    var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        OperationResponse request = LineProtocol.Decode(line, out _);
                        OperationResponse response;
                        lock (this)
                            response = Handle(session, (OperationCode)request.OperationCode, request.Parameters);
                        writer.WriteLine(LineProtocol.Encode("response", request.OperationCode, response.Parameters, response.ReturnCode, response.DebugMessage));
                    }
                }
                catch (IOException) { }
            }
        }

        static string Text(Dictionary<byte, object> p, ParameterCode code) =>
            p.TryGetValue((byte)code, out object v) ? v as string : null;

        OperationResponse Handle(Session session, OperationCode op, Dictionary<byte, object> p)
        {
            var response = new OperationResponse { OperationCode = (byte)op, ReturnCode = (short)ReturnCode.Failed };
            string username = Text(p, ParameterCode.Username);
            User user = username != null && users.TryGetValue(username, out User u) ? u : null;
            switch (op)
            {
                case OperationCode.Login:
                    if (user != null && user.Password == Text(p, ParameterCode.Password))
                    {
                        session.user = user;
                        response.ReturnCode = (short)ReturnCode.Success;
                        response.DebugMessage = JsonMapper.ToJson(user);
                    }
                    break;
                case OperationCode.Register:
                    if (username != null && user == null)
                    {
                        user = new User { Id = users.Count + 1, Username = username, Password = Text(p, ParameterCode.Password), Forget = Text(p, ParameterCode.Forget) };
                        users[username] = user;
                        response.ReturnCode = (short)ReturnCode.Success;
                        response.DebugMessage = JsonMapper.ToJson(user);
                    }
                    break;
                case OperationCode.Forget:
                    if (user != null && user.Forget == Text(p, ParameterCode.Forget))
                    {
                        user.Password = Text(p, ParameterCode.Password);
                        response.ReturnCode = (short)ReturnCode.Success;
                    }
                    break;
                case OperationCode.Version:
                    if (Text(p, ParameterCode.VersionCode) == version)
                        response.ReturnCode = (short)ReturnCode.Success;
                    break;
                default:
                    if (recordParameter.ContainsKey(op))
                        HandleRecord(session, op, p, response);
                    break;
            }
            return response;
        }

        void HandleRecord(Session session, OperationCode op, Dictionary<byte, object> p, OperationResponse response)
        {
            Table table = tables[op];
            ParameterCode code = recordParameter[op];
            SubCode sub = (SubCode)(int)p[(byte)ParameterCode.SubCode];
            JsonData record = p.TryGetValue((byte)code, out object json) ? JsonMapper.ToObject((string)json) : null;
            string answer = null;
            switch (sub)
            {
                case SubCode.Add:
                    int owner = record["User"] != null ? (int)record["User"]["Id"] : session.user?.Id ?? 0;
                    record["Id"] = table.nextId++;
                    table.rows[(int)record["Id"]] = (owner, record);
                    answer = record.ToJson();
                    break;
                case SubCode.Select:
                    var mine = table.rows.Values.Where(r => session.user != null && r.owner == session.user.Id).ToList();
                    if (mine.Count > 0) answer = mine[0].record.ToJson();
                    break;
                case SubCode.Update:
                    int id = (int)record["Id"];
                    if (table.rows.TryGetValue(id, out var row))
                    {
                        table.rows[id] = (row.owner, record);
                        answer = record.ToJson();
                    }
                    break;
                case SubCode.SelectAll:
                    var all = new JsonData();
                    all.SetJsonType(JsonType.Object);
                    foreach (var (_, r) in table.rows.Values)
                        all[(string)r["UserName"]] = string.Join("|", Enumerable.Range(0, 6).Select(i => Number(r["level1_" + i]).ToString(CultureInfo.InvariantCulture)));
                    answer = all.ToJson();
                    break;
            }
            response.Parameters[(byte)ParameterCode.SubCode] = (int)sub;
            if (answer != null)
            {
                response.Parameters[(byte)code] = answer;
                response.ReturnCode = (short)ReturnCode.Success;
            }
        }

        static double Number(JsonData v) => v.IsDouble ? (double)v : v.IsLong ? (long)v : (int)v;

        /// <summary>The record of one operation that belongs to the named user, or null.</summary>
        public JsonData RecordOf(OperationCode op, string username) =>
            users.TryGetValue(username, out User u) ? tables[op].rows.Values.Where(r => r.owner == u.Id).Select(r => r.record).FirstOrDefault() : null;
    }
}
