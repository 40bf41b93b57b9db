using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using Newtonsoft.Json;
using SELVIVEX.Dialogs;

namespace SELVIVEX.Classes.Events
{
    /// <summary>
    /// A team timeout. The type names the slot: A is the home team, B the guest team, then the
    /// half and the first or second timeout in it (TimeoutA21: home, 2nd half, 1st timeout).
    /// </summary>
    class Timeout : aEvent, iEvent
    {
        [JsonConstructor]
        public Timeout(aEvent.Type type, int seconds)
        {
            this.EventType = type;
            this.Seconds = seconds;
        }

        public bool IsHome
        {
            get { return this.EventType >= aEvent.Type.TimeoutA11 && this.EventType <= aEvent.Type.TimeoutA22; }
        }

        /// <summary>
        /// The team's name; "" without a current match.
        /// </summary>
        [JsonIgnore]
        public string Team
        {
            get
            {
                if (Globals.CurrentMatch == null || Globals.CurrentMatch.Data == null)
                    return "";
                return ValtaVik.Common.CheckStr(Globals.CurrentMatch.Data[IsHome ? "domaci" : "gosti"]);
            }
        }

        public string Description
        {
            get
            {
                return "Timeout " + (IsHome ? "A" : "B") + " " + Team;
            }
        }

        public string StatsDescription
        {
            get
            {
                return Description;
            }
        }

        public bool HasStatisticData
        {
            get
            {
                return true;
            }
        }

        public Form EventDialog()
        {
            return new TeamTimeout(this.EventType, Team);
        }

        public int Save()
        {
            return SaveTypeAndSecond();
        }

        public void Update()
        {
            UpdateSecond();
        }

        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public static iEvent Load(int idDogodek, int type, int idMatch, Sqlite db)
        {
            DataTable dtEvent = db.GetDataTable("SELECT id, sekunda FROM Dogodki WHERE id=@id", new SQLiteParameter("@id", idDogodek));
            if (dtEvent.Rows.Count < 1)
                return null;

            int seconds = ValtaVik.Common.CheckNum(dtEvent.Rows[0]["sekunda"], 0);
            return new Timeout((aEvent.Type)type, seconds);
        }
    }
}
