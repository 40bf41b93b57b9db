/*
 * Drives the main window's match handlers the way a user would, and checks what they leave on
 * screen, in the match databases and in the current match. Each test gets a fresh temporary data
 * folder, a fresh main database and a free loopback port for the window's server, all set in the
 * process-wide globals before the window is built. Handlers are called by name through reflection.
 * While a handler blocks in a modal dialog, a UI timer answers message boxes and runs the action
 * registered for that dialog type. Tests read the window's private controls by field name and read
 * the databases with single SQL queries.
 */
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
			/// <summary>
			/// base.OnLoad is never called, so the Load event is not raised. The rest of the
			/// window's construction and display still runs.
			/// </summary>
			protected override void OnLoad(EventArgs e)
			{
			}
		}

		/// <summary>
		/// Read before the constructor overwrites the global with a free port, so Dispose can put
		/// it back for other tests.
		/// </summary>
		readonly int mainPort = Globals.MainAppServerPort;
		/// <summary>
		/// Texts of answered message boxes, kept in the order they were opened. Tests compare whole
		/// sequences, so any unexpected box makes them fail.
		/// </summary>
		readonly List<string> messages = new List<string>();
		/// <summary>
		/// Keyed by the dialog's runtime type name. An entry stays in place for later dialogs of
		/// the same type until a test replaces it. A dialog with no entry is simply closed.
		/// </summary>
		readonly Dictionary<string, Action<Form>> dialogs = new Dictionary<string, Action<Form>>();
		/// <summary>
		/// Holds every modal form already handled, so each form gets one answer or action even
		/// though the timer ticks every 50 ms while it stays open.
		/// </summary>
		readonly HashSet<Form> seen = new HashSet<Form>();
		/// <summary>
		/// This is the Windows Forms timer, so ticks run on the UI thread. They still arrive while
		/// ShowDialog or a message box runs its own nested loop, which is how blocked handlers get
		/// answered.
		/// </summary>
		readonly Timer timer = new Timer { Interval = 50 };
		/// <summary>
		/// Used for every message box until a test changes it, for example to refuse a delete
		/// confirmation.
		/// </summary>
		DialogResult answer = DialogResult.Yes;
		/// <summary>
		/// Stays at MaxValue until Do or a test sets it, so nothing is force-closed before a
		/// handler runs.
		/// </summary>
		DateTime deadline = DateTime.MaxValue;
		/// <summary>For a dialog that closes itself (or at the deadline).</summary>
		static readonly Action<Form> Leave = f => { };
		/// <summary>
		/// Built and shown in the constructor. One test disposes it and uses its own window.
		/// </summary>
		readonly MainWindow w;

		/// <summary>
		/// Every global the window or a match reads is reset here, because the globals are shared
		/// by all tests and the collection attribute runs them one after another.
		/// </summary>
		public MatchJobsTests()
		{
			// The folder name is unique per test through a GUID. The trailing separator is needed
			// because the paths below are built by plain string concatenation.
			string dir = Path.Combine(Path.GetTempPath(), "jobs_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Globals.AppRWPath = dir;
			Globals.MatchesPath = dir + "Matches" + Path.DirectorySeparatorChar;
			Globals.TrashPath = dir + "Trash" + Path.DirectorySeparatorChar;
			Globals.ApplicationType = Globals.ApplicationTypeEnum.MainApp;
			Globals.Statistic = null;
			Globals.CurrentMatch = null;
			Globals.Time = new Time(Time.PeriodName.Unknown);
			// The folder must exist before the main database is created inside it.
			Globals.CreateAppRWDir();
			Sqlite.CreateDb(DbParams.MainDb());
			// Binding port 0 makes the system choose a free loopback port. The listener is stopped
			// at once so the window's server can take that port. A fixed port could clash between
			// runs.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Globals.MainAppServerPort = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			// The timer starts before the window is built, so any dialog opened while it is
			// constructed or shown is answered too.
			timer.Tick += Answer;
			timer.Start();
			w = new MainWindow();
			w.Show();
		}

		/// <summary>
		/// Stops the timer first so no tick touches a disposed window. It restores the port and
		/// clears the current match for the next test.
		/// </summary>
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
			// Only modal, visible and not yet handled forms are taken. ToArray copies the list
			// because closing forms inside the loop changes OpenForms.
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(o => o.Modal && o.Visible && !seen.Contains(o)).ToArray()) {
				seen.Add(f);
				// Message boxes are recognised by their internal type name. Their text is read
				// from a private field of that type.
				if (f.GetType().Name == "MessageBoxForm") {
					messages.Add(Convert.ToString(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)));
					// Setting DialogResult on a modal form ends its ShowDialog, so the caller
					// receives this answer as if it had been clicked.
					f.DialogResult = answer;
					continue;
				}
				Action<Form> act;
				// TryGetValue leaves act null when no action is registered, and such a dialog is
				// then only closed.
				dialogs.TryGetValue(f.GetType().Name, out act);
				// Run from the dialog's own loop, so boxes it opens are answered by later ticks.
				f.BeginInvoke((MethodInvoker)(() =>
				{
					act?.Invoke(f);
					// A dialog its action has already answered or disposed is left alone. Leave is
					// compared by reference, so only that exact instance keeps a dialog open.
					if (!f.IsDisposed && f.DialogResult == DialogResult.None && act != Leave)
						f.Close();
				}));
			}
			// A safety net for a test that would otherwise hang: after the deadline every modal
			// form is closed on every tick, whether handled or not.
			if (DateTime.Now > deadline)
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(o => o.Modal).ToArray())
					f.Close();
		}

		/// <summary>Runs the control's handler with the dialogs it opens answered.</summary>
		void Do(string handler, object sender = null, object arg = null)
		{
			// Twenty seconds for the handler and every dialog it opens. After that the timer
			// starts closing modal forms.
			deadline = DateTime.Now.AddSeconds(20);
			// Looked up on Form1 rather than on the subclass, because private methods declared in
			// a base class are not returned for a derived type. Public is included for handlers
			// that are public.
			MethodInfo mi = typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			// Handlers with no parameters get none. Any other handler is assumed to take exactly
			// two arguments: the sender defaults to the window and the argument to
			// EventArgs.Empty. Some handlers take a row index, passed here as an int.
			mi.Invoke(w, mi.GetParameters().Length == 0 ? new object[0] : new object[] { sender ?? w, arg ?? EventArgs.Empty });
		}

		/// <summary>
		/// Reads a private instance field by name. It walks up from the runtime type, because
		/// private fields of Form1 are not visible through the MainWindow type.
		/// </summary>
		static T F<T>(object form, string name)
		{
			Type t = form.GetType();
			while (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
				t = t.BaseType;
			return (T)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Searches all nested controls. The control must exist, because an empty result makes the
		/// index throw.
		/// </summary>
		static T C<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Opens its own connection for one value and closes it, so it sees what the window has
		/// already written. Tests expect null when no row matches.
		/// </summary>
		static string Scalar(DbParams db, string sql)
		{
			Sqlite s = new Sqlite(db);
			string r = s.ExecuteScalar(sql);
			s.Close();
			return r;
		}

		/// <summary>
		/// Adds a player to the current match and saves it. It then returns that player as loaded
		/// back from the match.
		/// </summary>
		Player AddPlayer(Match.TeamSide side, string name, int dress, bool keeper)
		{
			Match m = Globals.CurrentMatch;
			Player p = m.NewPlayer(side);
			p.name = name;
			p.dressNb = dress;
			p.isActive = true;
			// The role is added by name to the match and used as the keeper marker.
			if (keeper)
				p.IdRole = m.AddRole("Vratar");
			p.Save();
			// Both team lists are reloaded so GetPlayer can find the saved player by id. The
			// returned object is therefore the one the match holds, not p.
			m.LoadHomePlayers();
			m.LoadGuestPlayers();
			return m.GetPlayer(p.Id);
		}

		/// <summary>
		/// Rows are joined with "|" and cells with ",". Two grids show the same content exactly
		/// when these strings are equal.
		/// </summary>
		static string Cells(DataGridView dgv)
		{
			return string.Join("|", dgv.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))));
		}

		/// <summary>Lets the window paint; with SELVIVEX_SHOTS set, saves a screenshot there.</summary>
		static void Shot(string name)
		{
			// Pumps messages ten times with 20 ms pauses, about 200 ms in all, so pending paints
			// and grid formatting happen before anything is read or captured.
			for (int i = 0; i < 10; i++) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			// Without the variable the method only pumps messages. With it, an external command
			// captures the root window into a PNG, waiting at most ten seconds.
			string dir = Environment.GetEnvironmentVariable("SELVIVEX_SHOTS");
			if (!string.IsNullOrEmpty(dir))
				System.Diagnostics.Process.Start("import", "-window root " + Path.Combine(dir, name + ".png")).WaitForExit(10000);
		}

		/// <summary>A blank custom match with a home goalkeeper and field player and a guest goalkeeper, shown.</summary>
		Match Shown(out Player home, out Player keeper, out Player guestKeeper)
		{
			// The blank match also becomes the current match, and the players below are added to
			// it. Home gets a field player with dress 7 and a keeper with dress 1, and the guest
			// side a keeper with dress 16.
			Match m = Globals.CurrentMatch = Match.Blank("Celje", "Koper", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			home = AddPlayer(Match.TeamSide.Home, "Novak", 7, false);
			keeper = AddPlayer(Match.TeamSide.Home, "Zorman", 1, true);
			guestKeeper = AddPlayer(Match.TeamSide.Guest, "Kos", 16, true);
			// DisplayMatch is called after the players exist so the grids list them.
			w.DisplayMatch();
			return m;
		}

		/// <summary>
		/// Text of any control stored in a private field, read through F.
		/// </summary>
		static string Text(object form, string name)
		{
			return F<Control>(form, name).Text;
		}

		/// <summary>
		/// Link-click arguments with no link, for handlers whose second parameter has that type.
		/// </summary>
		static LinkLabelLinkClickedEventArgs Link()
		{
			return new LinkLabelLinkClickedEventArgs(null);
		}

		/// <summary>
		/// Wraps a test's action so the player-stats dialog is always submitted afterwards. It
		/// opens that dialog for the first row of the home grid.
		/// </summary>
		void Stats(Action<Form> act)
		{
			dialogs["PlayerStats"] = f => { act(f); C<Button>(f, "btn_Submit").PerformClick(); };
			Do("dgv_PlayersHome_Edit", F<DataGridView>(w, "dgv_PlayersHome"), 0);
		}

		[Fact]
		public void NewEmptyMatch_FromTheMenu_IsSavedAndShownBlank()
		{
			// Fills the new-match dialog. The chained assignment puts all three combo boxes on
			// their first entry.
			dialogs["NewMatch"] = f =>
			{
				C<TextBox>(f, "txt_Home").Text = "Celje";
				C<TextBox>(f, "txt_Guest").Text = "Koper";
				C<ComboBox>(f, "cbox_MatchType").SelectedIndex = C<ComboBox>(f, "cbox_Gender").SelectedIndex = C<ComboBox>(f, "cbox_TeamType").SelectedIndex = 0;
				C<Button>(f, "btn_Submit").PerformClick();
			};
			Do("novaPraznaTekmaToolStripMenuItem_Click");

			Match m = Globals.CurrentMatch;
			// The teams come from the main database's match list and the custom flag from the
			// match's own database, so both stores are checked at once.
			Assert.Equal("Celje Koper 1", Scalar(DbParams.MainDb(), "SELECT domaci || ' ' || gosti FROM Tekme WHERE id=" + m.Id) + " " + Scalar(DbParams.CurrentMatch(), "SELECT custom FROM Tekma"));
			// Place, hall and notice links show their empty-state texts for a match with no header
			// data.
			Assert.Equal("Celje Koper ? ? Brez opomb.", string.Join(" ", new[] { "lbl_MostvoAIme", "lbl_MostvoBIme", "ll_IgranoV", "ll_Place", "ll_Notice" }.Select(n => Text(w, n))));
			Assert.True(new[] { "btn_1polcas", "btn_2polcas", "btn_1podaljsek", "btn_2podaljsek", "btn_7metrovke" }.All(n => F<Button>(w, n).Enabled && F<Button>(w, n).Visible));
			Assert.Equal(0, new[] { "dgv_Events", "dgv_PlayersHome", "dgv_PlayersGuest" }.Sum(n => F<DataGridView>(w, n).Rows.Count));
			// With no timeouts taken, both timeout labels show a dash.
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
			// The period is set before the events are added, and the start event is added straight
			// to the match's list.
			Globals.Time = new Time(Time.PeriodName.Half1);
			m.Events.Add(new Start());
			home.AddGoal(600);
			home.AddReminder(700);
			// The window is redisplayed so the grid picks up events added outside its handlers.
			w.DisplayMatch();
			string shown = Cells(F<DataGridView>(w, "dgv_Events"));
			Assert.Contains("Gol [7] Novak", shown);
			Assert.Contains("Opomin [7] Novak", shown);

			// "Obnovi" is the reload: it replaces the current match with a new instance loaded
			// from storage. The grid text must still match what was shown before.
			Do("refreshToolStripMenuItem_Click");
			Assert.NotSame(m, Globals.CurrentMatch);
			Assert.Equal(shown, Cells(F<DataGridView>(w, "dgv_Events")));
			// The home field goal is counted under the key the test expects, and the result label
			// shows one goal to none.
			Assert.Equal(1, Globals.CurrentMatch.Stats_Goals(Match.TeamSide.Home)["AT-N"]);
			Assert.Equal("1:0", Text(w, "lbl_ResultEnd"));
			Shot("form1_reloaded");

			// Closing clears the current match and hides the main panel.
			Do("closeMatchMenuItem_Click");
			Assert.Null(Globals.CurrentMatch);
			Assert.False(F<Panel>(w, "pnl_Main").Visible);
		}

		[Fact]
		public void Header_DateViewersPlaceNoticeAndTypes_AreSavedAndShownAfterReload()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			// Date and viewers are set straight on their controls, the rest through the dialogs
			// their links open.
			F<DateTimePicker>(w, "dt_Datum").Value = new DateTime(2026, 3, 14, 18, 30, 0);
			F<NumericUpDown>(w, "num_Viewers").Value = 1500;
			dialogs["Location"] = f => { C<TextBox>(f, "txt_Place").Text = "Celje"; C<TextBox>(f, "txt_Hall").Text = "Zlatorog"; C<Button>(f, "btn_Submit").PerformClick(); };
			Do("ll_IgranoV_LinkClicked", null, Link());
			dialogs["Notice"] = f => { C<TextBox>(f, "txt_Notice").Text = "Pozen začetek"; C<Button>(f, "btn_Submit").PerformClick(); };
			Do("ll_Notice_LinkClicked", null, Link());
			// Index 1 of the match-type combo gives a match type the test later finds on the link
			// after reload.
			dialogs["NewMatch"] = f => { C<ComboBox>(f, "cbox_MatchType").SelectedIndex = 1; C<Button>(f, "btn_Submit").PerformClick(); };
			Do("ll_MatchType_LinkClicked", null, Link());

			// Checked before reload, so the values must already be written to the match database
			// by the handlers themselves.
			Assert.Equal("1500 Celje Zlatorog Pozen začetek", Scalar(DbParams.CurrentMatch(), "SELECT st_gledalcev || ' ' || lokacija || ' ' || dvorana || ' ' || opomba FROM Tekma"));
			// After reload every header field has to come back from storage to the controls.
			Do("refreshToolStripMenuItem_Click");
			Assert.Equal("14.03.2026 1500 Celje Zlatorog Pozen začetek Pokalna", F<DateTimePicker>(w, "dt_Datum").Value.ToString("dd.MM.yyyy") + " " +
				F<NumericUpDown>(w, "num_Viewers").Value + " " + string.Join(" ", new[] { "ll_IgranoV", "ll_Place", "ll_Notice", "ll_MatchType" }.Select(n => Text(w, n))));
			Shot("form1_header");
		}

		[Fact]
		public void MatchMode_ListsOnlyActivePlayersWithTheMatchColumns()
		{
			Player home, keeper, guestKeeper;
			Shown(out home, out keeper, out guestKeeper);
			// The bench player is saved without isActive, so only the default grid mode lists it.
			Player bench = Globals.CurrentMatch.NewPlayer(Match.TeamSide.Home);
			bench.name = "Rezerva";
			bench.Save();
			Globals.CurrentMatch.LoadHomePlayers();
			w.DisplayMatch();
			DataGridView dgv = F<DataGridView>(w, "dgv_PlayersHome");
			// Home side: field player, keeper and bench player make three rows.
			Assert.Equal(3, dgv.Rows.Count);
			Assert.True(dgv.Columns[4].Visible && !dgv.Columns[6].Visible);

			// Checking the match-mode radio button switches the grid by itself: only the two
			// active players stay, the columns change and new players can no longer be added.
			F<RadioButton>(w, "rb_ModeMatch").Checked = true;
			Assert.Equal(2, dgv.Rows.Count);
			Assert.True(!dgv.Columns[4].Visible && dgv.Columns[6].Visible && dgv.Columns[10].Visible);
			Assert.False(F<Button>(w, "btn_NewHomePlayer").Visible);
		}

		[Fact]
		public void NewAndEditedPlayer_FromTheGrid()
		{
			Player home, keeper, guestKeeper;
			Shown(out home, out keeper, out guestKeeper);
			// One action fills the edit dialog for a new player. A later entry for the same dialog
			// type replaces it.
			dialogs["PlayerEdit"] = f => { C<TextBox>(f, "txt_Name").Text = "Horvat"; C<NumericUpDown>(f, "num_Dress").Value = 9; C<Button>(f, "btn_Submit").PerformClick(); };
			Do("btn_NewHomePLayer_Click");
			DataGridView dgv = F<DataGridView>(w, "dgv_PlayersHome");
			Assert.Equal(3, dgv.Rows.Count);
			// A player added to a custom match is stored with a negative id.
			Assert.True(Convert.ToInt32(Scalar(DbParams.CurrentMatch(), "SELECT id FROM Igralci WHERE ime='Horvat'")) < 0);

			string name = null;
			// The old name is captured before overwriting, to prove the dialog opens with the
			// selected player's data.
			dialogs["PlayerEdit"] = f => { name = C<TextBox>(f, "txt_Name").Text; C<TextBox>(f, "txt_Name").Text = "Novak ml."; C<Button>(f, "btn_Submit").PerformClick(); };
			// The current cell selects the row that Enter edits. It is found by the name column,
			// not by position.
			dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells["Name1"].Value) == "Novak").Cells[0];
			Do("dgv_PlayersHome_KeyDown", dgv, new KeyEventArgs(Keys.Enter));
			Assert.Equal("Novak", name);
			Assert.Equal("Novak ml.", Scalar(DbParams.CurrentMatch(), "SELECT ime FROM Igralci WHERE id=" + home.Id));
			Assert.Contains("Novak ml.", Cells(dgv));
		}

		[Fact]
		public void TeamOfficial_IsPickedAndTheSignOffRefusesAWrongPassword()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			DataGridView dgv = F<DataGridView>(w, "dgv_OfficialsHome");
			// Column 1 of the officials grid holds the official type as an int. Column 2 of the
			// coach row is the cell whose click opens the dialog.
			DataGridViewCellEventArgs cell = new DataGridViewCellEventArgs(2, dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells[1].Value) == (int)Official.Type.Coach).Index);
			dialogs["OfficialNew"] = f => { C<TextBox>(f, "txt_Name").Text = "Trener"; C<Button>(f, "btn_Submit").PerformClick(); };
			// New inside the edit dialog opens a nested new-official dialog. Because actions run
			// through BeginInvoke, later ticks fill it before Submit is clicked.
			dialogs["OfficialEdit"] = f => { C<Button>(f, "btn_New").PerformClick(); C<Button>(f, "btn_Submit").PerformClick(); };
			Do("dgv_OfficialsHome_CellContentClick", dgv, cell);
			// The match is reloaded from storage to prove the chosen coach was saved. Like
			// players, officials of a custom match get negative ids.
			int coach = Match.Load(m.Id).GetOfficial(Official.Type.Coach, Match.TeamSide.Home).Id;
			Assert.True(coach < 0);
			Assert.Contains("Trener", Cells(dgv));

			// The password panel is hidden in the dialog's designer code: its button's handler is run.
			dialogs["OfficialEdit"] = f =>
			{
				C<TextBox>(f, "txtPwd").Text = "napacno";
				f.GetType().GetMethod("btnSign_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
			};
			// The same cell is clicked again with the password action registered.
			Do("dgv_OfficialsHome_CellContentClick", dgv, cell);
			// A custom match's official has a negative id and no password: refused.
			Assert.Equal(new[] { "Oseba ni izbrana ali pa geslo ni pravilno." }, messages);
			// The refused sign-off leaves no signed-off official for the home team.
			Assert.Null(m.TeamSignedOffOfficial(Match.TeamSide.Home));
		}

		[Fact]
		public void MatchOfficials_NewRefereeAndChosenTimerAreSaved()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			dialogs["OfficialNew"] = f => { C<TextBox>(f, "txt_Name").Text = "Sodnik Sodi"; C<Button>(f, "btn_Submit").PerformClick(); };
			// The new referee is saved straight into the first referee slot and shows in its combo
			// box.
			Do("btn_SodnikNov_Click");
			Assert.StartsWith("Sodnik Sodi", F<ComboBox>(w, "cbox_Sodnik1").Text);
			Assert.Equal(m.IdReferee1.ToString(), Scalar(DbParams.CurrentMatch(), "SELECT id_sodnik_1 FROM Tekma"));

			// This timer official is added outside the window, so the combo box is rebound to the
			// match's current list before selecting it.
			int timer = m.AddOfficial(Official.Type.Timer, Match.TeamSide.None, "Merilec", "3");
			ComboBox cb = F<ComboBox>(w, "cbox_Casomerilec");
			cb.DataSource = m.GetOfficials(Official.Type.Timer);
			cb.SelectedIndex = Globals.IndexInComboBox(cb, timer);
			// SelectionChangeCommitted is raised only by user interaction, not by setting
			// SelectedIndex, so the handler is called directly.
			Do("cbox_Casomerilec_SelectionChangeCommitted", cb);
			Assert.Equal(timer, Match.Load(m.Id).IdTimer);
		}

		[Fact]
		public void PeriodAndClock_StartRefusalsStopAndMoves()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			Do("btn_1polcas_Click");
			TrackBar tb = F<TrackBar>(w, "tb_Minute");
			// The first half's minute slider spans minutes 0 to 30.
			Assert.Equal("0 30", tb.Minimum + " " + tb.Maximum);
			// The first start is refused because no active goalkeepers are set. That is the first
			// expected message.
			Do("btn_Time_Click");
			// Goalkeeper events at second 0 for both keepers, added straight to the match, satisfy
			// that precondition.
			m.Events.Add(new PlayerEvent(keeper, 0, aEvent.Type.GoalkeeperActive, false));
			m.Events.Add(new PlayerEvent(guestKeeper, 0, aEvent.Type.GoalkeeperActive, false));
			Do("btn_Time_Click");
			Assert.Equal("Konec", Text(w, "btn_Time"));
			Do("btn_TimePlus_Click");
			Do("btn_TimePlus_Click");
			Do("button1_Click_2");
			// The two plus clicks and the following button together bring the clock to 60 seconds
			// from the start.
			Assert.Equal(60, Globals.Time.SecondsFromStart);
			tb.Value = 29;
			Do("tb_Minute_Scroll", tb);
			// Slider value 29 moves the clock to 29:00, which is 29 × 60 = 1740 seconds.
			Assert.Equal("29:00", Text(w, "lbl_Time"));
			// This click stops the running half, so the stop event is stored at second 1740.
			Do("btn_Time_Click");
			// Goalkeeper events are filtered out. The list is expected to hold the stop of the
			// first half before its start.
			Assert.Equal((int)aEvent.Type.MatchStop1Half + " " + (int)aEvent.Type.MatchStart1Half, string.Join(" ", m.Events.Items.Select(e => e.GetEventType()).Where(t => t != (int)aEvent.Type.GoalkeeperActive)));
			Assert.Equal("1740", Scalar(DbParams.CurrentMatch(), "SELECT sekunda FROM Dogodki WHERE tip=" + (int)aEvent.Type.MatchStop1Half));

			Do("btn_2polcas_Click");
			// The second half's slider spans minutes 29 to 59.
			Assert.Equal("29 59", tb.Minimum + " " + tb.Maximum);
			Do("btn_1podaljsek_Click");
			// Starting the first overtime while the second half has not been played is refused,
			// and the button keeps its start text. That is the second expected message.
			Do("btn_Time_Click");
			Assert.Equal("Začetek", Text(w, "btn_Time"));
			Assert.Equal(new[] { "Najprej nastavi aktivna vratarja.\nKlikni na vratarja in nato pritisni na gumb 'Aktivni vratar'.", "Nova perioda se ne more začeti, ker prejšnja ni zaključena!" }, messages);

			Do("btn_2polcas_Click");
			Do("btn_Time_Click");
			// Starting the second half makes it the match's last period and shows the half-time
			// result.
			Assert.Equal(Time.PeriodName.Half2, m.LastPeriod);
			Assert.True(F<Label>(w, "lbl_ResultPolcas").Visible);
		}

		[Theory]
		[InlineData(12, 34, 754, "12:34")]
		[InlineData(30, 59, 1800, "30:00")]
		public void TimeJump_FromAClickOnTheClock_MovesItInsideThePeriod(int minute, int second, int expected, string shown)
		{
			Player home, keeper, guestKeeper;
			Shown(out home, out keeper, out guestKeeper);
			Do("btn_1polcas_Click");
			dialogs["TimeJump"] = f =>
			{
				C<NumericUpDown>(f, "num_Minute").Value = minute;
				C<NumericUpDown>(f, "num_Second").Value = second;
				C<Button>(f, "btn_Submit").PerformClick();
			};
			deadline = DateTime.Now.AddSeconds(20);
			// The clock label has no handler to call by name, so its Click event is raised through
			// Control.OnClick. The deadline is set by hand because Do is not used.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(F<Label>(w, "lbl_Time"), new object[] { EventArgs.Empty });
			// The jump stays inside the first half: 12:34 gives 12 × 60 + 34 = 754, while 30:59 is
			// held at the half's end, 1800 seconds, shown as 30:00.
			Assert.Equal(expected, Globals.Time.SecondsFromStart);
			Assert.Equal(Time.PeriodName.Half1, Globals.Time.Period);
			Assert.Equal(shown, Text(w, "lbl_Time"));
		}

		[Fact]
		public void ActiveGoalkeeper_IsLoggedAndHisRowTurnsGreen()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			F<RadioButton>(w, "rb_ModeMatch").Checked = true;
			Do("btn_1polcas_Click");
			DataGridView dgv = F<DataGridView>(w, "dgv_PlayersHome");
			// Column 0 holds the player id. The keeper's row is found by id because its position
			// depends on the grid's order.
			int row = dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells[0].Value) == keeper.Id).Index;
			dialogs["PlayerStats"] = f => C<Button>(f, "btn_ActiveGoalKeeper").PerformClick();
			Do("dgv_PlayersHome_Edit", dgv, row);
			Assert.Equal(keeper.Id, m.ActiveGoalKeeper(Match.TeamSide.Home));
			Assert.Equal(keeper.Id.ToString(), Scalar(DbParams.CurrentMatch(), "SELECT id_oseba FROM Dogodki WHERE tip=" + (int)aEvent.Type.GoalkeeperActive));
			// The row colour is read only after the grid is refreshed and the window has had time
			// to paint.
			dgv.Refresh();
			Shot("form1_goalkeeper");
			Assert.Equal(System.Drawing.Color.LightGreen, dgv.Rows[row].DefaultCellStyle.BackColor);
		}

		[Fact]
		public void GoalsAndSanctions_FromPlayerStats()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			F<RadioButton>(w, "rb_ModeMatch").Checked = true;
			DataGridView dgv = F<DataGridView>(w, "dgv_PlayersHome");
			int row = dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells[0].Value) == home.Id).Index;
			// Before any period has started, opening player stats only gives the first expected
			// message. No dialog action is registered for it yet.
			Do("dgv_PlayersHome_Edit", dgv, row);
			Assert.Equal(new[] { "Najprej začni tekmo!\nKlikni na izbrano periodo (npr. 1.Polčas) in nato na gumb Začni" }, messages);

			Do("btn_1polcas_Click");
			int minute = 1;
			foreach (string rb in new[] { "rb_Zadetek", "rb_7m", "rb_Opomin", "rb_Izkljucitev", "rb_Diskvalifikacija" }) {
				// minute is shared by every action, so the five dialogs get minutes 1 to 5 in
				// turn. Each entry uses its own rb.
				dialogs["PlayerStats"] = f => { C<NumericUpDown>(f, "num_Minute").Value = minute++; C<CheckBox>(f, "cb_IsGoal").Checked = true; C<RadioButton>(f, rb).Checked = true; C<Button>(f, "btn_Submit").PerformClick(); };
				Do("dgv_PlayersHome_Edit", dgv, row);
			}

			// Events are read ordered by second, so their types must come out in the order the
			// radio buttons were chosen.
			Assert.Equal(string.Join(" ", new[] { aEvent.Type.PlayerGoal, aEvent.Type.Player7m, aEvent.Type.PlayerReminder, aEvent.Type.PlayerSuspension, aEvent.Type.PlayerDisqualification }.Select(t => (int)t)),
				Scalar(DbParams.CurrentMatch(), "SELECT group_concat(tip, ' ') FROM (SELECT tip FROM Dogodki ORDER BY sekunda)"));
			// Both the goal and the 7 m throw were marked as goals, so the home side scores 2.
			Assert.Equal("2:0", Text(w, "lbl_ResultEnd"));
			Assert.Equal("1:0, (2:0)", Text(w, "lbl_Goals"));
			Player p = Match.Load(m.Id).GetPlayer(home.Id);
			// Two goals. The reminder was entered in the third dialog, at minute 3, which is 180
			// seconds. There is one suspension.
			Assert.Equal("2 180 1", p.GoalsNb + " " + p.Reminder + " " + p.SuspensionsArray.Count);
			Shot("form1_goals");
		}

		[Fact]
		public void BlockedShotFrom6m_IsRefusedAndA9mShotIsStored()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			F<RadioButton>(w, "rb_ModeMatch").Checked = true;
			Do("btn_1polcas_Click");
			int tries = 0;
			// button1 of the player-stats dialog opens the shot dialog registered next.
			dialogs["PlayerStats"] = f => C<Button>(f, "button1").PerformClick();
			dialogs["PlayerEventAdditionalShot"] = f =>
			{
				C<NumericUpDown>(f, "num_Minute").Value = 5;
				C<RadioButton>(f, "rb_BlockedShot").Checked = true;
				C<RadioButton>(f, "rb_Shot_6m_Center").Checked = true;
				// A blocked shot from the 6 m spot is refused with a message box, and the shot
				// dialog stays open.
				C<Button>(f, "btn_Submit").PerformClick();
				// The dialog is still visible after the refused submit, so the count becomes one.
				// A second submit from 9 m is then accepted.
				tries += f.Visible ? 1 : 0;
				C<RadioButton>(f, "rb_Shot_9m_Left").Checked = true;
				C<Button>(f, "btn_Submit").PerformClick();
			};
			Do("dgv_PlayersHome_Edit", F<DataGridView>(w, "dgv_PlayersHome"), 0);
			// The statistics button opens the other-actions dialog instead, where an assistance is
			// recorded.
			dialogs["PlayerStats"] = f => C<Button>(f, "btn_Statistics").PerformClick();
			dialogs["PlayerEventAdditional"] = f => { C<RadioButton>(f, "rb_Assistance").Checked = true; C<Button>(f, "btn_Submit1").PerformClick(); };
			Do("dgv_PlayersHome_Edit", F<DataGridView>(w, "dgv_PlayersHome"), 0);
			// A court spot picked before the attack type turns to a fast break is not stored.
			dialogs["PlayerStats"] = f => C<Button>(f, "button1").PerformClick();
			dialogs["PlayerEventAdditionalShot"] = f =>
			{
				C<RadioButton>(f, "rb_Shot_6m_Left").Checked = true;
				C<RadioButton>(f, "rb_AttackFastBreakTeam").Checked = true;
				C<RadioButton>(f, "rb_MIssedShot").Checked = true;
				C<Button>(f, "btn_Submit").PerformClick();
			};
			Do("dgv_PlayersHome_Edit", F<DataGridView>(w, "dgv_PlayersHome"), 0);

			Assert.Equal(new[] { "Blokiran strel dovoljuje samo pozicije iz 9m!" }, messages);
			Assert.Equal(1, tries);
			Sqlite db = new Sqlite(DbParams.CurrentMatch());
			// Rows ordered by id come back in the order they were saved: the 9 m blocked shot, the
			// assistance, then the fast-break miss.
			DataTable dt = db.GetDataTable("SELECT tip, pozicija_igralec, pozicija_gol, dogodek FROM Dogodki ORDER BY id");
			db.Close();
			Assert.Equal((int)aEvent.Type.PlayerAttack + " " + (int)PlayerEvent.ShotPositionType.Shot9mLeft + " " + (int)PlayerEvent.GoalPositionType.BlockedShot,
				dt.Rows[0]["tip"] + " " + dt.Rows[0]["pozicija_igralec"] + " " + dt.Rows[0]["pozicija_gol"]);
			Assert.Equal((int)aEvent.Type.PlayerOtherAction + " " + (int)PlayerEvent.AdditionalEventType.Assistance, dt.Rows[1]["tip"] + " " + dt.Rows[1]["dogodek"]);
			Assert.Equal((int)PlayerEvent.ShotPositionType.FastBreakTeam + " " + (int)PlayerEvent.AdditionalEventType.FastBreakTeam, dt.Rows[2]["pozicija_igralec"] + " " + dt.Rows[2]["dogodek"]);
		}

		[Fact]
		public void TeamTimeout_FromItsLink_ShowsItsTimeAndTheOthersADash()
		{
			Player home, keeper, guestKeeper;
			Shown(out home, out keeper, out guestKeeper);
			Globals.Time = new Time(Time.PeriodName.Half1);
			dialogs["TeamTimeout"] = f => { C<NumericUpDown>(f, "num_Minute").Value = 12; C<NumericUpDown>(f, "num_Second").Value = 30; C<Button>(f, "btn_Submit").PerformClick(); };
			// One handler serves all timeout links and acts on the link passed as sender. B12 gets
			// the timeout, and the A11 label keeps its dash.
			Do("ll_Timeout_A11_LinkClicked", F<LinkLabel>(w, "ll_Timeout_B12"), Link());
			Assert.Equal("-", Text(w, "lbl_TimeoutA11"));
			// 12:30 is stored as 12 × 60 + 30 = 750 seconds.
			Assert.Equal(new Time(750).Nice, Text(w, "lbl_TimeoutB12"));
			Assert.Equal(((int)aEvent.Type.TimeoutB12).ToString(), Scalar(DbParams.CurrentMatch(), "SELECT tip FROM Dogodki WHERE sekunda=750"));
		}

		[Fact]
		public void EventEditedByDoubleClickAndDeleted_TheScoreFollows()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			Globals.Time = new Time(Time.PeriodName.Half1);
			// The goal at 600 seconds is added outside the window, which is then redisplayed.
			home.AddGoal(600);
			w.DisplayMatch();
			Assert.Equal("1:0", Text(w, "lbl_ResultEnd"));
			DataGridView dgv = F<DataGridView>(w, "dgv_Events");
			dialogs["PlayerEventGoal"] = f => { C<NumericUpDown>(f, "num_Minute").Value = 20; C<Button>(f, "btn_Submit").PerformClick(); };
			// Double-clicking the event row opens the goal dialog. Minute 20 moves the event to 20
			// × 60 = 1200 seconds.
			Do("dgv_Events_CellDoubleClick", dgv, new DataGridViewCellEventArgs(2, 0));
			Assert.Equal("1200", Scalar(DbParams.CurrentMatch(), "SELECT sekunda FROM Dogodki"));
			Assert.StartsWith("20", Convert.ToString(dgv.Rows[0].Cells[1].Value));

			// The first delete is refused by answering No. Only the second, answered Yes, removes
			// the event, yet both confirmations are recorded.
			answer = DialogResult.No;
			dgv.CurrentCell = dgv.Rows[0].Cells[2];
			Do("mnu_Delete_Click");
			answer = DialogResult.Yes;
			Do("mnu_Delete_Click");
			Assert.Equal(2, messages.Count);
			Assert.StartsWith("Ali res želiš zbrisati dogodek:\nGol [7] Novak", messages[1]);
			// No event row remains, so the query returns null. The grid empties and the score goes
			// back to 0:0.
			Assert.Null(Scalar(DbParams.CurrentMatch(), "SELECT id FROM Dogodki"));
			Assert.Equal(0, dgv.Rows.Count);
			Assert.Equal("0:0", Text(w, "lbl_ResultEnd"));
		}

		[Fact]
		public void FinishAndReturnToUse_LockAndUnlockTheMatchAndClearSignatures()
		{
			Player home, keeper, guestKeeper;
			Match m = Shown(out home, out keeper, out guestKeeper);
			// A signed-off first referee is set beforehand, so the return to use has a signature
			// to clear.
			m.SetSignedOffOfficial(5, Official.Type.Referee1);
			Do("zakljuciToolStripMenuItem_Click");
			// Finishing is checked on a freshly loaded match, so the status must be stored.
			Assert.Equal(Match.StatusType.Finished, Match.Load(m.Id).Status);
			Assert.False(F<Panel>(w, "pnl_Main").Enabled);
			Assert.True(F<ToolStripMenuItem>(w, "vrniVUporaboToolStripMenuItem").Enabled);
			Shot("form1_finished");

			// The return to use unlocks the panel and removes the signature on the current match.
			Do("vrniVUporaboToolStripMenuItem_Click");
			Assert.Equal(Match.StatusType.Ready, Match.Load(m.Id).Status);
			Assert.True(F<Panel>(w, "pnl_Main").Enabled);
			Assert.Null(Globals.CurrentMatch.SignedOffOfficial(Official.Type.Referee1));
		}

		/// <summary>
		/// A match as the online service sends it (JSON): stored, listed and opened, with its teams,
		/// players and officials; the referee signs the finished match off with his password.
		/// </summary>
		[Fact]
		public void DownloadedMatch_IsStoredFromJsonAndSignedOffWithTheRefereesPassword()
		{
			// The password fields hold the upper-cased hash of the upper-case password. The dialog
			// later enters it in lower case, and the test expects it to be accepted.
			Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(@"{
				tekma: [{ idTekma: 4711, datum: '2026-03-14 18:00:00', lokacija: 'Celje', Domaci: 'Celje', Gosti: 'Koper', kategorija: 'Liga', opomba: '',
					kategorija_kljucna_beseda: 'M-C', vrsta_tekme: 0, dvorana: 'Zlatorog', st_gledalcev: 0, id_sodnik_1: 31, id_trener_domaci: 21 }],
				domaci_igralci: [{ id_igralec: 11, priimek: 'Novak', ime: 'Janez', licenca: '1', st_dresa: 7, id_vloga: 1 }],
				gosti_igralci: [{ id_igralec: 12, priimek: 'Kos', ime: 'Miha', licenca: '2', st_dresa: 16, id_vloga: 2 }],
				trenerji: [{ id_sodelavec: 21, ime: 'Ivan Trener', licenca: '5', domaci: 1, geslo: '" + global::ValtaVik.Common.Md5Hash("TRENER").ToUpper() + @"' }],
				pomocniki: [], casomerilci: [], vodje_mostev: [], fizioterapevti: [], zdravniki: [], delegati: [], spremljevalci: [], zapisnikarji: [],
				sodniki: [{ id_sodnik: 31, ime: 'Sodnik', licenca: '9', domaci: 0, geslo: '" + global::ValtaVik.Common.Md5Hash("GESLO").ToUpper() + @"', up_ime: 'sodnik' }],
				vloge: [{ id_vloga: 1, naziv: 'Igralec' }, { id_vloga: 2, naziv: 'Vratar' }] }");
			// CreateFromJson must store the match under the id the service gave, since it is then
			// loaded by that id.
			Assert.True(Match.CreateFromJson(json));
			Globals.CurrentMatch = Match.Load(4711);
			w.DisplayMatch();

			// AsJson is read back to check that teams, players and officials from the JSON were
			// stored.
			Newtonsoft.Json.Linq.JObject back = Globals.CurrentMatch.AsJson;
			Assert.Equal("Celje Koper", back["Main"]["domaci"] + " " + back["Main"]["gosti"]);
			Assert.Equal("Novak Janez 7|Kos Miha 16", back["HomePlayers"][0]["Name"] + " " + back["HomePlayers"][0]["DressNb"] + "|" + back["GuestPlayers"][0]["Name"] + " " + back["GuestPlayers"][0]["DressNb"]);
			Assert.Contains("Ivan Trener", back["HomeOfficials"].ToString());
			// A downloaded match offers no button for adding home players.
			Assert.False(F<Button>(w, "btn_NewHomePlayer").Visible);

			// The match is finished before it is signed.
			Do("zakljuciToolStripMenuItem_Click");
			dialogs["SignedOffEx"] = f =>
			{
				// The wrong password comes first and must give a message box. The right one then
				// authorises the referee, and the name is confirmed.
				C<TextBox>(f, "txtPwdSodnikA").Text = "napak";
				C<Button>(f, "btnSubmitSodnikA").PerformClick();
				C<TextBox>(f, "txtPwdSodnikA").Text = "geslo";
				C<Button>(f, "btnSubmitSodnikA").PerformClick();
				C<Button>(f, "btn_ConfirmName").PerformClick();
			};
			// The report dialog is left open until it closes itself or the deadline closes it.
			dialogs["ReportSave"] = Leave;
			Do("podpisiToolStripMenuItem_Click");
			// Only the first two messages are compared, because later steps may open more boxes.
			Assert.Equal(new[] { "Geslo ni pravo.", "Avtoriziral: Sodnik" }, messages.Take(2));
			Assert.Equal(31, Globals.CurrentMatch.SignedOffOfficial(Official.Type.Referee1).Id);
			Assert.Equal(Match.StatusType.SignedOff, Match.Load(4711).Status);
			Assert.False(F<Panel>(w, "pnl_Main").Enabled);
			Shot("form1_signedoff");
		}

		[Fact]
		public void DebugButton_OpensTheTestDialogWhoseButtonsRunTheStatistics()
		{
			// The shared window is disposed, because the debug controls are set up only while a
			// window is constructed with the debug flag on.
			w.Dispose();
			Globals.isDebug = true;
			MainWindow debug = new MainWindow();
			// The flag is turned off as soon as the window exists, so no other code sees it.
			Globals.isDebug = false;
			try {
				debug.Show();
				Globals.CurrentMatch = Match.Blank("Celje", "Koper", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
				AddPlayer(Match.TeamSide.Home, "Novak", 7, true).AddGoal(60);
				debug.DisplayMatch();
				Assert.True(F<Button>(debug, "button1").Visible);
				bool ran = false;
				dialogs["Test"] = f =>
				{
					foreach (string b in new[] { "button1", "button2", "button3" })
						C<Button>(f, b).PerformClick();
					ran = true;
				};
				deadline = DateTime.Now.AddSeconds(20);
				// Called directly through reflection with the debug window as target, because Do
				// always calls the shared window.
				typeof(Form1).GetMethod("button1_Click_3", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(debug, new object[] { debug, EventArgs.Empty });
				Assert.True(ran);
			} finally {
				debug.Dispose();
			}
		}

		[Fact]
		public void About_ShowsTheAssemblyAttributesVersionAndUser()
		{
			// Behind the licence check: the user's name that an activation would have given.
			Globals.Activation.Set(new ActivationData(ActivationData.DataType.Activation, "tester", "", ""));
			try {
				Do("cmdAbout_Click");
			} finally {
				Globals.Activation = new Activation();
			}
			// Single also proves that the about box was the only message shown.
			Assert.StartsWith("ZalvoLix - Zapisnikar\n\n", messages.Single());
			Assert.Contains("DALVOTIA", messages[0]);
			Assert.EndsWith("Verzija: 1.0.0.0\n\nUporabnik: tester", messages[0]);
		}

		[Fact]
		public void MyMatches_OpensTheChosenMatchInTheWindow()
		{
			// A first match is created so the list offers more than one row, and the chosen row
			// has to be found by id.
			Match.Blank("Celje", "Koper", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			Match second = Match.Blank("Gorenje", "Trimo", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			Globals.CurrentMatch = second;
			second.Events.Add(new Start(aEvent.Type.MatchStart1Half, 0));
			second.Events.Add(new Start(aEvent.Type.MatchStart2Half, 1800));
			// The clock is reset to an unknown period, so opening the match must find the second
			// half from its stored events.
			Globals.Time = new Time(Time.PeriodName.Unknown);
			dialogs["FormMatches"] = f =>
			{
				DataGridView dgv = C<DataGridView>(f, "dgv_Matches");
				// The current cell is moved to the chosen match's row before Open, because Open
				// acts on the current row.
				dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells["col_Id"].Value) == second.Id).Cells["col_Home"];
				C<Button>(f, "btn_Open").PerformClick();
			};
			Do("cakajoceTekmeToolStripMenuItem_Click");
			Assert.Equal(second.Id, Globals.CurrentMatch.Id);
			Assert.Equal(Time.PeriodName.Half2, Globals.CurrentMatch.LastPeriod);
			Assert.Equal(Time.PeriodName.Half2, Globals.Time.Period);
			Assert.True(F<Panel>(w, "pnl_Main").Visible);
			Assert.Equal("Gorenje Trimo", Text(w, "lbl_MostvoAIme") + " " + Text(w, "lbl_MostvoBIme"));
		}
	}
}
