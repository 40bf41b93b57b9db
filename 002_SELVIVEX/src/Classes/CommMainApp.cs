/*
 * Links the main app and the statistics app over TCP, one JSON message per connection, with the
 * fields cmd, matchId, cmdCnt and body. CreateServer accepts messages on
 * Globals.MainAppServerPort. With no current match it answers "wait". "init" registers the peer
 * through ProcessInit. All other commands need Globals.Statistic set and a matching match id,
 * otherwise the peer is told "restart". Outgoing messages pass through SendToPeer, which stamps
 * them and sends each one on its own thread to PeerServer on Globals.StatisticsAppServerPort.
 * State shared across threads: PeerServer, CmdCounter, Globals.Statistic and
 * Globals.PeerConnected.
 */
using System;
using System.Net.Sockets;
using Newtonsoft.Json;
using System.Threading;
using System.Net;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ValtaVik;
using Newtonsoft.Json.Converters;
using SELVIVEX.Classes.Events;

namespace SELVIVEX.Classes
{
    class CommMainApp
    {
        /// <summary>
        /// Sequence number stamped on outgoing messages. Every init or restart sets it to 1, and
        /// each message then takes the current value and increments it, so the first message after
        /// a reset carries 1.
        /// </summary>
        static int CmdCounter = 0;
        /// <summary>
        /// Holds the cmdCnt that arrived with the peer's last init.
        /// </summary>
        static int PeerCmdCounter = 0;

        /// <summary>
        /// Taken from the remote address of the first message received and not changed afterwards
        /// in this class. Every outgoing send connects to it.
        /// </summary>
        public static string PeerServer = "";


        /// <summary>
        /// Binds the listener, starts a background accept loop and returns at once. Only a failure
        /// to start listening reaches the message box; errors while handling a message are
        /// swallowed per connection.
        /// </summary>
        public static void CreateServer()
        {
            try
            {
                TcpListener tcp = new TcpListener(IPAddress.Any, Globals.MainAppServerPort);
                tcp.Start();
                Thread statisticsServerThread = new Thread(new ThreadStart(() =>
                {
                    while (true)
                    {
                        // Blocks until a peer connects. Each connection is handed to the thread
                        // pool, so a slow sender does not hold up the next accept.
                        TcpClient tcpClient = tcp.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(new WaitCallback(delegate (object param)
                        {
                            try
                            {
                                NetworkStream ns = tcpClient.GetStream();
                                StreamReader sr = new StreamReader(ns);
                                // Reads until the sender closes its side, so closing the
                                // connection is what marks the end of a message.
                                string json = sr.ReadToEnd();
                                if (PeerServer == "")
                                    PeerServer = ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString();
                                JObject obj = JObject.Parse(json);

                                int cmdCnt = Common.CheckNum(obj["cmdCnt"],0);
                                int matchId = Common.CheckNum(obj["matchId"], 0);
                                // If the cmd field is missing, this throws; the message is then
                                // dropped by the empty catch and the connection is closed.
                                string cmd = obj["cmd"].ToString();

                                if (Globals.CurrentMatch == null)
                                {
                                    SendToPeer("wait");
                                }
                                else
                                { 
                                    // init is accepted whatever its matchId is; it is how the peer
                                    // (re)registers.
                                    if (cmd == "init")
                                    {
                                        Globals.PeerConnected = true;
                                        PeerCmdCounter = cmdCnt;
                                        ProcessInit(obj, tcpClient);
                                    }
                                    else
                                    {
                                        if (Globals.Statistic == null)
                                        {
                                            SendToPeer("restart");
                                        }
                                        else
                                        {
                                            // A message for a different match makes the peer
                                            // restart, so both sides get back to the same match.
                                            if (matchId != Globals.CurrentMatch.Id)
                                            {
                                                SendToPeer("restart");
                                            }
                                            else
                                            {
                                                if (cmd == "eventUpdate")
                                                {
                                                    ProcessEvent(obj, EventAction.Update);
                                                    // The received body is sent straight back to the
                                                    // peer as an eventUpdate.
                                                    SendEventUpdate((JObject)obj["body"]);
                                                }
                                                else if (cmd == "eventNew")
                                                {
                                                    // Adding assigns the id locally, and the stored
                                                    // event is sent back so that the peer receives the
                                                    // event as this side holds it, including that id.
                                                    int newEventId = ProcessEvent(obj, EventAction.Add);
                                                    SELVIVEX.Classes.Events.iEvent newEvent = Globals.CurrentMatch.Events.Find(newEventId);
                                                    SendEventNew(newEvent);
                                                }
                                                else if (cmd == "eventDelete")
                                                {
                                                    ProcessEvent(obj, EventAction.Delete);
                                                }
                                                else if (cmd == "msg")
                                                {
                                                    ProcessMsg(obj);
                                                }
                                                else if (cmd == "ping")
                                                {
                                                    ProcessPing(obj);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // Closed on every path, including dropped messages, because each
                                // message uses its own connection.
                                tcpClient.Close();
                            }
                        }), null);
                    }
                }));
                // As a background thread, the accept loop does not keep the process alive after
                // the forms close.
                statisticsServerThread.IsBackground = true;
                statisticsServerThread.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show("Napaka pri povezavi s statistikarjem!\n" + e.Message);
            }
        }

        /// <summary>
        /// Shows the body's Msg text on the main form.
        /// </summary>
        private static void ProcessMsg(JObject obj)
        {
            JObject body = (JObject)obj["body"];
            string msg = body["Msg"].ToString();
            Program.form1.ShowMsg(msg);
        }

        private static void ProcessPing(JObject obj)
        {
        }

        enum EventAction { Add, Update, Delete };
        internal static void SendEventUpdate(JObject json)
        {
            SendToPeer("eventUpdate", json);
        }

        /// <summary>
        /// Serialises the event with Json.NET and passes the result on as the body of an
        /// eventUpdate.
        /// </summary>
        internal static void SendEventUpdate(SELVIVEX.Classes.Events.iEvent evt)
        {
            SendEventUpdate(JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(evt)));
        }
        internal static void SendEventNew(SELVIVEX.Classes.Events.iEvent evt)
        {
            JObject json = JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(evt));
            SendToPeer("eventNew", json);
        }


        /// <summary>
        /// Uses the body's EventType to choose the concrete event class, deserialises the body into
        /// that class, and adds, deletes or refreshes it in the current match. For Add it returns
        /// the id from Events.Add; otherwise it returns the body's Id. For a type not listed,
        /// nothing is applied but the grid is still refreshed.
        /// </summary>
        private static int ProcessEvent(JObject obj, EventAction action)
        {
            JObject body = (JObject)obj["body"];
            int type = Common.CheckNum(body["EventType"],0);
            int id = Common.CheckNum(body["Id"], 0);
            switch (type)
            {
                case (int)aEvent.Type.MatchStart1Half:
                case (int)aEvent.Type.MatchStart2Half:
                case (int)aEvent.Type.MatchStart1Overtime:
                case (int)aEvent.Type.MatchStart2Overtime:
                case (int)aEvent.Type.MatchStartShootout:
                    if (action == EventAction.Add)
                    {
                        id = Globals.CurrentMatch.Events.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<Start>(body.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(Newtonsoft.Json.JsonConvert.DeserializeObject<Start>(body.ToString()));
                    }
                    else 
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(Newtonsoft.Json.JsonConvert.DeserializeObject<Start>(body.ToString()));
                    }
                    break;
                case (int)aEvent.Type.MatchStop1Half:
                case (int)aEvent.Type.MatchStop2Half:
                case (int)aEvent.Type.MatchStop1Overtime:
                case (int)aEvent.Type.MatchStop2Overtime:
                case (int)aEvent.Type.MatchStopShootout:
                    if (action == EventAction.Add)
                    {
                        id = Globals.CurrentMatch.Events.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<Stop>(body.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(Newtonsoft.Json.JsonConvert.DeserializeObject<Stop>(body.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(Newtonsoft.Json.JsonConvert.DeserializeObject<SELVIVEX.Classes.Events.Stop>(body.ToString()));
                    }
                    break;
                case (int)aEvent.Type.TimeoutA11:
                case (int)aEvent.Type.TimeoutA12:
                case (int)aEvent.Type.TimeoutA21:
                case (int)aEvent.Type.TimeoutA22:
                case (int)aEvent.Type.TimeoutB11:
                case (int)aEvent.Type.TimeoutB12:
                case (int)aEvent.Type.TimeoutB21:
                case (int)aEvent.Type.TimeoutB22:
                    if (action == EventAction.Add)
                    {
                        id = Globals.CurrentMatch.Events.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<SELVIVEX.Classes.Events.Timeout>(body.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(Newtonsoft.Json.JsonConvert.DeserializeObject<SELVIVEX.Classes.Events.Timeout>(body.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(Newtonsoft.Json.JsonConvert.DeserializeObject<SELVIVEX.Classes.Events.Timeout>(body.ToString()));
                    }
                    break;
                case (int)aEvent.Type.PlayerReminder:
                case (int)aEvent.Type.PlayerSuspension:
                case (int)aEvent.Type.PlayerDisqualification:
                case (int)aEvent.Type.PlayerGoal:
                case (int)aEvent.Type.PlayerAttack:
                case (int)aEvent.Type.Player7m:
                case (int)aEvent.Type.PlayerOtherAction:
                case (int)aEvent.Type.GoalkeeperActive:
                    if (action == EventAction.Add)
                    {
                        id = Globals.CurrentMatch.Events.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerEvent>(body.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerEvent>(body.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(Newtonsoft.Json.JsonConvert.DeserializeObject<SELVIVEX.Classes.Events.PlayerEvent>(body.ToString()));
                    }
                    break;
                case (int)aEvent.Type.OfficialReminder:
                case (int)aEvent.Type.OfficialSuspension:
                case (int)aEvent.Type.OfficialDisqualification:
                    if (action == EventAction.Add)
                    {
                        id = Globals.CurrentMatch.Events.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<OfficialEvent>(body.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(Newtonsoft.Json.JsonConvert.DeserializeObject<OfficialEvent>(body.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(Newtonsoft.Json.JsonConvert.DeserializeObject<SELVIVEX.Classes.Events.OfficialEvent>(body.ToString()));
                    }
                    break;
            }

            // Runs for every action, including unlisted event types.
            Program.form1.updateDgvEvents();
            return id;
        }

        /// <summary>
        /// The StatisticMan is built from body.name and the sender's address. Setting
        /// Globals.Statistic opens SendToPeer to all commands, and the reply is an init carrying
        /// the match data, which also resets CmdCounter to 1.
        /// </summary>
        private static void ProcessInit(JObject obj, TcpClient client)
        {
            StatisticMan stat = new StatisticMan(obj["body"]["name"].ToString(), ((IPEndPoint)client.Client.RemoteEndPoint).Address);
            Globals.Statistic = stat;
            Program.form1.UpdateStatisticsPeer();
            SendToPeer("init", Globals.CurrentMatch.DataForStatistics);
        }
        
        /// <summary>
        /// Sends the period text, the TimeMaster flag and the seconds since start. If building the
        /// body throws, for example when Globals.Time is null, the tick is dropped silently.
        /// </summary>
        public static void SendTick()
        {
            JObject body = new JObject();
            try
            {
                body.Add("PeriodNiceStat", Globals.Time.PeriodNice);
                body.Add("TimeMaster", Globals.TimeMaster);
                body.Add("SecondsMaster", Globals.Time.SecondsFromStart);
                SendToPeer("tick", body);
            }
            catch (Exception)
            {
            }
        }

        internal static void SendRestart()
        {
            SendToPeer("restart");
        }

        internal static void SendMsg(string text)
        {
            JObject body = new JObject();
            body.Add("Msg", text);
            SendToPeer("msg", body);
        }

        internal static void SendNewEvent(iEvent evt)
        {
            SendToPeer("eventNew",  JObject.Parse(JsonConvert.SerializeObject(evt)));
        }

        internal static void SendDeleteEvent(iEvent evt)
        {
            SendToPeer("eventDelete", JObject.Parse(JsonConvert.SerializeObject(evt)));
        }

        /// <summary>
        /// Until a peer is registered, only init, restart and wait are sent; every other command
        /// returns here. A null body is sent as a JSON null.
        /// </summary>
        private static void SendToPeer(string cmd, JObject body=null)
        {
            if (Globals.Statistic == null && cmd != "init" && cmd != "restart" && cmd != "wait")
                return;
            JObject obj = new JObject();
            if (cmd == "init" || cmd == "restart")
                CmdCounter = 1;
            obj.Add("body", body);
            obj.Add("cmd", cmd);
            // matchId is 0 when no match is loaded.
            obj.Add("matchId", Globals.CurrentMatch != null ? Globals.CurrentMatch.Id : 0);
            obj.Add("cmdCnt", CmdCounter++);


            // Each message gets its own thread and connection, so arrival order is not guaranteed;
            // cmdCnt records the order in which the messages were stamped.
            Thread t = new Thread(DoSendToPeer);
            t.Start(obj);
        }

        /// <summary>
        /// Connects, writes the UTF-8 JSON and closes the connection, which ends the peer's
        /// read-to-end.
        /// </summary>
        static void DoSendToPeer(object in_data)
        {
            JObject data = (JObject)in_data;
            TcpClient client = null;
            try
            {
                int port = Globals.StatisticsAppServerPort;
                client = new TcpClient(PeerServer, port);
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(data.ToString());
                NetworkStream stream = client.GetStream();
                // A write still blocked after 5000 ms raises IOException, and that message is
                // dropped.
                stream.WriteTimeout = 5000;
                stream.Write(buffer, 0, buffer.Length);
                stream.Close();
                client.Close();
            }
            catch (ArgumentNullException)
            {
                return;
            }
            catch (SocketException)
            {
                // If the connection fails, the registered peer is cleared and the peer display is
                // refreshed. From then on only init, restart and wait are sent until the peer
                // sends init again.
                Globals.PeerConnected = true;
                Globals.Statistic = null;
                Program.form1.UpdateStatisticsPeer();
                return;
            }
            catch (IOException)
            {
                return;
            }
            finally
            {
                if (client != null)
                    client.Close();
            }
        }

    }
}
