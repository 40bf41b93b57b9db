/*
 * Marks the end of a match period, either half, either overtime or the shootout, as an event at a
 * whole-minute second. The parameterless constructor derives the type and time from the live match
 * clock, while the (type, seconds) constructor serves Load and callers that already know both.
 * Save and Update store only type and second in the Dogodki table of the current match database,
 * and in the statistics app Update forwards the event instead of writing. Description gives the
 * period-end text, and StatsDescription reuses it.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace SELVIVEX.Classes.Events
{
    class Stop : aEvent, iEvent
    {
        public Stop()
        {
            // Stays MatchStop1Half when no match is current or the clock's period is none of the
            // five cases below; startEvent then stays null and no adjustment is made.
            aEvent.Type evtType = aEvent.Type.MatchStop1Half;
            iEvent startEvent = null;
            if (Globals.CurrentMatch != null)
            {
                // Each period maps to its own stop type and to the matching start event, looked up
                // by type among the current match's events.
                switch (Globals.Time.Period)
                {
                    case Time.PeriodName.Half1:
                        evtType = aEvent.Type.MatchStop1Half;
                        startEvent = Globals.CurrentMatch.Events.FindByType(aEvent.Type.MatchStart1Half);
                        break;
                    case Time.PeriodName.Half2:
                        evtType = aEvent.Type.MatchStop2Half;
                        startEvent = Globals.CurrentMatch.Events.FindByType(aEvent.Type.MatchStart2Half);
                        break;
                    case Time.PeriodName.Overtime1:
                        evtType = aEvent.Type.MatchStop1Overtime;
                        startEvent = Globals.CurrentMatch.Events.FindByType(aEvent.Type.MatchStart1Overtime);
                        break;
                    case Time.PeriodName.Overtime2:
                        evtType = aEvent.Type.MatchStop2Overtime;
                        startEvent = Globals.CurrentMatch.Events.FindByType(aEvent.Type.MatchStart2Overtime);
                        break;
                    case Time.PeriodName.Shootout:
                        evtType = aEvent.Type.MatchStopShootout;
                        startEvent = Globals.CurrentMatch.Events.FindByType(aEvent.Type.MatchStartShootout);
                        break;
                }
            }

            this.EventType = evtType;
            // The second is rounded down to a whole minute, for example SecondsFromStart 1835
            // gives floor(1835/60)=30, so 1800.
            this.Seconds = (int)(60 * Math.Floor(Globals.Time.SecondsFromStart / 60d));

            // A stop may not fall at or before its period's start. For example, with start at 1800
            // and stop at 1800, the stop becomes 60*floor(1860/60)=1860; a start at 1830 also
            // gives 1860, the next whole minute after the start.
            if(startEvent != null && startEvent.Seconds >= this.Seconds){
                this.Seconds = (int)(60 * (Math.Floor((startEvent.Seconds + 60) / 60d)));
            }
        }

        public Stop(aEvent.Type type, int seconds)
        {
            this.EventType = type;
            this.Seconds = seconds;
        }

        public string Description
        {
            get
            {
                string description = "";
                switch (this.EventType)
                {
                    case aEvent.Type.MatchStop1Half:
                        description = "Konec 1. polčasa.";
                        break;
                    case aEvent.Type.MatchStop2Half:
                        description = "Konec 2. polčasa.";
                        break;
                    case aEvent.Type.MatchStop1Overtime:
                        description = "Konec 1. podaljška.";
                        break;
                    case aEvent.Type.MatchStop2Overtime:
                        description = "Konec 2. podaljška";
                        break;
                    case aEvent.Type.MatchStopShootout:
                        description = "Konec sedemmetrovk";
                        break;
                }
                return description;
            }
        }

        /// <summary>
        /// Statistics use the same text as Description.
        /// </summary>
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
            return new Dialogs.Events.Stop(this);
        }

        /// <summary>
        /// Only type and second are stored, and the id from last_insert_rowid on this same
        /// connection becomes Id.
        /// </summary>
        public int Save()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            string query = "INSERT INTO Dogodki (tip, sekunda) VALUES (" + (int)this.EventType + ", " + this.Seconds + ")";
            db.ExecuteNonQuery(query);
            query = "SELECT last_insert_rowid()";
            this.Id = ValtaVik.Common.CheckNum(db.ExecuteScalar(query), 0);
            db.Close();
            return this.Id;
        }

        /// <summary>
        /// In the statistics app the event is sent only if CanStatisticEdit allows it, and nothing
        /// is written locally; otherwise only the second of row Id is rewritten.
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
            string query = "UPDATE Dogodki SET sekunda=" + this.Seconds + " WHERE id=" + this.Id;
            db.ExecuteNonQuery(query);
            db.Close();
        }

        /// <summary>
        /// Returns null when the row is missing; the stop type comes from the caller's type
        /// argument, and idMatch is not needed here.
        /// </summary>
        public static iEvent Load(int idDogodek, int type, int idMatch, Sqlite db)
        {
            int seconds = 0;
            string query = "SELECT id, sekunda FROM Dogodki WHERE id=" + idDogodek;
            DataTable dtEvent = db.GetDataTable(query);
            if (dtEvent.Rows.Count < 1)
                return null;

            seconds = ValtaVik.Common.CheckNum(dtEvent.Rows[0]["sekunda"],0);
            return new Stop((aEvent.Type)type, seconds);
        }
    }
}
