using System.Data.SQLite;

namespace SELVIVEX.Classes.Events
{
    /// <summary>
    /// Base of every match event. It holds the row id, the second and the type; each subclass
    /// implements iEvent itself (description, dialog, save, update, load).
    /// </summary>
    public abstract class aEvent
    {
        /// <summary>
        /// The values are stored in Dogodki.tip (PlayerAttack is 25): add new members only at the
        /// end.
        /// </summary>
        public enum Type
        {
            Unknown,
            MatchStart1Half,
            MatchStart2Half,
            MatchStart1Overtime,
            MatchStart2Overtime,
            MatchStartShootout,
            MatchStop1Half,
            MatchStop2Half,
            MatchStop1Overtime,
            MatchStop2Overtime,
            MatchStopShootout,
            TimeoutA11,
            TimeoutA12,
            TimeoutA21,
            TimeoutA22,
            TimeoutB11,
            TimeoutB12,
            TimeoutB21,
            TimeoutB22,
            PlayerReminder,
            PlayerSuspension,
            PlayerDisqualification,
            PlayerGoal,
            Player7m,
            PlayerOtherAction,
            PlayerAttack,
            GoalkeeperActive,
            OfficialReminder,
            OfficialSuspension,
            OfficialDisqualification,
            PlayerDataChange,
        }

        /// <summary>
        /// The Dogodki row id; 0 until the event is saved.
        /// </summary>
        public int Id { get; set; }
        public int Seconds { get; set; }
        public Type EventType { get; set; }

        /// <summary>
        /// The minute the second falls in, counted from 1 (61 s is minute 2).
        /// </summary>
        public string Minute
        {
            get { return Time.SecondsToMinute(Seconds).ToString(); }
        }

        /// <summary>
        /// Period and timeout events belong to the recorder: the statistics app neither edits nor
        /// creates them. Player and official events say otherwise for themselves.
        /// </summary>
        public bool CanStatisticEdit
        {
            get { return false; }
        }

        public bool CanStatisticCreate
        {
            get { return false; }
        }

        public int GetEventType()
        {
            return (int)EventType;
        }

        /// <summary>
        /// The main app deletes the row. The statistics app sends the deletion to the main app
        /// (for events it may edit) and drops the event from its own list.
        /// </summary>
        public void Delete()
        {
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                if (((iEvent)this).CanStatisticEdit)
                {
                    CommStatisticsApp.SendDeleteEvent((iEvent)this);
                    if (Globals.CurrentMatch != null)
                    {
                        Globals.CurrentMatch.Events.Delete((iEvent)this);
                    }
                }
                return;
            }

            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            db.ExecuteNonQuery("DELETE FROM Dogodki WHERE id=@id", new SQLiteParameter("@id", Id));
            db.Close();
        }

        /// <summary>
        /// Saves a row of only the type and the second (period and timeout events). The row id
        /// is read on the same connection before Close.
        /// </summary>
        protected int SaveTypeAndSecond()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            db.ExecuteNonQuery("INSERT INTO Dogodki (tip, sekunda) VALUES (@tip, @sekunda)",
                new SQLiteParameter("@tip", (int)this.EventType), new SQLiteParameter("@sekunda", this.Seconds));
            this.Id = ValtaVik.Common.CheckNum(db.ExecuteScalar("SELECT last_insert_rowid()"), 0);
            db.Close();
            return this.Id;
        }

        /// <summary>
        /// Only the second changes. The statistics app sends the change only when
        /// CanStatisticEdit is set.
        /// </summary>
        protected void UpdateSecond()
        {
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                if (((iEvent)this).CanStatisticEdit)
                {
                    CommStatisticsApp.SendEventUpdate((iEvent)this);
                }
                return;
            }
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            db.ExecuteNonQuery("UPDATE Dogodki SET sekunda=@sekunda WHERE id=@id",
                new SQLiteParameter("@sekunda", this.Seconds), new SQLiteParameter("@id", this.Id));
            db.Close();
            Globals.CurrentMatch.Events.EventsPosition++;
        }

        /// <summary>
        /// Builds the event of a Dogodki row by its type. Returns null for an unknown type or a
        /// missing row.
        /// </summary>
        public static iEvent Load(int id, int type, int idMatch, Sqlite db)
        {
            switch ((Type)type)
            {
                case Type.MatchStart1Half:
                case Type.MatchStart2Half:
                case Type.MatchStart1Overtime:
                case Type.MatchStart2Overtime:
                case Type.MatchStartShootout:
                    return SetId(Start.Load(id, type, idMatch, db), id);
                case Type.MatchStop1Half:
                case Type.MatchStop2Half:
                case Type.MatchStop1Overtime:
                case Type.MatchStop2Overtime:
                case Type.MatchStopShootout:
                    return SetId(Stop.Load(id, type, idMatch, db), id);
                case Type.TimeoutA11:
                case Type.TimeoutA12:
                case Type.TimeoutA21:
                case Type.TimeoutA22:
                case Type.TimeoutB11:
                case Type.TimeoutB12:
                case Type.TimeoutB21:
                case Type.TimeoutB22:
                    return SetId(Timeout.Load(id, type, idMatch, db), id);
                case Type.PlayerReminder:
                case Type.PlayerSuspension:
                case Type.PlayerDisqualification:
                case Type.PlayerGoal:
                case Type.Player7m:
                case Type.PlayerOtherAction:
                case Type.PlayerAttack:
                case Type.GoalkeeperActive:
                    return SetId(PlayerEvent.Load(id, type, idMatch, db), id);
                case Type.OfficialReminder:
                case Type.OfficialSuspension:
                case Type.OfficialDisqualification:
                    return SetId(OfficialEvent.Load(id, type, idMatch, db), id);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The subclasses' Load builds the event without its row id.
        /// </summary>
        private static iEvent SetId(iEvent evt, int id)
        {
            if (evt != null)
            {
                evt.Id = id;
            }
            return evt;
        }

        /// <summary>
        /// The event as its own class, so that serializing it writes that class's members.
        /// </summary>
        public static iEvent CastToRealType(iEvent evt)
        {
            if (evt is PlayerEvent)
            {
                return (PlayerEvent)evt;
            }
            if (evt is OfficialEvent)
            {
                return (OfficialEvent)evt;
            }
            if (evt is Start)
            {
                return (Start)evt;
            }
            if (evt is Stop)
            {
                return (Stop)evt;
            }
            if (evt is Timeout)
            {
                return (Timeout)evt;
            }
            return evt;
        }
    }
}
