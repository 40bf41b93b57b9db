using System;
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

		static void PumpUntil(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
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
			// The refusal's message box is closed as soon as it shows.
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
			closer.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) {
					f.Close();
				}
			};
			closer.Start();
			using (StatisticsConnect dlg = new StatisticsConnect()) {
				dlg.Show();
				Ctl<TextBox>(dlg, "tb_Name").Text = "ab";
				Ctl<Button>(dlg, "btn_Submit").PerformClick();
				Assert.Equal(DialogResult.None, dlg.DialogResult);
				Assert.Equal("", Globals.LocalName);
			}
			closer.Dispose();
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
	}
}
