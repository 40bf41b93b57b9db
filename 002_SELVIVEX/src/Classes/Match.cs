/*
 * Keeps one handball match, stored in its own SQLite database plus a row in a shared main list,
 * and derives its score and shot statistics from its events. A match is built in one of two ways.
 * The id constructor calls LoadData, which patches the schema, reads the Tekma row into Data,
 * derives the type fields, loads players, officials and events, and rebuilds Score and Timeouts.
 * ImportStatisticJson builds one from a DataForStatistics packet without any database. Static
 * members create match databases from server JSON or as blank custom matches, list recent matches,
 * and move deleted ones to a trash folder. Setters write the database and Data together, and many
 * act on DbParams.CurrentMatch() and Globals.CurrentMatch rather than on this instance's id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SELVIVEX.Classes.Events;
using ValtaVik;

namespace SELVIVEX.Classes
{
    /// <summary>
    /// One match: the values loaded from its Tekma row, its two player lists, its officials and its
    /// events. Score, Timeouts and all the Stats_ tables are computed from the events. Most members
    /// assume Data has been filled by LoadData or ImportForStatistic. Until then Data is null and
    /// any getter that indexes it throws.
    /// </summary>
    public class Match
    {
	    /// <summary>
	    /// Names the match folder (Globals.MatchesPath + id) and the database reached through
	    /// DbParams.MatchDb(id). Blank gives negative ids. The parameterless constructor leaves 0,
	    /// and ImportForStatistic rejects a packet whose id stays 0.
	    /// </summary>
	    private int id;
	    /// <summary>
	    /// Cached copy of Data["status"]. SetStatus keeps this field, Data and both databases in
	    /// step.
	    /// </summary>
	    private StatusType status;
	    private MatchType type;
	    private TeamType teamsType;
	    private GenderType gender;
	    /// <summary>
	    /// Highest period recorded through SetPeriod. It starts at Unknown and never moves
	    /// backwards.
	    /// </summary>
	    private Time.PeriodName lastPeriod;

	    public int Id
	    {
		    get { return id; }
	    }
	    public StatusType Status
	    {
		    get { return status; }
	    }
	    public MatchType Type
	    {
		    get { return type; }
	    }
	    public TeamType TeamsType
	    {
		    get { return teamsType; }
	    }
	    public GenderType Gender
	    {
		    get { return gender; }
	    }

		public Time.PeriodName LastPeriod
		{
			get { return lastPeriod; }
		}

		/// <summary>
		/// Values of the loaded Tekma row, keyed by column name or SELECT alias. After LoadData no
		/// value is null. Setters store numbers mostly as strings, and the Id getters convert them
		/// back with Common.CheckNum. A key must therefore match the column name the setters write,
		/// or the getters read a stale or missing entry.
		/// </summary>
		public Dictionary<string, object> Data;
        /// <summary>
        /// Rebuilt from goal events by LoadEvents and RefreshScore, always after Score.Reset.
        /// Without the reset, goals would be counted twice.
        /// </summary>
        public Score Score;
        public Timeouts Timeouts;

        #region players

        /// <summary>
        /// Builds a new sorted list on every call: active players first (IsActiveAsNum descending),
        /// then by jersey number. For example, active #9, inactive #1 and active #4 come out as #4,
        /// #9, #1. The list is a copy, but the Player objects are the ones held in homePlayers.
        /// </summary>
        public List<Player> HomePlayers => homePlayers.OrderByDescending(o => o.IsActiveAsNum).ThenBy(o => (int)o.DressNb).ToList();

        /// <summary>
        /// Only active home players, ordered by jersey number. DataForStatistics sends exactly this
        /// list.
        /// </summary>
        public List<Player> HomePlayersActive => homePlayers.FindAll(o=>o.IsActive).OrderBy(o=>(int)o.DressNb).ToList();

        /// <summary>
        /// Same ordering rule as HomePlayers, applied to the guest side.
        /// </summary>
        public List<Player> GuestPlayers => guestPlayers.OrderByDescending(o => o.IsActiveAsNum).ThenBy(o => (int)o.DressNb).ToList();
        public List<Player> GuestPlayersActive => guestPlayers.FindAll(o => o.IsActive).OrderBy(o => (int)o.DressNb).ToList();

        #endregion players
        #region officials

        /// <summary>
        /// Returns the internal list itself, not a copy. A caller that adds or removes entries
        /// changes this match's officials until the next LoadHomeOfficials.
        /// </summary>
        public List<Official> HomeOfficials => homeOfficials;

        public List<Official> GuestOfficials => guestOfficials;

        #endregion officials

        /// <summary>
        /// Every event of the match. LoadEvents and ImportForStatistic fill it. Score, periods,
        /// timeouts and the 7m text all read Events.Items.
        /// </summary>
        public Events.Events Events = new Events.Events();
        /// <summary>
        /// Cache of PlayerEvent items for the Stats_ methods, rebuilt by Stats_GetPlayerEvents when
        /// the events position changes.
        /// </summary>
        private List<PlayerEvent> playerEvents = new List<PlayerEvent>();
        private List<PlayerEvent> goalkeeperEvents = new List<PlayerEvent>();
        /// <summary>
        /// Events position for which playerEvents was last built. Starting at -1 forces a rebuild
        /// on the first call unless EventsPosition itself is -1.
        /// </summary>
        private int eventsPosition = -1;
        /// <summary>
        /// Separate position marker for the goalkeeperEvents cache, so the two caches refresh
        /// independently.
        /// </summary>
        private int gkEventsPosition = -1;

        /// <summary>
        /// Filled by LoadHomePlayers from rows with domaci = 1, in st_dresa then ime order, or by
        /// ImportForStatistic.
        /// </summary>
        private List<Player> homePlayers = new List<Player>();

        private List<Player> guestPlayers = new List<Player>();

        private List<Official> homeOfficials = new List<Official>();

        private List<Official> guestOfficials = new List<Official>();

        /// <summary>
        /// Loads the match from its database. Score and Timeouts are created before LoadData
        /// because LoadEvents fills them. LoadData throws when no Tekma row exists, so Load wraps
        /// this constructor to return null instead.
        /// </summary>
        public Match(int id)
        {
            this.id = id;
            Score = new Score(id);
            Timeouts = new Timeouts(this);
	        lastPeriod = Time.PeriodName.Unknown;
            LoadData();
        }

        /// <summary>
        /// Empty instance with id 0 that reads no database and leaves Data null. ImportForStatistic
        /// fills it afterwards.
        /// </summary>
        public Match()
        {
            id = 0;
            Score = new Score(0);
            Timeouts = new Timeouts(this);
	        lastPeriod = Time.PeriodName.Unknown;
        }

        /// <summary>
        /// Returns null when Exists fails (no main-list row, no folder, or no database file) or
        /// when loading throws, for example on a missing Tekma row. Otherwise it returns a fully
        /// loaded match.
        /// </summary>
        public static Match Load(int id)
        {
	        if (Match.Exists(id) == false)
	        {
		        return null;
	        }

	        Match ret = null;
            try
            {
                ret = new Match(id);
            }
            catch (Exception)
            {
                return null;
            }

            return ret;
        }

		bool DbColumnExists(string tableName, string columnName)
		{
			bool ret = false;

			Sqlite db = new Sqlite(DbParams.MatchDb(id));
			string sql = "PRAGMA table_info('" + tableName + "')";
			DataTable dt = db.GetDataTable(sql);

			if (dt != null && dt.Rows.Count > 0)
			{
				for (int i = 0; i <= dt.Rows.Count - 1; i++)
				{
					if (Common.CheckStr(dt.Rows[i]["name"]) == columnName)
					{
						return true;
					}
				}
			}

			db.Close();

			return ret;
		}

		/// <summary>
		/// Brings an older match database up to the schema that LoadData queries. It creates the
		/// Zapisnikarji table and adds the Tekma columns id_zapisnikar and zdravnik when they are
		/// absent. Every step checks before it changes anything, so running this on each load is
		/// repeatable without side effects.
		/// </summary>
		public void CheckDBConsistency()
		{
			Sqlite db = new Sqlite(DbParams.MatchDb(id));
			// count(*) over sqlite_master for one table name gives 0 or 1. Only 0 leads to CREATE
			// TABLE.
			string sql = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Zapisnikarji'";
			DataTable dt = db.GetDataTable(sql);

			if (dt != null && dt.Rows.Count > 0)
			{
				if (Common.CheckNum(dt.Rows[0][0]) == 0)
				{
					sql = "CREATE TABLE Zapisnikarji (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)";
					db.ExecuteNonQuery(sql);
				}
			}

			// DbColumnExists opens its own connection to the same database file while db stays
			// open here. The ALTER statements then run on db.
			if (DbColumnExists("Tekma", "id_zapisnikar") == false)
			{
				sql = "ALTER TABLE Tekma ADD COLUMN id_zapisnikar INT";
				db.ExecuteNonQuery(sql);
			}

			if (DbColumnExists("Tekma", "zdravnik") == false)
			{
				sql = "ALTER TABLE Tekma ADD COLUMN zdravnik TEXT";
				db.ExecuteNonQuery(sql);
			}

			db.Close();
		}

        /// <summary>
        /// Fills Data and every dependent member from the match database. The order is fixed:
        /// schema patch, Tekma row, types, players, officials, events. Each later loader reads
        /// values that an earlier step put in Data.
        /// </summary>
        public void LoadData()
        {
	        // Must run before the SELECT below, which joins Zapisnikarji and reads id_zapisnikar
	        // and zdravnik. On an older database those names would otherwise not exist and the
	        // query would fail.
	        CheckDBConsistency();
            Sqlite db = new Sqlite(DbParams.MatchDb(id));
            // LEFT OUTER JOINs keep the Tekma row even when an official id points to no row; the
            // joined name then comes back null. strftime('%s') turns dt into Unix seconds as text,
            // which SetMatchDate mirrors in Data["dt"]. The WHERE clause picks the row whose id
            // equals this match's id.
            string sql =
                " SELECT    " +
                "     Tekma.id, strftime('%s',Tekma.dt) AS dt, Tekma.lokacija, Tekma.domaci, Tekma.gosti, Tekma.kategorija, " +
                "     Trener_Domaci.ime AS trenerDomaci, Trener_Gosti.ime AS trenerGosti, " +
                "     Sodniki_1.ime AS Sodnik1, Sodniki_2.ime AS Sodnik2, dvorana, " +
                "    Pomocnik_Trener_Domaci.ime AS pomocnikTrenerDomaci, Pomocnik_Trener_Gosti.ime AS pomocnikTrenerGosti, " +
                "    id_trener_domaci, id_trener_gosti, id_trener_pomocnik_domaci, id_trener_pomocnik_gosti, " +
                "    id_vodja_mostva_domaci, id_vodja_mostva_gosti, id_fizioterapevt_domaci, id_fizioterapevt_gosti, " +
                "    id_zdravnik, id_casomerilec, id_spremljevalec, id_delegat, id_sodnik_1, id_sodnik_2, id_zapisnikar, zdravnik, " +
                "    Vodja_Mostva_Domaci.ime AS vodjaDomaci, Vodja_Mostva_Gosti.ime AS vodjaGosti, " +
                "    Fizioterapevt_Domaci.ime AS fizioterapevtDomaci, Fizioterapevt_Gosti.ime AS fizioterapevtGosti, " +
                "    Zdravnik.ime AS zdravnik, Zapisnikar.ime AS zapisnikar, Casomerilci.ime AS casomerilec, Spremljevalci.ime AS spremljevalec, Delegati.ime AS delegat, " +
                "    custom, opomba, status, id_podpisnik, st_gledalcev, kategorija_kljucna_beseda, vrsta_tekme, " +
                "    id_podpisnik_delegat, id_podpisnik_sodnik, id_podpisnik_sodnik2, podpisnik_tip_domaci, id_podpisnik_domaci, " +
                "    podpisnik_tip_gosti, id_podpisnik_gosti  " +
                " FROM      Tekma " +
                "    LEFT OUTER JOIN Trenerji AS Trener_Domaci ON Tekma.id_trener_domaci = Trener_Domaci.id " +
                "    LEFT OUTER JOIN Trenerji AS Trener_Gosti ON Tekma.id_trener_gosti = Trener_Gosti.id " +
                "    LEFT OUTER JOIN Sodniki AS Sodniki_2 ON Tekma.id_sodnik_2 = Sodniki_2.id " +
                "    LEFT OUTER JOIN Sodniki AS Sodniki_1 ON Tekma.id_sodnik_1 = Sodniki_1.id " +
                "    LEFT OUTER JOIN Spremljevalci ON Tekma.id_spremljevalec = Spremljevalci.id " +
                "    LEFT OUTER JOIN Delegati ON Tekma.id_delegat = Delegati.id " +
                "    LEFT OUTER JOIN TrenerjiPomocniki AS Pomocnik_Trener_Domaci ON Pomocnik_Trener_Domaci.id=Tekma.id_trener_pomocnik_domaci " +
                "    LEFT OUTER JOIN TrenerjiPomocniki AS Pomocnik_Trener_Gosti ON Pomocnik_Trener_Gosti.id=Tekma.id_trener_pomocnik_gosti " +
                "    LEFT OUTER JOIN VodjeMostev AS Vodja_Mostva_Domaci ON Vodja_Mostva_Domaci.id=Tekma.id_vodja_mostva_domaci " +
                "    LEFT OUTER JOIN VodjeMostev AS Vodja_Mostva_Gosti ON Vodja_Mostva_Gosti.id=Tekma.id_vodja_mostva_gosti " +
                "    LEFT OUTER JOIN Fizioterapevti AS Fizioterapevt_Domaci ON Fizioterapevt_Domaci.id=Tekma.id_fizioterapevt_domaci " +
                "    LEFT OUTER JOIN Fizioterapevti AS Fizioterapevt_Gosti ON Fizioterapevt_Gosti.id=Tekma.id_fizioterapevt_gosti " +
                "    LEFT OUTER JOIN Zdravniki AS Zdravnik ON Zdravnik.id=Tekma.id_zdravnik " +
                "    LEFT OUTER JOIN Zapisnikarji AS Zapisnikar ON Zapisnikar.id=Tekma.id_zapisnikar " +
				"    LEFT OUTER JOIN Casomerilci ON Casomerilci.id=Tekma.id_casomerilec" +
                "  WHERE     Tekma.id=" + id + " ";

            DataTable dt = db.GetDataTable(sql);
            // No row means the database holds no Tekma entry for this id. The exception lets Load
            // return null.
            if (dt.Rows.Count <= 0)
            {
                throw new Exception("Tekma ne obstaja");
            }

            // Turns the single row into Data. Field<object> gives null for a database null and ??
            // replaces it with an empty string, so no value is null. Renaming a column or alias in
            // the SELECT makes later lookups such as Data["status"] throw KeyNotFoundException.
            Data = dt.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName,
                col => dt.Rows[0].Field<object>(col.ColumnName) ?? string.Empty);
            // Status is taken from Data, so Data must be filled first. The official loaders below
            // read their ids from Data as well.
            status = (StatusType)Common.CheckNum(Data["status"], 0);
            LoadMatchTypes();
            LoadHomePlayers();
            LoadGuestPlayers();
            LoadHomeOfficials();
            LoadGuestOfficials();
            // Events are loaded after players and officials. Their goal events are then replayed
            // into Score by the scorer's side, which is read from evt.Player.
            LoadEvents();
            db.Close();
        }

        /// <summary>
        /// Derives type, gender and teamsType from Data. SetCustomMatchData calls it again after
        /// changing Data. The category keyword is a gender letter, one separator character and a
        /// team code, in the form GetCategory writes: "F-SDA" gives Female and StarejsiDeckiA.
        /// </summary>
        void LoadMatchTypes()
        {
	        // vrsta_tekme holds the MatchType number, so League is 0 and Friendly is 2.
	        type = (MatchType) Common.CheckNum(Data["vrsta_tekme"], 0);

	        // A null keyword, or one shorter than two characters, sets both gender and teamsType
	        // to Unknown, and the team code is not read.
	        if (Data["kategorija_kljucna_beseda"]==null || Data["kategorija_kljucna_beseda"].ToString().Length < 2)
	        {
		        gender = GenderType.Unknown;
		        teamsType = TeamType.Unknown;
				return;
			}

			// Any first character other than "M", including a lower-case "m", counts as female.
			if (Data["kategorija_kljucna_beseda"].ToString().Substring(0, 1) == "M")
	        {
		        gender = GenderType.Male;
	        }
	        else
	        {
		        gender = GenderType.Female;
			}

	        // Substring(2) skips the gender letter and the separator. Some keywords leave
	        // teamsType at its previous value: a code matching no case, or a two-character keyword
	        // whose remainder is empty. On a new instance that previous value is Clani, the enum's
	        // zero value.
	        switch (Data["kategorija_kljucna_beseda"].ToString().Substring(2))
	        {
		        case "C":
			        teamsType = TeamType.Clani;
			        break;
				case "ML":
			        teamsType = TeamType.Mladinci;
			        break;
				case "K":
			        teamsType = TeamType.Kadeti;
			        break;
				case "SDA":
			        teamsType = TeamType.StarejsiDeckiA;
			        break;
				case "SDB":
			        teamsType = TeamType.StarejsiDeckiB;
			        break;
				case "MDA":
			        teamsType = TeamType.MlajsiDeckiA;
			        break;
				case "MDB":
			        teamsType = TeamType.MlajsiDeckiB;
			        break;
				case "MR":
			        teamsType = TeamType.MiniRokomet;
			        break;
				case "CB":
			        teamsType = TeamType.ClaniB;
			        break;
				case "MB":
			        teamsType = TeamType.MladinciB;
			        break;
				case "C35":
			        teamsType = TeamType.Clani35;
			        break;
				case "C45":
			        teamsType = TeamType.Clani45;
			        break;
				case "V":
			        teamsType = TeamType.Veterani;
			        break;
			}
        }

        /// <summary>
        /// Reloads Events from Dogodki in ascending sekunda order, then rebuilds Score and Timeouts
        /// from those events. Rows for which aEvent.Load returns null are skipped silently.
        /// </summary>
        public void LoadEvents()
        {
            Sqlite db = new Sqlite(DbParams.MatchDb(id));
            string sql = "SELECT id, tip FROM Dogodki ORDER BY sekunda";
            DataTable dt = db.GetDataTable(sql);
            // Clearing first makes a repeated call replace the events rather than append
            // duplicates.
            Events.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The open connection is handed to each event load, so all rows are read through
                // one connection.
                iEvent e = aEvent.Load(Common.CheckNum(dt.Rows[i]["id"], 0), Common.CheckNum(dt.Rows[i]["tip"], 0),
                    id, db);
                if (e != null)
                {
                    Events.LinkToList(e);
                }
            }

	        // Score is zeroed before the goals are replayed. AddGoal places each goal in a period
	        // with PeriodAtSecond, which reads the events just loaded.
	        Score.Reset();
	        List<PlayerEvent> eventList = Events.GetGoalEvents();
	        foreach (PlayerEvent e in eventList)
	        {
		        AddGoal(e);
	        }

            // Timeouts.Refresh runs after Events is complete, so it sees the reloaded list.
            Timeouts.Refresh();
            db.Close();
        }

        /// <summary>
        /// Same score rebuild as the end of LoadEvents, but from the events already in memory and
        /// without any database access. Call it after events change.
        /// </summary>
        public void RefreshScore()
        {
	        Score.Reset();
	        List<PlayerEvent> eventList = Events.GetGoalEvents();
	        foreach (PlayerEvent e in eventList)
	        {
		        AddGoal(e);
	        }

        }

        /// <summary>
        /// Rebuilds guestPlayers from rows whose domaci is not 1. In SQL a null domaci matches
        /// neither this query nor the home query, so such rows appear in no list. Players come in
        /// st_dresa then ime order, and null loads are left out.
        /// </summary>
        public void LoadGuestPlayers()
        {
            Sqlite db = new Sqlite(DbParams.MatchDb(id));
            string sql = "SELECT id FROM Igralci WHERE domaci<>1 ORDER BY st_dresa, ime";
            DataTable dt = db.GetDataTable(sql);
            
            // Clearing first keeps the list free of duplicates when this is called again after
            // edits.
            guestPlayers.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Player p = Player.Load(Common.CheckNum(dt.Rows[i]["id"], 0), TeamSide.Guest, id,
                    db);
                if (p != null)
                {
                    guestPlayers.Add(p);
                }
            }

            db.Close();
        }

        /// <summary>
        /// Rebuilds homePlayers from rows with domaci = 1, in st_dresa then ime order. Rows that
        /// Player.Load cannot build are skipped.
        /// </summary>
        public void LoadHomePlayers()
        {
            Sqlite db = new Sqlite(DbParams.MatchDb(id));
            string sql = "SELECT id FROM Igralci WHERE domaci=1 ORDER BY st_dresa, ime";
            DataTable dt = db.GetDataTable(sql);
            
            homePlayers.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Player p = Player.Load(Common.CheckNum(dt.Rows[i]["id"], 0), TeamSide.Home, id,
                    db);
                if (p != null)
                {
                    homePlayers.Add(p);
                }
            }

            db.Close();
        }

        /// <summary>
        /// Rebuilds homeOfficials from the four home id columns in Data, in a fixed order: team
        /// leader, coach, coach assistant, physiotherapist. An official for which Official.Load
        /// returns null is left out, so list positions do not tell the role. GetOfficial therefore
        /// searches by OfficialType.
        /// </summary>
        public void LoadHomeOfficials()
        {
            homeOfficials.Clear();
            Official o = null;
            Sqlite db = new Sqlite(DbParams.MatchDb(id));
            o = Official.Load(Common.CheckNum(Data["id_vodja_mostva_domaci"], 0), Official.Type.TeamLeader, TeamSide.Home, id, db);
            if (o != null)
            {
                homeOfficials.Add(o);
            }

            o = Official.Load(Common.CheckNum(Data["id_trener_domaci"], 0), Official.Type.Coach, TeamSide.Home, id, db);
            if (o != null)
            {
                homeOfficials.Add(o);
            }

            o = Official.Load(Common.CheckNum(Data["id_trener_pomocnik_domaci"], 0), Official.Type.CoachAssistant,
                TeamSide.Home, id, db);
            if (o != null)
            {
                homeOfficials.Add(o);
            }

            o = Official.Load(Common.CheckNum(Data["id_fizioterapevt_domaci"], 0), Official.Type.Physiotherapist,
                TeamSide.Home, id, db);
            if (o != null)
            {
                homeOfficials.Add(o);
            }

            db.Close();
        }

        /// <summary>
        /// Guest counterpart of LoadHomeOfficials. It reads the same four roles from the _gosti
        /// columns and tags them TeamSide.Guest.
        /// </summary>
        public void LoadGuestOfficials()
        {
            guestOfficials.Clear();
            Official o = null;
            Sqlite db = new Sqlite(DbParams.MatchDb(id));
            o = Official.Load(Common.CheckNum(Data["id_vodja_mostva_gosti"], 0), Official.Type.TeamLeader, TeamSide.Guest, id, db);
            if (o != null)
            {
                guestOfficials.Add(o);
            }

            o = Official.Load(Common.CheckNum(Data["id_trener_gosti"], 0), Official.Type.Coach, TeamSide.Guest, id, db);
            if (o != null)
            {
                guestOfficials.Add(o);
            }

            o = Official.Load(Common.CheckNum(Data["id_trener_pomocnik_gosti"], 0), Official.Type.CoachAssistant,
                TeamSide.Guest, id, db);
            if (o != null)
            {
                guestOfficials.Add(o);
            }

            o = Official.Load(Common.CheckNum(Data["id_fizioterapevt_gosti"], 0), Official.Type.Physiotherapist,
                TeamSide.Guest, id, db);
            if (o != null)
            {
                guestOfficials.Add(o);
            }

            db.Close();
        }

        /// <summary>
        /// Writes a whole server match packet into a freshly created match database: the Tekma row,
        /// both player lists, the staff tables and the roles. Every JSON key used here must exist.
        /// A missing key gives a null token, and calling ToString on it throws. CreateFromJson
        /// turns that exception into false.
        /// </summary>
        static void Import(JObject json, Sqlite db)
        {
            // begin and end bracket all the inserts, so SQLite commits them as one transaction.
            db.ExecuteNonQuery("begin");

            // Text values go through Common.StringToSql and are quoted; numbers go through
            // Common.CheckNum and are written bare. Every imported match gets status
            // StatusType.Ready, custom 0 and id_podpisnik 0.
            string sql = "INSERT INTO Tekma (id, dt, lokacija, domaci, gosti, id_trener_domaci, id_trener_gosti,  " +
                         "   id_trener_pomocnik_domaci, id_trener_pomocnik_gosti, id_vodja_mostva_domaci, id_vodja_mostva_gosti,  " +
                         "   id_fizioterapevt_domaci, id_fizioterapevt_gosti, id_zdravnik, id_casomerilec,  " +
                         "   id_spremljevalec, id_delegat, id_sodnik_1, id_sodnik_2, kategorija, status, custom, id_podpisnik,  " +
                         "   opomba, st_gledalcev, kategorija_kljucna_beseda, vrsta_tekme, dvorana, id_zapisnikar, zdravnik) VALUES (" +
                         Common.CheckNum(json["tekma"][0]["idTekma"]) + ",'" +
                         Common.StringToSql(json["tekma"][0]["datum"].ToString()) + "',  '" +
                         Common.StringToSql(json["tekma"][0]["lokacija"].ToString()) + "','" +
                         Common.StringToSql(json["tekma"][0]["Domaci"].ToString()) + "',  '" +
                         Common.StringToSql(json["tekma"][0]["Gosti"].ToString()) + "'," +
                         Common.CheckNum(json["tekma"][0]["id_trener_domaci"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_trener_gosti"]) + "," +
                         Common.CheckNum(json["tekma"][0]["id_trener_pomocnik_domaci"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_trener_pomocnik_gosti"]) + "," +
                         Common.CheckNum(json["tekma"][0]["id_vodja_mostva_domaci"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_vodja_mostva_gosti"]) + "," +
                         Common.CheckNum(json["tekma"][0]["id_fizioterapevt_domaci"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_fizioterapevt_gosti"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_zdravnik"]) + "," +
                         Common.CheckNum(json["tekma"][0]["id_casomerilec"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_spremljevalec"]) + "," +
                         Common.CheckNum(json["tekma"][0]["id_delegat"]) + ",  " +
                         Common.CheckNum(json["tekma"][0]["id_sodnik_1"]) + "," +
                         Common.CheckNum(json["tekma"][0]["id_sodnik_2"]) + ",  '" +
                         Common.StringToSql(json["tekma"][0]["kategorija"].ToString()) + "', " + (int)StatusType.Ready +
                         ", 0, 0,  '" +
                         Common.StringToSql(json["tekma"][0]["opomba"].ToString()) + "', " +
                         Common.CheckNum(json["tekma"][0]["st_gledalcev"]) + ",  '" +
                         Common.StringToSql(json["tekma"][0]["kategorija_kljucna_beseda"].ToString()) + "', " +
                         Common.CheckNum(json["tekma"][0]["vrsta_tekme"]) + ",  '" +
                         Common.StringToSql(json["tekma"][0]["dvorana"].ToString()) + "', " +
                         Common.CheckNum(json["tekma"][0]["id_zapisnikar"]) + ", '" +
                         Common.StringToSql(Common.CheckStr(json["tekma"][0]["zdravnik"])) + "')";
            db.ExecuteNonQuery(sql);

            // Home players get domaci 1 and guest players 0, which is the split that
            // LoadHomePlayers and LoadGuestPlayers use. The stored ime is priimek, a space, then
            // ime.
            JArray data = JArray.Parse(json["domaci_igralci"].ToString());

            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Igralci (id, ime, licenca, domaci, st_dresa, id_vloga) VALUES (" +
                      Common.CheckNum(data[i]["id_igralec"]) + ", '" +
                      Common.StringToSql(data[i]["priimek"].ToString()) + " " +
                      Common.StringToSql(data[i]["ime"].ToString()) + "',  '" +
                      Common.StringToSql(data[i]["licenca"].ToString()) + "', 1, " +
                      Common.CheckNum(data[i]["st_dresa"]) + ", " + Common.CheckNum(data[i]["id_vloga"]) + ")";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["gosti_igralci"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Igralci (id, ime, licenca, domaci, st_dresa, id_vloga) VALUES (" +
                      Common.CheckNum(data[i]["id_igralec"]) + ", '" +
                      Common.StringToSql(data[i]["priimek"].ToString()) + " " +
                      Common.StringToSql(data[i]["ime"].ToString()) + "',  '" +
                      Common.StringToSql(data[i]["licenca"].ToString()) + "', 0, " +
                      Common.CheckNum(data[i]["st_dresa"]) + ", " + Common.CheckNum(data[i]["id_vloga"]) + ")";
                db.ExecuteNonQuery(sql);
            }

            // Trenerji, TrenerjiPomocniki, Casomerilci, VodjeMostev, Fizioterapevti and Zdravniki
            // share one column layout, and each is filled from its own JSON array using
            // id_sodelavec as the id.
            data = JArray.Parse(json["trenerji"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Trenerji (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["pomocniki"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO TrenerjiPomocniki (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["casomerilci"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Casomerilci (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["vodje_mostev"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO VodjeMostev (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["fizioterapevti"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Fizioterapevti (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["zdravniki"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Zdravniki (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            // Sodniki and Delegati also get up_ime, the column that CheckReferee and CheckDelegate
            // search by name. Their geslo is the value those methods compare the password hash
            // with.
            data = JArray.Parse(json["sodniki"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Sodniki (id, ime, licenca, domaci, geslo, up_ime) VALUES (" +
                      Common.CheckNum(data[i]["id_sodnik"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ", '" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "', '" + Common.StringToSql(data[i]["up_ime"].ToString()) + "')";
                db.ExecuteNonQuery(sql);
            }

            data = JArray.Parse(json["delegati"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Delegati (id, ime, licenca, domaci, geslo, up_ime) VALUES (" +
                      Common.CheckNum(data[i]["id_delegat"]) + ", '" + Common.StringToSql(data[i]["ime"].ToString()) +
                      "',  '" + Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ", '" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "', '" + Common.StringToSql(data[i]["up_ime"].ToString()) + "')";
                db.ExecuteNonQuery(sql);
            }

            // Spremljevalci rows get a literal 0 for licenca and an extra imepriimek column. Their
            // id comes from id_spremljevalec.
            data = JArray.Parse(json["spremljevalci"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Spremljevalci (id, ime, licenca, domaci, imepriimek) VALUES (" +
                      Common.CheckNum(data[i]["id_spremljevalec"]) + ", '" +
                      Common.StringToSql(data[i]["ime"].ToString()) + "',  0, " +
                      Common.CheckNum(data[i]["domaci"]) + ", '" + Common.StringToSql(data[i]["imepriimek"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            // The id_vloga values written into Igralci above refer to these Vloge rows. AddRole
            // later appends to the same table.
            data = JArray.Parse(json["vloge"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Vloge (id, naziv) VALUES (" + Common.CheckNum(data[i]["id_vloga"]) + ", '" +
                      Common.StringToSql(data[i]["naziv"].ToString()) + "')";
                db.ExecuteNonQuery(sql);
            }

            // Zapisnikarji is filled last. CheckDBConsistency creates this table in databases made
            // before it existed.
            data = JArray.Parse(json["zapisnikarji"].ToString());
            for (int i = 0; i < data.Count; i++)
            {
                sql = "INSERT INTO Zapisnikarji (id, ime, licenca, domaci, geslo) VALUES (" +
                      Common.CheckNum(data[i]["id_sodelavec"]) + ", '" +
                      Common.StringToSql(data[i]["ime"].ToString()) + "',  '" +
                      Common.StringToSql(data[i]["licenca"].ToString()) + "', " +
                      Common.CheckNum(data[i]["domaci"]) + ",'" + Common.StringToSql(data[i]["geslo"].ToString()) +
                      "')";
                db.ExecuteNonQuery(sql);
            }

            db.ExecuteNonQuery("end");
        }

        #region match list

        /// <summary>
        /// True only if three checks all pass: Tekme in the main database holds the id, the match
        /// folder exists, and Sqlite.DbExists reports the match database present. Each connection
        /// is closed before the next check runs.
        /// </summary>
        internal static bool Exists(int idMatch)
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            string sql = "SELECT id FROM Tekme WHERE id=" + idMatch;
            if (db.ExecuteScalar(sql) == null)
            {
                db.Close();
                db = null;
                return false;
            }
            db.Close();
            db = null;
            if (Directory.Exists(Globals.MatchesPath + idMatch) == false)
            {
                return false;
            }

            db = new Sqlite(DbParams.MatchDb(idMatch));
            if (db.DbExists() == false)
            {
                db.Close();
                db = null;
                return false;
            }
            db.Close();
            db = null;

            return true;
        }

        /// <summary>
        /// Lists main-list matches whose dt compares greater than the Unix time of seven days ago.
        /// The dt column is reformatted as day-month-year hour:minute, and a readable status is
        /// added. Any failure in the query or the loop returns null, which QuickCheck treats as
        /// failure.
        /// </summary>
        internal static DataTable LoadExisting()
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            // 'Neznano' AS statusDescr creates a writable text column that the loop below
            // overwrites row by row.
            string sql = "SELECT id, strftime('%d-%m-%Y %H:%M',dt) as dt, domaci, gosti, lokacija, status, 'Neznano' AS statusDescr FROM Tekme WHERE dt > " + Common.DateTimeToUnixTime(DateTime.Now.AddDays(-7)) + " ";
            DataTable dt = null;
            try
            {
                dt = db.GetDataTable(sql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // MatchStatusDescription returns an empty string for status numbers outside
                    // StatusType.
                    dt.Rows[i]["statusDescr"] =
                        MatchStatusDescription((StatusType)Common.CheckNum(dt.Rows[i]["status"], 0));
                }
            }
            catch (Exception)
            {
                dt = null;
            }
            db.Close();
            db = null;
            return dt;
        }

        /// <summary>
        /// Rejects packets with no tekma or with an idTekma of 0. The order of steps matters. The
        /// folder must exist before the database file is created inside it, and Import needs that
        /// database. The main-list row is added last, so a failed import leaves no list entry. Any
        /// exception returns false, and a folder or database already created stays on disk.
        /// </summary>
        internal static bool CreateFromJson(JObject match_json)
        {

            if (match_json["tekma"] == null)
            {
                return false;
            }

            if (Common.CheckNum(match_json["tekma"][0]["idTekma"], 0) == 0)
            {
                return false;
            }

            // The id is read again as text for int.Parse; the check above already ruled out 0.
            int idMatch = int.Parse(match_json["tekma"][0]["idTekma"].ToString());

            bool retVal = true;

            try
            {
                CreateDir(idMatch);
                Sqlite.CreateDb(DbParams.MatchDb(idMatch));
                Sqlite db = new Sqlite(DbParams.MatchDb(idMatch));
                Import(match_json, db);
                AddToMain(match_json);
                db.Close();
                db = null;
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Reads idTekma, datum, lokacija, Domaci and Gosti from the first tekma entry and passes
        /// them to the overload below.
        /// </summary>
        static void AddToMain(JObject json)
        {
            AddToMain(Common.CheckNum(json["tekma"][0]["idTekma"]), json["tekma"][0]["datum"].ToString(), json["tekma"][0]["lokacija"].ToString(),
                json["tekma"][0]["Domaci"].ToString(), json["tekma"][0]["Gosti"].ToString());
        }

        /// <summary>
        /// Inserts the main-list row. A new row always gets status 0, which is StatusType.Ready,
        /// whatever the match database holds.
        /// </summary>
        public static void AddToMain(int id, string date, string location, string home, string guest)
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            string sql = "INSERT INTO Tekme (id, dt, lokacija, domaci, gosti, status) VALUES (" + Common.CheckNum(id) +
                         ",'" + Common.StringToSql(date) + "',  '" + Common.StringToSql(location) + "','" + Common.StringToSql(home) +
                         "',  '" + Common.StringToSql(guest) + "', 0)";
            db.ExecuteNonQuery(sql);
            db.Close();
            db = null;
        }

        /// <summary>
        /// Ensures MatchesPath exists, then gives idMatch an empty folder. An existing folder is
        /// renamed rather than deleted, with an underscore and DateTime.Now.Ticks appended, so 123
        /// becomes 123_&lt;ticks&gt;. Paths are built by plain concatenation, so MatchesPath must
        /// end with a separator.
        /// </summary>
        public static void CreateDir(int idMatch)
        {
            if (Directory.Exists(Globals.MatchesPath) == false)
            {
                Directory.CreateDirectory(Globals.MatchesPath);
            }

            if (Directory.Exists(Globals.MatchesPath + idMatch))
            {
                Directory.Move(Globals.MatchesPath + idMatch,
                    Globals.MatchesPath + idMatch + "_" + DateTime.Now.Ticks);
            }

            Directory.CreateDirectory(Globals.MatchesPath + idMatch);
        }

        /// <summary>
        /// Removes main-list rows of recent matches whose folder or database file has gone; files
        /// themselves are never touched. Returns false only when LoadExisting fails, and only
        /// matches that LoadExisting returns are checked.
        /// </summary>
        internal static bool QuickCheck()
        {
            DataTable dt = LoadExisting();
            if (dt == null)
            {
                return false;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int idMatch = Common.CheckNum(dt.Rows[i]["id"]);
                DbParams db = DbParams.MatchDb(idMatch);
                if (Directory.Exists(Globals.MatchesPath + idMatch) == false || File.Exists(db.File) == false)
                {
                    Remove(idMatch);
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes only the main-list row. The match folder and its database stay where they are.
        /// </summary>
        public static void Remove(int idMatch)
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            string sql = "DELETE FROM Tekme WHERE id=" + idMatch;
            db.ExecuteNonQuery(sql);
            db.Close();
            db = null;
        }

        #endregion match list

        #region data methods

        /// <summary>
        /// Updates lokacija in the main list for Globals.CurrentMatch. It then updates lokacija and
        /// dvorana in the current match database, and finally Data. The match-database UPDATE has
        /// no WHERE clause, so it writes every Tekma row there; the other setters below work the
        /// same way. The databases touched are always the current match's, while only this
        /// instance's Data changes.
        /// </summary>
        internal void SetPlace(string lokacija, string dvorana)
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            string sql = "UPDATE Tekme SET " +
                         "   lokacija = '" + Common.StringToSql(lokacija) + "' WHERE id=" + Globals.CurrentMatch.Id;
            db.ExecuteNonQuery(sql);
            db.Close();
            Sqlite dbm = new Sqlite(DbParams.CurrentMatch());

            sql = "UPDATE Tekma SET " +
                  "   lokacija = '" + Common.StringToSql(lokacija) + "', " +
                  "   dvorana = '" + Common.StringToSql(dvorana) + "' ";
            dbm.ExecuteNonQuery(sql);
            Data["lokacija"] = lokacija;
            Data["dvorana"] = dvorana;
            dbm.Close();
        }

        /// <summary>
        /// The number is written as a quoted literal and kept in Data as a string, the same form
        /// values have after loading.
        /// </summary>
        internal void SetViewers(int nb)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "UPDATE Tekma SET " +
                         "st_gledalcev = '" + nb + "' ";
            db.ExecuteNonQuery(sql);
            Data["st_gledalcev"] = nb.ToString();
            db.Close();
        }

        /// <summary>
        /// Stores a free-text doctor name in zdravnik, separate from the id_zdravnik that IdDoctor
        /// reads.
        /// </summary>
        internal void SetDoctor(string name)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "UPDATE Tekma SET " +
                         "zdravnik = '" + Common.StringToSql(name) + "' ";
            db.ExecuteNonQuery(sql);
            Data["zdravnik"] = name;
            db.Close();
        }

        /// <summary>
        /// Writes opomba in the current match database and in Data.
        /// </summary>
        internal void SetNotice(string notice)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "UPDATE Tekma SET " +
                         "opomba = '" + Common.StringToSql(notice) + "' ";
            db.ExecuteNonQuery(sql);
            Data["opomba"] = notice;
            db.Close();
        }

        /// <summary>
        /// Searches home players, then guest players, by Id and returns the first match or null.
        /// Placeholders built by GetGoalKeepers or NewPlayer are not in these lists and are never
        /// found.
        /// </summary>
        internal Player GetPlayer(int idPlayer)
        {
            for (int i = 0; i < homePlayers.Count; i++)
            {
                if (homePlayers[i].Id == idPlayer)
                {
                    return homePlayers[i];
                }
            }

            for (int i = 0; i < guestPlayers.Count; i++)
            {
                if (guestPlayers[i].Id == idPlayer)
                {
                    return guestPlayers[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Both databases get the Sqlite.DateTimeToSqlite text. Data["dt"] gets Unix seconds as
        /// text instead, so it matches what strftime('%s') produced at load time.
        /// </summary>
        internal void SetMatchDate(DateTime dt)
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            string sql = "UPDATE Tekme SET dt = '" + Sqlite.DateTimeToSqlite(dt) + "' WHERE id=" +
                         Globals.CurrentMatch.Id;
            db.ExecuteNonQuery(sql);
            db.Close();
            
            Sqlite dbm = new Sqlite(DbParams.CurrentMatch());
            sql = "UPDATE Tekma SET dt = '" + Sqlite.DateTimeToSqlite(dt) +"' ";
            dbm.ExecuteNonQuery(sql);
			Data["dt"] = Common.DateTimeToUnixTime(dt).ToString();
            dbm.Close();
        }

        /// <summary>
        /// Role choices for players, sorted by name, read from the current match database.
        /// </summary>
        internal DataTable GetPlayerRoles()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "SELECT id, naziv FROM Vloge ORDER BY naziv";
            DataTable dt = db.GetDataTable(sql);
            db.Close();
            return dt;
        }

        /// <summary>
        /// Builds a text list of the guest side's 7m events in time order. Each entry is the jersey
        /// number, a slash and Time.SecondsToMinute of its second. Scored throws are wrapped in
        /// parentheses, and entries are joined with ", ". A goal by #7 at 300 s and a miss by #9 at
        /// 600 s give "(7/a), 9/b", where a and b are the formatted times.
        /// </summary>
        public string All7mGuests
        {
            get
            {
                List<PlayerEvent> events = Events.Get7mEvents(TeamSide.Guest);
                // List.Sort is not stable, so events at the same second may come out in either
                // order.
                events.Sort((PlayerEvent p1, PlayerEvent p2) =>
                {
                    if (p1.Seconds > p2.Seconds)
                    {
                        return 1;
                    }
                    else if (p1.Seconds < p2.Seconds)
                    {
                        return -1;
                    }

                    return 0;
                });
                string ret = "";
                foreach (PlayerEvent e in events)
                {
                    // Adds the separator before every entry except the first.
                    ret += ret.Length == 0 ? "" : ", ";
                    if (e.IsGoal)
                    {
                        ret += "(" + e.Player.DressNb + "/" +  Time.SecondsToMinute(Common.CheckNum(e.Seconds, 0)) + ")";
                    }
                    else
                    {
                        ret += e.Player.DressNb + "/" + Time.SecondsToMinute(Common.CheckNum(e.Seconds, 0));
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Same format and ordering as All7mGuests, for the home side's 7m events.
        /// </summary>
        public string All7mHome
        {
	        get
	        {
		        List<PlayerEvent> events = Events.Get7mEvents(TeamSide.Home);
		        events.Sort((PlayerEvent p1, PlayerEvent p2) =>
		        {
			        if (p1.Seconds > p2.Seconds)
			        {
				        return 1;
			        }
			        else if (p1.Seconds < p2.Seconds)
			        {
				        return -1;
			        }

			        return 0;
		        });
		        string ret = "";
		        foreach (PlayerEvent e in events)
		        {
			        ret += ret.Length == 0 ? "" : ", ";
			        if (e.IsGoal)
			        {
				        ret += "(" + e.Player.DressNb + "/" +  Time.SecondsToMinute(Common.CheckNum(e.Seconds, 0)) + ")";
			        }
			        else
			        {
				        ret += e.Player.DressNb + "/" + Time.SecondsToMinute(Common.CheckNum(e.Seconds, 0));
			        }
		        }

		        return ret;
	        }
        }

        #endregion data methods

        #region officials

        /// <summary>
        /// Every VodjeMostev row, with ime and licenca joined by a space as the display text. A
        /// blank row with id 0 is inserted at index 0 so a chooser can show no selection.
        /// </summary>
        public DataTable TeamLeads
        {
            get
            {
                Sqlite db = new Sqlite(DbParams.CurrentMatch());
                string sql = "SELECT id, ime || ' ' || licenca AS ime FROM VodjeMostev ORDER BY ime, licenca";
                DataTable dt = db.GetDataTable(sql);
                db.Close();
                DataRow r = dt.NewRow();
                r["id"] = 0;
                r["ime"] = "";
                dt.Rows.InsertAt(r, 0);
                return dt;
            }
        }

        /// <summary>
        /// Home team leader id from Data, which reflects SaveOfficial at once.
        /// </summary>
        public int IdTeamLeadHome
        {
            get { return Common.CheckNum(Data["id_vodja_mostva_domaci"], 0); }
        }

        public int IdTeamLeadGuest
        {
            get { return Common.CheckNum(Data["id_vodja_mostva_gosti"], 0); }
        }

        #region officials

        /// <summary>
        /// Like TeamLeads, but for the table that Official.GetTableName picks for OfficialType,
        /// with " - " between name and licence. The same blank id-0 row comes first.
        /// </summary>
        internal object GetOfficials(Official.Type OfficialType)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "SELECT id, ime || ' - ' || licenca AS ime FROM " + Official.GetTableName(OfficialType) +
                         " ORDER BY ime";
            DataTable dt = db.GetDataTable(sql);
            db.Close();
            DataRow r = dt.NewRow();
            r["id"] = 0;
            r["ime"] = "";
            dt.Rows.InsertAt(r, 0);
            return dt;
        }

        /// <summary>
        /// Overload for match-wide roles. It passes TeamSide.None, so GetFieldName decides which
        /// column is meant.
        /// </summary>
        internal void SaveOfficial(int idOfficial, Official.Type type)
        {
            SaveOfficial(idOfficial, type, TeamSide.None);
        }

        /// <summary>
        /// Writes idOfficial into the Tekma column named by Official.GetFieldName and into the same
        /// key in Data, so getters such as IdReferee1 see the new id at once. homeOfficials and
        /// guestOfficials are not rebuilt here, so GetOfficial for a team side keeps returning the
        /// loaded objects.
        /// </summary>
        internal void SaveOfficial(int idOfficial, Official.Type type, TeamSide side)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string fieldName = Official.GetFieldName(type, side);
            string sql = "UPDATE Tekma SET " + fieldName + " = " + idOfficial;
            Data[fieldName] = idOfficial.ToString();
            db.ExecuteNonQuery(sql);
            db.Close();
        }

        #endregion officials
        #region getters

        /// <summary>
        /// First searches a side's loaded officials by OfficialType. TeamSide.None falls into the
        /// else branch and therefore searches guestOfficials first. If nothing matched and the side
        /// is None, the match-wide roles below are loaded by the ids held in Data. Any other
        /// combination returns null.
        /// </summary>
        internal Official GetOfficial(Official.Type type, TeamSide teamSide)
        {
            List<Official> list = null;
            if (teamSide == TeamSide.Home)
            {
                list = HomeOfficials;
            }
            else
            {
                list = GuestOfficials;
            }

            foreach (Official o in list)
            {
                if (o.OfficialType == type)
                {
                    return o;
                }
            }

            if (teamSide == TeamSide.None)
            {
                Sqlite db = new Sqlite(DbParams.CurrentMatch());
                if (type == Official.Type.Doctor)
                {
                    // IdDoctor reads id_zdravnik, so a name stored only through SetDoctor is not
                    // used here.
                    return Official.Load(IdDoctor, type, TeamSide.None, Id, db);
                }
                else if (type == Official.Type.Delegate)
                {
                    return Official.Load(IdDelegate, type, TeamSide.None, Id, db);
                }
                else if (type == Official.Type.Referee1)
                {
                    return Official.Load(IdReferee1, type, TeamSide.None, Id, db);
                }
                else if (type == Official.Type.Referee2)
                {
                    return Official.Load(IdReferee2, type, TeamSide.None, Id, db);
                }
                else if (type == Official.Type.Timer)
                {
                    return Official.Load(IdTimer, type, TeamSide.None, Id, db);
                }
                else if (type == Official.Type.Attendee)
                {
                    return Official.Load(IdAttendee, type, TeamSide.None, Id, db);
                }
                else if (type == Official.Type.Recorder)
                {
                    return Official.Load(IdRecorder, type, TeamSide.None, Id, db);
                }

                db.Close();
            }
            return null;
        }

        /// <summary>
        /// The getters below read official ids straight from Data, so they follow SaveOfficial at
        /// once.
        /// </summary>
        public int IdReferee1
        {
            get { return Common.CheckNum(Data["id_sodnik_1"], 0); }
        }

        public int IdReferee2
        {
            get { return Common.CheckNum(Data["id_sodnik_2"], 0); }
        }

        public int IdDelegate
        {
            get { return Common.CheckNum(Data["id_delegat"], 0); }
        }

        public int IdTimer
        {
            get { return Common.CheckNum(Data["id_casomerilec"], 0); }
        }

        public int IdDoctor
        {
            get { return Common.CheckNum(Data["id_zdravnik"], 0); }
        }

        public int IdAttendee
        {
            get { return Common.CheckNum(Data["id_spremljevalec"], 0); }
        }

        public int IdRecorder
        {
            get { return Common.CheckNum(Data["id_zapisnikar"], 0); }
        }

        #endregion getters

        #endregion officials

        #region methods

        /// <summary>
        /// A blank player with id 0 on the given side, not added to any list.
        /// </summary>
        internal Player NewPlayer(TeamSide side)
        {
            return new Player(0, "", 0, 0, false, false, 0, "", side);
        }

        /// <summary>
        /// Walks Events.Items in list order and returns the period of the first period-start event
        /// whose Seconds is not after sec. Other event types are skipped, and Half1 is the answer
        /// when none qualifies. Because the first hit wins, the list order decides the result. With
        /// starts at 0 s and 1800 s, a goal at 2000 s maps to Half2 only if the 1800 s start is met
        /// first.
        /// </summary>
        internal Time.PeriodName PeriodAtSecond(int sec)
        {
            foreach (iEvent e in Events.Items)
            {
                if (e.Seconds <= sec)
                {
                    switch ((aEvent.Type)e.GetEventType())
                    {
                        case aEvent.Type.MatchStart1Half:
                            return Time.PeriodName.Half1;
                        case aEvent.Type.MatchStart2Half:
                            return Time.PeriodName.Half2;
                        case aEvent.Type.MatchStart1Overtime:
                            return Time.PeriodName.Overtime1;
                        case aEvent.Type.MatchStart2Overtime:
                            return Time.PeriodName.Overtime2;
                        case aEvent.Type.MatchStartShootout:
                            return Time.PeriodName.Shootout;
                    }
                }
            }

            return Time.PeriodName.Half1;
        }

        /// <summary>
        /// Adds one goal for the scorer's side to the Score counter of the period that
        /// PeriodAtSecond returns. A period outside these five, such as Unknown, adds nothing.
        /// evt.Player must be set, or reading its Side throws.
        /// </summary>
        internal void AddGoal(PlayerEvent evt)
        {
            TeamSide side = evt.Player.Side;
            Time.PeriodName period = PeriodAtSecond(evt.Seconds);
            switch (period)
            {
                case Time.PeriodName.Half1:
                    if (side == TeamSide.Home)
                    {
                        Score.AddHalfTimeHome();
                    }
                    else
                    {
                        Score.AddHalfTimeGuest();
                    }
                    break;
                case Time.PeriodName.Half2:
                    if (side == TeamSide.Home)
                    {
                        Score.AddSecondHalfTimeHome();
                    }
                    else
                    {
                        Score.AddSecondHalfTimeGuest();
                    }
                    break;
                case Time.PeriodName.Overtime1:
                    if (side == TeamSide.Home)
                    {
                        Score.AddOvertime1Home();
                    }
                    else
                    {
                        Score.AddOvertime1Guest();
                    }
                    break;
                case Time.PeriodName.Overtime2:
                    if (side == TeamSide.Home)
                    {
                        Score.AddOvertime2Home();
                    }
                    else
                    {
                        Score.AddOvertime2Guest();
                    }
                    break;
                case Time.PeriodName.Shootout:
                    if (side == TeamSide.Home)
                    {
                        Score.AddPenaltiesHome();
                    }
                    else
                    {
                        Score.AddPenaltiesGuest();
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds a new official row to the table for its type. The id is negative, so it cannot take
        /// an id that is 0 or positive. Returns the new id.
        /// </summary>
        internal int AddOfficial(Official.Type type, TeamSide side, string name, string license)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string tableName = Official.GetTableName(type);
            string sql = "SELECT MIN(id) FROM " + tableName;
            // One below the smallest id, forced to -1 when that is not negative. Ids 5 and 7 give
            // 4, which becomes -1; ids -1 and 3 give -2. A scalar read as 0 also gives -1.
            int id = Common.CheckNum(db.ExecuteScalar(sql), 0) - 1;
            if (id >= 0)
            {
                id = -1;
            }

            // license is converted to a number and written unquoted. nov is set to 1, a column
            // Import never writes.
            sql = "INSERT INTO " + tableName + " (id, ime, licenca, nov) VALUES (" + id + ", '" +
                  Common.StringToSql(name) + "',  " + Common.CheckNum(license, 0) + ", 1)";
            db.ExecuteNonQuery(sql);
            db.Close();
            string fieldName = Official.GetFieldName(type, side);
            // Only Data is updated here. The Tekma column for this role is not written by this
            // method.
            Data[fieldName] = id.ToString();
            return id;
        }

        /// <summary>
        /// Changes team names, match type and category for the current match. The gender parameter
        /// is only used through GetCategory. The main-list names for Globals.CurrentMatch are
        /// updated too.
        /// </summary>
        internal void SetCustomMatchData(string home, string guest, GenderType gender, MatchType matchType,
            TeamType teamsType)
        {
	        string category = GetCategory(teamsType, gender);
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "UPDATE Tekma SET " +
                         "   domaci = '" + Common.StringToSql(home) + "', " +
                         "   gosti = '" + Common.StringToSql(guest) + "',  " +
                         "   vrsta_tekme = " + (int)matchType + ",  " +
                         "   kategorija_kljucna_beseda = '" + category + "' ";
            db.ExecuteNonQuery(sql);
            Data["domaci"] = home;
            Data["gosti"] = guest;
            Data["vrsta_tekme"] = ((int)matchType).ToString();
            Data["kategorija_kljucna_beseda"] = category;
            // Re-derives gender and teamsType from the category just stored, so the fields match
            // what the next load would compute.
            LoadMatchTypes();
            db.Close();
            
            db = new Sqlite(DbParams.MainDb());
            sql = "UPDATE Tekme SET " +
                  "   domaci = '" + Common.StringToSql(home) + "', " +
                  "   gosti = '" + Common.StringToSql(guest) + "' WHERE id=" + Globals.CurrentMatch.Id;
            db.ExecuteNonQuery(sql);
            db.Close();
        }

        /// <summary>
        /// Creates a custom match that has no server packet, then returns it loaded.
        /// </summary>
        internal static Match Blank(string home, string guest, GenderType gender, MatchType matchType,
            TeamType teamsType)
        {
            Random r = new Random();
            // Next(1, 9999999) yields 1 to 9999998, so ids run from -9999998 to -1. The loop draws
            // again while a folder with that id exists.
            int idMatch = r.Next(1, 9999999) * -1;
            while (true)
            {
                if (Directory.Exists(Globals.MatchesPath + idMatch) == false)
                {
                    break;
                }

                idMatch = r.Next(1, 9999999) * -1;
            }

            // Same order as CreateFromJson: folder, database file, main-list row, then the Tekma
            // row in the new database.
            CreateDir(idMatch);
            Sqlite.CreateDb(DbParams.MatchDb(idMatch));
            AddToMain(idMatch, Sqlite.DateTimeToSqlite(DateTime.Now), "", home, guest);
            Sqlite db = new Sqlite(DbParams.MatchDb(idMatch));
			string category = GetCategory(teamsType, gender);
            // custom is 1 here, which IsCustom reads; Import writes 0.
            string sql = "INSERT INTO Tekma (id, dt, domaci, gosti, custom, vrsta_tekme, kategorija_kljucna_beseda) VALUES (" + idMatch +
                         ", '" + Sqlite.DateTimeToSqlite(DateTime.Now) + "', '" + Common.StringToSql(home) +
                         "', '" + Common.StringToSql(guest) + "', 1,  " + (int)matchType + ", '" + category + "')";
            db.ExecuteNonQuery(sql);
            db.Close();
            // The normal constructor also runs CheckDBConsistency and LoadData on the new
            // database.
            return new Match(idMatch);
        }

        /// <summary>
        /// Inverse of the switch in LoadMatchTypes: the team code, prefixed with "M-" for Male or
        /// "F-" for Female. An Unknown team type gives an empty code, for example "M-". Unknown
        /// gender gives the code with no prefix, for example "C".
        /// </summary>
        private static string GetCategory(TeamType teamsType, GenderType gender)
        {
	        string category = "";

	        switch (teamsType)
	        {
		        case TeamType.Clani:
					category = "C";
					break;
				case TeamType.Clani35:
					category = "C35";
					break;
				case TeamType.Clani45:
					category = "C45";
					break;
				case TeamType.ClaniB:
					category = "CB";
					break;
				case TeamType.Kadeti:
					category = "K";
					break;
				case TeamType.MiniRokomet:
					category = "MR";
					break;
				case TeamType.Mladinci:
					category = "ML";
					break;
				case TeamType.MladinciB:
					category = "MB";
					break;
				case TeamType.MlajsiDeckiA:
					category = "MDA";
					break;
				case TeamType.MlajsiDeckiB:
					category = "MDB";
					break;
				case TeamType.StarejsiDeckiA:
					category = "SDA";
					break;
				case TeamType.StarejsiDeckiB:
					category = "SDB";
					break;
				case TeamType.Veterani:
					category = "V";
					break;
	        }

	        switch (gender)
	        {
		        case GenderType.Male:
			        category = "M-" + category;
			        break;
		        case GenderType.Female:
			        category = "F-" + category;
			        break;
			}

	        return category;
        }

        /// <summary>
        /// Moves the match folder into TrashPath with an underscore and a ticks suffix, so repeated
        /// deletes of one id do not clash. Returns false when the folder is missing or the move
        /// throws. The main-list row is left in place; Remove, or QuickCheck for a recent match,
        /// clears it.
        /// </summary>
        internal static bool Delete(int idMatch)
        {
            if (Directory.Exists(Globals.MatchesPath + idMatch) == false)
            {
                return false;
            }

            if (Directory.Exists(Globals.TrashPath) == false)
            {
                Directory.CreateDirectory(Globals.TrashPath);
            }

            try
            {
                Directory.Move(Globals.MatchesPath + idMatch, Globals.TrashPath + idMatch + "_" + DateTime.Now.Ticks);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the custom flag: 1 for Blank matches, 0 for imported ones.
        /// </summary>
        public bool IsCustom
        {
            get { return Common.VerifyTrue(Data["custom"]); }
        }

        /// <summary>
        /// The next id is MAX(id) + 1. With a scalar read as 0, the first role gets id 1. The new
        /// id is returned for the caller to assign.
        /// </summary>
        internal int AddRole(string name)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "SELECT MAX(id) FROM Vloge";
            int id = Common.CheckNum(db.ExecuteScalar(sql), 0) + 1;
            sql = "INSERT INTO Vloge (id, naziv) VALUES (" + id + ", '" + Common.StringToSql(name) + "')";
            db.ExecuteNonQuery(sql);
            db.Close();
            return id;
        }

        #endregion methods

        /// <summary>
        /// Stores the event's second in the Timeouts slot named by the event type; other types are
        /// ignored. A second event of the same type overwrites the first.
        /// </summary>
        internal void AddTimeout(iEvent evt)
        {
            switch ((aEvent.Type) evt.GetEventType())
            {
                case aEvent.Type.TimeoutA11:
                    Timeouts.A11 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutA12:
                    Timeouts.A12 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutA21:
                    Timeouts.A21 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutA22:
                    Timeouts.A22 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutB11:
                    Timeouts.B11 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutB12:
                    Timeouts.B12 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutB21:
                    Timeouts.B21 = evt.Seconds;
                    break;
                case aEvent.Type.TimeoutB22:
                    Timeouts.B22 = evt.Seconds;
                    break;
            }
        }

        /// <summary>
        /// Active players of one side whose Role contains "ratar", kept in the side list's load
        /// order. With addFirstBlank, a placeholder Player with id 0 and an empty name comes first.
        /// Role must not be null, because IndexOf is called on it.
        /// </summary>
        internal List<Player> GetGoalKeepers(TeamSide side, bool addFirstBlank)
        {
            List<Player> plays = null;
            List<Player> retPlayers = new List<Player>();
            if (addFirstBlank)
            {
                retPlayers.Add(new Player(0, "", 0, 0, true, false, 15, "", side));
            }

            if (side == TeamSide.Home)
            {
                plays = homePlayers;
            }
            else
            {
                plays = guestPlayers;
            }

            foreach (Player p in plays)
            {
                if (p.IsActive && p.Role.IndexOf("ratar") > -1)
                {
                    retPlayers.Add(p);
                }
            }

            return retPlayers;
        }

        /// <summary>
        /// Same as GetGoalKeepers(side, false), with no placeholder.
        /// </summary>
        internal List<Player> GetGoalKeepers(TeamSide side)
        {
            return GetGoalKeepers(side, false);
        }

        /// <summary>
        /// Takes the players failing the role test of GetGoalKeepers. There is no IsActive filter,
        /// so inactive field players are included. It has the same optional blank first entry.
        /// </summary>
        internal object GetRunningPlayers(TeamSide side, bool addFirstBlank)
        {
            List<Player> plays = null;
            List<Player> retPlayers = new List<Player>();
            if (addFirstBlank)
            {
                retPlayers.Add(new Player(0, "", 0, 0, true, false, 15, "", side));
            }

            if (side == TeamSide.Home)
            {
                plays = homePlayers;
            }
            else
            {
                plays = guestPlayers;
            }

            foreach (Player p in plays)
            {
                if (p.Role.IndexOf("ratar") == -1)
                {
                    retPlayers.Add(p);
                }
            }

            return retPlayers;
        }

        /// <summary>
        /// Players of both sides whose Role contains "ratar", home side first, active or not.
        /// </summary>
        internal object AllGoalKeepers
        {
            get
            {
                List<Player> players = new List<Player>();
                foreach (Player p in homePlayers)
                {
                    if (p.Role.IndexOf("ratar") > -1)
                    {
                        players.Add(p);
                    }
                }

                foreach (Player p in guestPlayers)
                {
                    if (p.Role.IndexOf("ratar") > -1)
                    {
                        players.Add(p);
                    }
                }

                return players;
            }
        }

        /// <summary>
        /// Delegates to Events.LastGoalKepperId for the side.
        /// </summary>
        internal int ActiveGoalKeeper(TeamSide side)
        {
            return Events.LastGoalKepperId(side);
        }

        /// <summary>
        /// Writes the status number to the main list for Globals.CurrentMatch and to the current
        /// match database, then to Data and the field. Status, Data["status"] and both databases
        /// then agree.
        /// </summary>
        internal void SetStatus(StatusType status)
        {
            Sqlite db = new Sqlite(DbParams.MainDb());
            string sql = "UPDATE Tekme SET " +
                         "   status = " + (int)status + " WHERE id=" + Globals.CurrentMatch.Id;
            db.ExecuteNonQuery(sql);
            db.Close();
            Sqlite db2 = new Sqlite(DbParams.CurrentMatch());
            sql = "UPDATE Tekma SET status = " + (int) status;
            db2.ExecuteNonQuery(sql);
            db2.Close();
            Data["status"] = ((int)status).ToString();
            this.status = status;
        }

        /// <summary>
        /// Records who signed off. Delegate, Referee1 and Referee2 each have their own Tekma
        /// column. Any other type writes nothing, and the connection is still closed.
        /// </summary>
        internal void SetSignedOffOfficial(int idOfficial, Official.Type type)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "";
            if (type == Official.Type.Delegate)
            {
                sql = "UPDATE Tekma SET " +
                      "id_podpisnik_delegat = " + idOfficial;
                db.ExecuteNonQuery(sql);
                Data["id_podpisnik_delegat"] = idOfficial.ToString();
            }
            else if (type == Official.Type.Referee1)
            {
                sql = "UPDATE Tekma SET " +
                      "id_podpisnik_sodnik = " + idOfficial;
                db.ExecuteNonQuery(sql);
                Data["id_podpisnik_sodnik"] = idOfficial.ToString();
            }
            else if (type == Official.Type.Referee2)
            {
                sql = "UPDATE Tekma SET " +
                      "id_podpisnik_sodnik2 = " + idOfficial;
                db.ExecuteNonQuery(sql);
                Data["id_podpisnik_sodnik2"] = idOfficial.ToString();
            }

            db.Close();
        }

        /// <summary>
        /// Reads back the id stored by SetSignedOffOfficial. An id of 0 means nobody signed and
        /// gives null. Other types also give null.
        /// </summary>
        internal Official SignedOffOfficial(Official.Type type)
        {
	        int id = 0;
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            if (type == Official.Type.Delegate)
            {
                id = Common.CheckNum(Data["id_podpisnik_delegat"], 0);
                if (id == 0)
                {
                    return null;
                }
                Official o = Official.Load(id, Official.Type.Delegate, TeamSide.None, Id, db);
                db.Close();
                return o;
            }
            else if (type == Official.Type.Referee1)
            {
                id = Common.CheckNum(Data["id_podpisnik_sodnik"], 0);
                if (id == 0)
                {
                    return null;
                }
                Official o = Official.Load(id, Official.Type.Referee1, TeamSide.None, Id, db);
                db.Close();
                return o;
            }
            else if (type == Official.Type.Referee2)
            {
                id = Common.CheckNum(Data["id_podpisnik_sodnik2"], 0);
                if (id == 0)
                {
                    return null;
                }
                Official o = Official.Load(id, Official.Type.Referee2, TeamSide.None, Id, db);
                db.Close();
                return o;
            }

            db.Close();
            return null;
        }

        /// <summary>
        /// A team's signer may be any official type, so the type number is stored together with the
        /// id. Any side other than Home writes the guest columns.
        /// </summary>
        internal void SetTeamSignedOffOfficial(int idOfficial, Official.Type type, TeamSide side)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "";
            if (side == TeamSide.Home)
            {
                sql = "UPDATE Tekma SET " +
                      "  podpisnik_tip_domaci = " + (int)type + ", " +
                      "  id_podpisnik_domaci = " + idOfficial;
                db.ExecuteNonQuery(sql);
                // The type goes into Data as an int, not a string. TeamSignedOffOfficial reads it
                // through Common.CheckNum either way.
                Data["podpisnik_tip_domaci"] = (int)type;
                Data["id_podpisnik_domaci"] = idOfficial.ToString();
            }
            else
            {
                sql = "UPDATE Tekma SET " +
                      "  podpisnik_tip_gosti = " + (int)type + ", " +
                      "  id_podpisnik_gosti = " + idOfficial;
                db.ExecuteNonQuery(sql);
                Data["podpisnik_tip_gosti"] = (int)type;
                Data["id_podpisnik_gosti"] = idOfficial.ToString();
            }

            db.Close();
        }

        /// <summary>
        /// Rebuilds the team signer from the stored type and id. Returns null when the id is 0 or
        /// Official.Load finds nothing. Any side other than Home reads the guest columns.
        /// </summary>
        internal Official TeamSignedOffOfficial(TeamSide side)
        {
	        int id = 0;
	        Official.Type type;

	        Sqlite db = new Sqlite(DbParams.CurrentMatch());

            if (side == TeamSide.Home)
            {
                id = Common.CheckNum(Data["id_podpisnik_domaci"], 0);
                type = (Official.Type)Common.CheckNum(Data["podpisnik_tip_domaci"], 0);
            }
            else
            {
                id = Common.CheckNum(Data["id_podpisnik_gosti"], 0);
                type = (Official.Type)Common.CheckNum(Data["podpisnik_tip_gosti"], 0);
            }

            if (id != 0)
            {
                Official o = Official.Load(id, type, side, Id, db);
                if (o != null)
                {
                    db.Close();
                    return o;
                }
            }

            db.Close();
            return null;
        }

        /// <summary>
        /// Finds the first Delegati row whose up_ime equals name. It accepts the row when geslo
        /// equals Common.Md5Hash(password), with both lower-cased before comparing. Returns the
        /// loaded delegate, or null for an unknown name or a wrong password.
        /// </summary>
        internal Official CheckDelegate(string name, string password)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "SELECT id, geslo FROM Delegati WHERE up_ime='" + Common.StringToSql(name) + "'";
            DataTable dt = db.GetDataTable(sql);
            if (dt.Rows.Count <= 0)
            {
                db.Close();
                return null;
            }

            int id = Common.CheckNum(dt.Rows[0]["id"], 0);
            string realpass = dt.Rows[0]["geslo"].ToString();
            string pass = Common.Md5Hash(password);
            if (realpass.ToLower() != pass.ToLower())
            {
                db.Close();
                return null;
            }

            Official o = Official.Load(id, Official.Type.Delegate, TeamSide.None, Id, db);
            db.Close();
            return o;
        }

        /// <summary>
        /// Same check as CheckDelegate, run against Sodniki. A match is always loaded as Referee1,
        /// whichever referee slot the person holds in this match.
        /// </summary>
        internal Official CheckReferee(string name, string password)
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "SELECT id, geslo FROM Sodniki WHERE up_ime='" + Common.StringToSql(name) + "'";
            DataTable dt = db.GetDataTable(sql);
            if (dt.Rows.Count <= 0)
            {
                db.Close();
                return null;
            }

            int id = Common.CheckNum(dt.Rows[0]["id"], 0);
            string realpass = dt.Rows[0]["geslo"].ToString();
            string pass = Common.Md5Hash(password);
            if (realpass.ToLower() != pass.ToLower())
            {
                db.Close();
                return null;
            }

            Official o = Official.Load(id, Official.Type.Referee1, TeamSide.None, Id, db);
            db.Close();
            return o;
        }

        /// <summary>
        /// Snapshot of the whole match as one JObject. Each part is serialized with JsonConvert and
        /// then parsed back into a token. Reading it runs the Events queries for the statistics
        /// parts, and through OtherOfficials it may open the current match database.
        /// </summary>
        public JObject AsJson
        {
            get
            {
                JObject match_json = new JObject();

                JObject main = JObject.Parse(JsonConvert.SerializeObject(Data));
                match_json["Main"] = main;
                match_json["HomePlayersStatistics"] = JObject.Parse(JsonConvert.SerializeObject(PlayersStatistics(TeamSide.Home)));
                match_json["GuestPlayersStatistics"] = JObject.Parse(JsonConvert.SerializeObject(PlayersStatistics(TeamSide.Guest)));
                match_json["HomeOfficialsStatistics"] = JObject.Parse(JsonConvert.SerializeObject(OfficialsStatistics(TeamSide.Home)));
                match_json["GuestOfficialsStatistics"] = JObject.Parse(JsonConvert.SerializeObject(OfficialsStatistics(TeamSide.Guest)));
                match_json["Score"] = JObject.Parse(JsonConvert.SerializeObject(Score));
                match_json["Timeouts"] = JObject.Parse(JsonConvert.SerializeObject(Timeouts));
                match_json["HomePlayers"] = JArray.Parse(JsonConvert.SerializeObject(HomePlayers));
                match_json["GuestPlayers"] = JArray.Parse(JsonConvert.SerializeObject(GuestPlayers));
                match_json["HomeOfficials"] = JArray.Parse(JsonConvert.SerializeObject(HomeOfficials));
                match_json["GuestOfficials"] = JArray.Parse(JsonConvert.SerializeObject(GuestOfficials));
                match_json["OtherOfficials"] = JArray.Parse(JsonConvert.SerializeObject(OtherOfficials));

                return match_json;

            }
        }

        /// <summary>
        /// Compact packet with id, status, team names and final score, plus every event serialized
        /// as its concrete type.
        /// </summary>
        public JObject LiveStatsJson
        {
            get
            {
                JObject match_json = new JObject();

                JObject main = new JObject();
                main.Add("Id", Id.ToString());
                main.Add("Status", (int)Status);
                main.Add("TeamHome", Data["domaci"].ToString());
                main.Add("TeamGuest", Data["gosti"].ToString());
                main.Add("ScoreHome", Score.EndResultHome.ToString());
                main.Add("ScoreGuest", Score.EndResultGuest.ToString());

                // The send time is formatted once and used both for DateSend and inside the hash,
                // so both carry the same text.
                string now = String.Format("{0:d/M/yyyy HH:mm:ss}", DateTime.Now);
                // Md5 is the hash of the id, the time text and a fixed suffix, joined by "|".
                string md5 = Common.Md5Hash(Id.ToString() +"|"+ now + "|YOUR_SHARED_SECRET");
                main.Add("DateSend", now);
                main.Add("Md5", md5);

                match_json.Add("Main", main);

                JArray evsData = new JArray();
                string evs = "";
                foreach (iEvent evt in Events.Items)
                {
                    iEvent evnew = aEvent.CastToRealType(evt);
                    // Casting to the concrete type lets the serializer write that type's own
                    // fields. ReferenceLoopHandling.Ignore skips properties that point back to an
                    // object already being written.
                    string jsonstr = JsonConvert.SerializeObject(evnew,Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                    if (evs != "")
                    {
                        evs += ",";
                    }
                    evs += jsonstr;
                }

                // The serialized events are joined with commas and wrapped in brackets, so an
                // empty event list gives "[]".
                evs = "[" + evs + "]";

                // If the joined text does not parse as an array, Events is sent empty instead of
                // throwing.
                try
                {
                    evsData = JArray.Parse(evs);
                    match_json.Add("Events", evsData);
                }
                catch (Exception)
                {
                    match_json.Add("Events", new JArray());
                }

                return match_json;
            }
        }

        /// <summary>
        /// Five match-wide officials in a fixed order: doctor, delegate, first referee, second
        /// referee, timer. Any entry may be null when the role is unset or not found.
        /// </summary>
        public object OtherOfficials
        {
            get
            {
                return new List<Official>()
                {
                    GetOfficial(Official.Type.Doctor, TeamSide.None),
                    GetOfficial(Official.Type.Delegate, TeamSide.None),
                    GetOfficial(Official.Type.Referee1, TeamSide.None),
                    GetOfficial(Official.Type.Referee2, TeamSide.None),
                    GetOfficial(Official.Type.Timer, TeamSide.None),
                };
            }
        }

        /// <summary>
        /// Per-side counts of 7m goals, all 7m throws, reminders, suspensions and disqualifications
        /// of players.
        /// </summary>
        public Dictionary<string, object> PlayersStatistics(TeamSide teamSide)
        {
            return new Dictionary<string, object>()
            {
                {"7mGoals", Nb7mGoals(teamSide)},
                {"7mAll", Events.Get7mEvents(teamSide).Count },
                {"Reminders", Events.GetRemindersEvents(teamSide).Count},
                {"Suspensions", Events.GetSuspensionsEvents(teamSide).Count},
                {"Disqualifications", Events.GetDisqualificationsEvents(teamSide).Count}
            };
        }

        /// <summary>
        /// Counts the side's 7m events that have IsGoal set; no events gives 0.
        /// </summary>
        public int Nb7mGoals(TeamSide teamSide)
        {
            List<PlayerEvent> events = Events.Get7mEvents(teamSide);
            if (events.Count <= 0)
            {
                return 0;
            }

            int count = 0;
            foreach (PlayerEvent e in events)
            {
                if (e.IsGoal)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Per-side counts of official reminders, suspensions and disqualifications.
        /// </summary>
        public Dictionary<string, object> OfficialsStatistics(TeamSide teamSide)
        {
            return new Dictionary<string, object>()
            {
                { "Reminders", Events.GetOfficialRemindersEvents(teamSide).Count},
                { "Suspensions", Events.GetOfficialSuspensionsEvents(teamSide).Count},
                { "Disqualifications", Events.GetOfficialDisqualificationsEvents(teamSide).Count},
            };
        }


        /// <summary>
        /// Display lists keyed by enum number, for choosers. TeamTypeName reuses TeamTypesList.
        /// </summary>
        internal static Dictionary<int, string> GendersList()
        {
            return new Dictionary<int, string>()
            {
                {(int) GenderType.Male, "Moski"},
                {(int) GenderType.Female, "Zenske"},
            };
        }

        internal static Dictionary<int, string> MatchTypesList()
        {
            return new Dictionary<int, string>()
            {
                {(int) MatchType.League, "Ligaska tekma"},
                {(int) MatchType.Cup, "Pokalska tekma"},
                {(int) MatchType.Friendly, "Prijateljska tekma"}
            };
        }

        internal static Dictionary<int, string> TeamTypesList()
        {
            return new Dictionary<int, string>()
            {
                {(int) TeamType.Clani, "Clani"},
                {(int) TeamType.Clani35, "Clani 35+"},
                {(int) TeamType.Clani45, "Clani 45+"},
                {(int) TeamType.ClaniB, "Clani B"},
                {(int) TeamType.Kadeti, "Kadeti"},
                {(int) TeamType.Mladinci, "Mladinci"},
                {(int) TeamType.MladinciB, "Mladinci B"},
                {(int) TeamType.StarejsiDeckiA, "Starejsi decki/deklice A"},
                {(int) TeamType.StarejsiDeckiB, "Starejsi decki/deklice B"},
                {(int) TeamType.MlajsiDeckiA, "Mlajsi decki/deklice A"},
                {(int) TeamType.MlajsiDeckiB, "Mlajsi decki/deklice B"},
                {(int) TeamType.MiniRokomet, "Mini rokomet"},
                {(int) TeamType.Veterani, "Veterani"},
            };
        }

        /// <summary>
        /// Looks up the display text for TeamsType in TeamTypesList. Unknown has no entry and gives
        /// an empty string.
        /// </summary>
        public string TeamTypeName
        {
            get
            {
                Dictionary<int, string> list = TeamTypesList();
                foreach (KeyValuePair<int, string> e in list)
                {
                    if (e.Key == (int)TeamsType)
                    {
                        return e.Value;
                    }
                }

                return "";
            }
        }

        /// <summary>
        /// Display text for Gender; Unknown gives an empty string.
        /// </summary>
        public string GenderName
        {
            get
            {
                switch (Gender)
                {
                    case GenderType.Male:
                        return "Moski";
                    case GenderType.Female:
                        return "Zenske";
                }

                return "";
            }
        }

        /// <summary>
        /// Display text for Type. National and any other value give an empty string.
        /// </summary>
        public string MatchTypeName
        {
            get
            {
	            switch (Type)
	            {
		            case MatchType.League:
			            return "Ligaska";
		            case MatchType.Cup:
			            return "Pokalna";
		            case MatchType.Friendly:
			            return "Prijateljska";
	            }

	            return "";
            }
        }

        /// <summary>
        /// Maps a status to its text. Values outside StatusType give an empty string, which
        /// LoadExisting then shows.
        /// </summary>
        public static string MatchStatusDescription(StatusType status)
        {
            string ret = "";
            switch (status)
            {
                case StatusType.Ready:
                    ret = "Pripravljena";
                    break;
                case StatusType.Finished:
                    ret = "Zaključena";
                    break;
                case StatusType.SignedOff:
                    ret = "Avtorizirana";
                    break;
                case StatusType.Transfered:
                    ret = "Prenesena na infostat";
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Keeps the larger of the current and the given period by enum value, so a call with an
        /// earlier period is ignored.
        /// </summary>
        internal void SetPeriod(Time.PeriodName periodName)
        {
	        if (lastPeriod >= periodName) return;
	        lastPeriod = periodName;
        }

	    /// <summary>
	    /// Returns the period of the first start event in Events.Items, whatever its time, or Half1
	    /// when there is none. Which start is met first depends on the order of Events.Items.
	    /// </summary>
	    public Time.PeriodName FindLastPeriod()
	    {
			foreach (iEvent e in Events.Items)
			{
				switch ((aEvent.Type) e.GetEventType())
				{
					case aEvent.Type.MatchStart1Half:
						return Time.PeriodName.Half1;
					case aEvent.Type.MatchStart2Half:
						return Time.PeriodName.Half2;
					case aEvent.Type.MatchStart1Overtime:
						return Time.PeriodName.Overtime1;
					case aEvent.Type.MatchStart2Overtime:
						return Time.PeriodName.Overtime2;
					case aEvent.Type.MatchStartShootout:
						return Time.PeriodName.Shootout;
				}
			}
		    
			return Time.PeriodName.Half1;
	    }

	    /// <summary>
	    /// Packet read by ImportForStatistic. It carries the main fields, including the running
	    /// period and seconds of Globals.Time, the active players of both sides, and the events.
	    /// Each event is added as a JSON string rather than an object, and ImportForStatistic
	    /// parses every element back from its text.
	    /// </summary>
	    public JObject DataForStatistics
        {
            get
            {
                JObject match_json = new JObject();

                JObject main = new JObject();
                main.Add("Id", Id.ToString());
                main.Add("Status", (int)Status);
                main.Add("TeamHome", Data["domaci"].ToString());
                main.Add("TeamGuest", Data["gosti"].ToString());
                main.Add("ScoreHome", Score.EndResultHome.ToString());
                main.Add("ScoreGuest", Score.EndResultGuest.ToString());
	            main.Add("TimePeriod", (int)Globals.Time.Period);
                main.Add("TimeSeconds", Globals.Time.SecondsFromStart);

				match_json.Add("Main", main);

                JArray players = new JArray();

                // Only active players are sent, so the receiving side rebuilds all of them as
                // active.
                foreach (Player p2 in HomePlayersActive)
                {
                    JObject tmp = new JObject();
                    tmp.Add("Id", p2.Id.ToString());
                    tmp.Add("Name", p2.Name.ToString());
                    tmp.Add("DressNb", p2.DressNb.ToString());
                    tmp.Add("LicenseNb", p2.LicenseNb.ToString());
                    tmp.Add("IdRole", p2.IdRole.ToString());
                    tmp.Add("Role", p2.Role.ToString());
                    tmp.Add("Side", (int)p2.Side);
                    players.Add(tmp);
                }

                match_json.Add("HomePlayers", players);

                players = new JArray();

                foreach (Player p in GuestPlayersActive)
                {
                    JObject tmp = new JObject();
                    tmp.Add("Id", p.Id.ToString());
                    tmp.Add("Name", p.Name.ToString());
                    tmp.Add("DressNb", p.DressNb.ToString());
                    tmp.Add("LicenseNb", p.LicenseNb.ToString());
                    tmp.Add("IdRole", p.IdRole.ToString());
                    tmp.Add("Role", p.Role.ToString());
                    tmp.Add("Side", (int)p.Side);
                    players.Add(tmp);
                }

                match_json.Add("GuestPlayers", players);

                JArray evsData = new JArray();

                foreach (iEvent evt in Events.Items)
                {
                    evsData.Add(JsonConvert.SerializeObject(aEvent.CastToRealType(evt),Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
                }

                match_json.Add("Events", evsData);

                return match_json;
            }
        }

        /// <summary>
        /// Builds a match from a DataForStatistics packet without any database. Returns null on any
        /// parse failure or when the id is 0.
        /// </summary>
        internal static Match ImportStatisticJson(JObject json)
        {
            Match m = new Match();
            if (m.ImportForStatistic(json) == false)
            {
                return null;
            }
            return m;
        }

        /// <summary>
        /// Fills a parameterless instance from the packet. Any exception returns false, and so does
        /// an id of 0. A partial failure still leaves the global clock and any players or events
        /// read so far in place.
        /// </summary>
        private bool ImportForStatistic(JObject json)
        {
            try
            {
                // A fresh Data holds only the two team names, so getters reading other keys throw
                // KeyNotFoundException on an imported match.
                Data = new Dictionary<string, object>();
                id = Common.CheckNum(json["Main"]["Id"], 0);
                status = (StatusType) Common.CheckNum(json["Main"]["Status"], 0);
                Data["domaci"] = json["Main"]["TeamHome"].ToString();
                Data["gosti"] = json["Main"]["TeamGuest"].ToString();
                // Score starts at zero from the parameterless constructor, so adding the sent
                // totals sets them.
                Score.AddHome(Common.CheckNum(json["Main"]["ScoreHome"], 0));
                Score.AddGuest(Common.CheckNum(json["Main"]["ScoreGuest"], 0));
                // Replaces the global clock with the received seconds. The packet's TimePeriod is
                // not read.
                Globals.Time = new Time(Common.CheckNum(json["Main"]["TimeSeconds"], 0));

                JArray players = (JArray) json["HomePlayers"];

                for (int i = 0; i < players.Count; i++)
                {
                    int id = Common.CheckNum(players[i]["Id"], 0);
                    string name = players[i]["Name"].ToString();
                    int dressNb = Common.CheckNum(players[i]["DressNb"], 0);
                    int license = Common.CheckNum(players[i]["LicenseNb"], 0);
                    int idRole = Common.CheckNum(players[i]["IdRole"], 0);
                    string roleName = players[i]["Role"].ToString();
                    // Each player is rebuilt as active, with the sent id, name, jersey, licence
                    // and role.
                    Player player = new Player(id, name, dressNb, license, true, false, idRole, roleName, TeamSide.Home);
                    homePlayers.Add(player);
                }

                players = (JArray) json["GuestPlayers"];

                for (int i = 0; i < players.Count; i++)
                {
                    int id = Common.CheckNum(players[i]["Id"], 0);
                    string name = players[i]["Name"].ToString();
                    int dressNb = Common.CheckNum(players[i]["DressNb"], 0);
                    int license = Common.CheckNum(players[i]["LicenseNb"], 0);
                    int idRole = Common.CheckNum(players[i]["IdRole"], 0);
                    string roleName = players[i]["Role"].ToString();
                    Player player = new Player(id, name, dressNb, license, true, false, idRole, roleName, TeamSide.Guest);
                    guestPlayers.Add(player);
                }

                JArray evsData = (JArray) json["Events"];

                for (int i = 0; i < evsData.Count; i++)
                {
                    // Each element is re-parsed from its text, matching DataForStatistics, which
                    // sends events as strings.
                    JObject evObj = JObject.Parse(evsData[i].ToString());
                    int eventTypeId = Common.CheckNum(evObj["EventType"], 0);
                    // The EventType number picks the concrete class to deserialize into; numbers
                    // outside these cases are dropped.
                    switch ((aEvent.Type) eventTypeId)
                    {
                        case aEvent.Type.MatchStart1Half:
                        case aEvent.Type.MatchStart2Half:
                        case aEvent.Type.MatchStart1Overtime:
                        case aEvent.Type.MatchStart2Overtime:
                        case aEvent.Type.MatchStartShootout:
                            Events.LinkToList(JsonConvert.DeserializeObject<Start>(evObj.ToString()));
                            break;
                        case aEvent.Type.MatchStop1Half:
                        case aEvent.Type.MatchStop2Half:
                        case aEvent.Type.MatchStop1Overtime:
                        case aEvent.Type.MatchStop2Overtime:
                        case aEvent.Type.MatchStopShootout:
                            Events.LinkToList(JsonConvert.DeserializeObject<Stop>(evObj.ToString()));
                            break;
                        case aEvent.Type.TimeoutA11:
                        case aEvent.Type.TimeoutA12:
                        case aEvent.Type.TimeoutA21:
                        case aEvent.Type.TimeoutA22:
                        case aEvent.Type.TimeoutB11:
                        case aEvent.Type.TimeoutB12:
                        case aEvent.Type.TimeoutB21:
                        case aEvent.Type.TimeoutB22:
                            Events.LinkToList(JsonConvert.DeserializeObject<Timeout>(evObj.ToString()));
                            break;
                        case aEvent.Type.PlayerReminder:
                        case aEvent.Type.PlayerSuspension:
                        case aEvent.Type.PlayerDisqualification:
                        case aEvent.Type.PlayerGoal:
                        case aEvent.Type.PlayerAttack:
                        case aEvent.Type.Player7m:
                        case aEvent.Type.PlayerOtherAction:
                        case aEvent.Type.GoalkeeperActive:
                            Events.LinkToList(JsonConvert.DeserializeObject<PlayerEvent>(evObj.ToString()));
                            break;
                        case aEvent.Type.OfficialReminder:
                        case aEvent.Type.OfficialSuspension:
                        case aEvent.Type.OfficialDisqualification:
                            Events.LinkToList(JsonConvert.DeserializeObject<OfficialEvent>(evObj.ToString()));
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // A packet whose Main.Id is missing or 0 is rejected, even though it parsed.
            if (Id == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fresh, all-zero counter set for the shot tables. Stats_CalculateTotals derives Wing, 9m
        /// and Total. FB, FB-I, FB-M and AT-N count kinds of attack that overlap the positions.
        /// </summary>
        private Dictionary<string, int> Stats_GetStatsDictionary()
        {

            return new Dictionary<string, int>()
            {
                {"6m", 0},
                {"Wing", 0},
                {"WingR", 0},
                {"WingL", 0},
                {"9m", 0},
                {"9mR", 0},
                {"9mC", 0},
                {"9mL", 0},
                {"7m", 0},
                {"FB", 0},
                {"FB-I", 0},
                {"FB-M", 0},
                {"AT-N", 0},
                {"BT", 0},
                {"Total", 0},
            };
        }

        /// <summary>
        /// Counts one event into position keys and, separately, into attack-kind keys, so one event
        /// can raise up to three counters. A team fast break from the left wing adds 1 to WingL, FB
        /// and FB-M. 6m gathers the centre, left and right 6m positions, and 7m is never set here.
        /// </summary>
        private void Stats_AddToDictionary(ref Dictionary<string, int> ret, PlayerEvent e)
        {
            if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mCenter ||
                   e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mLeft ||
                   e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mRight)
            {
                // The local variable refers to the same dictionary as ret, so the increment
                // changes the caller's counts.
                Dictionary<string, int> dictionary = ret;
                dictionary["6m"] = dictionary["6m"] + 1;
            }

            if (e.ShotPosition == PlayerEvent.ShotPositionType.WingRight)
            {
                Dictionary<string, int> dictionary2 = ret;
                dictionary2["WingR"] = dictionary2["WingR"] + 1;
            }

            if (e.ShotPosition == PlayerEvent.ShotPositionType.WingLeft)
            {
                Dictionary<string, int> dictionary3 = ret;
                dictionary3["WingL"] = dictionary3["WingL"] + 1;
            }

            if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mRight)
            {
                Dictionary<string, int> dictionary4 = ret;
                dictionary4["9mR"] = dictionary4["9mR"] + 1;
            }

            if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mCenter)
            {
                Dictionary<string, int> dictionary5 = ret;
                dictionary5["9mC"] = dictionary5["9mC"] + 1;
            }

            if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mLeft)
            {
                Dictionary<string, int> dictionary6 = ret;
                dictionary6["9mL"] = dictionary6["9mL"] + 1;
            }

            // A fast break of either kind also counts in FB, so FB equals FB-I plus FB-M.
            if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual ||
                   e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
            {
                Dictionary<string, int> dictionary7 = ret;
                dictionary7["FB"] = dictionary7["FB"] + 1;
            }

            if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual)
            {
                Dictionary<string, int> dictionary8 = ret;
                dictionary8["FB-I"] = dictionary8["FB-I"] + 1;
            }

            if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
            {
                Dictionary<string, int> dictionary9 = ret;
                dictionary9["FB-M"] = dictionary9["FB-M"] + 1;
            }

            if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.NormalAttack)
            {
                Dictionary<string, int> dictionary10 = ret;
                dictionary10["AT-N"] = dictionary10["AT-N"] + 1;
            }

            if (e.ShotPosition == PlayerEvent.ShotPositionType.BreakThrough)
            {
                Dictionary<string, int> dictionary11 = ret;
                dictionary11["BT"] = dictionary11["BT"] + 1;
            }
        }


        /// <summary>
        /// Wing is WingL + WingR and 9m is 9mR + 9mC + 9mL. Total adds every position plus BT and
        /// 7m but no attack-kind key, so no event is counted twice. Example: 6m 2, WingL 1, 9mC 3
        /// and 7m 1 give Wing 1, 9m 3 and Total 7.
        /// </summary>
        private void Stats_CalculateTotals(ref Dictionary<string, int> ret)
        {
            ret["Wing"] = ret["WingL"] + ret["WingR"];
            ret["9m"] = ret["9mR"] + ret["9mC"] + ret["9mL"];
            ret["Total"] = ret["6m"] + ret["WingR"] + ret["WingL"] + ret["9mR"] + ret["9mC"] + ret["9mL"] + ret["BT"] +
                           ret["7m"];
        }

        /// <summary>
        /// Counters for where a shot ended: nine goal zones (top, middle and bottom by left, centre
        /// and right) plus missed, post and blocked.
        /// </summary>
        private Dictionary<string, int> Stats_DistributionDictionary()
        {

            return new Dictionary<string, int>()
            {
                {"TL", 0},
                {"TC", 0},
                {"TR", 0},
                {"ML", 0},
                {"MC", 0},
                {"MR", 0},
                {"BL", 0},
                {"BC", 0},
                {"BR", 0},
                {"MISSED", 0},
                {"POST", 0},
                {"BLOCKED", 0}
            };
        }

        /// <summary>
        /// Adds 1 to exactly one key for the event's GoalPosition, and Center maps to MC. Any other
        /// position value adds nothing.
        /// </summary>
        private void Stats_AddToDistribution(ref Dictionary<string, int> ret, PlayerEvent e)
        {
            if (e.GoalPosition == PlayerEvent.GoalPositionType.TopLeft)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["TL"] = dictionary["TL"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.TopCenter)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["TC"] = dictionary["TC"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.TopRight)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["TR"] = dictionary["TR"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.MiddleLeft)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["ML"] = dictionary["ML"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.Center)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["MC"] = dictionary["MC"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.MiddleRight)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["MR"] = dictionary["MR"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BottomLeft)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["BL"] = dictionary["BL"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BottomCenter)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["BC"] = dictionary["BC"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BottomRight)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["BR"] = dictionary["BR"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.MissedShot)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["MISSED"] = dictionary["MISSED"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.PostHit)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["POST"] = dictionary["POST"] + 1;
                return;
            }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot)
            {
                Dictionary<string, int> dictionary = ret;
                dictionary["BLOCKED"] = dictionary["BLOCKED"] + 1;
            }
        }

        /// <summary>
        /// Counts goals of one side. 7m goals go only into 7m, and PlayerGoal events are counted by
        /// position and kind of attack. Other event types with IsGoal set are not counted.
        /// </summary>
        public Dictionary<string, int> Stats_Goals(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side && e.IsGoal)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        Dictionary<string, int> dictionary = ret;
                        dictionary["7m"] = dictionary["7m"] + 1;
                    }
                    else if (e.EventType == aEvent.Type.PlayerGoal)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Counts the side's shots that the opposing goalkeeper stopped. The keeper found through
        /// IdGoalKeeper must exist and belong to the other side, and the shot must be no goal with
        /// an on-target position. 7m saves go into 7m and PlayerAttack saves are counted by
        /// position; PlayerGoal events are not counted.
        /// </summary>
        public Dictionary<string, int> Stats_Saves(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetGoalKeeperEvents();
            foreach (PlayerEvent e in events)
            {
                // GetPlayer returns null for an id with no player, such as 0, and those events are
                // skipped.
                Player p = GetPlayer(Common.CheckNum(e.IdGoalKeeper, 0));
                if (p != null && p.Side != side && !e.IsGoal &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        Dictionary<string, int> dictionary = ret;
                        dictionary["7m"] = dictionary["7m"] + 1;
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Non-goal shots of the side whose GoalPosition is MissedShot. 7m throws go into 7m and
        /// PlayerAttack shots are counted by position.
        /// </summary>
        public Dictionary<string, int> Stats_Missed(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side && !e.IsGoal)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.MissedShot)
                        {
                            Dictionary<string, int> dictionary = ret;
                            dictionary["7m"] = dictionary["7m"] + 1;
                        }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack &&
                             e.GoalPosition == PlayerEvent.GoalPositionType.MissedShot)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Same selection as Stats_Missed, for shots that hit the post.
        /// </summary>
        public Dictionary<string, int> Stats_Post(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side && !e.IsGoal)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.PostHit)
                        {
                            Dictionary<string, int> dictionary = ret;
                            dictionary["7m"] = dictionary["7m"] + 1;
                        }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack &&
                             e.GoalPosition == PlayerEvent.GoalPositionType.PostHit)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Same selection as Stats_Missed, for shots recorded as blocked.
        /// </summary>
        public Dictionary<string, int> Stats_Blocked(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side && !e.IsGoal)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot)
                        {
                            Dictionary<string, int> dictionary = ret;
                            dictionary["7m"] = dictionary["7m"] + 1;
                        }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack &&
                             e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Blocked shots by the other side when a goalkeeper id above 0 is recorded, split like
        /// Stats_Blocked. The shooter's side must differ from side.
        /// </summary>
        public Dictionary<string, int> Stats_Blocker(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetGoalKeeperEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side != side && !e.IsGoal && e.IdGoalKeeper > 0)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot)
                        {
                            Dictionary<string, int> dictionary = ret;
                            dictionary["7m"] = dictionary["7m"] + 1;
                        }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack &&
                             e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Every PlayerAttack and PlayerGoal event of the side, counted by position and kind of
        /// attack, whatever the outcome. 7m throws are not included, so 7m stays 0 here.
        /// </summary>
        public Dictionary<string, int> Stats_Attacks(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerGoal)
                    {
                        Stats_AddToDictionary(ref ret, e);
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Attacks and goals of the side that were individual fast breaks, by position.
        /// </summary>
        public Dictionary<string, int> Stats_FBI_Shots(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual)
                        {
                            Stats_AddToDictionary(ref ret, e);
                        }
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Attacks and goals of the side that were team fast breaks, by position.
        /// </summary>
        public Dictionary<string, int> Stats_FBM_Shots(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
                        {
                            Stats_AddToDictionary(ref ret, e);
                        }
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Only the scored individual fast breaks among the events Stats_FBI_Shots counts.
        /// </summary>
        public Dictionary<string, int> Stats_FBI_Goals(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.IsGoal && e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual)
                        {
                            Stats_AddToDictionary(ref ret, e);
                        }
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Only the scored team fast breaks among the events Stats_FBM_Shots counts.
        /// </summary>
        public Dictionary<string, int> Stats_FBM_Goals(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.IsGoal && e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
                        {
                            Stats_AddToDictionary(ref ret, e);
                        }
                    }
                }
            }

            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// All shots of one side: goals, saves, misses, post hits and blocks summed key by key,
        /// then Wing, 9m and Total recomputed. AT-N is not summed and stays 0. Example: 6m with 3
        /// goals, 1 save and 1 miss gives 6m 5.
        /// </summary>
        public Dictionary<string, int> Stats_Total(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_GetStatsDictionary();
            Dictionary<string, int> goals = Stats_Goals(side);
            Dictionary<string, int> saves = Stats_Saves(side);
            Dictionary<string, int> missed = Stats_Missed(side);
            Dictionary<string, int> post = Stats_Post(side);
            Dictionary<string, int> blocked = Stats_Blocked(side);
            ret["6m"] = goals["6m"] + saves["6m"] + missed["6m"] + post["6m"] + blocked["6m"];
            ret["WingR"] = goals["WingR"] + saves["WingR"] + missed["WingR"] + post["WingR"] + blocked["WingR"];
            ret["WingL"] = goals["WingL"] + saves["WingL"] + missed["WingL"] + post["WingL"] + blocked["WingL"];
            ret["9mR"] = goals["9mR"] + saves["9mR"] + missed["9mR"] + post["9mR"] + blocked["9mR"];
            ret["9mC"] = goals["9mC"] + saves["9mC"] + missed["9mC"] + post["9mC"] + blocked["9mC"];
            ret["9mL"] = goals["9mL"] + saves["9mL"] + missed["9mL"] + post["9mL"] + blocked["9mL"];
            ret["7m"] = goals["7m"] + saves["7m"] + missed["7m"] + post["7m"] + blocked["7m"];
            ret["FB"] = goals["FB"] + saves["FB"] + missed["FB"] + post["FB"] + blocked["FB"];
            ret["FB-I"] = goals["FB-I"] + saves["FB-I"] + missed["FB-I"] + post["FB-I"] + blocked["FB-I"];
            ret["FB-M"] = goals["FB-M"] + saves["FB-M"] + missed["FB-M"] + post["FB-M"] + blocked["FB-M"];
            ret["BT"] = goals["BT"] + saves["BT"] + missed["BT"] + post["BT"] + blocked["BT"];
            Stats_CalculateTotals(ref ret);
            return ret;
        }

        /// <summary>
        /// Goal-zone counts for the side's goals, 7m goals included.
        /// </summary>
        public Dictionary<string, int> Stats_DistributionGoals(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_DistributionDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side && e.IsGoal)
                {
                    Stats_AddToDistribution(ref ret, e);
                }
            }

            return ret;
        }

        /// <summary>
        /// Zone counts for all the side's goals, 7m throws and attacks, including misses, post hits
        /// and blocks.
        /// </summary>
        public Dictionary<string, int> Stats_DistributionShots(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_DistributionDictionary();
            List<PlayerEvent> events = Stats_GetPlayerEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side == side)
                {
                    if (e.EventType == aEvent.Type.PlayerGoal || e.EventType == aEvent.Type.Player7m ||
                        e.EventType == aEvent.Type.PlayerAttack)
                    {
                        Stats_AddToDistribution(ref ret, e);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Where the other side's on-target shots were stopped. The shooter must be on the other
        /// side, and the position must not be missed, post or blocked. 7m counts only when it is
        /// not a goal, and PlayerAttack always counts. Unlike Stats_Saves, no goalkeeper id is
        /// checked.
        /// </summary>
        public Dictionary<string, int> Stats_GK_DistributionSaves(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_DistributionDictionary();
            List<PlayerEvent> events = Stats_GetGoalKeeperEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side != side && e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.IsGoal == false)
                        {
                            Stats_AddToDistribution(ref ret, e);
                        }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack)
                    {
                        Stats_AddToDistribution(ref ret, e);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Every on-target shot by the other side, goals included, by zone: 7m, PlayerGoal and
        /// PlayerAttack events.
        /// </summary>
        public Dictionary<string, int> Stats_GK_DistributionShots(TeamSide side)
        {
            Dictionary<string, int> ret = Stats_DistributionDictionary();
            List<PlayerEvent> events = Stats_GetGoalKeeperEvents();
            foreach (PlayerEvent e in events)
            {
                if (e.Player.Side != side && e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                    e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        Stats_AddToDistribution(ref ret, e);
                    }
                    else if (e.EventType == aEvent.Type.PlayerGoal)
                    {
                        Stats_AddToDistribution(ref ret, e);
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack)
                    {
                        Stats_AddToDistribution(ref ret, e);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the PlayerEvent items of Globals.CurrentMatch, cached in playerEvents until
        /// Events.EventsPosition changes. It reads the global current match, not this instance's
        /// Events, so statistics on any Match instance use the current match's events. The list
        /// returned is the cache itself.
        /// </summary>
        private List<PlayerEvent> Stats_GetPlayerEvents()
        {
            if (eventsPosition == Globals.CurrentMatch.Events.EventsPosition)
            {
                return playerEvents;
            }

            playerEvents.Clear();
            foreach (aEvent evt in Globals.CurrentMatch.Events.Items)
            {
                if (evt is PlayerEvent)
                {
                    playerEvents.Add((PlayerEvent) evt);
                }
            }

            eventsPosition = Globals.CurrentMatch.Events.EventsPosition;
            return playerEvents;
        }


        /// <summary>
        /// Same selection as Stats_GetPlayerEvents, kept in its own cache with its own position
        /// marker.
        /// </summary>
        private List<PlayerEvent> Stats_GetGoalKeeperEvents()
        {
            if (gkEventsPosition == Globals.CurrentMatch.Events.EventsPosition)
            {
                return goalkeeperEvents;
            }

            goalkeeperEvents.Clear();
            foreach (aEvent evt in Globals.CurrentMatch.Events.Items)
            {
                if (evt is PlayerEvent)
                {
                    goalkeeperEvents.Add((PlayerEvent) evt);
                }
            }

            gkEventsPosition = Globals.CurrentMatch.Events.EventsPosition;
            return goalkeeperEvents;
        }

        /// <summary>
        /// Returns the player of the first GoalkeeperActive event for the side, in the order of
        /// Globals.CurrentMatch.Events.Items, or null if there is none.
        /// </summary>
        internal Player GetActiveGoalKeeper(TeamSide teamSide)
        {
            foreach (aEvent evt in Globals.CurrentMatch.Events.Items)
            {
                if (evt is PlayerEvent && evt.EventType == aEvent.Type.GoalkeeperActive)
                {
                    PlayerEvent pl = (PlayerEvent) evt;
                    if (pl.Player.Side == teamSide)
                    {
                        return pl.Player;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A period may start only after the previous period's stop event exists. Half2 needs
        /// MatchStop1Half, Overtime1 needs MatchStop2Half, Overtime2 needs MatchStop1Overtime and
        /// Shootout needs MatchStop2Overtime. Half1 and any other period are always allowed. The
        /// period is read from Globals.Time, not from this match.
        /// </summary>
        internal bool CanStartPeriod()
        {
	        aEvent.Type typeToFind;
            
            switch (Globals.Time.Period)
            {
	            case Time.PeriodName.Half1:
		            return true;
				case Time.PeriodName.Half2:
					typeToFind = aEvent.Type.MatchStop1Half;
		            return Events.FindByType(typeToFind) != null;
				case Time.PeriodName.Overtime1:
		            typeToFind = aEvent.Type.MatchStop2Half;
		            return Events.FindByType(typeToFind) != null;
				case Time.PeriodName.Overtime2:
					typeToFind = aEvent.Type.MatchStop1Overtime;
					return Events.FindByType(typeToFind) != null;
				case Time.PeriodName.Shootout:
					typeToFind = aEvent.Type.MatchStop2Overtime;
					return Events.FindByType(typeToFind) != null;
	            default:
		            return true;
            }
        }

        /// <summary>
        /// Stored as its number in both databases and sent in JSON, so member order fixes the
        /// meaning: Ready 0, Finished 1, SignedOff 2, Transfered 3.
        /// </summary>
        public enum StatusType
        {
            Ready,
            Finished,
            SignedOff,
            Transfered,
        }

        /// <summary>
        /// Stored as its number in vrsta_tekme, so League 0, Cup 1, Friendly 2 and National 3 must
        /// keep their order.
        /// </summary>
        public enum MatchType
        {
            League,
            Cup,
            Friendly,
            National,
        }

        /// <summary>
        /// LoadMatchTypes sets Unknown, and GetCategory adds no prefix for it.
        /// </summary>
        public enum GenderType
        {
            Male,
            Female,
            Unknown,
        }

        /// <summary>
        /// Kept in the database through GetCategory's text codes, not as numbers. The numbers are
        /// the keys of TeamTypesList.
        /// </summary>
        public enum TeamType
        {
            Clani,
            Mladinci,
            Kadeti,
            StarejsiDeckiA,
            StarejsiDeckiB,
            MlajsiDeckiA,
            MlajsiDeckiB,
            MiniRokomet,
            ClaniB,
            MladinciB,
            Clani35,
            Clani45,
            Veterani,
            Unknown,
        }

        /// <summary>
        /// Home and Guest split players and officials; None marks match-wide officials such as
        /// referees. DataForStatistics sends the side as its number.
        /// </summary>
        public enum TeamSide
        {
            Home,
            Guest,
            None,
        }

    }
}
