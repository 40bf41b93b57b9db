/*
 * Drives the match-management dialogs through real modal WinForms loops on a temporary data
 * folder. Run shows a dialog and performs the test's actions once it is visible. A timer answers
 * every message box the dialog opens and records each box's text in messages. Results are read
 * back through Scalar queries on the main and match databases, or by reloading the match. The
 * constructor replaces the Globals paths and creates the main database, and Dispose puts back the
 * values the fields captured.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SELVIVEX;
using SELVIVEX.Classes;
using SELVIVEX.Dialogs;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The match list, new-match, place, notice, Infostat and activation dialogs, built
	/// directly (behind the licence check), filled and confirmed as a user would.
	/// </summary>
	[Collection("Selvivex")]
	public class DialogsATests : IDisposable
	{
		/// <summary>
		/// Captured before the constructor body runs, since field initializers run first, so
		/// Dispose can restore them.
		/// </summary>
		readonly string appRWPath = Globals.AppRWPath, trashPath = Globals.TrashPath;
		readonly Activation activation = Globals.Activation;
		/// <summary>
		/// A fresh folder per instance, and xUnit builds one instance for each test.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "dlga_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		/// <summary>
		/// Texts of the message boxes answered by Run, in the order they appeared.
		/// </summary>
		readonly List<string> messages = new List<string>();

		public DialogsATests()
		{
			Globals.AppRWPath = dir;
			Globals.MatchesPath = dir + "Matches" + Path.DirectorySeparatorChar;
			Globals.TrashPath = dir + "Trash" + Path.DirectorySeparatorChar;
			Globals.CreateAppRWDir();
			Globals.CurrentMatch = null;
			Sqlite.CreateDb(DbParams.MainDb());
		}

		public void Dispose()
		{
			Globals.AppRWPath = appRWPath;
			Globals.TrashPath = trashPath;
			Globals.Activation = activation;
		}

		/// <summary>
		/// Finds a control by name anywhere in the form's control tree. With no match, the [0]
		/// index throws and the test fails.
		/// </summary>
		static T C<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Shows the dialog modally, lets act fill it and click; message boxes are answered with
		/// answer and their texts kept in messages.
		/// </summary>
		DialogResult Run(Form f, Action<Form> act, DialogResult answer = DialogResult.Yes)
		{
			// A WinForms timer ticks on the UI thread. It keeps firing while ShowDialog or a
			// message box runs its modal loop, so it can answer boxes opened from inside act.
			Timer t = new Timer { Interval = 50 };
			t.Tick += (s, e) =>
			{
				// Boxes are recognised by their form type name, and their text is read from the
				// private msgbox_text field. If that field is absent, the null-conditional gives
				// null and an empty string is recorded. Setting DialogResult closes the box with
				// answer.
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name == "MessageBoxForm").ToArray())
				{
					messages.Add(Convert.ToString(box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box)));
					box.DialogResult = answer;
				}
			};
			// act runs only once the dialog is shown, so its message loop is already running. If
			// act left no result, the dialog is closed so that ShowDialog returns.
			f.Shown += (s, e) =>
			{
				act(f);
				if (!f.IsDisposed && f.DialogResult == DialogResult.None)
					f.Close();
			};
			t.Start();
			try
			{
				return f.ShowDialog();
			}
			finally
			{
				// Stopped in finally so the timer cannot answer boxes opened later by another
				// test.
				t.Stop();
			}
		}

		static void Click(Form f, string button)
		{
			C<Button>(f, button).PerformClick();
		}

		/// <summary>
		/// Opens its own connection, returns the first value and closes the connection. The tests
		/// take a null result to mean that no row matched.
		/// </summary>
		static string Scalar(DbParams db, string sql)
		{
			Sqlite s = new Sqlite(db);
			string r = s.ExecuteScalar(sql);
			s.Close();
			return r;
		}

		static Match Blank(string home, string guest)
		{
			return Match.Blank(home, guest, Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
		}

		/// <summary>
		/// Takes the test instance because Run records into its messages list; the combo indices
		/// follow the order of the Match.*List() entries.
		/// </summary>
		static DialogResult FillNewMatch(DialogsATests t, NewMatch f, string home, string guest, int type, int gender, int teamType)
		{
			return t.Run(f, x =>
			{
				C<TextBox>(x, "txt_Home").Text = home;
				C<TextBox>(x, "txt_Guest").Text = guest;
				C<ComboBox>(x, "cbox_MatchType").SelectedIndex = type;
				C<ComboBox>(x, "cbox_Gender").SelectedIndex = gender;
				C<ComboBox>(x, "cbox_TeamType").SelectedIndex = teamType;
				Click(x, "btn_Submit");
			});
		}

		[Fact]
		public void NewMatch_New_MakesBlankCustomMatchAndOpensIt()
		{
			// Cup, Female, Kadeti (the order of Match.*List()).
			Assert.Equal(DialogResult.OK, FillNewMatch(this, new NewMatch(true), " Celje ", "Koper", 1, 1, 4));

			// A new custom match gets a negative id and its own Match.db3, and " Celje " is stored
			// trimmed.
			Match m = Globals.CurrentMatch;
			Assert.True(m.Id < 0);
			Assert.True(File.Exists(Globals.MatchesPath + m.Id + Path.DirectorySeparatorChar + "Match.db3"));
			Assert.Equal("Celje Koper", Scalar(DbParams.MainDb(), "SELECT domaci || ' ' || gosti FROM Tekme WHERE id=" + m.Id));
			Assert.Equal("1 1 F-K", Scalar(DbParams.CurrentMatch(), "SELECT custom || ' ' || vrsta_tekme || ' ' || kategorija_kljucna_beseda FROM Tekma"));
			Assert.True(m.IsCustom);
			Assert.Equal("Pokalna Zenske Kadeti", m.MatchTypeName + " " + m.GenderName + " " + m.TeamTypeName);
		}

		[Fact]
		public void NewMatch_WithoutGuestName_IsRefusedAndMakesNoMatch()
		{
			NewMatch f = new NewMatch(true);
			Assert.NotEqual(DialogResult.OK, FillNewMatch(this, f, "Celje", "  ", 0, 0, 0));
			// A blank guest name shows one message, creates no match and leaves CurrentMatch null.
			Assert.Equal(new[] { "Vpiši imeni obeh ekip!" }, messages);
			Assert.Null(Globals.CurrentMatch);
			Assert.Null(Scalar(DbParams.MainDb(), "SELECT id FROM Tekme"));
		}

		[Theory]
		[InlineData(1, 5, "Mladinci")]
		public void NewMatch_Edit_ChangesTeamsAndTypesOfTheCustomMatch(int gender, int teamType, string teamTypeName)
		{
			Globals.CurrentMatch = Match.Blank("A", "B", Match.GenderType.Female, Match.MatchType.Cup, Match.TeamType.Veterani);
			// false opens the dialog on the current match, so its fields start from A, B, Cup,
			// Female and Veterani.
			NewMatch f = new NewMatch(false);
			Assert.Equal("A B Pokalska tekma Zenske Veterani", C<TextBox>(f, "txt_Home").Text + " " + C<TextBox>(f, "txt_Guest").Text + " " +
				C<ComboBox>(f, "cbox_MatchType").Text + " " + C<ComboBox>(f, "cbox_Gender").Text + " " + C<ComboBox>(f, "cbox_TeamType").Text);

			// Type index 0 is the league type, so the reloaded names read Ligaska followed by the
			// chosen gender and team type.
			Assert.Equal(DialogResult.OK, FillNewMatch(this, f, "Celje", "Koper", 0, gender, teamType));

			Match m = Match.Load(Globals.CurrentMatch.Id);
			Assert.Equal("Celje Koper", Scalar(DbParams.MainDb(), "SELECT domaci || ' ' || gosti FROM Tekme WHERE id=" + m.Id));
			Assert.Equal("Celje Koper Ligaska " + (gender == 0 ? "Moski " : "Zenske ") + teamTypeName,
				m.Data["domaci"] + " " + m.Data["gosti"] + " " + m.MatchTypeName + " " + m.GenderName + " " + m.TeamTypeName);
		}

		[Fact]
		public void Location_SavesPlaceAndHallToTekmaAndMain()
		{
			Match m = Globals.CurrentMatch = Blank("Celje", "Koper");
			Assert.Equal(DialogResult.OK, Run(new Location(), f =>
			{
				C<TextBox>(f, "txt_Place").Text = "Celje";
				C<TextBox>(f, "txt_Hall").Text = "Dvorana Zlatorog ";
				Click(f, "btn_Submit");
			}));

			// The place goes to both the main Tekme row and the match data, and the hall is stored
			// trimmed. A new dialog shows the saved place.
			Assert.Equal("Celje", Scalar(DbParams.MainDb(), "SELECT lokacija FROM Tekme WHERE id=" + m.Id));
			Match again = Match.Load(m.Id);
			Assert.Equal("Celje|Dvorana Zlatorog", again.Data["lokacija"] + "|" + again.Data["dvorana"]);
			Assert.Equal("Celje", C<TextBox>(new Location(), "txt_Place").Text);
		}

		[Fact]
		public void Notice_SavesNoticeAndCancelKeepsIt()
		{
			Match m = Globals.CurrentMatch = Blank("Celje", "Koper");
			Assert.Equal(DialogResult.OK, Run(new Notice(), f =>
			{
				C<TextBox>(f, "txt_Notice").Text = "Pozen začetek";
				Click(f, "btn_Submit");
			}));
			// Cancel must not store the changed text.
			Run(new Notice(), f =>
			{
				C<TextBox>(f, "txt_Notice").Text = "drugo";
				Click(f, "btn_Cancel");
			});

			Assert.Equal("Pozen začetek", Match.Load(m.Id).Data["opomba"]);
		}

		[Fact]
		public void FormMatches_ListsOpensAndDeletesMatches()
		{
			Match first = Blank("Celje", "Koper");
			Match second = Blank("Gorenje", "Trimo");

			// Both blank matches are listed, and opening the second makes it the current match.
			Assert.Equal(DialogResult.OK, Run(new FormMatches(), f =>
			{
				DataGridView dgv = C<DataGridView>(f, "dgv_Matches");
				Assert.Equal(2, dgv.Rows.Count);
				DataGridViewRow row = dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells["col_Id"].Value) == second.Id);
				Assert.Equal("Gorenje Trimo Pripravljena", row.Cells["col_Home"].Value + " " + row.Cells["col_Guest"].Value + " " + row.Cells["col_Status"].Value);
				dgv.CurrentCell = row.Cells["col_Home"];
				Click(f, "btn_Open");
			}));
			Assert.Equal("Gorenje", Globals.CurrentMatch.Data["domaci"]);

			Run(new FormMatches(), f =>
			{
				DataGridView dgv = C<DataGridView>(f, "dgv_Matches");
				// The open match is refused, the other one goes to the trash.
				foreach (int id in new[] { second.Id, first.Id })
				{
					dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells["col_Id"].Value) == id).Cells["col_Home"];
					Click(f, "btn_Delete");
				}
				// Only the refused current match remains in the grid.
				Assert.Equal(1, dgv.Rows.Count);
			});

			Assert.Contains("Odprte tekme ni mogoče zbrisati.", messages);
			// The deleted match's folder moves into the trash under a name that starts with its id
			// and an underscore, and its main row is removed.
			Assert.False(Directory.Exists(Globals.MatchesPath + first.Id));
			Assert.Single(Directory.GetDirectories(Globals.TrashPath, first.Id + "_*"));
			Assert.Null(Scalar(DbParams.MainDb(), "SELECT id FROM Tekme WHERE id=" + first.Id));
			Assert.NotNull(Match.Load(second.Id));
		}

		[Fact]
		public void FormMatches_DeleteAnsweredNo_KeepsTheMatch()
		{
			Match m = Blank("Celje", "Koper");
			Run(new FormMatches(), f =>
			{
				DataGridView dgv = C<DataGridView>(f, "dgv_Matches");
				dgv.CurrentCell = dgv.Rows[0].Cells["col_Home"];
				Click(f, "btn_Delete");
			}, DialogResult.No);
			Assert.Equal(new[] { "Ali res želite zbrisati tekmo Celje : Koper?" }, messages);
			Assert.NotNull(Match.Load(m.Id));
		}

		/// <summary>
		/// The download and the Infostat transfer sign their requests with the disk hash (WMI),
		/// which this host lacks: the error shows and nothing changes.
		/// </summary>
		[Fact]
		public void Infostat_SendsOnlySignedOffMatchAndKeepsStatusOnError()
		{
			Match m = Globals.CurrentMatch = Blank("Celje", "Koper");
			// Sending is disabled until the match is signed off.
			Assert.False(C<Button>(new Infostat(), "btn_Send").Enabled);

			m.SetStatus(Match.StatusType.SignedOff);
			Assert.NotEqual(DialogResult.OK, Run(new Infostat(), f =>
			{
				Assert.Equal("Celje : Koper", C<Label>(f, "lbl_Match").Text);
				Click(f, "btn_Send");
				Assert.StartsWith("Napaka pri prenosu tekme: ", C<Label>(f, "lbl_Status").Text);
			}));
			// The failed transfer leaves the status at SignedOff.
			Assert.Equal(Match.StatusType.SignedOff, Match.Load(m.Id).Status);
		}

		[Fact]
		public void FormActivate_RequestFailsWithoutDiskHash_AndTheProgramStaysNotActivated()
		{
			// A new Activation so the test starts not activated; Dispose restores the saved one.
			Globals.Activation = new Activation();
			Assert.NotEqual(DialogResult.OK, Run(new FormActivate(), f =>
			{
				// The activation group stays disabled. Without credentials the request only asks
				// for them, and with credentials it fails before anything is activated or written.
				Assert.False(C<GroupBox>(f, "gb_Activate").Enabled);
				Click(f, "btn_Request");
				Assert.Equal("Vpišite uporabniško ime in geslo.", C<Label>(f, "lbl_Status").Text);
				C<TextBox>(f, "txt_Username").Text = "zapisnikar";
				C<TextBox>(f, "txt_Password").Text = "geslo";
				Click(f, "btn_Request");
				Assert.StartsWith("Napaka pri pošiljanju zahteve: ", C<Label>(f, "lbl_Status").Text);
				Assert.False(C<GroupBox>(f, "gb_Activate").Enabled);
			}));
			Assert.Equal(Activation.ActivationStatus.NotActivated, Globals.Activation.Status);
			Assert.Empty(Directory.GetFiles(dir, "*activation*", SearchOption.AllDirectories));
		}
	}
}
