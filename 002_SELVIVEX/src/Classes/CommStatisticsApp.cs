/*
 * Links this statistics app with a peer scorekeeping app over short TCP connections. Each
 * connection carries one JSON object with cmd, body, matchId and cmdCnt fields. CreateServer
 * accepts incoming messages and dispatches each one: init replaces the current match, tick updates
 * the clock globals, event commands change events in the current match, and msg shows a text.
 * Outgoing messages go through SendToPeer, which opens a new connection to PeerServer for each
 * one. When the match is missing or its id differs from the one in an incoming message,
 * ProcessStart asks the peer for a fresh init.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using ValtaVik;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace SELVIVEX.Classes
{
    class CommStatisticsApp
    {
        /// <summary>
        /// Outgoing sequence number. SendToPeer stamps it on each message and then increments it,
        /// and it resets it to 1 whenever an init is sent.
        /// </summary>
        private static int CmdCounter = 0;
        /// <summary>
        /// Holds the cmdCnt taken from the peer's most recent restart or init message.
        /// </summary>
        private static int PeerCmdCounter = 0;
        /// <summary>
        /// Host that SendToPeer connects to. Nothing in this class assigns it, so it must be set
        /// before any send can succeed.
        /// </summary>
        public static string PeerServer = "";

        /// <summary>
        /// Starts listening on StatisticsAppServerPort on every local interface and returns at
        /// once. The accept loop runs on a background thread, so it does not keep the process
        /// alive. Each connection is handled on the thread pool, so a slow peer does not hold up
        /// the next accept.
        /// </summary>
        public static void CreateServer()
        {

            try
            {
                TcpListener server = new TcpListener(IPAddress.Any, Globals.StatisticsAppServerPort);
                server.Start();

                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client = server.AcceptTcpClient();

                        ThreadPool.QueueUserWorkItem((param) =>
                        {
                            try
                            {
                                // Get a stream object for reading and writing
                                NetworkStream stream = client.GetStream();

                                StreamReader reader = new StreamReader(stream);
                                // ReadToEnd returns only when the sender closes its side. So each
                                // connection carries exactly one message, and the sender must
                                // close after writing, as SendToPeer does.
                                String msg = reader.ReadToEnd();

                                JObject obj = JObject.Parse(msg);

                                int cmdCnt = Common.CheckNum(obj["cmdCnt"]);
                                int matchId = Common.CheckNum(obj["matchId"]);
                                // A message with no cmd field throws here and is silently dropped
                                // by the empty catch below.
                                string cmd = obj["cmd"].ToString();

                                // Peer asked for a restart, so request a fresh init
                                if (cmd == "restart")
                                {
                                    CommStatisticsApp.PeerCmdCounter = cmdCnt;
                                    CommStatisticsApp.ProcessStart();
                                }

                                else if (cmd == "wait")
                                {
                                    // The peer has no match ready yet. PeerConnected goes false,
                                    // so ordinary messages are ignored until an init arrives, and
                                    // the user is told to try again later.
                                    Globals.PeerConnected = false;
                                    Program.formStatistics.DisplayMainPannel();
                                    MessageBox.Show("Prosim, poskušajte malo kasneje, zapisovalec še nima pripravljene tekme.");
                                }

                                else if (cmd == "init")
                                {
                                    // Init is accepted even while PeerConnected is false, and it
                                    // is the only message that sets it to true.
                                    Globals.PeerConnected = true;

                                    Program.formStatistics.DisplayMainPannel();

                                    CommStatisticsApp.PeerCmdCounter = cmdCnt;
                                    CommStatisticsApp.ProcessInit(obj);
                                }

                                else if (Globals.CurrentMatch == null && Globals.PeerConnected)
                                {
                                    // Connected but no match loaded yet. Every ordinary message
                                    // triggers another init request instead of being applied, so
                                    // ticks or events never reach a null match.
                                    CommStatisticsApp.ProcessStart();
                                }

                                else if (Globals.PeerConnected)
                                {
                                    // A message for a different match means the local copy is
                                    // stale, so a full init is requested and this message is
                                    // dropped. For example, local Id 5 and incoming matchId 6 lead
                                    // to ProcessStart. A sender without a match sends matchId 0.
                                    if (matchId != Globals.CurrentMatch.Id)
                                    {
                                        CommStatisticsApp.ProcessStart();
                                    }

                                    else if (cmd == "tick")
                                    {
                                        if (Globals.PeerConnected)
                                        {
                                            CommStatisticsApp.ProcessTick(obj);
                                        }

                                    }
                                    else if (cmd == "eventUpdate")
                                    {
                                        CommStatisticsApp.ProcessEvent(obj, EventAction.Update);
                                    }
                                    else if (cmd == "eventNew")
                                    {
                                        CommStatisticsApp.ProcessEvent(obj, EventAction.Add);
                                    }
                                    else if (cmd == "eventDelete")
                                    {
                                        CommStatisticsApp.ProcessEvent(obj, EventAction.Delete);
                                    }
                                    else if (cmd == "msg")
                                    {
                                        CommStatisticsApp.ProcessMsg(obj);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // Runs for malformed input too, because the catch above swallows
                                // every exception without any feedback.
                                client.Close();
                            }
                        }, null);
                    }
                })
                { IsBackground = true }.Start();
            }
            catch (Exception e)
            {
                // Only failures while creating or starting the listener reach this box, for
                // example when the port is already in use. Exceptions inside the accept thread or
                // the handlers are not caught here.
                MessageBox.Show("Napaka pri povezavi z zapisnikarjem!\n" + e.Message);
            }
        }

        /// <summary>
        /// Shows the Msg text from the body. This is the receiving side of SendMsg.
        /// </summary>
        private static void ProcessMsg(JObject obj)
        {
            JObject x = (JObject)obj["body"];
            string msg = x["Msg"].ToString();
            Program.formStatistics.ShowMsg(msg);
        }

        /// <summary>
        /// Selects which method ProcessEvent calls on the current match's Events.
        /// </summary>
        private enum EventAction
        {
            Add, Update, Delete
        }

        /// <summary>
        /// Reads EventType from the body to choose the concrete event class, deserializes the whole
        /// body into that class, then adds, refreshes or deletes the event in the current match.
        /// The peer's body must therefore use the field names those classes deserialize. Any type
        /// not listed leaves the match unchanged, but the events grid is still redrawn. Needs
        /// Globals.CurrentMatch to be non-null, which the dispatcher checks before calling.
        /// </summary>
        private static void ProcessEvent(JObject obj, EventAction action)
        {
            JObject x = (JObject)obj["body"];
            int eventType = Common.CheckNum(x["EventType"]);

            // The cast does not validate the number, so an unknown value simply matches no case.
            switch ((Events.aEvent.Type)eventType)
            {
                case Events.aEvent.Type.MatchStart1Half:
                case Events.aEvent.Type.MatchStart2Half:
                case Events.aEvent.Type.MatchStart1Overtime:
                case Events.aEvent.Type.MatchStart2Overtime:
                case Events.aEvent.Type.MatchStartShootout:

                    if(action == EventAction.Add){
                        Globals.CurrentMatch.Events.Add(JsonConvert.DeserializeObject<Events.Start>(x.ToString()), false);
                    }
                    else if(action == EventAction.Delete){
                        Globals.CurrentMatch.Events.Delete(JsonConvert.DeserializeObject<Events.Start>(x.ToString()));
                    }
                    else{
                        Globals.CurrentMatch.Events.RefreshEvent(JsonConvert.DeserializeObject<Events.Start>(x.ToString()));
                    }
                    
                    break;
                case Events.aEvent.Type.MatchStop1Half:
                case Events.aEvent.Type.MatchStop2Half:
                case Events.aEvent.Type.MatchStop1Overtime:
                case Events.aEvent.Type.MatchStop2Overtime:
                case Events.aEvent.Type.MatchStopShootout:

                    if (action == EventAction.Add)
                    {
                        Globals.CurrentMatch.Events.Add(JsonConvert.DeserializeObject<Events.Stop>(x.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(JsonConvert.DeserializeObject<Events.Stop>(x.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(JsonConvert.DeserializeObject<Events.Stop>(x.ToString()));
                    }
                    
                    break;
                case Events.aEvent.Type.TimeoutA11:
                case Events.aEvent.Type.TimeoutA12:
                case Events.aEvent.Type.TimeoutA21:
                case Events.aEvent.Type.TimeoutA22:
                case Events.aEvent.Type.TimeoutB11:
                case Events.aEvent.Type.TimeoutB12:
                case Events.aEvent.Type.TimeoutB21:
                case Events.aEvent.Type.TimeoutB22:

                    if (action == EventAction.Add)
                    {
                        Globals.CurrentMatch.Events.Add(JsonConvert.DeserializeObject<Events.Timeout>(x.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(JsonConvert.DeserializeObject<Events.Timeout>(x.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(JsonConvert.DeserializeObject<Events.Timeout>(x.ToString()));
                    }
                    
                    break;
                case Events.aEvent.Type.PlayerReminder:
                case Events.aEvent.Type.PlayerSuspension:
                case Events.aEvent.Type.PlayerDisqualification:
                case Events.aEvent.Type.PlayerGoal:
                case Events.aEvent.Type.PlayerAttack:
                case Events.aEvent.Type.Player7m:
                case Events.aEvent.Type.PlayerOtherAction:
                case Events.aEvent.Type.GoalkeeperActive:
                    if (action == EventAction.Add)
                    {
                        Globals.CurrentMatch.Events.Add(JsonConvert.DeserializeObject<Events.PlayerEvent>(x.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(JsonConvert.DeserializeObject<Events.PlayerEvent>(x.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(JsonConvert.DeserializeObject<Events.PlayerEvent>(x.ToString()));
                    }
                    
                    break;
                case Events.aEvent.Type.OfficialReminder:
                case Events.aEvent.Type.OfficialSuspension:
                case Events.aEvent.Type.OfficialDisqualification:
                    if (action == EventAction.Add)
                    {
                        Globals.CurrentMatch.Events.Add(JsonConvert.DeserializeObject<Events.OfficialEvent>(x.ToString()), false);
                    }
                    else if (action == EventAction.Delete)
                    {
                        Globals.CurrentMatch.Events.Delete(JsonConvert.DeserializeObject<Events.OfficialEvent>(x.ToString()));
                    }
                    else
                    {
                        Globals.CurrentMatch.Events.RefreshEvent(JsonConvert.DeserializeObject<Events.OfficialEvent>(x.ToString()));
                    }
                    
                    break;
            }
            Program.formStatistics.updateDgvEvents();
        }

        /// <summary>
        /// Asks the peer for a full match by sending init with the local name. Returns false when
        /// the peer could not be reached or written to.
        /// </summary>
        public static bool ProcessStart()
        {
            JObject body = new JObject();
            body.Add("name", Globals.LocalName);
            return CommStatisticsApp.SendToPeer("init", body);
        }

        /// <summary>
        /// Copies the period label, clock text and second count from the tick body into globals,
        /// then redraws the ticker. Nothing here touches the match or its events.
        /// </summary>
        public static void ProcessTick(JObject json)
        {
            Globals.PeriodNiceStat = Common.CheckStr(json["body"]["PeriodNiceStat"]);
            Globals.TimeMaster = Common.CheckStr(json["body"]["TimeMaster"]);
            Globals.SecondsMaster = Common.CheckNum(json["body"]["SecondsMaster"]);
            
            Program.formStatistics.DisplayTicker();
        }

        /// <summary>
        /// Replaces the whole current match with the one in the init body and rebinds the form, so
        /// local events are discarded in favour of the peer's copy.
        /// </summary>
        private static void ProcessInit(JObject json)
        {
            Globals.CurrentMatch = Match.ImportStatisticJson((JObject) json["body"]);
            Program.formStatistics.RebindData();
        }

        internal static void SendEventUpdate(Events.iEvent evt)
        {
            JObject body;
            // An update passes the event through CastToRealType before serializing, while new and
            // deleted events below are serialized as given.
            body = JObject.Parse(JsonConvert.SerializeObject(Events.aEvent.CastToRealType(evt)));
            CommStatisticsApp.SendToPeer("eventUpdate", body);
        }
        internal static void SendNewEvent(Events.iEvent evt)
        {
            JObject body;
            body = JObject.Parse(JsonConvert.SerializeObject(evt));
            CommStatisticsApp.SendToPeer("eventNew", body);
        }
        internal static void SendDeleteEvent(Events.iEvent evt)
        {
            JObject body;
            body = JObject.Parse(JsonConvert.SerializeObject(evt));
            CommStatisticsApp.SendToPeer("eventDelete", body);
        }
        internal static void SendMsg(string text)
        {
            JObject body = new JObject();
            body.Add("Msg", text);
            CommStatisticsApp.SendToPeer("msg", body);
        }

        internal static void SendPing()
        {
            JObject body = new JObject();
            body.Add("Msg", "Ping");
        }

        
        /// <summary>
        /// Wraps body in the envelope the peer's listener expects and writes it over a new
        /// connection. Counter example: sending init sets CmdCounter to 1, the message carries
        /// cmdCnt 1, and the counter becomes 2, so the next message carries 2. The counter advances
        /// even when the send then fails. Returns true only after the bytes were written.
        /// </summary>
        private static bool SendToPeer(string cmd, JObject body)
        {
            JObject json;
            json = new JObject();
            if(cmd == "init"){
                CmdCounter = 1;
            }
            json.Add("body", body);
            json.Add("cmd", cmd);
            // Carries 0 when no match is loaded, which never equals a loaded match's Id on the
            // receiving side unless that Id is 0.
            json.Add("matchId", (Globals.CurrentMatch != null ? Globals.CurrentMatch.Id : 0));
            json.Add("cmdCnt", CmdCounter++);

            TcpClient client = null;
            try
            {
                // Create a TcpClient.
                Int32 port = Classes.Globals.MainAppServerPort;
                // Connects synchronously. The constructor throws SocketException when the peer
                // cannot be reached or refuses the connection.
                client = new TcpClient(PeerServer, port);
                // Translate the passed message into UTF-8 and store it as a Byte array.
                Byte[] data = System.Text.Encoding.UTF8.GetBytes(json.ToString());

                // Get a client stream for reading and writing.
                NetworkStream stream = client.GetStream();
                // Write timeout in milliseconds. A stalled write raises IOException, which returns
                // false below without changing PeerConnected.
                stream.WriteTimeout = 5000;

                // Send the message to the connected TcpServer. 

                stream.Write(data, 0, data.Length);
                // Close everything.
                stream.Close();
                // Closing is what lets the receiver's ReadToEnd finish and parse the message.
                client.Close();
            }
            catch (ArgumentNullException)
            {
                // TcpClient throws this when PeerServer is null.
                return false;
            }
            catch (SocketException)
            {
                // A refused or failed connection marks the peer as gone and returns the form to
                // the main panel. Until an init arrives again, incoming messages other than
                // restart, wait and init are ignored.
                Globals.PeerConnected = false;
                Program.formStatistics.DisplayMainPannel();
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            finally
            {
                // Repeats the close for paths that threw before the close above ran. Closing an
                // already closed TcpClient does nothing more.
                if (client != null)
                    client.Close();
            }

            return true;
        }
    }
}
