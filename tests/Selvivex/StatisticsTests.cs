using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SELVIVEX;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The statistics app's window and the main app's handlers, behind the licence check: the
	/// forms are built directly, and the two roles talk over loopback through their own classes.
	/// </summary>
	[Collection("Selvivex")]
	public class StatisticsTests : IDisposable
	{
		readonly int mainPort = Globals.MainAppServerPort;
		readonly int statisticsPort = Globals.StatisticsAppServerPort;

		/// <summary>
		/// The listeners stay on the free ports the tests took; the next tests get the usual ports
		/// and no statistician.
		/// </summary>
		public void Dispose()
		{
			Globals.MainAppServerPort = mainPort;
			Globals.StatisticsAppServerPort = statisticsPort;
			Globals.Statistic = null;
			Globals.PeerConnected = false;
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static T Ctl<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static void PumpUntil(Func<bool> done, int seconds = 10)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end) {
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// A blank match (in a new folder) with one active home player, a shot and the start.
		/// </summary>
		static Match NewMatch()
		{
			Globals.ApplicationType = Globals.ApplicationTypeEnum.MainApp;
			Globals.Statistic = null;
			Globals.MatchesPath = Path.Combine(Path.GetTempPath(), "selstat-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(Globals.MatchesPath);
			Sqlite.CreateDb(DbParams.MainDb());
			Match m = Match.Blank("Celje", "Koper", Match.GenderType.Male, Match.MatchType.Friendly, Match.TeamType.Clani);
			Globals.CurrentMatch = m;
			Player p = m.NewPlayer(Match.TeamSide.Home);
			p.name = "Novak";
			p.dressNb = 7;
			p.isActive = true;
			p.Save();
			m.LoadHomePlayers();
			m.Events.Add(new PlayerEvent(m.HomePlayers[0], 60, aEvent.Type.PlayerAttack, false));
			Globals.Time = new Time(Time.PeriodName.Half1);
			m.Events.Add(new Start());
			return m;
		}

		/// <summary>
		/// Both roles in this process, each on its own free port: the statistics app sends "init"
		/// and the main app answers with its match.
		/// </summary>
		static FormStatistics Connect(out Form1 main)
		{
			Match m = NewMatch();
			Globals.PeerConnected = false;
			Globals.MainAppServerPort = FreePort();
			Globals.StatisticsAppServerPort = FreePort();
			Program.form1 = main = new Form1();
			Program.formStatistics = new FormStatistics();
			Program.formStatistics.Show();
			CommMainApp.PeerServer = "";
			CommStatisticsApp.PeerServer = "127.0.0.1";
			Globals.LocalName = "Tester";
			Assert.True(CommStatisticsApp.ProcessStart());
			FormStatistics fs = Program.formStatistics;
			PumpUntil(() => Globals.CurrentMatch != m && Ctl<Label>(fs, "lbl_HomeTeam").Text == "Celje");
			return fs;
		}

		[Fact]
		public void Connect_ShowsTheMatchTheMainAppSends()
		{
			Form1 main;
			FormStatistics fs = Connect(out main);
			try {
				Assert.Equal("Koper", Ctl<Label>(fs, "lbl_GuestTeam").Text);
				Assert.Equal("0:0", Ctl<Label>(fs, "lbl_Score").Text);
				Assert.Equal(1, Ctl<DataGridView>(fs, "dgv_PlayersHome").Rows.Count);
				// Events of two classes in one grid; the cells are read as a paint reads them.
				Assert.Equal(new[] { "Stats [7] Novak - Napad", "Začetek 1. polčasa." },
					Ctl<DataGridView>(fs, "dgv_Events").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
				Assert.True(Ctl<Panel>(fs, "pnl_Main").Visible);
				Assert.Equal("Tester", Ctl<LinkLabel>(main, "ll_StatisticsPeer").Text);
			} finally {
				fs.Dispose();
				main.Dispose();
			}
		}

		[Fact]
		public void MainAppClock_ShowsOnTheTicker()
		{
			Form1 main;
			FormStatistics fs = Connect(out main);
			try {
				Globals.PeriodNiceStat = "";
				Globals.Time.SetSecondsAndPeriod(2100, Time.PeriodName.Half2);
				Globals.TimeMaster = Globals.Time.Nice;
				CommMainApp.SendTick();
				PumpUntil(() => Ctl<Label>(fs, "lbl_Period").Text == "2.polčas");
				Assert.Equal("2.polčas", Ctl<Label>(fs, "lbl_Period").Text);
				Assert.Equal("35:00", Ctl<Label>(fs, "lbl_Time").Text);
			} finally {
				fs.Dispose();
				main.Dispose();
			}
		}

		[Fact]
		public void MainAppMessage_ShowsInTheMessageLine()
		{
			Form1 main;
			FormStatistics fs = Connect(out main);
			try {
				CommMainApp.SendMsg("Začnite z 2. polčasom");
				PumpUntil(() => Ctl<Label>(fs, "lbl_Msg").Text.Length > 0);
				Assert.EndsWith("Zapisnikar: Začnite z 2. polčasom", Ctl<Label>(fs, "lbl_Msg").Text);
			} finally {
				fs.Dispose();
				main.Dispose();
			}
		}

		[Fact]
		public void Statistician_MayNotEnterOrChangeTheRecordersEvents()
		{
			Match m = NewMatch();
			Globals.PeerConnected = true;
			Globals.StatisticsAppServerPort = FreePort();
			FormStatistics fs = new FormStatistics();
			try {
				fs.NewPlayerEvent(m.HomePlayers[0], aEvent.Type.PlayerSuspension);
				Assert.StartsWith("Tega dogodka statistik ne more vnesti", Ctl<Label>(fs, "lbl_Msg").Text);
				fs.EditEvent(new PlayerEvent(m.HomePlayers[0], 60, aEvent.Type.GoalkeeperActive, false));
				Assert.Equal("Tega dogodka statistik ne more spreminjati.", Ctl<Label>(fs, "lbl_Msg").Text);
			} finally {
				fs.Dispose();
			}
		}

		[Fact]
		public void StatisticsConnect_RefusesANameUnderThreeCharacters()
		{
			Globals.LocalName = "";
			int ticks = 0;
			bool openAfterRefusal = false;
			using (StatisticsConnect dlg = new StatisticsConnect()) {
				Action<string> submit = name => dlg.BeginInvoke(new MethodInvoker(() => {
					Ctl<TextBox>(dlg, "tb_Name").Text = name;
					Ctl<Button>(dlg, "btn_Submit").PerformClick();
				}));
				// "ab" first; once its refusal box is closed, the dialog is still open for a name.
				System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
				t.Tick += (s, e) => {
					List<Form> boxes = Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList();
					boxes.ForEach(f => f.Close());
					if (++ticks == 1)
						submit("ab");
					else if (ticks == 5 && boxes.Count == 0 && (openAfterRefusal = dlg.Visible))
						submit("Tester");
					else if (ticks > 50)
						dlg.Close();
				};
				t.Start();
				DialogResult result = dlg.ShowDialog();
				t.Dispose();
				Assert.True(openAfterRefusal);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal("Tester", Globals.LocalName);
			}
		}

		[Fact]
		public void DoctorLeave_WritesTheDoctorIntoMatchDb()
		{
			NewMatch();
			Globals.MainAppServerPort = FreePort();
			Form1 f = new Form1();
			try {
				Ctl<TextBox>(f, "txt_Doctor").Text = " dr. Kos ";
				typeof(Form1).GetMethod("txt_Doctor_Leave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
				Sqlite db = new Sqlite(DbParams.CurrentMatch());
				Assert.Equal("dr. Kos", db.ExecuteScalar("SELECT zdravnik FROM Tekma"));
				db.Close();
			} finally {
				f.Dispose();
			}
		}
			/// <summary>
		/// Runs a handler and answers what it opens: a message box's text, or a dialog's labels
		/// (by name), is kept and the box or dialog is closed.
		/// </summary>
		static List<object> Answer(Form1 f, string handler)
		{
			List<object> seen = new List<object>();
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
			t.Tick += (s, e) => {
				foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o.Modal).ToList()) {
					FieldInfo text = o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					seen.Add(text != null ? text.GetValue(o) : o.Controls.OfType<Label>().ToDictionary(l => l.Name, l => l.Text));
					o.DialogResult = DialogResult.Yes;
				}
			};
			t.Start();
			MethodInfo mi = typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
			try {
				mi.Invoke(f, new object[] { f, mi.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : null });
			} finally {
				t.Dispose();
			}
			return seen;
		}

		/// <summary>
		/// The main app with its match, joined by a statistician whose end is a listener of the
		/// test: what the main app sends to it is read with Receive.
		/// </summary>
		static Form1 MainWithStatistician(out TcpListener statistician)
		{
			NewMatch();
			Globals.MainAppServerPort = FreePort();
			statistician = new TcpListener(IPAddress.Loopback, 0);
			statistician.Start();
			Globals.StatisticsAppServerPort = ((IPEndPoint)statistician.LocalEndpoint).Port;
			CommMainApp.PeerServer = CommStatisticsApp.PeerServer = "127.0.0.1";
			Globals.Statistic = new StatisticMan("Tester", IPAddress.Loopback);
			Program.form1 = new Form1();
			typeof(Form1).GetMethod("DisplayMatch").Invoke(Program.form1, null);
			return Program.form1;
		}

		static JObject Receive(TcpListener l)
		{
			PumpUntil(() => l.Pending());
			Assert.True(l.Pending(), "nothing was sent");
			using (TcpClient c = l.AcceptTcpClient()) {
				return JObject.Parse(new StreamReader(c.GetStream()).ReadToEnd());
			}
		}

		static string Column(string column, int id)
		{
			Sqlite db = new Sqlite(DbParams.CurrentMatch());
			string v = db.ExecuteScalar("SELECT " + column + " FROM Dogodki WHERE id = @id", new SQLiteParameter("@id", id));
			db.Close();
			return v;
		}

		[Fact]
		public void StatisticParameters_ShowsThisComputersAddressesOrAsksForACable()
		{
			NewMatch();
			Globals.MainAppServerPort = FreePort();
			using (Form1 main = new Form1()) {
				object seen = Answer(main, "podatkiZaStatistikaToolStripMenuItem_Click").Single();
				if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
					Assert.Equal("Najprej morate povezati računalnika s kablom!", seen);
				else
					// The loopback address is no address for a second computer.
					Assert.DoesNotContain("127.", ((Dictionary<string, string>)seen)["lbl_IP"]);
			}
		}

		[Fact]
		public void StatisticianInfo_ShowsWhoIsConnected()
		{
			NewMatch();
			Globals.MainAppServerPort = FreePort();
			using (Form1 main = new Form1()) {
				Assert.Equal("Statistik ni priključen.", Answer(main, "linkLabel1_LinkClicked").Single());
				Globals.Statistic = new StatisticMan("Tester", IPAddress.Parse("127.0.0.2"));
				Dictionary<string, string> info = (Dictionary<string, string>)Answer(main, "podatkiOStatistikuToolStripMenuItem_Click").Single();
				Assert.Equal("Tester", info["lbl_Name"]);
				Assert.Equal("127.0.0.2", info["lbl_IP"]);
				Assert.StartsWith(DateTime.Now.ToString("d.M.yyyy "), info["lbl_Connected"]);
			}
		}

		[Fact]
		public void StatisticianShot_IsStoredByTheMainAppWithItsOwnId()
		{
			TcpListener statistician;
			using (Form1 main = MainWithStatistician(out statistician)) {
				Match m = Globals.CurrentMatch;
				int before = m.Events.Items.Max(x => x.Id);
				CommStatisticsApp.SendNewEvent(new PlayerEvent(m.HomePlayers[0], 660, aEvent.Type.PlayerAttack, false));
				JObject answer = Receive(statistician);
				Assert.Equal("eventNew", (string)answer["cmd"]);
				int id = (int)answer["body"]["Id"];
				Assert.True(id > before);
				Assert.Equal(((int)aEvent.Type.PlayerAttack).ToString(), Column("tip", id));
				Assert.Contains(Ctl<DataGridView>(main, "dgv_Events").Rows.Cast<DataGridViewRow>(), r => Convert.ToInt32(r.Cells[0].Value) == id);
				statistician.Stop();
			}
		}

		[Fact]
		public void StatisticianGoalEdit_LandsInTheMainAppsDb()
		{
			TcpListener statistician;
			using (Form1 main = MainWithStatistician(out statistician)) {
				Match m = Globals.CurrentMatch;
				int id = m.Events.Add(new PlayerEvent(m.HomePlayers[0], 600, aEvent.Type.PlayerGoal, true), false);
				// The statistician's copy, as the match it got carries it.
				PlayerEvent copy = JObject.FromObject(m.Events.Find(id)).ToObject<PlayerEvent>();
				copy.IdGoalKeeper = m.HomePlayers[0].Id;
				CommStatisticsApp.SendEventUpdate(copy);
				Assert.Equal("eventUpdate", (string)Receive(statistician)["cmd"]);
				Assert.Equal(m.HomePlayers[0].Id.ToString(), Column("id_vratar", id));
				statistician.Stop();
			}
		}

		[Fact]
		public void MainAppEventAddAndDelete_GoToTheStatistician()
		{
			TcpListener statistician;
			using (Form1 main = MainWithStatistician(out statistician)) {
				Match m = Globals.CurrentMatch;
				int id = m.Events.Add(new PlayerEvent(m.HomePlayers[0], 600, aEvent.Type.PlayerGoal, true), true);
				JObject added = Receive(statistician);
				Assert.Equal(new object[] { "eventNew", id }, new object[] { (string)added["cmd"], (int)added["body"]["Id"] });
				main.updateDgvEvents();
				DataGridView grid = Ctl<DataGridView>(main, "dgv_Events");
				grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells[0].Value) == id).Cells[1];
				Assert.StartsWith("Ali res želiš zbrisati dogodek", (string)Answer(main, "mnu_Delete_Click").Single());
				JObject deleted = Receive(statistician);
				Assert.Equal(new object[] { "eventDelete", id }, new object[] { (string)deleted["cmd"], (int)deleted["body"]["Id"] });
				statistician.Stop();
			}
		}

		/// <summary>
		/// "restart" from the main app: the statistics app asks again with "init" and shows the
		/// match it gets (here with a renamed player).
		/// </summary>
		[Fact]
		public void Restart_LoadsTheMatchAgain()
		{
			Match m = NewMatch();
			TcpListener recorder = new TcpListener(IPAddress.Loopback, 0);
			recorder.Start();
			Globals.MainAppServerPort = ((IPEndPoint)recorder.LocalEndpoint).Port;
			Globals.StatisticsAppServerPort = FreePort();
			Globals.ApplicationType = Globals.ApplicationTypeEnum.StatisticsApp;
			CommStatisticsApp.PeerServer = "127.0.0.1";
			Globals.LocalName = "Tester";
			Globals.PeerConnected = true;
			FormStatistics fs = Program.formStatistics = new FormStatistics();
			fs.Show();
			try {
				Action<string, JObject> send = (cmd, body) => {
					using (TcpClient c = new TcpClient("127.0.0.1", Globals.StatisticsAppServerPort)) {
						byte[] b = System.Text.Encoding.UTF8.GetBytes(new JObject { { "cmd", cmd }, { "matchId", m.Id }, { "cmdCnt", 1 }, { "body", body } }.ToString());
						c.GetStream().Write(b, 0, b.Length);
					}
				};
				send("restart", null);
				JObject init = Receive(recorder);
				Assert.Equal("Tester", (string)init["body"]["name"]);
				m.HomePlayers[0].name = "Jure Novak";
				m.HomePlayers[0].Save();
				m.LoadHomePlayers();
				send((string)init["cmd"], m.DataForStatistics);
				DataGridView home = Ctl<DataGridView>(fs, "dgv_PlayersHome");
				PumpUntil(() => home.Rows.Count == 1 && "Jure Novak".Equals(home.Rows[0].Cells[1].Value));
				Assert.Equal("Jure Novak", home.Rows[0].Cells[1].Value);
			} finally {
				fs.Dispose();
				recorder.Stop();
			}
		}
			/// <summary>
		/// Runs a program with the given environment (added to this one's) and leaves it running.
		/// </summary>
		static Process Start(string file, string args, params string[] env)
		{
			ProcessStartInfo psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			for (int i = 0; i < env.Length; i += 2)
				psi.EnvironmentVariables[env[i]] = env[i + 1];
			return Process.Start(psi);
		}

		/// <summary>
		/// The real statistics app (mono SELVIVEX.exe statistik) as on a second computer: its own
		/// screen (an Xvfb of its own), home and temp folders, and the test's free ports in its
		/// config. The test is the main app behind the licence check; the statistician connects
		/// and adds a shot through the app's windows (xdotool), and the main app stores it.
		/// </summary>
		[Fact]
		public void TwoProcesses_StatisticianConnectsAndAddsAShot()
		{
			Match m = NewMatch();
			Globals.MainAppServerPort = FreePort();
			Globals.StatisticsAppServerPort = FreePort();
			CommMainApp.PeerServer = "";
			string home = Path.Combine(Path.GetTempPath(), "twoproc_" + Guid.NewGuid().ToString("N"));
			string bin = Path.Combine(home, "bin");
			Directory.CreateDirectory(Path.Combine(home, "tmp"));
			Directory.CreateDirectory(bin);
			string from = Path.GetDirectoryName(new Uri(typeof(Form1).Assembly.CodeBase).LocalPath);
			// The program is copied (Mono reads the config beside a link's target), the rest linked.
			foreach (string f in Directory.GetFileSystemEntries(from).Where(f => !f.EndsWith(".exe") && !f.EndsWith(".config")))
				Start("ln", "-s \"" + f + "\" \"" + Path.Combine(bin, Path.GetFileName(f)) + "\"").WaitForExit(5000);
			File.Copy(Path.Combine(from, "SELVIVEX.exe"), Path.Combine(bin, "SELVIVEX.exe"));
			File.Copy(Path.Combine(from, "System.Data.SQLite.dll.config"), Path.Combine(bin, "System.Data.SQLite.dll.config"));
			File.WriteAllText(Path.Combine(bin, "SELVIVEX.exe.config"), File.ReadAllText(Path.Combine(from, "SELVIVEX.exe.config"))
				.Replace("\"9050\"", "\"" + Globals.MainAppServerPort + "\"").Replace("\"9051\"", "\"" + Globals.StatisticsAppServerPort + "\""));
			Form1 main = Program.form1 = new Form1();
			// Xvfb takes a free display itself and names it once it takes connections.
			Process x = Start("Xvfb", "-displayfd 1 -screen 0 1600x1000x24 -nolisten tcp");
			string[] screen = { "DISPLAY", ":" + x.StandardOutput.ReadLine() };
			Process app = null;
			Func<string, string> xdo = a => {
				Process p = Start("xdotool", a, screen);
				string o = p.StandardOutput.ReadToEnd();
				p.WaitForExit(5000);
				return o.Trim();
			};
			Func<string, string> find = name => xdo("search --onlyvisible --maxdepth 1 --name \"^" + name + "$\"").Split('\n')[0];
			string root = xdo("search --maxdepth 0 --name \"\"");
			// The app's message boxes here have no caption: a nameless window beside the root.
			Func<string> box = () => xdo("search --onlyvisible --maxdepth 1 --name \"^$\"").Split('\n').FirstOrDefault(id => id.Length > 0 && id != root) ?? "";
			// Clicks (again, while the window stays away) until the named window shows.
			Func<string, string, string> open = (clicks, name) => {
				string id = "";
				PumpUntil(() => {
					xdo(clicks);
					PumpUntil(() => (id = find(name)).Length > 0, 3);
					return id.Length > 0;
				}, 30);
				Assert.True(id.Length > 0, "no window " + name);
				return id;
			};
			// Closes a refusal box with Return and waits until it is gone and the dialog takes clicks again.
			Action closeBox = () => PumpUntil(() => {
				xdo("key Return");
				PumpUntil(() => box().Length == 0, 3);
				return box().Length == 0;
			}, 20);
			try {
				app = Start("mono", "\"" + Path.Combine(bin, "SELVIVEX.exe") + "\" statistik", "HOME", home, "TMPDIR", Path.Combine(home, "tmp"), "MONO_IOMAP", "all", screen[0], screen[1]);
				string w = "";
				PumpUntil(() => (w = find("ZalvoLix - Statistik, .*")).Length > 0, 60);
				Assert.True(w.Length > 0, "no statistics window");
				// Statistik > Poveži z zapisnikarjem; the name, and the address that the config names.
				string link = open("mousemove --window " + w + " 47 14 click 1 sleep 0.5 mousemove --window " + w + " 131 40 click 1", "Statistik - Priklop");
				xdo("mousemove --window " + link + " 166 18 click 1 key End shift+Home type Tester");
				xdo("key Return");
				PumpUntil(() => Globals.Statistic != null, 30);
				Assert.Equal("Tester", Ctl<LinkLabel>(main, "ll_StatisticsPeer").Text);
				// Novak's row, "Strel na gol" (again until the match has come and the dialog shows).
				string shot = open("mousemove --window " + w + " 83 175 click 1 mousemove --window " + w + " 92 619 click 1", "Statistik - Strel");
				// Potrdi with no goal position first: a refusal box comes, is closed, and the dialog stays.
				xdo("mousemove --window " + shot + " 343 679 click 1");
				PumpUntil(() => box().Length > 0, 20);
				Assert.NotEqual("", box());
				closeBox();
				Assert.Equal(shot, find("Statistik - Strel"));
				// S9, the goal frame, Potrdi: clicks that came while the dialog was still disabled
				// after the box bring the box again, and are then repeated.
				PumpUntil(() => {
					xdo("mousemove --window " + shot + " 180 374 click 1 mousemove --window " + shot + " 279 495 click 1 mousemove --window " + shot + " 343 679 click 1");
					PumpUntil(() => find("Statistik - Strel").Length == 0 || box().Length > 0, 5);
					if (box().Length > 0)
						closeBox();
					return find("Statistik - Strel").Length == 0;
				}, 60);
				PumpUntil(() => m.Events.Items.Count(e => e.GetEventType() == (int)aEvent.Type.PlayerAttack) == 2, 30);
				PlayerEvent added = (PlayerEvent)m.Events.Items.Last(e => e.GetEventType() == (int)aEvent.Type.PlayerAttack);
				Assert.Equal(PlayerEvent.ShotPositionType.Shot9mCenter, added.ShotPosition);
				Assert.Equal(((int)aEvent.Type.PlayerAttack).ToString(), Column("tip", added.Id));
			} finally {
				if (app != null && !app.HasExited)
					app.Kill();
				// Ended with TERM, Xvfb frees its display (its lock file) again.
				Start("kill", x.Id.ToString()).WaitForExit(5000);
				x.WaitForExit(5000);
				main.Dispose();
			}
		}
	}
}
