/*
 * Models one player event in a handball match: a goal, a 7m throw, an attack or other statistics
 * action, a goalkeeper, reminder, suspension or disqualification entry, with optional shot zone,
 * goal zone, defence state, goalkeeper id and extra action. An event comes from a constructor or
 * from Load, which rebuilds it from a Dogodki row joined with Igralci. EventDialog returns the
 * edit form for it. Save inserts it and reads back its Id, and Update either rewrites that row or
 * sends the event through CommStatisticsApp. Description, StatsDescription and ShortDescription
 * build Slovenian text from the private helper methods, and the goalkeeper name is looked up in
 * Globals.CurrentMatch.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace SELVIVEX.Classes.Events
{
    /// <summary>
    /// The event type and Seconds are inherited from aEvent. This class adds the player and the
    /// statistics detail, and every enum field is stored in the database as its integer value.
    /// </summary>
    class PlayerEvent : aEvent, iEvent
    {
        /// <summary>
        /// Description, StatsDescription and Save read members of player without a null check, so
        /// every constructor expects a non-null player.
        /// </summary>
        private Player player;
        /// <summary>
        /// Public as a field and also through IsGoal. The description properties read the field
        /// directly, and Save writes it as 1 or 0.
        /// </summary>
        public bool isGoal ;
        private ShotPositionType shotPosition;
        private AdditionalEventType additionalEvent;
        private GoalPositionType goalPosition;
        private DefenseType defenseType;
        /// <summary>
        /// A value of 0 means no goalkeeper is recorded, and GoalKeeperName then shows "-". Any
        /// other value is resolved through Globals.CurrentMatch.GetPlayer.
        /// </summary>
        private int idGoalKeeper;

        /// <summary>
        /// Save and Update write these values as plain integers, and Load casts integers back to
        /// them. Reordering or inserting members would change the meaning of rows already stored.
        /// </summary>
        public enum ShotPositionType { Unknown, Shot9mLeft, Shot9mCenter, Shot9mRight, Shot6mLeft, Shot6mCenter, Shot6mRight, WingRight, WingLeft, FastBreakIndividual, FastBreakTeam, BreakThrough }
        public enum GoalPositionType { Unknown, TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight, MissedShot, PostHit, BlockedShot }
        public enum DefenseType { Unknown, Ready, NotReady }
        /// <summary>
        /// Mixes statistics-only actions with three attack kinds (NormalAttack and both fast
        /// breaks). Those three pick the shot dialog in EventDialog and make Load rebuild the event
        /// as PlayerAttack.
        /// </summary>
        public enum AdditionalEventType { Unknown, Assistance, BallMinus, Caused7m, Won7m, Won2Min, BallPlus, Suspension2Min, Suspension2And2Min, RedCard, NormalAttack, FastBreakIndividual, FastBreakTeam }

        public Player Player { get { return player; } set { player = value; } }
        public bool IsGoal { get { return isGoal; } set { isGoal = value; } }
        public ShotPositionType ShotPosition { get { return shotPosition; } set { shotPosition = value; } }
        public GoalPositionType GoalPosition { get { return goalPosition; } set { goalPosition = value; } }
        public DefenseType Defense { get { return defenseType; } set { defenseType = value; } }
        public AdditionalEventType AdditionalEvent { get { return additionalEvent; } set { additionalEvent = value; } }
        public int IdGoalKeeper { get { return idGoalKeeper; } set { idGoalKeeper = value; } }

        /// <summary>
        /// Sets every optional detail to Unknown and the goalkeeper id to 0, so HasStatisticData is
        /// false for attack, goal, 7m and other-action events until the details are filled in.
        /// </summary>
        public PlayerEvent(Player player, int seconds, Type type, bool isGoal)
        {
            this.player = player;
            EventType = type;
            Seconds = seconds;
            this.isGoal = isGoal;
            this.shotPosition = ShotPositionType.Unknown;
            this.goalPosition = GoalPositionType.Unknown;
            this.defenseType = DefenseType.Unknown;
            this.idGoalKeeper = 0;
            this.additionalEvent = AdditionalEventType.Unknown;
        }

        /// <summary>
        /// Same as the shorter constructor, but it also records the goalkeeper who faced the shot.
        /// </summary>
        public PlayerEvent(Player player, int seconds, Type type, bool isGoal, int idGoalKeeper)
        {
            this.player = player;
            EventType = type;
            Seconds = seconds;
            this.isGoal = isGoal;
            this.shotPosition = ShotPositionType.Unknown;
            this.goalPosition = GoalPositionType.Unknown;
            this.defenseType = DefenseType.Unknown;
            this.idGoalKeeper = idGoalKeeper;
            this.additionalEvent = AdditionalEventType.Unknown;
        }

        /// <summary>
        /// Used when only the extra action is known. The shot zone, goal zone and defence state
        /// stay Unknown.
        /// </summary>
        public PlayerEvent(Player player, int seconds, Type type, bool isGoal, int idGoalKeeper, AdditionalEventType statisticsEvent)
        {
            this.player = player;
            EventType = type;
            Seconds = seconds;
            this.isGoal = isGoal;
            this.shotPosition = ShotPositionType.Unknown;
            this.goalPosition = GoalPositionType.Unknown;
            this.defenseType = DefenseType.Unknown;
            this.idGoalKeeper = idGoalKeeper;
            this.additionalEvent = statisticsEvent;
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor when deserializing, and Load uses it to rebuild an
        /// event from the stored columns, so it is the only constructor that sets every field.
        /// </summary>
        [JsonConstructor]
        public PlayerEvent(Player player, int seconds, Type type, bool isGoal, ShotPositionType shotPosition, GoalPositionType goalPosition, DefenseType defenseType, int idGoalKeeper, AdditionalEventType statisticsEvent)
        {
            this.player = player;
            Seconds = seconds;
            EventType = type;
            this.isGoal = isGoal;
            this.shotPosition = shotPosition;
            this.goalPosition = goalPosition;
            this.defenseType = defenseType;
            this.idGoalKeeper = idGoalKeeper;
            this.additionalEvent = statisticsEvent;
        }

        /// <summary>
        /// Picks the form by event type and returns a new Form on each call, so the caller shows
        /// and disposes it. Types with no branch of their own, such as reminder, suspension and
        /// disqualification, get PlayerEventEdit.
        /// </summary>
        public Form EventDialog()
        {
            if (EventType == Type.PlayerGoal)
                return new Dialogs.Events.PlayerEventGoal(this);
            else if (EventType == Type.Player7m)
                return new Dialogs.Events.PlayerEvent7m(this);
            else if (EventType == Type.PlayerOtherAction)
            {
                // A normal attack and both fast-break kinds open the same shot dialog that
                // PlayerAttack uses. Every other extra action, Unknown included, opens the plain
                // additional-action dialog.
                if (AdditionalEvent == AdditionalEventType.NormalAttack)
                    return new Dialogs.Events.PlayerEventAdditionalShot(this);
                else if(AdditionalEvent == AdditionalEventType.FastBreakIndividual)
                    return new Dialogs.Events.PlayerEventAdditionalShot(this);
                else if (AdditionalEvent == AdditionalEventType.FastBreakTeam)
                    return new Dialogs.Events.PlayerEventAdditionalShot(this);
                else
                    return new Dialogs.Events.PlayerEventAdditional(this);
            }
            else if (EventType == Type.GoalkeeperActive)
                return new Dialogs.Events.GoalKeeper(this);
            else if (EventType == Type.PlayerAttack)
                return new Dialogs.Events.PlayerEventAdditionalShot(this);
            else
                return new Dialogs.Events.PlayerEventEdit(this);
        }

        /// <summary>
        /// Builds the event log line: a type prefix, then the dress number in brackets and the
        /// name, then helper suffixes for some types. Types with no case, and other-action events
        /// whose extra action has no case (Unknown, Caused7m missing does not apply; Unknown and
        /// any unlisted value), return an empty string.
        /// </summary>
        public string Description
        {
            get
            {
                string result = "";
                switch (EventType)
                {
                    // The text depends only on AdditionalEvent. The shot and goal zones are not
                    // shown for this type.
                    case Type.PlayerOtherAction:
                        switch (AdditionalEvent)
                        {
                            case AdditionalEventType.Assistance:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Asistenca";
                                break;
                            case AdditionalEventType.Caused7m:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Izgubljena 7m";
                                break;
                            case AdditionalEventType.BallPlus:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Pridobljena žoga";
                                break;
                            case AdditionalEventType.BallMinus:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Izgubljena žoga";
                                break;
                            case AdditionalEventType.Won2Min:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Pridobljeni 2min";
                                break;
                            case AdditionalEventType.Won7m:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Pridobljena 7m";
                                break;
                            case AdditionalEventType.NormalAttack:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Strel na gol";
                                break;
                            case AdditionalEventType.FastBreakIndividual:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Individualni prodor";
                                break;
                            case AdditionalEventType.FastBreakTeam:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Ekipni prodor";
                                break;
                            case AdditionalEventType.RedCard:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Rdeči karton";
                                break;
                            case AdditionalEventType.Suspension2And2Min:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Diskvalifikacija 2+2";
                                break;
                            case AdditionalEventType.Suspension2Min:
                                result = "Stats [" + player.DressNb + "] " + player.Name + " - Diskvalifikacija";
                                break;
                        }
                        break;
                    case Type.PlayerAttack:
                        // Each helper returns either an empty string or text that starts with ",
                        // ", so Unknown details simply drop out. For example, dress number 7,
                        // Shot9mLeft, FastBreakTeam, TopLeft and Ready give "Stats [7] <name> -
                        // Napad, 9mL, PN moštveni, zgoraj levo, obramba pripravljena".
                        result = "Stats [" + player.DressNb + "] " + player.Name + " - Napad" + FieldPositionDescription() + AdditionalEventDescription() + GoalPositionDescription() + DefenseDescription();
                        break;
                    case Type.GoalkeeperActive:
                        result = "Vratar [" + player.DressNb + "] " + player.Name;
                        break;
                    case Type.PlayerReminder:
                        result = "Opomin [" + player.DressNb + "] " + player.Name;
                        break;
                    case Type.PlayerGoal:
                        // The goalkeeper appears in parentheses at the end, as "(-)" when
                        // IdGoalKeeper is 0 or the player is not found. A BlockedShot goal zone
                        // would name the goalkeeper a second time through GoalPositionDescription.
                        result = "Gol [" + player.DressNb + "] " + player.Name + " - Gol" + FieldPositionDescription() + AdditionalEventDescription() + GoalPositionDescription() + DefenseDescription() + " (" + GoalKeeperName() + ")";
                        break;
                    case Type.PlayerSuspension:
                        result = "Izklj. [" + player.DressNb + "] " + player.Name;
                        break;
                    case Type.PlayerDisqualification:
                        result = "Disk. [" + player.DressNb + "] " + player.Name;
                        break;
                    // A scored 7m ends with the goalkeeper in parentheses. A missed one ends with
                    // a "not a goal" suffix and does not name the goalkeeper.
                    case Type.Player7m:
                        if (isGoal)
                            result = "Gol, 7m [" + player.DressNb + "] " + player.Name + GoalPositionDescription() + " ("+GoalKeeperName()+")";
                        else
                            result = "Strel, 7m [" + player.DressNb + "] " + player.Name + GoalPositionDescription() + ", ni gol";
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Holds the same case structure as Description, but without the type prefix. The type word
        /// is placed after the name instead, giving "[7] &lt;name&gt; - Vratar" where Description
        /// gives "Vratar [7] &lt;name&gt;".
        /// </summary>
        public string StatsDescription
        {
            get
            {
                string result = "";
                switch (EventType)
                {
                    case Type.PlayerOtherAction:
                        switch (AdditionalEvent)
                        {
                            case AdditionalEventType.Assistance:
                                result = "[" + player.DressNb + "] " + player.Name + " - Asistenca";
                                break;
                            case AdditionalEventType.Caused7m:
                                result = "[" + player.DressNb + "] " + player.Name + " - Izgubljena 7m";
                                break;
                            case AdditionalEventType.BallPlus:
                                result = "[" + player.DressNb + "] " + player.Name + " - Pridobljena žoga";
                                break;
                            case AdditionalEventType.BallMinus:
                                result = "[" + player.DressNb + "] " + player.Name + " - Izgubljena žoga";
                                break;
                            case AdditionalEventType.Won2Min:
                                result = "[" + player.DressNb + "] " + player.Name + " - Pridobljeni 2min";
                                break;
                            case AdditionalEventType.Won7m:
                                result = "[" + player.DressNb + "] " + player.Name + " - Pridobljena 7m";
                                break;
                            case AdditionalEventType.NormalAttack:
                                result = "[" + player.DressNb + "] " + player.Name + " - Strel na gol";
                                break;
                            case AdditionalEventType.FastBreakIndividual:
                                result = "[" + player.DressNb + "] " + player.Name + " - Individualni prodor";
                                break;
                            case AdditionalEventType.FastBreakTeam:
                                result = "[" + player.DressNb + "] " + player.Name + " - Ekipni prodor";
                                break;
                            case AdditionalEventType.RedCard:
                                result = "[" + player.DressNb + "] " + player.Name + " - Rdeči karton";
                                break;
                            case AdditionalEventType.Suspension2And2Min:
                                result = "[" + player.DressNb + "] " + player.Name + " - Diskvalifikacija 2+2";
                                break;
                            case AdditionalEventType.Suspension2Min:
                                result = "[" + player.DressNb + "] " + player.Name + " - Diskvalifikacija";
                                break;
                        }
                        break;
                    case Type.PlayerAttack:
                        result = "[" + player.DressNb + "] " + player.Name + " - Napad" + FieldPositionDescription() + AdditionalEventDescription() + GoalPositionDescription() + DefenseDescription();
                        break;
                    case Type.GoalkeeperActive:
                        result = "[" + player.DressNb + "] " + player.Name + " - Vratar";
                        break;
                    case Type.PlayerReminder:
                        result = "[" + player.DressNb + "] " + player.Name + " - Opomin";
                        break;
                    case Type.PlayerGoal:
                        result = "[" + player.DressNb + "] " + player.Name + " - Gol" + FieldPositionDescription() + AdditionalEventDescription() + GoalPositionDescription() + DefenseDescription() + " (" + GoalKeeperName() + ")";
                        break;
                    case Type.PlayerSuspension:
                        result = "[" + player.DressNb + "] " + player.Name + " - Izključitev";
                        break;
                    case Type.PlayerDisqualification:
                        result = "[" + player.DressNb + "] " + player.Name + " - Diskvalifikacija";
                        break;
                    case Type.Player7m:
                        if (isGoal)
                            result = "[" + player.DressNb + "] " + player.Name + " - Gol 7m" + GoalPositionDescription() + " (" +GoalKeeperName() + ")";
                        else
                            result = "[" + player.DressNb + "] " + player.Name + " - Strel 7m" + GoalPositionDescription() + ", ni gol";
                        break;
                }
                return result;
            }
        }

        private string GoalKeeperAction()
        {
            if (GoalPosition == GoalPositionType.BlockedShot)
                return ", blokiran ("+GoalKeeperName()+")";
            else if (GoalPosition == GoalPositionType.MissedShot)
                return ", zgrešen";
            else if (GoalPosition == GoalPositionType.PostHit)
                return ", okvir vrat";
            else
                return ", obranjen";
		}

        /// <summary>
        /// Returns "-" both for no goalkeeper (id 0) and for an id the current match cannot
        /// resolve. Otherwise it returns "[dress number] name".
        /// </summary>
        private string GoalKeeperName()
        {
            if (IdGoalKeeper == 0)
                return "-";

            // Depends on Globals.CurrentMatch being set when the text is built.
            Player goalKeeper = Globals.CurrentMatch.GetPlayer(IdGoalKeeper);
            if (goalKeeper == null)
                return "-";

            return "[" + goalKeeper.DressNb + "] " + goalKeeper.name;
        }

        /// <summary>
        /// Only Ready and NotReady produce text. Unknown adds nothing.
        /// </summary>
        private string DefenseDescription()
		{
            switch (Defense)
            {
                case DefenseType.NotReady:
                    return ", obramba ni pripravljena";
                case DefenseType.Ready:
                    return ", obramba pripravljena";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Only the two fast-break kinds add text. NormalAttack and the statistics-only actions add
        /// nothing here.
        /// </summary>
        private string AdditionalEventDescription()
        {
            switch (AdditionalEvent)
            {
                case AdditionalEventType.FastBreakIndividual:
                    return ", PN individualni";
                case AdditionalEventType.FastBreakTeam:
                    return ", PN moštveni";
                default:
                    return "";
			}
		}

        /// <summary>
        /// The nine zone values name the spot in the goal, and the three outcome values describe a
        /// shot that did not go in. BlockedShot also names the goalkeeper.
        /// </summary>
        private string GoalPositionDescription()
		{
            switch (GoalPosition)
            {
                case GoalPositionType.BottomCenter:
                    return ", spodaj center";
                case GoalPositionType.BottomLeft:
                    return ", spodaj levo";
                case GoalPositionType.BottomRight:
                    return ", spodaj desno";
                case GoalPositionType.Center:
                    return ", sredina center";
                case GoalPositionType.MiddleLeft:
                    return ", sredina levo";
                case GoalPositionType.MiddleRight:
                    return ", sredina desno";
                case GoalPositionType.TopCenter:
                    return ", zgoraj center";
                case GoalPositionType.TopLeft:
                    return ", zgoraj levo";
                case GoalPositionType.TopRight:
                    return ", zgoraj desno";
                case GoalPositionType.BlockedShot:
                    return ", blokiran (" + GoalKeeperName() + ")";
                case GoalPositionType.MissedShot:
                    return ", zgrešen";
                case GoalPositionType.PostHit:
                    return ", okvir vrat";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The FastBreakIndividual and FastBreakTeam shot positions fall through to the default
        /// case and add no text.
        /// </summary>
        private string FieldPositionDescription()
		{
            switch (ShotPosition)
            {
                case ShotPositionType.BreakThrough:
                    return ", prodor";
                case ShotPositionType.Shot6mCenter:
                    return ", 6mC";
                case ShotPositionType.Shot6mLeft:
                    return ", 6mL";
                case ShotPositionType.Shot6mRight:
                    return ", 6mD";
                case ShotPositionType.Shot9mCenter:
                    return ", 9mC";
                case ShotPositionType.Shot9mLeft:
                    return ", 9mL";
                case ShotPositionType.Shot9mRight:
                    return ", 9mD";
                case ShotPositionType.WingLeft:
                    return ", krilo L";
                case ShotPositionType.WingRight:
                    return ", krilo D";
                case ShotPositionType.Unknown:
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Reminder, suspension, disqualification and goalkeeper events give false, and every other
        /// type gives true. In the statistics app, Update sends nothing when this is false.
        /// </summary>
        public bool CanStatisticEdit
        {
            get
            {
                if (EventType == Type.PlayerDisqualification)
                    return false;

                if (EventType == Type.PlayerReminder)
                    return false;

                if (EventType == Type.PlayerSuspension)
                    return false;

                if (EventType == Type.GoalkeeperActive)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// True only for PlayerAttack and PlayerOtherAction.
        /// </summary>
        public bool CanStatisticCreate
        {
            get
            {
                if (EventType == Type.PlayerAttack)
                    return true;

                if (EventType == Type.PlayerOtherAction)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// The four plain types always count as complete. A 7m needs only a goal zone, and an other
        /// action needs only an extra action.
        /// </summary>
        public bool HasStatisticData
        {
            get
            {
                if (EventType == Type.PlayerDisqualification)
                    return true;

                if (EventType == Type.PlayerReminder)
                    return true;

                if (EventType == Type.PlayerSuspension)
                    return true;

                if (EventType == Type.GoalkeeperActive)
                    return true;

                if(EventType == Type.Player7m)
                    return goalPosition != GoalPositionType.Unknown;

                if (EventType == Type.PlayerOtherAction)
                    return additionalEvent != AdditionalEventType.Unknown;

                // PlayerAttack, PlayerGoal and any other type reach this line and need all three
                // details. For example, Shot9mLeft with TopLeft but an Unknown extra action gives
                // false.
                return (ShotPosition != ShotPositionType.Unknown && goalPosition != GoalPositionType.Unknown && additionalEvent != AdditionalEventType.Unknown);
            }
        }

        /// <summary>
        /// A one-word label by type. Both statistics types share "Statistika", a 7m changes with
        /// isGoal, and types with no case give an empty string.
        /// </summary>
        public string ShortDescription
        {
            get
            {
                string result = "";
                switch (EventType)
                {
                    case Type.PlayerOtherAction:
                        result = "Statistika";
                        break;
                    case Type.PlayerAttack:
                        result = "Statistika";
                        break;
                    case Type.PlayerReminder:
                        result = "Opomin";
                        break;
                    case Type.PlayerGoal:
                        result = "Gol";
                        break;
                    case Type.GoalkeeperActive:
                        result = "Vratar";
                        break;
                    case Type.PlayerSuspension:
                        result = "Izključitev";
                        break;
                    case Type.PlayerDisqualification:
                        result = "Diskvalifikacija";
                        break;
                    case Type.Player7m:
                        if (isGoal)
                            result = "Gol, 7m.";
                        else
                            result = "Ni gol, 7m.";
                        break;

                }
                return result;
            }
        }

        /// <summary>
        /// Opens the current match database, inserts the row, and reads last_insert_rowid on the
        /// same connection before closing it, because that value belongs to the connection that did
        /// the insert. The new row id is stored in Id and returned.
        /// </summary>
        public int Save()
        {
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            // The column list and the value list must stay in the same order. Enum values are
            // written as integers, and isGoal as 1 or 0.
            string query = "INSERT INTO Dogodki (tip, sekunda, id_oseba, gol_7m, pozicija_igralec, " +
   "   pozicija_gol, tip_obrambe, id_vratar, dogodek) VALUES (" + (int)EventType + ", " + Seconds + ", " + player.Id + ", " + (isGoal ? 1 : 0) + ",  " + (int)ShotPosition + ", " + (int)GoalPosition + ", " + (int)Defense + ",  " + idGoalKeeper + ", " + (int)AdditionalEvent + ")";
            db.ExecuteNonQuery(query);
            query = "SELECT last_insert_rowid()";
            // Id is read through CheckNum with 0 as the fallback argument.
            Id = ValtaVik.Common.CheckNum(db.ExecuteScalar(query), 0);
            db.Close();
            return Id;
        }

        /// <summary>
        /// In the statistics app the change is sent through CommStatisticsApp instead of being
        /// written, and events that are not editable are dropped without a message. Otherwise the
        /// row named by Id is rewritten.
        /// </summary>
        public void Update()
        {
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                if (CanStatisticEdit)
                    CommStatisticsApp.SendEventUpdate(this);
            }
            else
            {
                Sqlite db = new Sqlite(DbParams.CurrentMatch());
                // The event type and the player are not part of the UPDATE. Only the time and the
                // statistics detail change.
                string query = "UPDATE Dogodki SET " +
   "   sekunda=" + Seconds + "," +
   "    gol_7m=" + (isGoal ? 1 : 0) + "," +
   "    pozicija_igralec=" + (int)ShotPosition + "," +
   "    pozicija_gol=" + (int)GoalPosition + "," +
   "    tip_obrambe=" + (int)Defense + "," +
   "    dogodek=" + (int)AdditionalEvent + "," +
   "    id_vratar=" + idGoalKeeper + " WHERE id=" + Id;
                db.ExecuteNonQuery(query);
                // Only the local-database branch increments this counter. The statistics-app
                // branch leaves it unchanged.
                Globals.CurrentMatch.Events.EventsPosition++;
                db.Close();
            }
        }

        /// <summary>
        /// Returns null when no row matches. Because of the INNER JOIN, null is also returned when
        /// the event's id_oseba has no Igralci row. The type comes from the caller, not from the
        /// selected columns.
        /// </summary>
        public static iEvent Load(int idDogodek, int type, int idMatch, Sqlite db)
        {
            string query = "SELECT Dogodki.id, Dogodki.sekunda, Dogodki.id_oseba, " +
   "   Dogodki.gol_7m, Igralci.domaci, Dogodki.pozicija_igralec, Dogodki.pozicija_gol, " +
   "   Dogodki.tip_obrambe, Dogodki.id_vratar, dogodek FROM Dogodki " +
   "   INNER JOIN Igralci ON Igralci.id = Dogodki.id_oseba WHERE Dogodki.id=" + idDogodek;
            System.Data.DataTable dt = db.GetDataTable(query);
            if (dt.Rows.Count > 0)
            {
                // Each column is read through CheckNum with 0 as the fallback, so a default lands
                // on the Unknown member of each enum and on "no goalkeeper".
                int sec = ValtaVik.Common.CheckNum(dt.Rows[0]["sekunda"], 0);
                int id_oseba = ValtaVik.Common.CheckNum(dt.Rows[0]["id_oseba"], 0);
                bool gol_7m = ValtaVik.Common.VerifyTrue(dt.Rows[0]["gol_7m"]);
                bool domaci = ValtaVik.Common.VerifyTrue(dt.Rows[0]["domaci"]);
                // The integer is cast with no range check, so a stored number outside the enum is
                // kept as that raw value.
                ShotPositionType pos_igr = (ShotPositionType)ValtaVik.Common.CheckNum(dt.Rows[0]["pozicija_igralec"], 0);
                GoalPositionType pos_gol = (GoalPositionType)ValtaVik.Common.CheckNum(dt.Rows[0]["pozicija_gol"], 0);
                DefenseType obramba = (DefenseType)ValtaVik.Common.CheckNum(dt.Rows[0]["tip_obrambe"], 0);
                AdditionalEventType dogodek = (AdditionalEventType)ValtaVik.Common.CheckNum(dt.Rows[0]["dogodek"], 0);
                int id_vratar = ValtaVik.Common.CheckNum(dt.Rows[0]["id_vratar"], 0);

                // The Igralci.domaci flag decides which side's player record Player.Load reads.
                Match.TeamSide team = domaci ? Match.TeamSide.Home : Match.TeamSide.Guest;
                Player pl = Player.Load(id_oseba, team, idMatch, db);

                // Events whose additional event is a normal attack or either fast break are
                // rebuilt as PlayerAttack. Goals, 7m and goalkeeper events keep their
                // stored type (Player.AddGoal marks every goal a normal attack).
                if (type != (int)Type.Player7m && type != (int)Type.GoalkeeperActive && type != (int)Type.PlayerGoal)
                {
                    if (dogodek == AdditionalEventType.FastBreakIndividual)
                        type = (int)Type.PlayerAttack;
                    if (dogodek == AdditionalEventType.FastBreakTeam)
                        type = (int)Type.PlayerAttack;
                    if (dogodek == AdditionalEventType.NormalAttack)
                        type = (int)Type.PlayerAttack;
                }
                // For example, a stored PlayerOtherAction row with FastBreakTeam comes back as a
                // PlayerAttack, so it opens the shot dialog and uses the attack description.
                return new PlayerEvent(pl, sec, (Type)type, gol_7m, pos_igr, pos_gol, obramba, id_vratar, dogodek);
            }
            else
                return null;
        }
    }
}
