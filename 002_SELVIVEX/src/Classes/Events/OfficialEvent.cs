/*
 * Records a sanction against a team official, either a reminder, suspension or disqualification,
 * at a match second, and stores it in the current match's SQLite database. Save inserts a Dogodki
 * row with the official's id and type and reads the new row id back into Id. Update changes only
 * the second, or in the statistics app returns without writing. Load reads the row back, resolves
 * the official's team side, loads the official, and builds the event with the type the caller
 * passes. The three description properties render the same type as long, statistics and short
 * texts, and give an empty string for any other type.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace SELVIVEX.Classes.Events
{
    class OfficialEvent : aEvent, iEvent
    {
        /// <summary>
        /// Set only by the three-argument constructor; the (type, seconds) constructor leaves it
        /// null, while the descriptions and Save read its Name, Role, Id and OfficialType.
        /// </summary>
        private Official official = null;

        public Official Official
        {
            get
            {
                return this.official;
            }
        }

        /// <summary>
        /// The attribute makes Newtonsoft.Json call this constructor when deserializing, matching
        /// JSON properties to the official, seconds and type parameters by name.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        public OfficialEvent(Official official, int seconds, aEvent.Type type)
        {
            this.official = official;
            this.EventType = type;
            this.Seconds = seconds;
        }

        public OfficialEvent(aEvent.Type type, int seconds)
        {
            this.EventType = type;
            this.Seconds = seconds;
        }

        public Form EventDialog()
        {
            return new Dialogs.Events.OfficialEvent(this);
        }

        /// <summary>
        /// Yields role in brackets followed by name, for example a reminder for a coach reads "UO
        /// Opomin [role] name"; any other event type gives "".
        /// </summary>
        public string Description
        {
            get
            {
                string description = "";
                switch (this.EventType)
                {
                    case aEvent.Type.OfficialReminder:
                        description = "UO Opomin [" + this.official.Role + "] " + this.official.Name;
                        break;
                    case aEvent.Type.OfficialSuspension:
                        description = "UO Izklj. [" + this.official.Role + "] " + this.official.Name;
                        break;
                    case aEvent.Type.OfficialDisqualification:
                        description = "UO Diskv. [" + this.official.Role + "] " + this.official.Name;
                        break;
                }
                return description;
            }
         }

        /// <summary>
        /// Same three types as Description, but with the name first and the full sanction wording
        /// after a dash.
        /// </summary>
        public string StatsDescription
        {
            get
            {
                string description = "";
                switch (this.EventType)
                {
                    case aEvent.Type.OfficialReminder:
                        description = this.official.Name + " [" + this.official.Role + "] - Opomin uradni osebi";
                        break;
                    case aEvent.Type.OfficialSuspension:
                        description = this.official.Name + " [" + this.official.Role + "] - Izključitev uradne osebe";
                        break;
                    case aEvent.Type.OfficialDisqualification:
                        description = this.official.Name + " [" + this.official.Role + "] - Diskvalifikacija uradne osebe";
                        break;
                }
                return description;
            }
        }

        /// <summary>
        /// Because this is false, Update in the statistics app sends nothing and writes nothing, so
        /// such events cannot be edited from there.
        /// </summary>
        public bool CanStatisticEdit
        {
            get
            {
                return false;
            }
        }

        public bool HasStatisticData
        {
            get
            {
                return true;
            }
        }

        public string ShortDescription
        {
            get
            {
                string description = "";
                switch (this.EventType)
                {
                    case aEvent.Type.OfficialReminder:
                        description = "UO Opomin";
                        break;
                    case aEvent.Type.OfficialSuspension:
                        description = "UO Izključitev";
                        break;
                    case aEvent.Type.OfficialDisqualification:
                        description = "UO Diskvalifikacija";
                        break;
                }
                return description;
            }
        }

        /// <summary>
        /// last_insert_rowid is per connection, so it must run on the same db object that did the
        /// INSERT and before Close; the result is both stored in Id and returned.
        /// </summary>
        public int Save()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string query = "INSERT INTO Dogodki (tip, sekunda, id_oseba, id_oseba_tip) VALUES (" + (int)EventType + ", " + Seconds + ", " + this.official.Id + ", " + (int)this.official.OfficialType + ")";
            db.ExecuteNonQuery(query);
            query = "SELECT last_insert_rowid()";
            this.Id = ValtaVik.Common.CheckNum(db.ExecuteScalar(query), 0);
            db.Close();
            return this.Id;
        }

        /// <summary>
        /// Outside the statistics app only the second is rewritten; type and official stay as
        /// saved, and Id must already be set by Save or Load.
        /// </summary>
        public void Update()
        {
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                if (this.CanStatisticEdit)
                {
                    CommStatisticsApp.SendEventUpdate(this);
                }
                return;
            }
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string query = "UPDATE Dogodki SET " + 
                        "   sekunda=" + Seconds +
                        " WHERE id=" + Id;
            db.ExecuteNonQuery(query);

            // EventsPosition is advanced only after a real database write, never on the
            // statistics-app path.
            Globals.CurrentMatch.Events.EventsPosition++;

            db.Close();
        }

        /// <summary>
        /// Returns null when no row has this id. The event type comes from the caller rather than
        /// from the row, and idMatch and db are used to resolve the official's side and load the
        /// official.
        /// </summary>
        public static iEvent Load(int idDogodek, int type, int idMatch, Sqlite db)
        {
            string query = "SELECT id, sekunda, id_oseba, id_oseba_tip FROM Dogodki WHERE id=" + idDogodek;
            DataTable dtEvent = db.GetDataTable(query);
            if (dtEvent.Rows.Count < 1)
                return null;

            int seconds = ValtaVik.Common.CheckNum(dtEvent.Rows[0]["sekunda"], 0);
            int idOfficial = ValtaVik.Common.CheckNum(dtEvent.Rows[0]["id_oseba"], 0);
            // id_oseba_tip holds the integer that Save wrote from OfficialType, cast back to the
            // enum.
            Official.Type officialType = (Official.Type)ValtaVik.Common.CheckNum(dtEvent.Rows[0]["id_oseba_tip"], 0);
            Match.TeamSide side = Official.GetTeamSide(idOfficial, idMatch, db);

            Official official = Official.Load(idOfficial, officialType, side, idMatch, db);

            return new OfficialEvent(official, seconds, (aEvent.Type)type);
        }
    }
}
