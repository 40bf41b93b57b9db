using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SELVIVEX;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The official report and the statistics as PDF (ReportSave through the wkhtmltopdf stand-in
	/// for Pechkin), the sign-off that saves both, and the documentation window; behind the
	/// licence check, on a match built through the program's own classes.
	/// </summary>
	[Collection("Selvivex")]
	public class ReportTests
	{
		readonly Match m;
		readonly List<string> messages = new List<string>();

		public ReportTests()
		{
			Globals.MatchesPath = Path.Combine(Path.GetTempPath(), "rep_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Globals.Statistic = null;
			Sqlite.CreateDb(DbParams.MainDb());
			m = Match.Blank("Celje Pivovarna", "Koper Obala", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			Globals.CurrentMatch = m;
			Globals.Time = new Time(Time.PeriodName.Half1);

			Player ana = AddPlayer(Match.TeamSide.Home, "Ana Novak", 7);
			Player bor = AddPlayer(Match.TeamSide.Guest, "Bor Kranjc", 21);
			int coach = m.AddOfficial(Official.Type.Coach, Match.TeamSide.Home, "Tone Trener", "55");
			m.SaveOfficial(coach, Official.Type.Coach, Match.TeamSide.Home);
			m.LoadHomeOfficials();
			m.Events.Add(new OfficialEvent(m.GetOfficial(Official.Type.Coach, Match.TeamSide.Home), 1500, aEvent.Type.OfficialSuspension));
			m.Events.Add(new Start(aEvent.Type.MatchStart1Half, 0));
			m.Events.Add(new PlayerEvent(ana, 125, aEvent.Type.PlayerGoal, true));
			m.Events.Add(new PlayerEvent(ana, 500, aEvent.Type.PlayerReminder, false));
			m.Events.Add(new PlayerEvent(ana, 610, aEvent.Type.PlayerGoal, true));
			m.Events.Add(new PlayerEvent(bor, 905, aEvent.Type.PlayerGoal, true));
			m.Events.Add(new PlayerEvent(bor, 1000, aEvent.Type.PlayerSuspension, false));
			m.Events.Add(new Timeout(aEvent.Type.TimeoutA11, 1150));
			m.Events.Add(new Start(aEvent.Type.MatchStart2Half, 1800));
			m.Events.Add(new PlayerEvent(bor, 2050, aEvent.Type.PlayerGoal, true));
			m.Events.Add(new PlayerEvent(bor, 2230, aEvent.Type.PlayerGoal, true));
			m.Events.Add(new Timeout(aEvent.Type.TimeoutB21, 2400));
			m.LoadEvents();
			m.LoadHomePlayers();
			m.LoadGuestPlayers();
			m.LoadHomeOfficials();
		}

		Player AddPlayer(Match.TeamSide side, string name, int dress)
		{
			Player p = m.NewPlayer(side);
			p.name = name;
			p.dressNb = dress;
			p.isActive = true;
			p.Save();
			m.LoadHomePlayers();
			m.LoadGuestPlayers();
			return m.GetPlayer(p.Id);
		}

		/// <summary>
		/// Shows the dialog modally; act runs once it is shown. Message boxes (also those of the
		/// worker thread) are answered by answer and their texts kept in messages.
		/// </summary>
		void Run(Form f, Action<Form> act, Func<string, DialogResult> answer)
		{
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name == "MessageBoxForm").ToArray())
				{
					string text = Convert.ToString(box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
					messages.Add(text);
					box.DialogResult = answer(text);
				}
			};
			f.Shown += (s, e) => act(f);
			t.Start();
			try
			{
				f.ShowDialog();
			}
			finally
			{
				t.Stop();
			}
		}

		static T C<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls.Find(name, true)[0];
		}

		static string PdfText(string pdf)
		{
			Assert.True(File.Exists(pdf), pdf);
			Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
			Process p = Process.Start(new ProcessStartInfo("pdftotext", "-enc UTF-8 \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
			string text = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return text;
		}

		/// <summary>
		/// The text of the preview PDF that ReportSave wrote into the temp folder since start (the
		/// file and its empty temp twin are removed).
		/// </summary>
		static string PreviewText(DateTime start)
		{
			string pdf = new DirectoryInfo(Path.GetTempPath()).GetFiles("*.tmp.pdf").Where(x => x.LastWriteTime >= start)
				.OrderByDescending(x => x.LastWriteTime).First().FullName;
			string text = PdfText(pdf);
			File.Delete(pdf);
			File.Delete(pdf.Substring(0, pdf.Length - 4));
			return text;
		}

		[Fact]
		public void UradniZapisnik_ShowsTeamsPlayersGoalsSanctionsAndTimeouts()
		{
			DateTime start = DateTime.Now.AddSeconds(-1);
			Run(new ReportSave { ReportType = "report" }, f => { }, text => DialogResult.OK);

			string pdf = PreviewText(start);
			foreach (string s in new[] { "URADNI ZAPISNIK", "Celje Pivovarna", "Koper Obala", "Ana Novak", "Bor Kranjc", "Tone Trener", "OSNUTEK" })
				Assert.Contains(s, pdf);
			// Goal minutes (3 11; 16 35 38), reminder (9), suspensions (17; coach 25), timeouts
			// (20; 40) and the running score with half time and end.
			foreach (string s in new[] { "\n3 11\n", "\n16 35 38\n", "\n9\n", "\n17\n", "\n25\n", "1. polčas 20", "2. polčas 40", "1:0, 2:0, (2:1), 2:2, ((2:3))" })
				Assert.Contains(s, pdf);
			// Mono starts no viewer for a PDF: the program says so.
			Assert.Contains(messages, x => x.StartsWith("Napaka: Ne morem odpreti PDF-ja"));
		}

		[Fact]
		public void Statistika_ShowsScoreTeamsPlayersAndTheMatchFlow()
		{
			DateTime start = DateTime.Now.AddSeconds(-1);
			Run(new ReportSave { ReportType = "statistics" }, f => { }, text => DialogResult.OK);

			string pdf = PreviewText(start);
			foreach (string s in new[] { "STATISTIKA ROKOMETNE TEKME", "REZULTATI", "(2-1)(2-3)", "Celje Pivovarna", "Koper Obala", "Ana Novak", "Bor Kranjc", "1.POLČAS", "2.POLČAS", "Legenda", "OSNUTEK" })
				Assert.Contains(s, pdf);
		}

		[Fact]
		public void SignOff_SavesBothPdfsWithoutTheWatermark()
		{
			int id = m.AddOfficial(Official.Type.Referee1, Match.TeamSide.None, "Sodnik Ena", "31");
			m.SaveOfficial(id, Official.Type.Referee1);
			using (SQLiteConnection c = new SQLiteConnection("Data Source=" + DbParams.CurrentMatch().File.Replace('\\', Path.DirectorySeparatorChar)))
			{
				c.Open();
				SQLiteCommand cmd = new SQLiteCommand("UPDATE Sodniki SET geslo = @g WHERE id = @id", c);
				cmd.Parameters.AddWithValue("@g", global::ValtaVik.Common.Md5Hash("GESLO").ToUpper());
				cmd.Parameters.AddWithValue("@id", id);
				cmd.ExecuteNonQuery();
			}

			Run(new SignedOffEx(), f =>
			{
				C<TextBox>(f, "txtPwdSodnikA").Text = "geslo";
				C<Button>(f, "btnSubmitSodnikA").PerformClick();
				C<Button>(f, "btn_ConfirmName").PerformClick();
			}, text => text.Contains("Infostat") ? DialogResult.No : DialogResult.Yes);

			Assert.Equal(Match.StatusType.SignedOff, m.Status);
			string dir = Globals.MatchesPath + m.Id + Path.DirectorySeparatorChar;
			string report = PdfText(dir + "Zapisnik.pdf");
			string stats = PdfText(dir + "Statistika.pdf");
			Assert.Contains("SODNIK ENA 31", report);
			Assert.Contains("Bor Kranjc", stats);
			Assert.DoesNotContain("OSNUTEK", report + stats);
		}

		/// <summary>
		/// Mono's browser control has no engine on this host (Mono.WebBrowser finds no Gecko), so
		/// the window stays blank: the test checks the help file it is pointed at and its menu.
		/// </summary>
		[Fact]
		public void Dokumentacija_OpensTheHelpWindowWithItsPrintMenu()
		{
			System.Net.Sockets.TcpListener port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			port.Start();
			Globals.MainAppServerPort = ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
			port.Stop();
			Form1 main = new Form1();
			try
			{
				typeof(Form1).GetMethod("cmdDocumentation_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Documentation d = (Documentation)Program.frmDocumentation;
				Assert.True(d.Visible);
				Assert.Contains("Content-Type: multipart/related", File.ReadAllText(Path.Combine(Globals.AppPath, "Resources/help.mht")));

				ToolStripItemCollection menu = d.webBrowser1.ContextMenuStrip.Items;
				Assert.Equal(3, menu.Count);
				menu[2].PerformClick();
				Assert.True(d.IsDisposed);
			}
			finally
			{
				main.Dispose();
			}
		}
	}
}
