// Stand-in for SQL Server, which cannot run here. A TDS 7.4 server that System.Data.SqlClient
// (Mono's System.Data) connects to without TLS: it answers encryption "not supported", so the
// connection string must not ask for Encrypt=true. It stores in SQLite through Mono.Data.Sqlite,
// one file DATAFOLDER/<database>.db per database, and rewrites only the T-SQL the project sends
// (TSql.cs). SQL logins only: any user; the password is checked only when --password is given.
//
// Usage: mono SqlServerStandIn.exe HOST,PORT DATAFOLDER [--password PWD] [--init DB=FILE.sql ...]
// --init creates DB and runs FILE into it when DB does not exist yet. Prints "listening" once
// ready and runs until killed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Listens on a TCP port and gives each accepted connection its own background thread and a
    /// session id counting up from 52. Main first reads the options, creating and loading any
    /// --init database that is missing and deleting its files again if the script fails. Each
    /// Session reads a whole message, picks a handler by packet type, and sends back the tokens
    /// that handler wrote to a TokenWriter, split into packets of the negotiated size. Every
    /// statement goes to the session's Store.
    /// </summary>
    static class Program
    {
        static string password;
        static int sessions;

        static int Main(string[] args)
        {
            if (args.Length < 2 || args[0].IndexOf(',') < 0)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe HOST,PORT DATAFOLDER [--password PWD] [--init DB=FILE.sql ...]");
                return 2;
            }
            Store.DataFolder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(Store.DataFolder);
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--password")
                {
                    password = args[i + 1];
                }
                else if (args[i] == "--init")
                {
                    var db = args[i + 1].Substring(0, args[i + 1].IndexOf('='));
                    if (Store.FileOf(db) != null)
                    {
                        continue;
                    }
                    Store.CreateDatabase(db);
                    string error;
                    using (var store = new Store(db))
                    {
                        error = store.Execute(File.ReadAllText(args[i + 1].Substring(db.Length + 1)), null, new TokenWriter(), false);
                    }
                    if (error != null)
                    {
                        // No half-loaded database is left behind for the next start.
                        foreach (var f in Directory.GetFiles(Store.DataFolder, Path.GetFileName(Store.FileOf(db)) + "*"))
                        {
                            File.Delete(f);
                        }
                        Console.Error.WriteLine(args[i + 1] + ": " + error);
                        return 1;
                    }
                }
            }
            var hostPort = args[0].Split(',');
            var listener = new TcpListener(IPAddress.Parse(hostPort[0]), int.Parse(hostPort[1]));
            listener.Start();
            Console.WriteLine("listening on " + args[0] + ", data in " + Store.DataFolder);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var session = new Session(client, 51 + Interlocked.Increment(ref sessions));
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// One client connection: PRELOGIN, LOGIN7, then requests until the client goes.
        /// </summary>
        sealed class Session
        {
            readonly TcpClient client;
            readonly Stream stream;
            readonly ushort spid;
            int packetSize = 4096;
            Store store;
            long transactions;

            public Session(TcpClient client, int spid)
            {
                this.client = client;
                stream = client.GetStream();
                this.spid = (ushort)spid;
            }

            public void Run()
            {
                try
                {
                    while (true)
                    {
                        byte type, status;
                        var payload = Receive(out type, out status);
                        if (payload == null)
                        {
                            break;
                        }
                        // SQL Server resets the whole session state when a request carries this
                        // flag, but here the only effect is that an open transaction is rolled
                        // back.
                        if ((status & 0x08) != 0 && store != null && store.InTransaction)
                        {
                            store.End(false);       // connection reset by the pool
                        }
                        var w = new TokenWriter();
                        switch (type)
                        {
                            case 0x12: Send(PreLogin()); continue;
                            case 0x10: Login(payload, w); break;
                            case 0x01: store.Execute(Encoding.Unicode.GetString(payload, Headers(payload), payload.Length - Headers(payload)), null, w, false); break;
                            case 0x03: Rpc(payload, w); break;
                            case 0x0E: Transaction(payload, w); break;
                            case 0x06: w.Done(0xFD, TokenWriter.DoneAttention, 0, 0); break;
                            default: w.Error(4002, "The incoming tabular data stream (TDS) protocol stream is incorrect."); w.Done(0xFD, TokenWriter.DoneError, 0, 0); break;
                        }
                        Send(w.ToArray());
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("session " + spid + ": " + e);
                }
                finally
                {
                    store?.Dispose();
                    client.Close();
                }
            }

            /// <summary>
            /// One request: its packets up to end-of-message; null when the client has gone.
            /// </summary>
            byte[] Receive(out byte type, out byte status)
            {
                var all = new MemoryStream();
                var header = new byte[8];
                type = status = 0;
                do
                {
                    if (!Fill(header))
                    {
                        return null;
                    }
                    type = header[0];
                    status |= header[1];
                    var body = new byte[(header[2] << 8 | header[3]) - 8];
                    if (!Fill(body))
                    {
                        return null;
                    }
                    all.Write(body, 0, body.Length);
                }
                while ((header[1] & 0x01) == 0);
                return all.ToArray();
            }

            bool Fill(byte[] buffer)
            {
                for (int got = 0, n; got < buffer.Length; got += n)
                {
                    n = stream.Read(buffer, got, buffer.Length - got);
                    if (n == 0)
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Sends a reply (packet type 4) in packets of the agreed size.
            /// </summary>
            void Send(byte[] data)
            {
                int offset = 0;
                byte id = 1;
                do
                {
                    int n = Math.Min(packetSize - 8, data.Length - offset);
                    bool last = offset + n >= data.Length;
                    var packet = new byte[n + 8];
                    packet[0] = 0x04;
                    packet[1] = (byte)(last ? 1 : 0);
                    packet[2] = (byte)((n + 8) >> 8);
                    packet[3] = (byte)(n + 8);
                    packet[4] = (byte)(spid >> 8);
                    packet[5] = (byte)spid;
                    packet[6] = id++;
                    Array.Copy(data, offset, packet, 8, n);
                    stream.Write(packet, 0, packet.Length);
                    offset += n;
                }
                while (offset < data.Length);
            }

            /// <summary>
            /// PRELOGIN answer: version 15.0.2000, encryption not supported, no instance, no MARS.
            /// </summary>
            static byte[] PreLogin()
            {
                return new byte[]
                {
                    0x00, 0, 21, 0, 6,      // VERSION
                    0x01, 0, 27, 0, 1,      // ENCRYPTION
                    0x02, 0, 28, 0, 1,      // INSTOPT
                    0x04, 0, 29, 0, 1,      // MARS
                    0xFF,
                    15, 0, 0x07, 0xD0, 0, 0,
                    0x02,                   // ENCRYPT_NOT_SUP
                    0x00,
                    0x00,
                };
            }

            void Login(byte[] payload, TokenWriter w)
            {
                var r = new TdsReader(payload);
                packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(payload, 8)));
                Func<int, string> field = at =>
                {
                    r.Pos = BitConverter.ToUInt16(payload, at);
                    return r.Chars(BitConverter.ToUInt16(payload, at + 2));
                };
                string user = field(40);
                var pw = new TdsReader(payload) { Pos = BitConverter.ToUInt16(payload, 44) }.Bytes(2 * BitConverter.ToUInt16(payload, 46));
                for (int i = 0; i < pw.Length; i++)
                {
                    int b = pw[i] ^ 0xA5;
                    pw[i] = (byte)((b << 4 | b >> 4) & 0xFF);
                }
                string database = field(68);
                database = database.Length == 0 ? "master" : database;
                try
                {
                    if (password != null && Encoding.Unicode.GetString(pw) != password)
                    {
                        throw new SqlError(18456, "Login failed for user '" + user + "'.");
                    }
                    store = new Store(database);
                }
                catch (Exception e)
                {
                    w.Error((e as SqlError)?.Number ?? 4060, e.Message, 14);
                    w.Done(0xFD, TokenWriter.DoneError, 0, 0);
                    return;
                }
                w.EnvChange(1, database, "master");
                w.EnvChange(7, TokenWriter.Collation, new byte[0]);
                w.LoginAck();
                w.EnvChange(4, packetSize.ToString(), "4096");
                w.Done(0xFD, 0, 0, 0);
            }

            /// <summary>
            /// Offset past ALL_HEADERS (the transaction descriptor is not needed: one transaction
            /// per connection).
            /// </summary>
            static int Headers(byte[] payload) => BitConverter.ToInt32(payload, 0);

            /// <summary>
            /// sp_executesql (the only procedure SqlClient calls for parameterised commands).
            /// </summary>
            void Rpc(byte[] payload, TokenWriter w)
            {
                var r = new TdsReader(payload, Headers(payload));
                int nameLength = r.U16();
                // Procedures given by number are recognised only for number 10 (sp_executesql).
                // Any other number becomes an empty name and ends in error 2812, whereas SQL
                // Server would run procedures such as sp_prepare or sp_execute.
                string procedure = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "") : r.Chars(nameLength);
                r.U16();
                var values = new List<KeyValuePair<string, object>>();
                try
                {
                    while (r.More)
                    {
                        string name = r.Chars(r.U8());
                        r.U8();
                        values.Add(new KeyValuePair<string, object>(name, r.Value()));
                    }
                    if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new SqlError(2812, "Could not find stored procedure '" + procedure + "'.");
                    }
                }
                catch (SqlError e)
                {
                    w.Error(e.Number, e.Message);
                    w.Done(0xFE, TokenWriter.DoneError, 0, 0);
                    return;
                }
                var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                // The first two values are the statement and sp_executesql's parameter
                // declaration. The declaration is never read, so the declared types play no part,
                // unlike in SQL Server.
                for (int i = 2; i < values.Count; i++)
                {
                    parameters[values[i].Key] = values[i].Value;
                }
                store.Execute((string)values[0].Value, parameters, w, true);
            }

            /// <summary>
            /// Transaction manager request: begin, commit or rollback of a local transaction.
            /// </summary>
            void Transaction(byte[] payload, TokenWriter w)
            {
                var r = new TdsReader(payload, Headers(payload));
                // Only begin (5), commit (7) and rollback (8) are handled, and any name or
                // isolation level sent with them is ignored. Other requests, such as saving a
                // transaction point, give an error here, where SQL Server would carry them out.
                int request = r.U16();
                try
                {
                    var descriptor = BitConverter.GetBytes(transactions);
                    switch (request)
                    {
                        case 5:
                            store.Begin();
                            w.EnvChange(8, BitConverter.GetBytes(++transactions), new byte[0]);
                            break;
                        case 7:
                        case 8:
                            store.End(request == 7);
                            w.EnvChange((byte)(request == 7 ? 9 : 10), new byte[0], descriptor);
                            break;
                        default:
                            throw new SqlError(8524, "Transaction request " + request + " is not supported by this server.");
                    }
                    w.Done(0xFD, 0, 0, 0);
                }
                catch (Exception e)
                {
                    w.Error((e as SqlError)?.Number ?? 3902, e.Message);
                    w.Done(0xFD, TokenWriter.DoneError, 0, 0);
                }
            }
        }
    }
}
