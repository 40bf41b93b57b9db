/*
 * Exercises match storage and event bookkeeping against real SQLite files in a fresh temporary
 * folder for each test. The constructor points the Globals paths there and creates the main
 * database. Match.Blank then creates a match with its own database file. Players obtained through
 * NewPlayer record goals, seven-metre shots, reminders and goalkeeper changes as events, and
 * Score, Timeouts and the period lookups are checked against them. Tests set Globals.CurrentMatch
 * and Globals.Time before recording, then reload with Match.Load to check that the stored events
 * give the same results.
 */
using System.IO;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The program's core on a real SQLite file: the match databases, and the event list that the
	/// score, the timeouts and the clock's periods are read from.
	/// </summary>
	[Collection("Selvivex")]
	public class CoreTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own directory and an
		/// empty main database. The Selvivex collection keeps these classes from running in
		/// parallel while they overwrite the same static Globals.
		/// </summary>
		public CoreTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "core_" + System.Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Globals.AppRWPath = dir;
			Globals.MatchesPath = dir + "Matches" + Path.DirectorySeparatorChar;
			Globals.TrashPath = dir + "Trash" + Path.DirectorySeparatorChar;
			Globals.ApplicationType = Globals.ApplicationTypeEnum.MainApp;
			// Statistic and CurrentMatch are cleared so nothing left by an earlier test carries
			// over.
			Globals.Statistic = null;
			Globals.CurrentMatch = null;
			Assert.True(Globals.CreateAppRWDir());
			Sqlite.CreateDb(DbParams.MainDb());
		}

		/// <summary>
		/// Saves the player, reloads both team lists and returns the match's own instance of it, so
		/// events recorded through the returned player belong to m.
		/// </summary>
		static Player NewPlayer(Match m, string name, int dress, Match.TeamSide side)
		{
			Player p = new Player(0, name, dress, 0, true, false, 0, "", side);
			p.Save();
			m.LoadHomePlayers();
			m.LoadGuestPlayers();
			return m.GetPlayer(p.Id);
		}

		[Fact]
		public void BlankMatchIsListedAndLoadsBackFromItsFile()
		{
			Match m = Match.Blank("Dom'a", "Gost", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);

			// The match database path is built with backslashes, so it is converted to the
			// platform separator before the file is checked. The apostrophe in Dom'a checks that
			// the name survives the SQL round trip.
			Assert.True(File.Exists(DbParams.MatchDb(m.Id).File.Replace('\\', Path.DirectorySeparatorChar)));
			Assert.True(Match.Exists(m.Id));
			Assert.Equal(m.Id, global::ValtaVik.Common.CheckNum(Match.LoadExisting().Rows[0]["id"]));
			Match loaded = Match.Load(m.Id);
			Assert.Equal("Dom'a", loaded.Data["domaci"]);
			Assert.Equal(Match.TeamType.Clani, loaded.TeamsType);
			// A blank match starts with no events.
			Assert.Null(new Sqlite(DbParams.MatchDb(m.Id)).ExecuteScalar("SELECT id FROM Dogodki"));
		}

		[Fact]
		public void ScoreTimeoutsAndPeriodsFollowTheEventsAlsoAfterReload()
		{
			Match m = Match.Blank("Dom", "Gost", Match.GenderType.Female, Match.MatchType.Cup, Match.TeamType.Kadeti);
			Globals.CurrentMatch = m;
			Player home = NewPlayer(m, "Domaci", 7, Match.TeamSide.Home);
			Player guest = NewPlayer(m, "Gost", 9, Match.TeamSide.Guest);

			// First half: goals at 600, 900 and 1500 give 2:1. The clock is set to 1800 and
			// stopped, and the second half starts there. Then the guest goal at 2000 makes 2:2 and
			// the scored home seven-metre makes 3:2. The missed guest seven-metre does not count,
			// but it is still listed as a seven-metre event.
			Globals.Time = new Time(Time.PeriodName.Half1);
			m.Events.Add(new Start());
			home.AddGoal(600);
			guest.AddGoal(900);
			home.AddGoal(1500);
			Globals.Time.SetSecondsAndPeriod(1800, Time.PeriodName.Half1);
			m.Events.Add(new Stop());
			Globals.Time = new Time(Time.PeriodName.Half2);
			m.Events.Add(new Start());
			guest.AddGoal(2000);
			home.AddSevenMeters(2100, true);
			guest.AddSevenMeters(2150, false);
			m.Events.Add(new Timeout(aEvent.Type.TimeoutA21, 2200));

			Assert.Equal("2:1", m.Score.HalfTime);
			Assert.Equal("3:2", m.Score.EndResult);
			Assert.Equal(2200, m.Timeouts.A21);
			// -1 marks a timeout slot that was not taken.
			Assert.Equal(-1, m.Timeouts.A11);
			Assert.Equal(1801, Globals.Time.SecondsFromStart);

			// Reloading from the file must rebuild the same periods, score and timeouts from the
			// stored events.
			Match loaded = Match.Load(m.Id);
			Globals.CurrentMatch = loaded;
			Assert.Equal(Time.PeriodName.Half2, loaded.FindLastPeriod());
			Assert.Equal(Time.PeriodName.Half1, loaded.PeriodAtSecond(1500));
			Assert.Equal("2:1", loaded.Score.HalfTime);
			Assert.Equal("3:2", loaded.Score.EndResult);
			Assert.Equal(2200, loaded.Timeouts.A21);
			Assert.Equal(1800, loaded.Events.FindByType(aEvent.Type.MatchStart2Half).Seconds);
			Assert.Single(loaded.Events.Get7mEvents(Match.TeamSide.Guest));
		}

		[Fact]
		public void StatisticsAppRebuildsTheEventsFromTheMatchItIsSent()
		{
			Match m = Match.Blank("Dom", "Gost", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			Globals.CurrentMatch = m;
			Player home = NewPlayer(m, "Domaci", 7, Match.TeamSide.Home);
			Globals.Time = new Time(Time.PeriodName.Half1);
			m.Events.Add(new Start());
			home.AddSevenMeters(300, true);
			m.Events.Add(new Timeout(aEvent.Type.TimeoutB11, 400));

			// The match is passed through its statistics JSON, in the form the statistics program
			// receives it.
			Match stat = Match.ImportStatisticJson(Newtonsoft.Json.Linq.JObject.Parse(m.DataForStatistics.ToString()));

			// Events come back newest first. The scored seven-metre also appears among the goal
			// events and keeps its id. Items[1] is that seven-metre whichever way the list is
			// ordered, because it is the middle one of three.
			Assert.Equal(new[] { aEvent.Type.TimeoutB11, aEvent.Type.Player7m, aEvent.Type.MatchStart1Half },
				System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(stat.Events.Items, e => (aEvent.Type)e.GetEventType())));
			PlayerEvent goal = stat.Events.GetGoalEvents()[0];
			Assert.Equal(Match.TeamSide.Home, goal.Player.Side);
			Assert.Equal(m.Events.Items[1].Id, goal.Id);
		}

		[Fact]
		public void OneReminderAPlayerAndTheNewestGoalkeeperCount()
		{
			Match m = Match.Blank("Dom", "Gost", Match.GenderType.Male, Match.MatchType.League, Match.TeamType.Clani);
			Globals.CurrentMatch = m;
			Player a = NewPlayer(m, "A", 1, Match.TeamSide.Home);
			Player b = NewPlayer(m, "B", 12, Match.TeamSide.Home);
			Player g = NewPlayer(m, "G", 16, Match.TeamSide.Guest);

			// a gets reminders at 100 and 300, and b gets one at 200. Only one per player counts,
			// a's latest, so the home list reads 200 then 300.
			a.AddReminder(100);
			a.AddReminder(300);
			b.AddReminder(200);
			// GoalkeepersSelected stays false until both sides have one; the newest home entry, b
			// at 400, decides the active home goalkeeper.
			m.Events.Add(new PlayerEvent(a, 50, aEvent.Type.GoalkeeperActive, false));
			Assert.False(m.Events.GoalkeepersSelected);
			m.Events.Add(new PlayerEvent(g, 60, aEvent.Type.GoalkeeperActive, false));
			m.Events.Add(new PlayerEvent(b, 400, aEvent.Type.GoalkeeperActive, false));

			Assert.True(m.Events.GoalkeepersSelected);
			Assert.Equal(b.Id, m.ActiveGoalKeeper(Match.TeamSide.Home));
			Assert.Equal(new[] { 200, 300 }, m.Events.GetRemindersEvents(Match.TeamSide.Home).ConvertAll(e => e.Seconds));
			Match loaded = Match.Load(m.Id);
			Assert.Equal(300, loaded.GetPlayer(a.Id).Reminder);
			Assert.Equal(2, loaded.Events.GetRemindersEvents(Match.TeamSide.Home).Count);
		}
	}
}
