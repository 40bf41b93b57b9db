/*
 * Holds one match official, either a team role or a match-wide role, together with the times of
 * the reminders, suspensions and disqualifications recorded against them. Load builds an instance
 * from the role's own table in a Sqlite database. It then fills three DataTables of event seconds
 * from the Dogodki table. The Add methods record a new event through the current match's event
 * list and mirror it in those tables, and the text and number properties read the tables back. The
 * role enum picks the table used by Load and Save, the display label and the match column that
 * holds the person's id. Load, or the three Set methods, must run before any Add method, because
 * those use the tables without a null check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ValtaVik;
using Newtonsoft.Json;

namespace SELVIVEX.Classes
{
    /// <summary>
    /// An instance from Load carries id 0 when no row is found. Save and every Add method return
    /// early on id 0, so such a placeholder is never written and never gets events.
    /// </summary>
    public class Official
    {
        public int Id { get { return id; } }
        public int LicenseNb { get { return licenseNb; } }
        public string Name { get { return name; } }
        public string NameSurname { get { return nameSurname; } }
        public Match.TeamSide Side { get { return side; } }
        public string Password { get { return password; } }
        public Type OfficialType { get { return officialType; } }
        /// <summary>
        /// This is the enum cast, so it follows the declaration order of Type: inserting or moving
        /// a member renumbers every member after it.
        /// </summary>
        public int OfficialTypeInt { get { return (int)officialType; } }

        #region types
        /// <summary>
        /// GetFieldName gives only Coach, CoachAssistant, Physiotherapist and TeamLeader a separate
        /// home and guest column. Every other role has a single column for the whole match.
        /// </summary>
        public enum Type
        {
            Coach,          // Trener
            CoachAssistant, // Trener pomočnik
            TeamLeader,     // Vodja moštva
            Physiotherapist,// Fizioterapevt
            Doctor,          // zdravnik
            Referee1,        // sodnik1
            Referee2,        // sodnik2
            Timer,           // časomerilec
            Delegate,        // Delegat
            Attendee,         // Spremljevalec
            Recorder,
        }
        #endregion

        #region constructors
        /// <summary>
        /// Used when the role has no separate full name, so NameSurname simply repeats name.
        /// </summary>
        public Official(int id,
            Type type,
            string name,
            int licenseNb,
            Match.TeamSide side,
            string password
            )
        {
            this.id = id;
            this.officialType = type;
            this.name = name;
            this.nameSurname = name;
            this.licenseNb = licenseNb;
            this.side = side;
            this.password = password;
        }

        /// <summary>
        /// Newtonsoft.Json picks this constructor when deserializing and matches its parameter
        /// names to the JSON property names, so renaming a parameter breaks that matching.
        /// </summary>
        [JsonConstructor]
        public Official(int id,
            Type type,
            string name,
            string nameSurname,
            int licenseNb,
            Match.TeamSide side,
            string password
            )
        {
            this.id = id;
            this.officialType = type;
            this.name = name;
            this.nameSurname = nameSurname;
            this.licenseNb = licenseNb;
            this.side = side;
            this.password = password;
        }
        #endregion

        #region public funcitons
        public string Role
        {
            get { return GetRoleName(officialType); }
        }

        /// <summary>
        /// Returns the Slovenian label for a role. A value outside the enum falls through the
        /// switch and yields an empty string.
        /// </summary>
        public static string GetRoleName(Type role)
        {
            string result = "";
            switch (role)
            {
                case Type.Coach:
                    result = "Trener";
                    break;
                case Type.CoachAssistant:
                    result = "Trener pomočnik";
                    break;
                case Type.Doctor:
                    result = "Zdravnik";
                    break;
                case Type.Physiotherapist:
                    result = "Fizioterapevt";
                    break;
                case Type.TeamLeader:
                    result = "Vodja moštva";
                    break;
                case Type.Referee1:
                    result = "Sodnik 1";
                    break;
                case Type.Referee2:
                    result = "Sodnik 2";
                    break;
                case Type.Delegate:
                    result = "Delegat";
                    break;
                case Type.Timer:
                    result = "Časomerilec";
                    break;
                case Type.Attendee:
                    result = "Spremljevalec";
                    break;
                case Type.Recorder:
                    result = "Zapisnikar";
                    break;
            }
            return result;
        }

        public string TableName
        {
            get { return GetTableName(OfficialType); }
        }

        /// <summary>
        /// Returns the database table holding people of the given role, used by Load and Save.
        /// Referee1 and Referee2 both map to Sodniki, so the two referee slots draw from one table.
        /// A value outside the enum gives an empty string, which leaves the FROM clause of those
        /// queries without a table.
        /// </summary>
        public static string GetTableName(Type type)
        {
            string result = "";
            switch (type)
            {
                case Type.Coach:
                    result = "Trenerji";
                    break;
                case Type.CoachAssistant:
                    result = "TrenerjiPomocniki";
                    break;
                case Type.Doctor:
                    result = "Zdravniki";
                    break;
                case Type.Physiotherapist:
                    result = "Fizioterapevti";
                    break;
                case Type.TeamLeader:
                    result = "VodjeMostev";
                    break;
                case Type.Referee1:
                    result = "Sodniki";
                    break;
                case Type.Referee2:
                    result = "Sodniki";
                    break;
                case Type.Delegate:
                    result = "Delegati";
                    break;
                case Type.Timer:
                    result = "Casomerilci";
                    break;
                case Type.Attendee:
                    result = "Spremljevalci";
                    break;
                case Type.Recorder:
                    result = "Zapisnikarji";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Joins the times of all disqualification rows with commas, each converted from its
        /// sekunda column by Time.SecondsToMinute. Two rows give "a,b" with no trailing comma, and
        /// a missing table or no rows give an empty string. The two properties below work the same
        /// way on their own tables.
        /// </summary>
        public string DisqualificationsAll
        {
            get
            {
                if (disqualifications == null) return "";
                string result = "";
                for (int i = 0; i < disqualifications.Rows.Count; i++)
                {
                    result += (result.Length == 0 ? "" : ",");
                    result += Time.SecondsToMinute((Common.CheckNum(disqualifications.Rows[i]["sekunda"])));
                }
                return (result);
            }
        }

        public string SuspensionsAll
        {
            get
            {
                if (suspensions == null) return "";
                string result = "";
                for (int i = 0; i < suspensions.Rows.Count; i++)
                {
                    result += (result.Length == 0 ? "" : ",");
                    result += Time.SecondsToMinute((Common.CheckNum(suspensions.Rows[i]["sekunda"])));
                }
                return (result);
            }
        }

        public string RemindersAll
        {
            get
            {
                if (reminders == null) return "";
                string result = "";
                for (int i = 0; i < reminders.Rows.Count; i++)
                {
                    result += (result.Length == 0 ? "" : ",");
                    result += Time.SecondsToMinute((Common.CheckNum(reminders.Rows[i]["sekunda"])));
                }
                return (result);
            }
        }

        /// <summary>
        /// Replaces the table rather than merging into it. Load passes the result of a SELECT id,
        /// sekunda query, and the Add methods rely on those two column names when they build new
        /// rows.
        /// </summary>
        public void SetDisqualifications(DataTable disqualifications)
        {
            this.disqualifications = disqualifications;
        }

        public void SetSuspensions(DataTable suspensions)
        {
            this.suspensions = suspensions;
        }

        public void SetReminders(DataTable reminders)
        {
            this.reminders = reminders;
        }

        /// <summary>
        /// Reads one person by id from the role's table, then their three kinds of personal events.
        /// When no row matches, it returns a placeholder with id 0, name "-", licence -1 and an
        /// empty password, and that placeholder's event tables stay null.
        /// </summary>
        public static Official Load(int idOfficial, Type type, Match.TeamSide side, int idMatch, Sqlite db)
        {
            string q = string.Empty;
            DataTable dt = null;
            try
            {
                // Only Attendee rows ask for the separate imepriimek column. Other roles go
                // through the first constructor, which copies ime.
                q = "   SELECT id, ime, licenca, geslo "
                + (type == Type.Attendee ? ", imepriimek" : "")
                + "    FROM " + Official.GetTableName(type)
                + "    WHERE id=" + idOfficial;

                dt = db.GetDataTable(q);
            }
            catch (Exception)
            {
                // If the first query throws, it is retried with ime aliased as imepriimek, so the
                // column exists for Attendee either way and the later read of imepriimek still
                // works. An exception from this second query reaches the caller.
                q = "   SELECT id, ime, licenca, geslo, ime AS imepriimek "
                + "    FROM " + Official.GetTableName(type)
                + "    WHERE id=" + idOfficial;

                dt = db.GetDataTable(q);
            }
            if (dt.Rows.Count <= 0)
            {
                return (new Official(0, type, "-", -1, side, ""));
            }
            string oName = dt.Rows[0]["ime"].ToString();
            // CheckNum turns the stored licence into an int, while name and password are taken as
            // text.
            int oLicenseNb = Common.CheckNum(dt.Rows[0]["licenca"]);
            string oPassword = dt.Rows[0]["geslo"].ToString();

            Official official;
            if (type == Type.Attendee)
            {
                string onameSurname = dt.Rows[0]["imepriimek"].ToString();
                official = new Official(idOfficial, type, oName, onameSurname, oLicenseNb, side, oPassword);
            }
            else
            {
                official = new Official(idOfficial, type, oName, oLicenseNb, side, oPassword);
            }

            // Each event kind is fetched with the same two columns, in whatever order the database
            // returns them. Only AddSuspension keeps its table sorted afterwards.
            q = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)Events.aEvent.Type.OfficialDisqualification + " AND id_oseba=" + idOfficial;
            official.SetDisqualifications(db.GetDataTable(q));

            q = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)Events.aEvent.Type.OfficialSuspension + " AND id_oseba=" + idOfficial;
            official.SetSuspensions(db.GetDataTable(q));


            q = "SELECT id, sekunda FROM Dogodki WHERE tip=" + (int)Events.aEvent.Type.OfficialReminder + " AND id_oseba=" + idOfficial;
            official.SetReminders(db.GetDataTable(q));

            return (official);
        }

        /// <summary>
        /// Writes back only the name and licence and sets the spremenjen flag; type, side,
        /// nameSurname and password are not written. It opens and closes its own connection to the
        /// current match database instead of using one passed in.
        /// </summary>
        public void Save()
        {
            if (Id == 0) return;
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string q = "UPDATE " + TableName + " SET "
                + "    spremenjen=1, "
                + "    ime='" + Common.StringToSql(Name) + "', "
                + "    licenca=" + Common.IntToSql(LicenseNb)
                + " WHERE id=" + Id;
            db.ExecuteNonQuery(q);
            db.Close();
        }

        /// <summary>
        /// Records a reminder at the given second. Events.Add returns the new event id, and a value
        /// of zero or less means nothing was recorded, so the local table is then left unchanged.
        /// </summary>
        internal void AddReminder(int sec)
        {
            if (Id == 0) return;
            int idDogodek = Globals.CurrentMatch.Events.Add(new Events.OfficialEvent(this, sec, Events.aEvent.Type.OfficialReminder));
            if (idDogodek <= 0) return;
            Globals.CurrentMatch.Events.MakeUniqOfficialEvent(idDogodek);

            // pobrišemo vse ostale opomine, saj lahko obstaja en sam
            reminders.Rows.Clear();

            // dodamo novega
            DataRow dr = reminders.NewRow();
            dr["id"] = idDogodek;
            dr["sekunda"] = sec;
            reminders.Rows.Add(dr);
        }

        /// <summary>
        /// Unlike reminders and disqualifications, several suspensions are kept. The new row is
        /// inserted so the table stays in ascending order of sekunda, provided it was ordered
        /// before.
        /// </summary>
        internal void AddSuspension(int sec)
        {
            if (Id == 0) return;
            int idDogodek = Globals.CurrentMatch.Events.Add(new Events.OfficialEvent(this, sec, Events.aEvent.Type.OfficialSuspension));
            if (idDogodek <= 0) return;

            // dodamo novega

            DataRow dr = suspensions.NewRow();
            dr["id"] = idDogodek;
            dr["sekunda"] = sec;
            if (suspensions.Rows.Count <= 0)
            {
                suspensions.Rows.Add(dr);
            }
            else
            {
                // A time no later than the first row goes straight to the front, which skips the
                // scan.
                if (Common.CheckNum(suspensions.Rows[0]["sekunda"], 0) >= sec)
                {
                    suspensions.Rows.InsertAt(dr, 0);
                }
                else
                {
                    // Defaults to the end, so a time later than every row is appended. Example:
                    // rows 120 and 300 with sec 200 stop at i=1 and give 120, 200, 300. With sec
                    // 400, idxInsert stays at 2 and the row is appended. An equal time is placed
                    // before the existing one.
                    int idxInsert = suspensions.Rows.Count;
                    for (int i = 0; i < suspensions.Rows.Count; ++i)
                    {
                        int suspension = Common.CheckNum(suspensions.Rows[i]["sekunda"], 0);
                        if (suspension > sec)
                        {
                            idxInsert = i;
                            break;
                        }
                        else if (suspension == sec)
                        {
                            idxInsert = i;
                            break;
                        }
                    }
                    suspensions.Rows.InsertAt(dr, idxInsert);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as AddReminder on the disqualification table, so only one
        /// disqualification is held locally after a successful add.
        /// </summary>
        internal void AddDisqualification(int sec)
        {
            if (Id == 0) return;
            int idDogodek = Globals.CurrentMatch.Events.Add(new Events.OfficialEvent(this, sec, Events.aEvent.Type.OfficialDisqualification));
            if (idDogodek <= 0) return;
            Globals.CurrentMatch.Events.MakeUniqOfficialEvent(idDogodek);

            // pobrišemo vse ostale opomine, saj lahko obstaja en sam
            disqualifications.Rows.Clear();

            // dodamo novega
            DataRow dr = disqualifications.NewRow();
            dr["id"] = idDogodek;
            dr["sekunda"] = sec;
            disqualifications.Rows.Add(dr);
        }

        /// <summary>
        /// Returns the column of the match record that holds the person's id for this role. For the
        /// four team roles, any side other than Home, including None, gives the guest column; other
        /// roles ignore side. A value outside the enum gives an empty string.
        /// </summary>
        internal static string GetFieldName(Type type, Match.TeamSide side)
        {
            string result = "";
            switch (type)
            {
                case Official.Type.Coach:
                    result = side == Match.TeamSide.Home ? "id_trener_domaci" : "id_trener_gosti";
                    break;
                case Official.Type.CoachAssistant:
                    result = side == Match.TeamSide.Home ? "id_trener_pomocnik_domaci" : "id_trener_pomocnik_gosti";
                    break;
                case Official.Type.Physiotherapist:
                    result = side == Match.TeamSide.Home ? "id_fizioterapevt_domaci" : "id_fizioterapevt_gosti";
                    break;
                case Official.Type.TeamLeader:
                    result = side == Match.TeamSide.Home ? "id_vodja_mostva_domaci" : "id_vodja_mostva_gosti";
                    break;
                case Official.Type.Doctor:
                    result = "id_zdravnik";
                    break;
                case Official.Type.Referee1:
                    result = "id_sodnik_1";
                    break;
                case Official.Type.Referee2:
                    result = "id_sodnik_2";
                    break;
                case Official.Type.Delegate:
                    result = "id_delegat";
                    break;
                case Official.Type.Timer:
                    result = "id_casomerilec";
                    break;
                case Official.Type.Attendee:
                    result = "id_spremljevalec";
                    break;
                case Official.Type.Recorder:
                    result = "id_zapisnikar";
                    break;
            }
            return result;
        }
        #endregion

        #region properties
        /// <summary>
        /// Returns the second in the first row, or -1 when there is no table or no row; an
        /// unreadable value becomes 0 through the CheckNum default. Reminder and Suspension below
        /// follow the same rule. For suspensions, row 0 is the earliest only when the table is
        /// sorted: AddSuspension keeps it sorted, but rows read by Load come in database order.
        /// </summary>
        public int Disqualification
        {
            get
            {
                if (disqualifications == null) return -1;
                if (disqualifications.Rows.Count <= 0) return -1;
                return Common.CheckNum(disqualifications.Rows[0]["sekunda"], 0);
            }
        }

        public int Reminder
        {
            get
            {
                if (reminders == null) return -1;
                if (reminders.Rows.Count <= 0) return -1;
                return Common.CheckNum(reminders.Rows[0]["sekunda"], 0);
            }
        }

        public int Suspension
        {
            get
            {
                if (suspensions == null) return -1;
                if (suspensions.Rows.Count <= 0) return -1;
                return Common.CheckNum(suspensions.Rows[0]["sekunda"], 0);
            }
        }

        /// <summary>
        /// Copies every suspension second into a new list and sorts it ascending, so callers get an
        /// ordered list whatever the table order. The list is empty when the table is null.
        /// </summary>
        public List<int> SuspensionsArray
        {
            get
            {
                List<int> susp = new List<int>();
                if (suspensions != null)
                {
                    for (int i = 0; i < suspensions.Rows.Count; ++i)
                    {
                        susp.Add(Common.CheckNum(suspensions.Rows[i]["sekunda"], 0));
                    }
                }
                return (susp.OrderBy(x => x).ToList());
            }
        }
        #endregion

        #region internal funciton

        /// <summary>
        /// Hashes the upper-cased input with Common.Md5Hash, upper-cases the hash and compares it
        /// exactly with the stored password. The stored value must therefore be in upper case, and
        /// a null input throws on ToUpper.
        /// </summary>
        internal bool IsPassword(string password)
        {
            string pw = Common.Md5Hash(password.ToUpper());
            return (pw.ToUpper() == Password);
        }

        /// <summary>
        /// True when this person is the one recorded as having signed off. Referees and the
        /// delegate are checked against the match-wide record for their own role, and every other
        /// role against the record kept for their team side. Both role and id must match, so the
        /// same id in another role does not count.
        /// </summary>
        internal bool HasSignedOff
        {
            get
            {
                switch (OfficialType)
                {
                    case Official.Type.Referee1:
                    case Official.Type.Referee2:
                    case Official.Type.Delegate:
                        Official official = Globals.CurrentMatch.SignedOffOfficial(OfficialType);
                        if (official == null) return false;
                        return (official.OfficialType == OfficialType && official.Id == Id);
                    default:
                        official = Globals.CurrentMatch.TeamSignedOffOfficial(Side);
                        if (official == null) return false;
                        return (official.OfficialType == OfficialType && official.Id == Id);
                }
            }
        }

        /// <summary>
        /// Finds which team a person serves by checking the team-role columns of the first Tekma
        /// row in a fixed order and returning the side of the first column that holds idOseba. An
        /// id of 0, an empty table, or an id found only in match-wide roles gives None. If one id
        /// sits in both a home and a guest column, the earlier column wins, so coach home is
        /// checked before coach guest.
        /// </summary>
        internal static Match.TeamSide GetTeamSide(int idOseba, int idMatch, Sqlite db)
        {
            if (Common.CheckNum(idOseba) == 0) return Match.TeamSide.None;

            string q = "SELECT id_trener_domaci, id_trener_gosti, id_trener_pomocnik_domaci, id_trener_pomocnik_gosti, id_vodja_mostva_domaci, id_vodja_mostva_gosti, id_fizioterapevt_domaci, id_fizioterapevt_gosti FROM Tekma ";
            DataTable dt = db.GetDataTable(q);
            if (dt.Rows.Count <= 0)
            {
                return Match.TeamSide.None;
            }
            if (Common.CheckNum(dt.Rows[0]["id_trener_domaci"], 0) == idOseba)
            {
                return Match.TeamSide.Home;
            }
            if (Common.CheckNum(dt.Rows[0]["id_trener_gosti"], 0) == idOseba)
            {
                return Match.TeamSide.Guest;
            }
            if (Common.CheckNum(dt.Rows[0]["id_trener_pomocnik_domaci"], 0) == idOseba)
            {
                return Match.TeamSide.Home;
            }
            if (Common.CheckNum(dt.Rows[0]["id_trener_pomocnik_gosti"], 0) == idOseba)
            {
                return Match.TeamSide.Guest;
            }
            if (Common.CheckNum(dt.Rows[0]["id_vodja_mostva_domaci"], 0) == idOseba)
            {
                return Match.TeamSide.Home;
            }
            if (Common.CheckNum(dt.Rows[0]["id_vodja_mostva_gosti"], 0) == idOseba)
            {
                return Match.TeamSide.Guest;
            }
            if (Common.CheckNum(dt.Rows[0]["id_fizioterapevt_domaci"], 0) == idOseba)
            {
                return Match.TeamSide.Home;
            }
            if (Common.CheckNum(dt.Rows[0]["id_fizioterapevt_gosti"], 0) == idOseba)
            {
                return Match.TeamSide.Guest;
            }
            return Match.TeamSide.None;
        }
        #endregion

        #region private variables
        private int id;
        /// <summary>
        /// These event tables have id and sekunda columns and stay null until Load or a Set method
        /// assigns them. The text and number properties handle null, but the Add methods do not.
        /// </summary>
        private DataTable disqualifications;
        private DataTable suspensions;
        private DataTable reminders;
        public string name;
        public string nameSurname;
        public int licenseNb;
        private Match.TeamSide side;
        private string password;
        private Type officialType;
        #endregion
    }
}
