/*
 * Start events mark the beginning of a match period and are built in two ways: from the live clock
 * when recorded, or from a stored type and second when aEvent.Load reads a Dogodki row and then
 * sets the Id. They save only their type and second through the aEvent helpers, and an update
 * changes only the second. Their Slovenian description doubles as the statistics text.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SELVIVEX.Classes.Events
{
    /// <summary>
    /// Marks the start of a period. It is stored with only its type and second.
    /// </summary>
    class Start : aEvent, iEvent
    {
        /// <summary>
        /// Picks the start type from the current period (Unknown counts as the first half). The
        /// second is the current time rounded down to a whole minute, e.g. 1801 s becomes 1800.
        /// </summary>
        public Start()
        {
            aEvent.Type evtType = aEvent.Type.MatchStart1Half;
            switch (Globals.Time.Period)
            {
                case Time.PeriodName.Half2:
                    evtType = aEvent.Type.MatchStart2Half;
                    break;
                case Time.PeriodName.Overtime1:
                    evtType = aEvent.Type.MatchStart1Overtime;
                    break;
                case Time.PeriodName.Overtime2:
                    evtType = aEvent.Type.MatchStart2Overtime;
                    break;
                case Time.PeriodName.Shootout:
                    evtType = aEvent.Type.MatchStartShootout;
                    break;
            }

            this.EventType = evtType;
            // Dividing by 60d gives a double so Math.Floor can be applied; 2759 s gives 45.98,
            // floored to 45, times 60 is 2700.
            this.Seconds = (int)(60 * Math.Floor(Globals.Time.SecondsFromStart / 60d));
        }

        public Start(aEvent.Type type, int seconds)
        {
            this.EventType = type;
            this.Seconds = seconds;
        }

        public string Description
        {
            get
            {
                // Any type other than the five start types is described as "".
                string description = "";
                switch (this.EventType)
                {
                    case aEvent.Type.MatchStart1Half:
                        description = "Začetek 1. polčasa.";
                        break;
                    case aEvent.Type.MatchStart2Half:
                        description = "Začetek 2. polčasa.";
                        break;
                    case aEvent.Type.MatchStart1Overtime:
                        description = "Začetek 1. podaljška.";
                        break;
                    case aEvent.Type.MatchStart2Overtime:
                        description = "Začetek 2. podaljška";
                        break;
                    case aEvent.Type.MatchStartShootout:
                        description = "Začetek sedemmetrovk";
                        break;
                }
                return description;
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
            return new Dialogs.Events.Start(this);
        }

        public int Save()
        {
            // Returns the new row id, which SaveTypeAndSecond also stores in Id.
            return SaveTypeAndSecond();
        }

        public void Update()
        {
            // Start has no CanStatisticEdit of its own, so the base's false applies and the
            // statistics app sends nothing.
            UpdateSecond();
        }

        public static iEvent Load(int idDogodek, int type, int idMatch, Sqlite db)
        {
            // Only the second is read here; the type comes from the caller's value of tip.
            DataTable dtEvent = db.GetDataTable("SELECT id, sekunda FROM Dogodki WHERE id=@id", new SQLiteParameter("@id", idDogodek));
            // A missing row gives null, which aEvent.SetId passes on unchanged.
            if (dtEvent.Rows.Count < 1)
                return null;

            int seconds = ValtaVik.Common.CheckNum(dtEvent.Rows[0]["sekunda"], 0);
            // Id stays unset here; aEvent.Load assigns it after this returns.
            return new Start((aEvent.Type)type, seconds);
        }
    }
}
