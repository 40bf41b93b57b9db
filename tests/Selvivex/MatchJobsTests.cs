using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using SELVIVEX;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The main window's match jobs, run from their controls on a match made for the test: the
	/// window is built and shown behind the licence check (its Load, which holds the check, is
	/// not raised), dialogs are filled when they open, message boxes are answered and kept.
	/// </summary>
	[Collection("Selvivex")]
	public class MatchJobsTests : IDisposable
	{
		/// <summary>Form1 shown without its Load (the licence check).</summary>
		class MainWindow : Form1
		{
			protected override void OnLoad(EventArgs e)
			{
			}
		}

		readonly int mainPort = Globals.MainAppServerPort;
		readonly List<string> messages = new List<string>();
		readonly Dictionary<string, Action<Form>> dialogs = new Dictionary<string, Action<Form>>();
		readonly HashSet<Form> seen = new HashSet<Form>();
		readonly Timer timer = new Timer { Interval = 50 };
		DialogResult answer = DialogResult.Yes;
		DateTime deadline = DateTime.MaxValue;
		readonly MainWindow w;

		public MatchJobsTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "jobs_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Globals.AppRWPath = dir;
			Globals.MatchesPath = dir + "Matches" + Path.DirectorySeparatorChar;
			Globals.TrashPath = dir + "Trash" + Path.DirectorySeparatorChar;
			Globals.ApplicationType = Globals.ApplicationTypeEnum.MainApp;
			Globals.Statistic = null;
			Globals.CurrentMatch = null;
			Globals.Time = new Time(Time.PeriodName.Unknown);
			Globals.CreateAppRWDir();
			Sqlite.CreateDb(DbParams.MainDb());
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Globals.MainAppServerPort = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			timer.Tick += Answer;
			timer.Start();
			w = new MainWindow();
			w.Show();
		}

		public void Dispose()
		{
			timer.Stop();
			w.Dispose();
			Globals.MainAppServerPort = mainPort;
			Globals.CurrentMatch = null;
		}

		/// <summary>
		/// Answers message boxes (their texts kept in messages) and fills each newly opened dialog
		/// with its action from dialogs; a dialog left open is closed. Nothing stays open after
		/// the deadline.
		/// </summary>
		void Answer(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(o => o.Modal && !seen.Contains(o)).ToArray()) {
				seen.Add(f);
				if (f.GetType().Name == "MessageBoxForm") {
					messages.Add(Convert.ToString(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)));
					f.DialogResult = answer;
					continue;
				}
				Action<Form> act;
				if (dialogs.TryGetValue(f.GetType().Name, out act))
					act(f);
				if (!f.IsDisposed && f.DialogResult == DialogResult.None)
					f.Close();
			}
			if (DateTime.Now > deadline)
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(o => o.Modal).ToArray())
					f.Close();
		}

		/// <summary>Runs the control's handler with the dialogs it opens answered.</summary>
		void Do(string handler, object sender = null, object arg = null)
		{
			deadline = DateTime.Now.AddSeconds(20);
			MethodInfo mi = typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			mi.Invoke(w, mi.GetParameters().Length == 0 ? new object[0] : new object[] { sender ?? w, arg ?? EventArgs.Empty });
		}

		static T F<T>(object form, string name)
		{
			Type t = form.GetType();
			while (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
				t = t.BaseType;
			return (T)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static T C<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls.Find(name, true)[0];
		}

		static string Scalar(DbParams db, string sql)
		{
			Sqlite s = new Sqlite(db);
			string r = s.ExecuteScalar(sql);
			s.Close();
			return r;
		}

		Player AddPlayer(Match.TeamSide side, string name, int dress, bool keeper)
		{
			Match m = Globals.CurrentMatch;
			Player p = m.NewPlayer(side);
			p.name = name;
			p.dressNb = dress;
			p.isActive = true;
			if (keeper)
				p.IdRole = m.AddRole("Vratar");
			p.Save();
			m.LoadHomePlayers();
			m.LoadGuestPlayers();
			return m.GetPlayer(p.Id);
		}

		static string Cells(DataGridView dgv)
		{
			return string.Join("|", dgv.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))));
		}

		/// <summary>Lets the window paint; with SELVIVEX_SHOTS set, saves a screenshot there.</summary>
		static void Shot(string name)
		{
			for (int i = 0; i < 10; i++) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			string dir = Environment.GetEnvironmentVariable("SELVIVEX_SHOTS");
			if (!string.IsNullOrEmpty(dir))
				System.Diagnostics.Process.Start("import", "-window root " + Path.Combine(dir, name + ".png")).WaitForExit(10000);
		}

		/// <summary>A blank custom match with a home goalkeeper and field player and a guest goalkeeper, shown.</summary>
		Match Shown(out Player home, out Player keeper, out Player guestKeeper)
		{
			Match m = Globals.CurrentMatch = Match.Blank("Celje", "Koper", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			home = AddPlayer(Match.TeamSide.Home, "Novak", 7, false);
			keeper = AddPlayer(Match.TeamSide.Home, "Zorman", 1, true);
			guestKeeper = AddPlayer(Match.TeamSide.Guest, "Kos", 16, true);
			w.DisplayMatch();
			return m;
		}

		static string Text(object form, string name)
		{
			return F<Control>(form, name).Text;
		}

		static LinkLabelLinkClickedEventArgs Link()
		{
			return new LinkLabelLinkClickedEventArgs(null);
		}

		void Stats(Action<Form> act)
		{
			dialogs["PlayerStats"] = f => { act(f); C<Button>(f, "btn_Submit").PerformClick(); };
			Do("dgv_PlayersHome_Edit", F<DataGridView>(w, "dgv_PlayersHome"), 0);
		}

		[Fact]
		public void NewEmptyMatch_FromTheMenu_IsSavedAndShownBlank()
		{
			dialogs["NewMatch"] = f =>
			{
				C<TextBox>(f, "txt_Home").Text = "Celje";
				C<TextBox>(f, "txt_Guest").Text = "Koper";
				C<ComboBox>(f, "cbox_MatchType").SelectedIndex = C<ComboBox>(f, "cbox_Gender").SelectedIndex = C<ComboBox>(f, "cbox_TeamType").SelectedIndex = 0;
				C<Button>(f, "btn_Submit").PerformClick();
			};
			Do("novaPraznaTekmaToolStripMenuItem_Click");

			Match m = Globals.CurrentMatch;
			Assert.Equal("Celje Koper 1", Scalar(DbParams.MainDb(), "SELECT domaci || ' ' || gosti FROM Tekme WHERE id=" + m.Id) + " " + Scalar(DbParams.CurrentMatch(), "SELECT custom FROM Tekma"));
			Assert.Equal("Celje Koper ? ? Brez opomb.", string.Join(" ", new[] { "lbl_MostvoAIme", "lbl_MostvoBIme", "ll_IgranoV", "ll_Place", "ll_Notice" }.Select(n => Text(w, n))));
			Assert.True(new[] { "btn_1polcas", "btn_2polcas", "btn_1podaljsek", "btn_2podaljsek", "btn_7metrovke" }.All(n => F<Button>(w, n).Enabled && F<Button>(w, n).Visible));
			Assert.Equal(0, new[] { "dgv_Events", "dgv_PlayersHome", "dgv_PlayersGuest" }.Sum(n => F<DataGridView>(w, n).Rows.Count));
			Assert.Equal("- -", Text(w, "lbl_TimeoutA11") + " " + Text(w, "lbl_TimeoutB22"));
			Shot("form1_blank");
		}

		/// <summary>
		/// The grid shows each event through its own class, also after "Obnovi" (a field goal stays
		/// a goal); "Zapri tekmo" closes the match.
		/// </summary>
		[Fact]
		public void ReloadAndClose_ShowTheEventsAgainThenHideTheMatch()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			Globals.Time = new Time(Time.PeriodName.Half1);
			m.Events.Add(new Start());
			home.AddGoal(600);
			home.AddReminder(700);
			w.DisplayMatch();
			string shown = Cells(F<DataGridView>(w, "dgv_Events"));
			Assert.Contains("Gol [7] Novak", shown);
			Assert.Contains("Opomin [7] Novak", shown);

			Do("refreshToolStripMenuItem_Click");
			Assert.NotSame(m, Globals.CurrentMatch);
			Assert.Equal(shown, Cells(F<DataGridView>(w, "dgv_Events")));
			Assert.Equal(1, Globals.CurrentMatch.Stats_Goals(Match.TeamSide.Home)["AT-N"]);
			Assert.Equal("1:0", Text(w, "lbl_ResultEnd"));
			Shot("form1_reloaded");

			Do("closeMatchMenuItem_Click");
			Assert.Null(Globals.CurrentMatch);
			Assert.False(F<Panel>(w, "pnl_Main").Visible);
		}
	}
}
