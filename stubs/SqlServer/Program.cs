// Stand-in for SQL Server, written from the library's callers (ValtaVik.Sql over System.Data.SqlClient).
// A small server on 127.0.0.1 that Mono's SqlClient connects to unchanged (TDS 7.4: PRELOGIN
// without encryption, LOGIN7 with any login, SQL batches, sp_executesql RPCs). Each batch runs on SQLite
// (System.Data.SQLite) after its T-SQL is turned into SQLite's dialect.
//
//   mono SqlServer.exe --db PATH [--port N] [--sql FILE]...
//
// --db     the SQLite file; made fresh at each start
// --port   port on 127.0.0.1 (default: appSetting "Port", 14330)
// --sql    T-SQL scripts run in order at start, e.g. 001_ValtaVik/sql/schema.sql and seed.sql
// Prints "listening on 127.0.0.1:N" once it takes connections.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string db = null;
            int port = 0;
            List<string> scripts = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--db": db = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--sql": scripts.Add(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
                }
            }
            if (db == null)
            {
                Console.Error.WriteLine("usage: SqlServer.exe --db PATH [--port N] [--sql FILE]...");
                return 2;
            }
            if (port == 0) int.TryParse(ConfigurationManager.AppSettings["Port"], out port);
            if (port == 0) port = 14330;

            Engine engine = new Engine(db);
            foreach (string script in scripts)
            {
                try
                {
                    engine.LoadScript(script);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(script + ": " + e.Message);
                    return 1;
                }
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => Serve(client, engine));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private static void Serve(TcpClient client, Engine engine)
        {
            try
            {
                client.NoDelay = true;
                TdsConnection tds = new TdsConnection(client.GetStream());
                while (true)
                {
                    byte type;
                    byte[] message = tds.ReadMessage(out type);
                    if (message == null) break;
                    switch (type)
                    {
                        case TdsConnection.PacketPrelogin:
                            tds.WritePreloginResponse();
                            break;
                        case TdsConnection.PacketLogin7:
                            tds.WriteLoginResponse(tds.ReadLogin(message));
                            break;
                        case TdsConnection.PacketSqlBatch:
                            engine.ExecuteBatch(TdsConnection.BatchText(message), tds);
                            tds.Flush();
                            break;
                        case TdsConnection.PacketRpc:
                            engine.ExecuteRpc(message, tds);
                            tds.Flush();
                            break;
                        case TdsConnection.PacketAttention:
                            tds.WriteDone(TdsConnection.DoneAttention, 0, 0, false);
                            tds.Flush();
                            break;
                        default:
                            // transaction-manager requests: the library sends none
                            tds.WriteError(50000, "Request type " + type + " is not supported by this server.", 1);
                            tds.WriteDone(TdsConnection.DoneError, 0, 0, false);
                            tds.Flush();
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is System.IO.IOException || e is SocketException)) Console.Error.WriteLine(e);
            }
            finally
            {
                client.Close();
            }
        }
    }
}
