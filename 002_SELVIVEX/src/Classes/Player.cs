/*
 * Holds one player of a match: the identity fields read from the Igralci table, plus DataTables of
 * event rows (id and second) for goals, seven-metre throws, suspensions, reminders and
 * disqualifications. Load builds a Player from a caller's open Sqlite connection and fills those
 * tables from Dogodki. The Add methods first register a PlayerEvent with
 * Globals.CurrentMatch.Events and mirror it into the matching table only when that call returns a
 * positive id. The string and list properties turn those tables into formatted times or sorted
 * seconds. The Stats_ properties instead scan the match's whole event list through a per-player
 * cache keyed on the match's EventsPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using SELVIVEX.Classes.Events;
using SELVIVEX.Classes;
using ValtaVik;
using Newtonsoft.Json;

namespace SELVIVEX.Classes
{
    public class Player
    {
        /// <summary>
        /// Zero marks a player not yet stored: Save inserts when Id is 0 and then replaces it with
        /// the negative id from GetNewPlayerId; any other value makes Save update the existing row.
        /// </summary>
        private int id;  //id - id v bazi
        /// <summary>
        /// Holds only regular goals; scored seven-metre throws live in sevenMeters, and GoalsNb,
        /// GoalsAll and GoalsArray merge the two.
        /// </summary>
        private DataTable goals = null; // id od eventa v bazi in sekunda v tabeli eventa
        /// <summary>
        /// AddDisqualification clears this table before adding, so it then holds one row, and
        /// Disqualification reads only the first row.
        /// </summary>
        private DataTable disqualifications = null; // eventi diskvalifikacij - id in sekunde
        /// <summary>
        /// AddSuspension inserts rows in ascending second order; rows that come from Load keep the
        /// order the query returned.
        /// </summary>
        private DataTable suspensions = null; // eventi izključitev - id in sekunde
        /// <summary>
        /// Like disqualifications, AddReminder leaves a single row here and Reminder reads only row
        /// 0.
        /// </summary>
        private DataTable reminders = null; // eventi o opominih - id in sekunde
        /// <summary>
        /// Rows here also carry gol_7m, which tells whether the throw scored; every goal count
        /// filters on that column.
        /// </summary>
        private DataTable sevenMeters = null; // eventi za 7 metrov
        /// <summary>
        /// These public fields can be written directly, and Save persists their current values
        /// through the read-only properties below.
        /// </summary>
        public string name;
        public int dressNb;
        public int licenseNb;
        public bool isActive;
        public bool isCaptain;
        /// <summary>
        /// The constructor stores idRole and role as given without checking that they match; only
        /// the IdRole setter and Load look the name up from Vloge.
        /// </summary>
        private int idRole;
        private string role;
        /// <summary>
        /// Save uses the side only on insert, writing 1 to domaci for Home and 0 otherwise.
        /// </summary>
        private Match.TeamSide side;

        public int Id
        {
            get
            {
                return this.id;
            }
        }                            
        public int LicenseNb
        {
            get
            {
                return this.licenseNb;
            }
        }
        public int DressNb
        {
            get
            {
                return this.dressNb;
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
        }
       
        /// <summary>
        /// Puts the shirt number in square brackets before the name, e.g. dressNb 7 and name "X"
        /// give "[7] X".
        /// </summary>
        public string DressNbAndName
        {
            get
            {
                return "[" + this.dressNb + "] " + this.name;
            }
        }
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
        }
        public bool IsCaptain
        {
            get
            {
                return this.isCaptain;
            }
        }        
        /// <summary>
        /// Never returns null, so callers such as IsGoalKeeper can call string methods on it
        /// directly.
        /// </summary>
        public string Role
        {
            get
            {
                if (role != null) { return role; }
                else { return ""; }
            }                
        }        
        /// <summary>
        /// Gives the active flag as 1 or 0 for places that need a number instead of a bool.
        /// </summary>
        public int IsActiveAsNum
        {
            get { if (this.isActive == false) { return 0; } else { return 1; } }
        }        
        public Match.TeamSide Side
        {
            get
            {
                return this.side;
            }
        }
        /// <summary>
        /// Disqualification returns -1 only when there is no row, so any disqualification row makes
        /// this true, even one whose second is empty and reads as 0.
        /// </summary>
        public bool isDisqualified
        {
            get { return Disqualification > -1; }
        }

        /// <summary>
        /// Setting the id also refreshes the cached role name, so Role and IsGoalKeeper follow the
        /// new value at once.
        /// </summary>
        public int IdRole 
        { 
            get
            {
                return idRole;
            }
            set
            {
                // The field has to be assigned before the query is built, because the SQL reads
                // idRole rather than value.
                idRole = value;
                // Opens and closes its own connection to the current match database, so every
                // assignment costs one query.
                Sqlite db = new Sqlite(DbParams.CurrentMatch());                
                string sql = "SELECT naziv FROM Vloge where id=" + idRole;
                this.role = db.ExecuteScalar(sql);
                db.Close();
            }
        
        }
       
        /// <summary>
        /// Touches no database and leaves every event table null; the read properties treat null
        /// tables as empty, but the Add methods write rows straight into the tables, so Load or the
        /// Set methods must supply them first.
        /// </summary>
        public Player(int id, string name, int dressNb, int licenseNb,
            bool isActive, bool isCaptain, int idRole, string roleName, Match.TeamSide side)
        {
            this.id = id;
            this.name = name;
            this.dressNb = dressNb;
            this.licenseNb = licenseNb;
            this.isActive = isActive;
            this.isCaptain = isCaptain;
            this.idRole = idRole;
            this.role = roleName;
            this.side = side;
        }
        public int GoalsNb
        {
            get { 
                // Starts from the number of regular goal rows and then adds each seven-metre row
                // whose gol_7m is true, e.g. 3 goal rows plus throws flagged true, false, true
                // give 5.
                int ret = goals==null?0:goals.Rows.Count;
                if (sevenMeters != null)
                {
                    for (int i = 0; i < sevenMeters.Rows.Count; i++)
                    {
                        if (Common.VerifyTrue(sevenMeters.Rows[i]["gol_7m"])) { ret++; }    
                    }
                }
                return ret;
            }
        }
        public string GoalsAll
        {
            get {
                // Returns an empty string when neither table was set; with tables but no rows the
                // loops leave ret empty anyway.
                if (goals == null && sevenMeters == null) { return ""; }
                string ret = "";
                if (goals != null) 
                {
                    // Regular goals are listed first in table order and scored seven-metre throws
                    // after them, so the text is not chronological; GoalsArray gives the sorted
                    // seconds.
                    for (int i = 0; i < goals.Rows.Count; i++)
                    {
                        // A comma is added before every time except the first, which is why the
                        // length of ret is checked instead of the loop index.
                        ret += (ret.Length==0?"":",");
                        ret += Time.SecondsToMinute(Common.CheckNum(goals.Rows[i]["sekunda"], 0));
                    }
                }
                if (sevenMeters != null)
                {
                    for (int i = 0; i < sevenMeters.Rows.Count; i++)
                    {
                        if (Common.VerifyTrue(sevenMeters.Rows[i]["gol_7m"]))
                        {
                            ret += (ret.Length == 0 ? "" : ",");
                            ret += Time.SecondsToMinute(Common.CheckNum(sevenMeters.Rows[i]["sekunda"], 0));
                        }    
                    }
                }
                return ret; 
            }
        }
        public string DisqualificationsAll
        {
            get {
                // Times are listed in row order, each converted from seconds with
                // Time.SecondsToMinute; a missing second reads as 0.
                if (disqualifications == null) { return ""; }
                string ret = "";
                for (int i = 0; i < disqualifications.Rows.Count; i++)
                {
                    ret += (ret.Length == 0 ? "" : ",");
                    ret += Time.SecondsToMinute(Common.CheckNum(disqualifications.Rows[i]["sekunda"], 0));
                }
                return ret; 
            }
        }
        public string SuspensionsAll
        {
            get {
                if (suspensions == null) { return ""; }
                string ret = "";
                // Goes through SuspensionsArray rather than the table, so the times come out
                // sorted ascending whatever order the rows were loaded in.
                List<int> ss = SuspensionsArray;
                for (int i = 0; i < ss.Count; i++ ) 
                {
                    ret += (ret.Length == 0 ? "" : ",");
                    ret += Time.SecondsToMinute(Common.CheckNum(ss[i], 0));
                }
                return ret; 
            }
        }
        public string RemindersAll
        {
            get
            {
                if (reminders == null) { return ""; }
                string ret = "";
                for (int i = 0; i < reminders.Rows.Count; i++)
                {
                    ret += (ret.Length == 0 ? "" : ",");
                    // Gives every reminder row even though AddReminder keeps only one, because
                    // Load may bring more rows from Dogodki.
                    ret += Time.SecondsToMinute(Common.CheckNum(reminders.Rows[i]["sekunda"], 0));
                }
                return ret;
            }
        }
        public bool IsGoalKeeper
        {
            get
            {
                // A plain case-sensitive substring test on the role name; an unknown role yields
                // "" from Role and so false.
                return Role.IndexOf("ratar") > -1;
            }
        }
        //tukaj se nalagajo podatki iz baze
        public void SetGoals(DataTable goals)
        {
            // These setters store the caller's table reference itself, so later row changes made
            // through the Add methods are visible to whoever passed the table in.
            this.goals = goals;
        }
        public void SetSevemMeters(DataTable sevenMeters)
        {
            // The table given here needs a gol_7m column as well as id and sekunda, since the goal
            // properties and AddSevenMeters read and write it.
            this.sevenMeters = sevenMeters;
        }
        public void SetDisqualifications(DataTable disqualifications)
        {
            this.disqualifications = disqualifications;
        }
        public void SetSuspensions(DataTable exclusions)
        {
            this.suspensions = exclusions;
        }
        public void SetReminders(DataTable reminders)
        {
            this.reminders = reminders;
        }
        /// <summary>
        /// Reads one Igralci row and its role name, then five event lists from Dogodki, all through
        /// the caller's connection, which is left open and remains the caller's to close.
        /// </summary>
        public static Player Load(int idPlayer, Match.TeamSide side, int idMatch, Sqlite db)
        {
            string sql="SELECT id, ime, st_dresa, licenca, aktiven, id_vloga, kapitan FROM Igralci WHERE id=" + idPlayer;            
            DataTable dt = db.GetDataTable(sql);
            // No matching player row gives null instead of a Player, so callers must check the
            // result.
            if (dt.Rows.Count <= 0) { return null; }
            string pname = dt.Rows[0]["ime"].ToString();
            int pdress = Common.CheckNum(dt.Rows[0]["st_dresa"], 0);
            int plicense = Common.CheckNum(dt.Rows[0]["licenca"], 0);
            bool pactive = Common.VerifyTrue(dt.Rows[0]["aktiven"]);
            // An id_vloga that does not read as a number falls back to 15; the other numeric
            // columns fall back to 0.
            int pidrole = Common.CheckNum(dt.Rows[0]["id_vloga"],15);
            bool pcaptain = Common.VerifyTrue(dt.Rows[0]["kapitan"]);
            sql = "SELECT naziv FROM Vloge where id=" + pidrole;
            string pRoleName = db.ExecuteScalar(sql);
            // The Player is built before its event tables are loaded; the Set calls below attach
            // each table in turn.
            Player player = new Player(idPlayer, pname, pdress, plicense, pactive, pcaptain, pidrole, pRoleName, side);
            //goals - id od eventa v bazi in sekunda na urniku
            //suspensions - eventi za izključitev z id in sekundami
            //reminders - eventi z opomini in sekundami
            sql = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)aEvent.Type.PlayerGoal + " AND id_oseba=" + idPlayer;            
            // Each event query filters on the event type's integer value and the player's id
            // through id_oseba, returning id and sekunda columns.
            player.SetGoals(db.GetDataTable(sql));
            sql = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)aEvent.Type.PlayerDisqualification + " AND id_oseba=" + idPlayer;
            player.SetDisqualifications(db.GetDataTable(sql));
            sql = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)aEvent.Type.PlayerSuspension + " AND id_oseba=" + idPlayer;
            player.SetSuspensions(db.GetDataTable(sql));
            sql = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)aEvent.Type.PlayerReminder + " AND id_oseba=" + idPlayer;
            player.SetReminders(db.GetDataTable(sql));
            // Only the seven-metre query also selects gol_7m, which the goal counts need to tell
            // scored throws from the rest.
            sql = "SELECT id, sekunda, gol_7m FROM Dogodki WHERE tip=" + (int)aEvent.Type.Player7m + " AND id_oseba=" + idPlayer;
            player.SetSevemMeters(db.GetDataTable(sql));
            return player;
        }
        /// <summary>
        /// Inserts a new Igralci row when Id is 0 and updates the existing row otherwise, using a
        /// connection it opens and closes itself.
        /// </summary>
        public void Save()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql="";
            if (this.Id == 0) 
            {
                // new player
                int newid = GetNewPlayerId();                
                // A new row gets spremenjen and nov set to 1 and domaci taken from the side,
                // alongside the player's fields and the id from GetNewPlayerId.
                sql= "INSERT INTO Igralci (id, ime, licenca, st_dresa, spremenjen, domaci, aktiven, id_vloga, nov, kapitan) VALUES (" +
                    Common.IntToSql(newid) + ", '" + Common.StringToSql(this.Name) + "',  " +
                    Common.IntToSql(this.LicenseNb) + ", " + Common.IntToSql(this.DressNb) + ", " + " 1,"+
                    (this.side== Match.TeamSide.Home?1:0) + ", " + Common.BitToSql(this.IsActive) + ",  "+
                    Common.IntToSql(this.IdRole) + ", 1, " + Common.BitToSql(this.IsCaptain)+")";
                db.ExecuteNonQuery(sql);
                // The id is set only after the insert has run, so a second Save on the same object
                // takes the UPDATE branch.
                id = newid;
            } 
            else 
            {
                // old player
                sql="UPDATE Igralci SET " +
                    "   spremenjen=1," +
                    "   ime='" + Common.StringToSql(this.Name) + "'," +
                    "   licenca=" + Common.IntToSql(this.LicenseNb) + "," +
                    "   st_dresa=" + Common.IntToSql(this.DressNb) + "," +
                    "   aktiven=" + Common.BitToSql(this.IsActive) + "," +
                    "   kapitan=" + Common.BitToSql(this.IsCaptain) + "," +
                    "   id_vloga=" + Common.IntToSql(this.IdRole) +
                    " WHERE id=" + this.Id;
                // The update marks spremenjen=1 but leaves domaci and nov as they were, so side
                // changes are never written after the first insert.
                db.ExecuteNonQuery(sql);
            }
            db.Close();
        }
        /// <summary>
        /// Produces an id one below the smallest id in Igralci, kept negative: a minimum of 5 gives
        /// 4, which is not below zero, so -1 is returned; a minimum of -3 gives -4.
        /// </summary>
        private int GetNewPlayerId()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string sql = "SELECT MIN(id) FROM Igralci";
            int ret = Common.CheckNum(db.ExecuteScalar(sql)) - 1;
            // Any candidate that is zero or above is replaced by -1, so new ids stay below zero
            // and cannot be 0, the value Save treats as unsaved.
            if (ret >= 0) { ret = -1; }
            db.Close();
            return ret;
        }
        internal void AddReminder(int sec)
        {
            // The match event list decides whether the event is stored; a result of zero or less
            // means it was not, and the local table is then left unchanged.
            int id = Globals.CurrentMatch.Events.Add(new PlayerEvent(this, sec, aEvent.Type.PlayerReminder, false));
            if (id <= 0) 
            {
                return; 
            }
            // After the match list is told to keep this event unique for the player, the local
            // table is emptied so it mirrors that single reminder.
            Globals.CurrentMatch.Events.MakeUniqPlayerEvent(id);
            reminders.Rows.Clear();
            DataRow row = reminders.NewRow();
            row["id"] = id;
            row["sekunda"] = sec;
            reminders.Rows.Add(row);
        }
        internal void AddSuspension(int sec)
        {
            // Unlike reminders and disqualifications, suspensions accumulate; the new row is
            // placed so the table stays ordered by second.
            int id = Globals.CurrentMatch.Events.Add(new PlayerEvent(this, sec, aEvent.Type.PlayerSuspension, false));
            if (id <= 0)
            {
                return;
            }
            DataRow row = suspensions.NewRow();
            row["id"] = id;
            row["sekunda"] = sec;
            // An empty table takes the row as its only entry.
            if (suspensions.Rows.Count <= 0) { suspensions.Rows.Add(row); return; }
            // A second not later than the first row's goes to the front without scanning.
            if (Common.CheckNum(suspensions.Rows[0]["sekunda"], 0) >= sec) { suspensions.Rows.InsertAt(row, 0); return; }
            // Defaults to the end of the table, used when no row has a later or equal second.
            int insertPosition = suspensions.Rows.Count;
            for (int i = 0; i < suspensions.Rows.Count; i++) 
            {
                int curr = Common.CheckNum(suspensions.Rows[i]["sekunda"], 0);
                // Both checks stop at the first row whose second is equal or later, so the new row
                // goes before equal ones, e.g. rows 300, 600, 900 and sec 600 give position 1,
                // while sec 1000 is appended at position 3.
                if (curr > sec) { insertPosition = i; break; }
                if (curr == sec) { insertPosition = i; break; }
            }
            suspensions.Rows.InsertAt(row, insertPosition);
        }
        internal void AddDisqualification(int sec)
        {
            // Same pattern as AddReminder: on a positive id the match list is made unique for this
            // event and the local table is reduced to the single new row.
            int id = Globals.CurrentMatch.Events.Add(new PlayerEvent(this, sec, aEvent.Type.PlayerDisqualification, false));
            if (id <= 0)
            {
                return;
            }
            Globals.CurrentMatch.Events.MakeUniqPlayerEvent(id);
            disqualifications.Rows.Clear();
            DataRow row = disqualifications.NewRow();
            row["id"] = id;
            row["sekunda"] = sec;
            disqualifications.Rows.Add(row);
        }
        internal void AddGoal(int sec)
        {
            // A goal recorded without a goalkeeper passes 0 as the goalkeeper id.
            AddGoal(sec, 0);
        }
        internal void AddGoal(int sec,int idGoalKeeper)
        {
            // The event is flagged as a goal and tagged NormalAttack; the local row keeps only id
            // and second.
            int id = Globals.CurrentMatch.Events.Add(new PlayerEvent(this, sec, aEvent.Type.PlayerGoal, true, idGoalKeeper, PlayerEvent.AdditionalEventType.NormalAttack));
            if (id <= 0)
            {
                return;
            }
            DataRow row = goals.NewRow();
            row["id"] = id;
            row["sekunda"] = sec;
            goals.Rows.Add(row);
        }
        internal void AddSevenMeters(int sec, bool isGoal)
        {
            // A seven-metre throw recorded without a goalkeeper passes 0 as the goalkeeper id.
            AddSevenMeters(sec, isGoal, 0);
        }
        internal void AddSevenMeters(int sec, bool isGoal,int idGoalKeeper)
        {
            // isGoal goes both into the match event and into the gol_7m column, so the local goal
            // counts and the match statistics agree on whether the throw scored.
            int id = Globals.CurrentMatch.Events.Add(new PlayerEvent(this, sec, aEvent.Type.Player7m, isGoal, idGoalKeeper));
            if (id <= 0)
            {
                return;
            }
            DataRow row = sevenMeters.NewRow();
            row["id"] = id;
            row["sekunda"] = sec;
            row["gol_7m"] = isGoal;
            sevenMeters.Rows.Add(row);
        }
        public List<int> GoalsArray
        {
            get {
                // Merges regular goal seconds with scored seven-metre seconds and sorts them, e.g.
                // goals at 900 and 120 plus a scored throw at 400 give 120, 400, 900.
                List<int> ret = new List<int>();
                if (goals != null)
                {
                    for (int i = 0; i < goals.Rows.Count; i++)
                    {
                        ret.Add(Common.CheckNum(goals.Rows[i]["sekunda"], 0));
                    }
                }
                if (sevenMeters != null)
                {
                    for (int i = 0; i < sevenMeters.Rows.Count; i++)
                    {
                        if (Common.VerifyTrue(sevenMeters.Rows[i]["gol_7m"]))
                        {
                            ret.Add(Common.CheckNum(sevenMeters.Rows[i]["sekunda"], 0));
                        } 
                    }
                }
                return ret.OrderBy(x => x).ToList();
            }
        }
        public List<int> Goals7mArray
        {
            get
            {
                // Only throws with gol_7m true, in table order and unsorted.
                List<int> ret = new List<int>();
                if (sevenMeters != null)
                {
                    for (int i = 0; i < sevenMeters.Rows.Count; i++)
                    {
                        if (Common.VerifyTrue(sevenMeters.Rows[i]["gol_7m"])) 
                        {
                            ret.Add(Common.CheckNum(sevenMeters.Rows[i]["sekunda"], 0));
                        }
                    }
                }
                return ret;
            }
        }
        public List<int> All7mArray
        {
            get
            {
                // Every seven-metre throw, scored or not, in table order.
                List<int> ret = new List<int>();
                if (sevenMeters != null)
                {
                    for (int i = 0; i < sevenMeters.Rows.Count; i++){ ret.Add(Common.CheckNum(sevenMeters.Rows[i]["sekunda"], 0)); }
                }
                return ret;
            }
        }
        public int Disqualification
        {
            get
            {
                // -1 is the "none" value for both a missing table and an empty one; isDisqualified
                // relies on it.
                if (disqualifications == null) { return -1; }
                if (disqualifications.Rows.Count <= 0) { return -1; }
                return Common.CheckNum(this.disqualifications.Rows[0]["sekunda"], 0);
            }
        }
        public int Reminder
        {
            get
            {
                // Same convention as Disqualification: -1 when there is no reminder, otherwise the
                // first row's second.
                if (reminders == null) { return -1; }
                if (reminders.Rows.Count <= 0) { return -1; }
                return Common.CheckNum(this.reminders.Rows[0]["sekunda"], 0);
            }
        }

        public List<int> SuspensionsArray 
        {
            get
            {
                // A fresh sorted list each call, so callers may change it without touching the
                // table.
                List<int> ret = new List<int>();
                if (suspensions != null) 
                {
                    for (int i = 0; i < suspensions.Rows.Count; i++) { ret.Add(Common.CheckNum(suspensions.Rows[i]["sekunda"], 0)); }
                }
                return ret.OrderBy(x => x).ToList();
                
            }
        }
        public List<int> Suspensions2And2Array
        {
            get
            {
                List<int> ret = new List<int>();
                if (suspensions != null)
                {
                    // The first suspension is compared against -1; an entry is reported only when
                    // its Time.MM value equals that of the suspension just before it in sorted
                    // order.
                    int lastMinute = -1;
                    // Working on the sorted list makes neighbouring entries the closest in time,
                    // which the pairwise comparison depends on.
                    List<int> cc = SuspensionsArray;
                    for (int i = 0; i < cc.Count; i++)
                    { 
                        int num= Common.CheckNum(cc[i],0);
                        int currMinute = Time.MM(num);
                        // Only the later entry of a matching pair is added, e.g. sorted 600, 630,
                        // 900 where Time.MM gives the same value for 600 and 630 yields just 630.
                        if (lastMinute == currMinute) 
                        {
                            ret.Add(num);
                        }
                        lastMinute = currMinute;
                    }
                }
                return ret.OrderBy(x => x).ToList();

            }
        }

        

        /*
         * ####################
         * ##### Statistika ###
         * ####################
         */

        List<PlayerEvent> playerEvents = new List<PlayerEvent>();
        /// <summary>
        /// These two lists cache the events found by the two scans below; they are cleared and
        /// refilled in place instead of being replaced.
        /// </summary>
        List<PlayerEvent> goalkeeperEvents = new List<PlayerEvent>();
        /// <summary>
        /// Both positions start at -1 so the first call rebuilds the cache unless the match's
        /// EventsPosition is itself -1.
        /// </summary>
        int eventsPosition = -1;
        int gkEventsPosition = -1;
        /// <summary>
        /// Pobere vse dogodke tega igralca brez podatkov o vratarju
        /// </summary>
        private List<PlayerEvent> Stats_GetPlayerEvents()
        {
            // A cache hit returns the same list object each time, so callers share it and anything
            // that changes it changes the cache.
            if (this.eventsPosition == Globals.CurrentMatch.Events.EventsPosition) { return this.playerEvents; }
            playerEvents.Clear();
            for (int i = 0; i < Globals.CurrentMatch.Events.Items.Count; i++) 
            {
                if (Globals.CurrentMatch.Events.Items[i] is PlayerEvent)
                {
                    // Events match on the stored player's id, not on object identity, so events
                    // held by another Player object with the same id are counted too.
                    if (((PlayerEvent)Globals.CurrentMatch.Events.Items[i]).Player.id == this.Id)
                    {
                        playerEvents.Add((PlayerEvent)Globals.CurrentMatch.Events.Items[i]);
                    }
                }
            }
            eventsPosition = Globals.CurrentMatch.Events.EventsPosition;
            return playerEvents;
        }
        /// <summary>
        /// Pobere vse dogodke tega igralca za vrata
        /// </summary>
        private List<PlayerEvent> Stats_GetGoalKeeperEvents()
        {
            if (this.gkEventsPosition == Globals.CurrentMatch.Events.EventsPosition) { return this.goalkeeperEvents; }
            goalkeeperEvents.Clear();
            for (int i = 0; i < Globals.CurrentMatch.Events.Items.Count; i++)
            {
                if (Globals.CurrentMatch.Events.Items[i] is PlayerEvent)
                {
                    // Selects events that name this player as goalkeeper, whoever took the shot.
                    if (((PlayerEvent)Globals.CurrentMatch.Events.Items[i]).IdGoalKeeper == this.Id)
                    {
                        goalkeeperEvents.Add((PlayerEvent)Globals.CurrentMatch.Events.Items[i]);
                    }
                }
            }
            // The position is recorded only after the rebuild, so an exception mid-scan leaves the
            // cache marked stale.
            gkEventsPosition = Globals.CurrentMatch.Events.EventsPosition;
            return goalkeeperEvents;
        }
        private Dictionary<string, int> Stats_DistributionDictionary()
        {
            // Nine keys for a three by three grid of the goal, top, middle and bottom by left,
            // centre and right, then three for shots that missed, hit the post or were blocked,
            // all starting at zero.
            Dictionary<string, int> ret = new Dictionary<string, int>();
            ret.Add("TL", 0);
            ret.Add("TC", 0);
            ret.Add("TR", 0);
            ret.Add("ML", 0);
            ret.Add("MC", 0);
            ret.Add("MR", 0);
            ret.Add("BL", 0);
            ret.Add("BC", 0);
            ret.Add("BR", 0);
            ret.Add("MISSED", 0);
            ret.Add("POST", 0);
            ret.Add("BLOCKED", 0);
            return ret;
        }
        private void Stats_AddToDistribution(ref Dictionary<string, int> ret, PlayerEvent e)
        {
            // Each goal position adds one to its own key; a position not listed here adds nothing,
            // so totals can be lower than the number of events passed in.
            if (e.GoalPosition == PlayerEvent.GoalPositionType.TopLeft) { ret["TL"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.TopCenter) { ret["TC"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.TopRight) { ret["TR"]++; }            
            

            else if (e.GoalPosition == PlayerEvent.GoalPositionType.MiddleLeft) { ret["ML"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.Center) { ret["MC"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.MiddleRight) { ret["MR"]++; }

            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BottomLeft) { ret["BL"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BottomCenter) { ret["BC"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BottomRight) { ret["BR"]++; }
            
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.MissedShot) { ret["MISSED"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.PostHit) { ret["POST"]++; }
            else if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot) { ret["BLOCKED"]++; }                       
        }
        

        /// <summary>
        /// Pobere vse dogodke tega igralca z oznako goal
        /// </summary>
        [JsonIgnoreAttribute]
        public int Stats_NbGoals
        {
            // Counts every event flagged IsGoal whatever its type, so scored seven-metre throws
            // are included.
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.IsGoal) { ret++; }
                    
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_Nb7mGoals
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Needs both the goal flag and the seven-metre type; Stats_Nb7mShots below
                    // drops the goal test.
                    if (e.IsGoal && e.EventType == aEvent.Type.Player7m) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_Nb7mShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.Player7m) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_Nb6mGoals
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // A 6 m goal must be a PlayerGoal event, so seven-metre goals never count here
                    // even with a 6 m shot position.
                    if (e.IsGoal && e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mRight)
                        {
                            ret++;
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_Nb6mShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Counts any event type carrying a 6 m shot position, goals and misses alike;
                    // the 9 m and wing shot counts below follow the same rule.
                    if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mRight)
                    {
                        ret++;
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_Nb9mGoals
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.IsGoal && e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mRight)
                        {
                            ret++;
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_Nb9mShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mRight)
                    {
                        ret++;
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbWingGoals
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.IsGoal && e.EventType == aEvent.Type.PlayerGoal)
                    {
                        if (e.ShotPosition == PlayerEvent.ShotPositionType.WingLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.WingRight)
                        {
                            ret++;
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbWingShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.ShotPosition == PlayerEvent.ShotPositionType.WingLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.WingRight)
                    {
                        ret++;
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbBTGoals
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Goals need the PlayerGoal type and the BreakThrough position; the shot count
                    // below only checks the position.
                    if (e.IsGoal && e.EventType == aEvent.Type.PlayerGoal && e.ShotPosition == PlayerEvent.ShotPositionType.BreakThrough) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbBTShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.ShotPosition == PlayerEvent.ShotPositionType.BreakThrough) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbFBGoals
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.IsGoal && e.EventType == aEvent.Type.PlayerGoal)
                    {
                        // Fast-break goals come from the additional event tag, either individual
                        // or team, on PlayerGoal events.
                        if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual ||
                            e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
                        {
                            ret++;
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbFBShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Counts any event with a fast-break tag, scored or not.
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual ||
                            e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
                    {
                        ret++;
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Each event has one type, so it adds at most one; other types, such as
                    // PlayerOtherAction, are not shots here.
                    if (e.EventType == aEvent.Type.PlayerGoal) { ret++; }
                    if (e.EventType == aEvent.Type.Player7m) { ret++; }
                    if (e.EventType == aEvent.Type.PlayerAttack) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbAssists
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Counts events of this player tagged Assistance, whatever their main type.
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.Assistance) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbBlocks
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // A block counts for PlayerAttack, PlayerOtherAction and Player7m events with
                    // a BlockedShot position; PlayerGoal events never count.
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerOtherAction)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                    }
                    else 
                    {
                        if (e.EventType == aEvent.Type.Player7m)
                        {
                            if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                        }                        
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbBlocker
        {
            get
            {
                // Same test as Stats_NbBlocks but over events where this player is the goalkeeper.
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerOtherAction)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                    }
                    else
                    {
                        if (e.EventType == aEvent.Type.Player7m)
                        {
                            if (e.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbMissed
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Same type filter as the block count, with MissedShot as the position.
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerOtherAction)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.MissedShot) { ret++; }
                    }
                    else
                    {
                        if (e.EventType == aEvent.Type.Player7m)
                        {
                            if (e.GoalPosition == PlayerEvent.GoalPositionType.MissedShot) { ret++; }
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbPost
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Same type filter again, counting PostHit positions.
                    if (e.EventType == aEvent.Type.PlayerAttack || e.EventType == aEvent.Type.PlayerOtherAction)
                    {
                        if (e.GoalPosition == PlayerEvent.GoalPositionType.PostHit) { ret++; }
                    }
                    else
                    {
                        if (e.EventType == aEvent.Type.Player7m)
                        {
                            if (e.GoalPosition == PlayerEvent.GoalPositionType.PostHit) { ret++; }
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbGet7m
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Counts this player's events tagged Won7m.
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.Won7m) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbBallsMinus
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Counts events tagged BallMinus; Stats_NbBallsPlus below counts BallPlus the
                    // same way.
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.BallMinus) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbBallsPlus
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.BallPlus) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_NbCaused7m
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Counts events tagged Caused7m.
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.Caused7m) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public Dictionary<string, int> Stats_DistributionGoals
        {
            get
            {
                // Spreads every goal-flagged event over the grid by goal position, including
                // seven-metre goals.
                Dictionary<string, int> ret = Stats_DistributionDictionary();
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].IsGoal) { Stats_AddToDistribution(ref ret, l[i]); }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public Dictionary<string, int> Stats_DistributionShots
        {
            get
            {
                Dictionary<string, int> ret = Stats_DistributionDictionary();
                List<PlayerEvent> l = Stats_GetPlayerEvents();
                foreach (PlayerEvent e in l)
                {
                    // Only PlayerGoal, Player7m and PlayerAttack events are placed, matching the
                    // types Stats_NbShots counts.
                    if (e.EventType == aEvent.Type.PlayerGoal || e.EventType == aEvent.Type.Player7m || e.EventType == aEvent.Type.PlayerAttack)
                    {
                        Stats_AddToDistribution(ref ret, e);
                    }
                }
                return ret;
            }
        }
        
        /*
         * ####################
         * ##### Vratarji #####
         * ####################
         */
        [JsonIgnoreAttribute]
        public int Stats_GK_NbSaves
        {
            get
            {
                // A save is a shot on this goalkeeper that was not missed, blocked or off the post
                // and, for seven-metre throws, not scored; PlayerAttack events passing those tests
                // always count and PlayerGoal events never do.
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.IsGoal == false &&
                                   e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                                   e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                                   e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot)
                        {
                            ret++;
                        }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack &&
                                   e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                                   e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                                   e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_NbShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // Shots faced are only those on target: missed, post and blocked positions are
                    // dropped before the three shot types are counted, so saves divided by this
                    // gives the save share.
                    if (e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                                e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                                e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot)
                    {
                        if (e.EventType == aEvent.Type.Player7m) { ret++; }
                        else if (e.EventType == aEvent.Type.PlayerGoal) { ret++; }
                        else if (e.EventType == aEvent.Type.PlayerAttack) { ret++; }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_Nb7mSaves
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // Seven-metre saves need the goal flag false and an on-target position.
                    if (e.IsGoal == false && e.EventType == aEvent.Type.Player7m &&
                           e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                           e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                           e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_Nb7mShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // Seven-metre shots faced keep scored throws but drop missed, post and blocked
                    // ones.
                    if (e.EventType == aEvent.Type.Player7m &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }

        [JsonIgnoreAttribute]
        public int Stats_GK_Nb6mSaves
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // Saves by zone count only PlayerAttack events, so goals conceded from the
                    // same zone appear in the matching shots count and not here; the 9 m, wing and
                    // break-through pairs below follow the same pattern.
                    if (e.EventType == aEvent.Type.PlayerAttack &&
                            (e.ShotPosition==PlayerEvent.ShotPositionType.Shot6mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mRight ) &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_Nb6mShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // The zone shot counts test only position and on-target status, so any event
                    // type with that shot position counts.
                    if ((e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot6mRight) &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_Nb9mSaves
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack &&
                            (e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mRight) &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_Nb9mShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if ((e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mCenter ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.Shot9mRight) &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_NbWingSaves
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack &&
                            (e.ShotPosition == PlayerEvent.ShotPositionType.WingLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.WingRight) &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_NbWingShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if ((e.ShotPosition == PlayerEvent.ShotPositionType.WingLeft ||
                            e.ShotPosition == PlayerEvent.ShotPositionType.WingRight) &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_NbBTSaves
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.PlayerAttack &&
                            e.ShotPosition == PlayerEvent.ShotPositionType.BreakThrough &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_NbBTShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.ShotPosition == PlayerEvent.ShotPositionType.BreakThrough &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                }
                return ret;
            }
        }

        [JsonIgnoreAttribute]
        public int Stats_GK_NbFBSaves
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // Fast-break saves need a PlayerAttack event with an individual or team
                    // fast-break tag and an on-target position.
                    if (e.EventType == aEvent.Type.PlayerAttack)
                    {
                        if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual ||
                            e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
                        {
                            if (e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                                e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                                e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                        }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public int Stats_GK_NbFBShots
        {
            get
            {
                int ret = 0;
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    // Fast-break shots faced accept any event type with a fast-break tag, provided
                    // the position is on target.
                    if (e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual ||
                            e.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
                    {
                        if (e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { ret++; }
                    }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public Dictionary<string, int> Stats_GK_DistributionSaves
        {
            get
            {
                // Uses the same save test as Stats_GK_NbSaves, placing each save in the grid by
                // where the ball went.
                Dictionary<string, int> ret = Stats_DistributionDictionary();
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.EventType == aEvent.Type.Player7m)
                    {
                        if (e.IsGoal == false &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { Stats_AddToDistribution(ref ret, e); }
                    }
                    else if (e.EventType == aEvent.Type.PlayerAttack &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot) { Stats_AddToDistribution(ref ret, e); }
                }
                return ret;
            }
        }
        [JsonIgnoreAttribute]
        public Dictionary<string, int> Stats_GK_DistributionShots
        {
            get
            {
                // Uses the same on-target filter and shot types as Stats_GK_NbShots, so the grid's
                // total matches that count when every position is one the grid knows.
                Dictionary<string, int> ret = Stats_DistributionDictionary();
                List<PlayerEvent> l = Stats_GetGoalKeeperEvents();
                foreach (PlayerEvent e in l)
                {
                    if (e.GoalPosition != PlayerEvent.GoalPositionType.MissedShot &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.PostHit &&
                            e.GoalPosition != PlayerEvent.GoalPositionType.BlockedShot)
                    {
                        if (e.EventType == aEvent.Type.Player7m) { Stats_AddToDistribution(ref ret, e); }
                        else if (e.EventType == aEvent.Type.PlayerGoal) { Stats_AddToDistribution(ref ret, e); }
                        else if (e.EventType == aEvent.Type.PlayerAttack) { Stats_AddToDistribution(ref ret, e); }
                    }
                }
                return ret;
            }
        }
    }
}
