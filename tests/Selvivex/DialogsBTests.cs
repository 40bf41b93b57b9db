/*
 * Opens the player, official, timeout and event dialogs on a blank match, fills them in their
 * Shown handlers and presses btn_Submit. The match database is then read back through Rows. Each
 * test instance gets its own temporary folder, main database and blank friendly match. That match
 * is set as Globals.CurrentMatch together with a first-half clock, and the dialogs work against
 * both. Refusal covers the other path, where a dialog refuses, shows a message box and must stay
 * open.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs;
using SELVIVEX.Dialogs.Events;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The player, official, time-out and event dialogs, built directly (behind the
	/// licence check) on a blank match, filled and confirmed as a user would.
	/// </summary>
	[Collection("Selvivex")]
	public class DialogsBTests
	{
		readonly Match m;

		public DialogsBTests()
		{
			// A fresh folder for each test. The Globals are reset here because other classes in
			// the collection change them.
			string dir = Path.Combine(Path.GetTempPath(), "dlgb_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Globals.AppRWPath = dir;
			Globals.MatchesPath = dir + "Matches" + Path.DirectorySeparatorChar;
			Globals.TrashPath = dir + "Trash" + Path.DirectorySeparatorChar;
			Globals.ApplicationType = Globals.ApplicationTypeEnum.MainApp;
			Globals.Statistic = null;
			Sqlite.CreateDb(DbParams.MainDb());
			// Friendly, male, Clani; Globals.Time starts in the first half for the event dialogs.
			m = Match.Blank("Celje", "Koper", Match.GenderType.Male, Match.MatchType.Friendly, Match.TeamType.Clani);
			Globals.CurrentMatch = m;
			Globals.Time = new Time(Time.PeriodName.Half1);
		}

		static T C<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls.Find(name, true)[0];
		}

		/// <summary>Shows the dialog modally, lets fill set its fields, then clicks Potrdi.</summary>
		static DialogResult Confirm(Form f, Action<Form> fill)
		{
			// fill runs after the dialog is visible. If the click left no result, for example
			// after a refusal, the dialog is closed so ShowDialog returns.
			f.Shown += (s, e) =>
			{
				fill(f);
				C<Button>(f, "btn_Submit").PerformClick();
				if (f.DialogResult == DialogResult.None)
					f.Close();
			};
			return f.ShowDialog();
		}

		/// <summary>
		/// Queries the current match's database and closes the connection before returning the
		/// table.
		/// </summary>
		DataTable Rows(string sql)
		{
			Sqlite db = new Sqlite(DbParams.CurrentMatch());
			DataTable dt = db.GetDataTable(sql);
			db.Close();
			return dt;
		}

		/// <summary>
		/// Creates the player through the match, using role 0 when none is given, and saves it. It
		/// returns the match's reloaded instance, so events added through it belong to m.
		/// </summary>
		Player AddPlayer(Match.TeamSide side, string name, string role)
		{
			Player p = m.NewPlayer(side);
			p.name = name;
			p.isActive = true;
			p.IdRole = role == null ? 0 : m.AddRole(role);
			p.Save();
			m.LoadHomePlayers();
			m.LoadGuestPlayers();
			return m.GetPlayer(p.Id);
		}

		[Fact]
		public void PlayerEdit_NewPlayer_IsSavedWithNegativeIdAndTypedRole()
		{
			// PlayerEdit(0) makes a new player, and side is set to Guest before the dialog is
			// shown.
			DialogResult dr = Confirm(new PlayerEdit(0) { side = Match.TeamSide.Guest }, f =>
			{
				C<TextBox>(f, "txt_Name").Text = "Janez Novak";
				C<NumericUpDown>(f, "num_Dress").Value = 12;
				C<TextBox>(f, "txt_License").Text = "4711";
				C<ComboBox>(f, "cbox_Role").Text = "Vratar";
			});

			Assert.Equal(DialogResult.OK, dr);
			// Expected: a negative id, domaci 0 for a guest, and the typed role created as a new
			// Vloge row. The Vratar role makes the player a goalkeeper.
			DataRow r = Rows("SELECT i.id, i.domaci, i.st_dresa, i.licenca, i.aktiven, v.naziv FROM Igralci i JOIN Vloge v ON v.id = i.id_vloga").Rows[0];
			Assert.True(Convert.ToInt32(r["id"]) < 0);
			Assert.Equal("0 12 4711 1 Vratar", r["domaci"] + " " + r["st_dresa"] + " " + r["licenca"] + " " + r["aktiven"] + " " + r["naziv"]);
			m.LoadGuestPlayers();
			Assert.True(m.GetPlayer(Convert.ToInt32(r["id"])).IsGoalKeeper);
		}

		[Fact]
		public void PlayerEdit_ExistingPlayer_IsUpdatedAndReusesKnownRole()
		{
			Player p = AddPlayer(Match.TeamSide.Home, "Stari", "Igralec");

			DialogResult dr = Confirm(new PlayerEdit(p.Id), f =>
			{
				Assert.Equal("Stari", C<TextBox>(f, "txt_Name").Text);
				C<TextBox>(f, "txt_Name").Text = "Novi";
				C<CheckBox>(f, "cb_Captain").Checked = true;
				// The role is typed in lower case, and the existing Igralec row is reused instead
				// of a second one being added.
				C<ComboBox>(f, "cbox_Role").Text = "igralec";
			});

			Assert.Equal(DialogResult.OK, dr);
			DataTable dt = Rows("SELECT ime, kapitan, domaci FROM Igralci");
			// The edit updates the same row, with the captain flag set and domaci 1 for home.
			Assert.Equal("Novi 1 1", dt.Rows[0]["ime"] + " " + dt.Rows[0]["kapitan"] + " " + dt.Rows[0]["domaci"]);
			Assert.Equal(1, dt.Rows.Count);
			Assert.Single(Rows("SELECT id FROM Vloge WHERE naziv='Igralec'").Rows);
			Assert.Equal("Novi", m.GetPlayer(p.Id).Name);
		}

		[Fact]
		public void OfficialStats_SuspensionIsLoggedAndWarningOnlyOnce()
		{
			int id = m.AddOfficial(Official.Type.Coach, Match.TeamSide.Home, "Trener", "5");
			m.SaveOfficial(id, Official.Type.Coach, Match.TeamSide.Home);
			m.LoadHomeOfficials();

			Assert.Equal(DialogResult.OK, Confirm(new OfficialStats(id, Official.Type.Coach, Match.TeamSide.Home), f =>
			{
				// 12:05 is 725 seconds.
				C<NumericUpDown>(f, "num_Minute").Value = 12;
				C<NumericUpDown>(f, "num_Second").Value = 5;
				C<RadioButton>(f, "rb_Izkljucitev").Checked = true;
			}));
			// The second dialog chooses a warning; only the first row, the suspension, is checked.
			Confirm(new OfficialStats(id, Official.Type.Coach, Match.TeamSide.Home), f => C<RadioButton>(f, "rb_Opomin").Checked = true);

			DataTable dt = Rows("SELECT tip, sekunda, id_oseba, id_oseba_tip FROM Dogodki ORDER BY id");
			Assert.Equal((int)aEvent.Type.OfficialSuspension + " 725 " + id + " 0", dt.Rows[0]["tip"] + " " + dt.Rows[0]["sekunda"] + " " + dt.Rows[0]["id_oseba"] + " " + dt.Rows[0]["id_oseba_tip"]);
			// SuspensionsAll reads 13 for the suspension at 725 seconds.
			Assert.Equal("13", m.GetOfficial(Official.Type.Coach, Match.TeamSide.Home).SuspensionsAll);
			// After a suspension the warning option is disabled, while a further suspension stays
			// allowed.
			OfficialStats again = new OfficialStats(id, Official.Type.Coach, Match.TeamSide.Home);
			Assert.False(C<RadioButton>(again, "rb_Opomin").Enabled);
			Assert.True(C<RadioButton>(again, "rb_Izkljucitev").Enabled);
		}

		[Fact]
		public void TeamTimeout_LogsTimeoutAndCorrectsATakenSlot()
		{
			Assert.Equal(DialogResult.OK, Confirm(new TeamTimeout(aEvent.Type.TimeoutB12, "Koper"), f =>
			{
				Assert.Equal("Koper", C<Label>(f, "lbl_Team").Text);
				// 20:00 is 1200 seconds, stored in the B12 slot; slots not taken read -1.
				C<NumericUpDown>(f, "num_Minute").Value = 20;
				C<NumericUpDown>(f, "num_Second").Value = 0;
			}));
			m.LoadEvents();
			Assert.Equal(1200, m.Timeouts.B12);
			Assert.Equal(-1, m.Timeouts.A11);

			// Opening the same slot again with 21 minutes corrects the existing row to 1260
			// instead of adding a second one.
			Confirm(new TeamTimeout(aEvent.Type.TimeoutB12, "Koper"), f => C<NumericUpDown>(f, "num_Minute").Value = 21);
			DataTable dt = Rows("SELECT tip, sekunda FROM Dogodki");
			Assert.Equal((int)aEvent.Type.TimeoutB12 + " 1260", dt.Rows[0]["tip"] + " " + dt.Rows[0]["sekunda"]);
			Assert.Equal(1, dt.Rows.Count);
		}

		[Theory]
		[InlineData(aEvent.Type.PlayerSuspension, typeof(PlayerEventEdit))]
		[InlineData(aEvent.Type.GoalkeeperActive, typeof(GoalKeeper))]
		[InlineData(aEvent.Type.PlayerGoal, typeof(PlayerEventGoal))]
		public void EventDialog_OpensItsDialogAndSavesTheNewTime(aEvent.Type type, Type dialog)
		{
			Player p = AddPlayer(Match.TeamSide.Home, "Strelec", "Vratar");
			iEvent evt = new SELVIVEX.Classes.Events.PlayerEvent(p, 300, type, type == aEvent.Type.PlayerGoal);
			m.Events.Add(evt);

			// Each event type opens its own dialog class, and 25:30 is stored as 1530 seconds.
			Form dlg = evt.EventDialog();
			Assert.IsType(dialog, dlg);
			Assert.Equal(DialogResult.OK, Confirm(dlg, f =>
			{
				C<NumericUpDown>(f, "num_Minute").Value = 25;
				C<NumericUpDown>(f, "num_Second").Value = 30;
			}));
			Assert.Equal(1530, Convert.ToInt32(Rows("SELECT sekunda FROM Dogodki WHERE id=" + evt.Id).Rows[0]["sekunda"]));
		}

		[Fact]
		public void PlayerEventGoal_OffersTheOtherTeamsGoalkeepersAndSavesTheChoice()
		{
			Player scorer = AddPlayer(Match.TeamSide.Home, "Strelec", "Igralec");
			Player own = AddPlayer(Match.TeamSide.Home, "Domači vratar", "Vratar");
			Player keeper = AddPlayer(Match.TeamSide.Guest, "Gostujoči vratar", "Vratar");
			SELVIVEX.Classes.Events.PlayerEvent goal = new SELVIVEX.Classes.Events.PlayerEvent(scorer, 100, aEvent.Type.PlayerGoal, true);
			m.Events.Add(goal);

			Confirm(goal.EventDialog(), f =>
			{
				// The goalkeeper list holds only the other side's goalkeepers, and the chosen id
				// is stored in id_vratar.
				ComboBox cb = C<ComboBox>(f, "cbox_GoalKeepers");
				Assert.DoesNotContain(own, (System.Collections.Generic.List<Player>)cb.DataSource);
				cb.SelectedValue = keeper.Id;
			});

			Assert.Equal(keeper.Id, Convert.ToInt32(Rows("SELECT id_vratar FROM Dogodki WHERE id=" + goal.Id).Rows[0]["id_vratar"]));
		}

		/// <summary>
		/// Shows the dialog modally, fills it and clicks Potrdi from its own loop, closing the boxes
		/// it opens; the box's text when the dialog is still open half a second later.
		/// </summary>
		static string Refusal(Form f, Action<Form> fill)
		{
			// The first tick posts fill and the click through BeginInvoke, so they run on the
			// dialog's own message loop after ShowDialog has started. The box the click opens runs
			// a nested loop in which the timer keeps ticking, so later ticks capture its text and
			// close it. At the sixth tick, about half a second after the click, the dialog's
			// visibility is recorded and the dialog is closed.
			string text = null;
			bool open = false;
			int ticks = 0;
			using (Timer t = new Timer { Interval = 100 })
			{
				t.Tick += (s, e) =>
				{
					foreach (Form box in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name == "MessageBoxForm").ToArray())
					{
						text = Convert.ToString(box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
						box.Close();
					}
					if (++ticks == 1)
						f.BeginInvoke((MethodInvoker)(() => { fill(f); C<Button>(f, "btn_Submit").PerformClick(); }));
					else if (ticks == 6)
					{
						open = f.Visible;
						f.Close();
					}
				};
				t.Start();
				f.ShowDialog();
			}
			// The text counts only if the dialog was still visible, so a refusal that also closed
			// the dialog gives null.
			return open ? text : null;
		}

		/// <summary>
		/// A refused Potrdi keeps the dialog open for a correction (on Mono a button carrying
		/// DialogResult.OK closed it though the handler set None).
		/// </summary>
		[Fact]
		public void Refusals_KeepTheDialogOpen()
		{
			// OfficialStats needs a saved coach to work on.
			int coach = m.AddOfficial(Official.Type.Coach, Match.TeamSide.Home, "Trener", "5");
			m.SaveOfficial(coach, Official.Type.Coach, Match.TeamSide.Home);
			m.LoadHomeOfficials();
			Assert.Equal("Vnesi ime igralca!", Refusal(new PlayerEdit(0), f => { }));
			Assert.Equal("Označi vrsto dogodka!", Refusal(new OfficialStats(coach, Official.Type.Coach, Match.TeamSide.Home), f => { }));
			// The statistician must mark where a 7m shot went.
			Player p = AddPlayer(Match.TeamSide.Home, "Strelec", null);
			// The statistics program type is set only around the seven-metre dialog and put back
			// in finally, so a failing assertion does not leave it set for later tests.
			Globals.ApplicationType = Globals.ApplicationTypeEnum.StatisticsApp;
			try
			{
				Assert.Equal("Označi pozicijo strela!", Refusal(new PlayerEvent7m(new SELVIVEX.Classes.Events.PlayerEvent(p, 300, aEvent.Type.Player7m, false)), f => { }));
			}
			finally
			{
				Globals.ApplicationType = Globals.ApplicationTypeEnum.MainApp;
			}
		}
	}
}
