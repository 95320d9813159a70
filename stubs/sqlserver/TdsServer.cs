// A stand-in for SQL Server: listens on 127.0.0.1, answers PRELOGIN (no encryption), accepts any
// LOGIN7, and serves SQL batches and RPCs one at a time on the SQLite engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        private const byte Batch = 0x01, Rpc = 0x03, Attention = 0x06, Login = 0x10, PreLogin = 0x12, Reply = 0x04;
        private const ushort SpExecuteSql = 10;

        private readonly TcpListener listener;
        private readonly SqliteEngine engine;
        private readonly object engineLock = new object();

        public TdsServer(int port, string databaseFolder)
        {
            engine = new SqliteEngine(databaseFolder);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            engine.Dispose();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            int packetSize = 4096;
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        var answer = new TdsWriter();
                        switch (type)
                        {
                            case PreLogin:
                                Send(stream, PreLoginAnswer(), packetSize);
                                continue;
                            // Any LOGIN7 is accepted without checking the user or password, and
                            // the database is always reported as master. SQL Server authenticates
                            // the login and switches to the database it asks for.
                            case Login:
                                int asked = BitConverter.ToInt32(message, 8);
                                // Any requested packet size of 512 or more is granted with no
                                // upper bound, whereas SQL Server limits it to 32767.
                                packetSize = asked >= 512 ? asked : 4096;
                                answer.EnvChange(1, "master", "master");
                                answer.CollationChange();
                                answer.EnvChange(4, packetSize.ToString(), "4096");
                                answer.LoginAck();
                                answer.Done(0xFD, 0, 0);
                                break;
                            case Batch:
                                RunBatch(new TdsReader(message), answer);
                                break;
                            case Rpc:
                                RunRpc(new TdsReader(message), answer);
                                break;
                            case Attention:
                                answer.Done(0xFD, TdsWriter.DoneAttention, 0);
                                break;
                            default:
                                answer.Error(string.Format("Message type 0x{0:X2} is not supported by the stand-in", type), "");
                                answer.Done(0xFD, TdsWriter.DoneError, 0);
                                break;
                        }
                        Send(stream, answer.ToArray(), packetSize);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            type = 0;
            var message = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!ReadFully(stream, header, 8))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!ReadFully(stream, body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        /// <summary>Splits an answer into packets no larger than the agreed size.</summary>
        private static void Send(Stream stream, byte[] payload, int packetSize)
        {
            int chunk = packetSize - 8, offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(chunk, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                var packet = new byte[length + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < payload.Length);
            stream.Flush();
        }

        /// <summary>VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off).</summary>
        private static byte[] PreLoginAnswer()
        {
            // Encryption is always answered as not supported and MARS as off, whereas SQL Server
            // can negotiate TLS and MARS.
            byte[][] data =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[] { 0, 0, 0, 0 },
                new byte[] { 0x00 },
            };
            var payload = new MemoryStream();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                payload.Write(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)data[i].Length }, 0, 5);
                offset += data[i].Length;
            }
            payload.WriteByte(0xFF);
            foreach (byte[] d in data)
                payload.Write(d, 0, d.Length);
            return payload.ToArray();
        }

        private static void SkipAllHeaders(TdsReader reader)
        {
            reader.Skip(reader.ReadUInt32() - 4);
        }

        private void RunBatch(TdsReader reader, TdsWriter answer)
        {
            SkipAllHeaders(reader);
            string sql = reader.ReadRest();
            try
            {
                List<ResultSet> results;
                // Every request from every connection runs under one lock, so the engine serves
                // them one at a time, where SQL Server runs sessions concurrently.
                lock (engineLock)
                    results = engine.RunText(sql, new List<CallParameter>());
                foreach (ResultSet result in results)
                {
                    answer.ResultSet(result);
                    answer.Done(0xFD, TdsWriter.DoneMore | TdsWriter.DoneCount, result.Rows.Count);
                }
                answer.Done(0xFD, 0, 0);
            }
            catch (Exception ex)
            {
                answer.Error(ex.Message, "");
                answer.Done(0xFD, TdsWriter.DoneError, 0);
            }
        }

        /// <summary>One RPC: a procedure by name, or sp_executesql by its id.</summary>
        private void RunRpc(TdsReader reader, TdsWriter answer)
        {
            string name = "";
            try
            {
                SkipAllHeaders(reader);
                ushort nameLength = reader.ReadUInt16();
                bool executeSql = nameLength == 0xFFFF && reader.ReadUInt16() == SpExecuteSql;
                name = nameLength == 0xFFFF ? "sp_executesql" : reader.ReadUnicode(nameLength);
                reader.ReadUInt16();

                var parameters = new List<CallParameter>();
                while (!reader.AtEnd)
                {
                    var p = new CallParameter { Name = reader.ReadBVarChar() };
                    p.IsOutput = (reader.ReadByte() & 0x01) != 0;
                    p.Type = reader.ReadTypeInfo();
                    p.Value = reader.ReadValue(p.Type);
                    parameters.Add(p);
                }

                List<ResultSet> results;
                lock (engineLock)
                {
                    // sp_executesql: the statement, the parameter declarations, then the parameters.
                    if (executeSql)
                        results = engine.RunText((string)parameters[0].Value, parameters.Skip(2).ToList());
                    else
                        results = engine.RunProcedure(name, parameters);
                }
                foreach (ResultSet result in results)
                {
                    answer.ResultSet(result);
                    answer.Done(0xFF, TdsWriter.DoneMore | TdsWriter.DoneCount, result.Rows.Count);
                }
                // The return status is always 0, whereas SQL Server sends the value the procedure
                // returned.
                answer.ReturnStatus(0);
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i].IsOutput)
                        answer.ReturnValue(i, parameters[i]);
                }
                answer.Done(0xFE, 0, 0);
            }
            catch (Exception ex)
            {
                answer.Error(ex.Message, SqliteEngine.ProcedureName(name));
                answer.Done(0xFE, TdsWriter.DoneError, 0);
            }
        }
    }
}
