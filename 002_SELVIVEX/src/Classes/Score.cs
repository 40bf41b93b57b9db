/*
 * Keeps a match's running score for each team as cumulative totals at the end of each period: half
 * time, second half, first and second overtime, shootout and final. Goals are recorded through the
 * Add methods, and each one raises its own period's total and every later one, so a later total
 * includes goals from earlier periods. The int getters for second half, overtime and shootout
 * return 0 until the match's LastPeriod reaches that period, while the string properties show the
 * raw totals. GoalsTimeline rebuilds a goal-by-goal score list from the current match's goal
 * events and marks each score that equals a period total.
 */
namespace SELVIVEX.Classes
{
    using SELVIVEX.Classes.Events;
    using System.Collections.Generic;

    public class Score
    {
        /// <summary>
        /// Grows by one "(home,guest), " entry on each EndResult setter call and is cleared by
        /// Reset.
        /// </summary>
        private string goalsTimeline;
        private int idMatch;
        /// <summary>
        /// Final totals; change them through the EndResult properties so that each change is also
        /// recorded in goalsTimeline.
        /// </summary>
        private int endResultHome;
        private int endResultGuest;
        /// <summary>
        /// Each period field is the cumulative total at the end of that period, not the goals
        /// scored within it: a first-half goal raises all five period totals for that side, as
        /// AddHalfTimeHome shows.
        /// </summary>
        private int halfTimeHome;
        private int halfTimeGuest;
        private int secondHalfTimeHome;
        private int secondHalfTimeGuest;
        private int overtime1Home;
        private int overtime1Guest;
        private int overtime2Home;
        private int overtime2Guest;
        private int penaltiesHome;
        private int penaltiesGuest;

        /// <summary>
        /// Takes the id from Globals.CurrentMatch, so a current match must be set before this
        /// constructor runs.
        /// </summary>
        public Score()
        {
            this.goalsTimeline = "";
            this.idMatch = Globals.CurrentMatch.Id;
        }

        public Score(int idMatch)
        {
            this.goalsTimeline = "";
            this.idMatch = idMatch;
        }

        /// <summary>
        /// Changes only the final total and leaves every period total as it is; the setter still
        /// logs the new score to goalsTimeline.
        /// </summary>
        public void AddGuest(int goals)
        {
            this.EndResultGuest += goals;
        }

        public void AddHalfTimeGuest()
        {
            this.AddHalfTimeGuest(1);
        }

        /// <summary>
        /// A first-half goal counts toward every later cumulative total as well. Example: from all
        /// zeros, AddHalfTimeGuest(2) leaves halfTimeGuest, secondHalfTimeGuest, overtime1Guest,
        /// overtime2Guest, penaltiesGuest and EndResultGuest all at 2.
        /// </summary>
        public void AddHalfTimeGuest(int goals)
        {
            this.halfTimeGuest += goals;
            this.secondHalfTimeGuest += goals;
            this.overtime1Guest += goals;
            this.overtime2Guest += goals;
            this.penaltiesGuest += goals;
            // Goes through the property last, so the logged snapshot is taken after the final
            // total changes; one call adds one timeline entry whatever the value of goals.
            this.EndResultGuest += goals;
        }

        public void AddHalfTimeHome()
        {
            this.AddHalfTimeHome(1);
        }

        public void AddHalfTimeHome(int goals)
        {
            this.halfTimeHome += goals;
            this.secondHalfTimeHome += goals;
            this.overtime1Home += goals;
            this.overtime2Home += goals;
            this.penaltiesHome += goals;
            this.EndResultHome += goals;
        }

        public void AddHome(int goals)
        {
            this.EndResultHome += goals;
        }

        public void AddOvertime1Guest()
        {
            this.AddOvertime1Guest(1);
        }

        /// <summary>
        /// Starts the chain one period later than AddSecondHalfTimeGuest, so the half-time and
        /// second-half totals stay as they were.
        /// </summary>
        public void AddOvertime1Guest(int goals)
        {
            this.overtime1Guest += goals;
            this.overtime2Guest += goals;
            this.penaltiesGuest += goals;
            this.EndResultGuest += goals;
        }

        public void AddOvertime1Home()
        {
            this.AddOvertime1Home(1);
        }

        public void AddOvertime1Home(int goals)
        {
            this.overtime1Home += goals;
            this.overtime2Home += goals;
            this.penaltiesHome += goals;
            this.EndResultHome += goals;
        }

        public void AddOvertime2Guest()
        {
            this.AddOvertime2Guest(1);
        }

        public void AddOvertime2Guest(int goals)
        {
            this.overtime2Guest += goals;
            this.penaltiesGuest += goals;
            this.EndResultGuest += goals;
        }

        public void AddOvertime2Home()
        {
            this.AddOvertime2Home(1);
        }

        public void AddOvertime2Home(int goals)
        {
            this.overtime2Home += goals;
            this.penaltiesHome += goals;
            this.EndResultHome += goals;
        }

        public void AddPenaltiesGuest()
        {
            this.AddPenaltiesGuest(1);
        }

        /// <summary>
        /// Shootout goals change only the shootout total and the final result.
        /// </summary>
        public void AddPenaltiesGuest(int goals)
        {
            this.penaltiesGuest += goals;
            this.EndResultGuest += goals;
        }

        public void AddPenaltiesHome()
        {
            this.AddPenaltiesHome(1);
        }

        public void AddPenaltiesHome(int goals)
        {
            this.penaltiesHome += goals;
            this.EndResultHome += goals;
        }

        public void AddSecondHalfTimeGuest()
        {
            this.AddSecondHalfTimeGuest(1);
        }

        public void AddSecondHalfTimeGuest(int goals)
        {
            this.secondHalfTimeGuest += goals;
            this.overtime1Guest += goals;
            this.overtime2Guest += goals;
            this.penaltiesGuest += goals;
            this.EndResultGuest += goals;
        }

        public void AddSecondHalfTimeHome()
        {
            this.AddSecondHalfTimeHome(1);
        }

        public void AddSecondHalfTimeHome(int goals)
        {
            this.secondHalfTimeHome += goals;
            this.overtime1Home += goals;
            this.overtime2Home += goals;
            this.penaltiesHome += goals;
            this.EndResultHome += goals;
        }

        /// <summary>
        /// Zeros every total and the timeline but keeps idMatch, so the same object can be reused
        /// for the same match.
        /// </summary>
        internal void Reset()
        {
            this.endResultHome = 0;
            this.endResultGuest = 0;
            this.halfTimeHome = 0;
            this.halfTimeGuest = 0;
            this.secondHalfTimeHome = 0;
            this.secondHalfTimeGuest = 0;
            this.overtime1Home = 0;
            this.overtime1Guest = 0;
            this.overtime2Home = 0;
            this.overtime2Guest = 0;
            this.penaltiesHome = 0;
            this.penaltiesGuest = 0;
            this.goalsTimeline = "";
        }

        public int EndResultGuest
        {
            get
            {
                return this.endResultGuest;
            }
            set
            {
                this.endResultGuest = value;
                // Builds the snapshot from both fields, so each entry shows the home and guest
                // totals as they stand after this change.
                this.goalsTimeline = this.goalsTimeline + "(" + this.endResultHome + "," + this.endResultGuest + "), ";
            }
        }

        public int EndResultHome
        {
            get
            {
                return this.endResultHome;
            }
            set
            {
                this.endResultHome = value;
                this.goalsTimeline = this.goalsTimeline + "(" + this.endResultHome + "," + this.endResultGuest + "), ";
            }
        }

        /// <summary>
        /// Recounts from the goal events of Globals.CurrentMatch, not of idMatch, in the order
        /// GetGoalEvents returns them; with no goals it returns an empty string.
        /// </summary>
        public string GoalsTimeline
        {
            get
            {
                List<Events.PlayerEvent> goals = Globals.CurrentMatch.Events.GetGoalEvents();
                string timeline = "";
                int home = 0;
                int guest = 0;
                for (int i = 0; i <= goals.Count - 1; i++)
                {
                    // Any side other than Home is counted for the guest team.
                    if (goals[i].Player.Side == Match.TeamSide.Home)
                    {
                        home++;
                    }
                    else
                    {
                        guest++;
                    }
                    string score = home.ToString() + ":" + guest.ToString();
                    // Marks the running score that equals a period's cumulative total: single
                    // parentheses for half time, double for every later period. The checks run in
                    // order, so when a later period adds no goals its total equals an earlier one
                    // and the earlier mark wins. Example: with half time 1:0, second half 2:1 and
                    // goals home, guest, home, the result is "(1:0), 1:1, ((2:1))".
                    if ((home == this.halfTimeHome) && (guest == this.halfTimeGuest))
                    {
                        score = "(" + score + ")";
                    }
                    else if ((home == this.secondHalfTimeHome) && (guest == this.secondHalfTimeGuest))
                    {
                        score = "((" + score + "))";
                    }
                    else if ((home == this.overtime1Home) && (guest == this.overtime1Guest))
                    {
                        score = "((" + score + "))";
                    }
                    else if ((home == this.overtime2Home) && (guest == this.overtime2Guest))
                    {
                        score = "((" + score + "))";
                    }
                    else if ((home == this.penaltiesHome) && (guest == this.penaltiesGuest))
                    {
                        score = "((" + score + "))";
                    }
                    // Joins the entries with ", " and leaves no leading or trailing separator.
                    if (timeline != "")
                    {
                        timeline = timeline + ", " + score;
                    }
                    else
                    {
                        timeline = score;
                    }
                }
                return timeline;
            }
        }

        public string EndResult
        {
            get
            {
                // The EndResult getters have no LastPeriod check, so the final score always shows.
                return (this.EndResultHome + ":" + this.EndResultGuest);
            }
        }

        public string HalfTime
        {
            get
            {
                // Shows the raw cumulative total; neither half-time getter has a LastPeriod check.
                return (this.halfTimeHome + ":" + this.halfTimeGuest);
            }
        }

        public int HalfTimeGuest
        {
            get
            {
                return this.halfTimeGuest;
            }
        }

        public int HalfTimeHome
        {
            get
            {
                return this.halfTimeHome;
            }
        }

        public string Overtime1
        {
            get
            {
                return (this.overtime1Home + ":" + this.overtime1Guest);
            }
        }

        /// <summary>
        /// Returns 0 until the match's LastPeriod reaches this period, which hides the goals the
        /// Add methods carried forward. The Overtime1 string above shows the raw carried total
        /// instead. The &lt; test compares enum values, so Time.PeriodName has to be declared in play
        /// order.
        /// </summary>
        public int Overtime1Guest
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Overtime1)
                {
                    return 0;
                }
                return this.overtime1Guest;
            }
        }

        /// <summary>
        /// Mirrors Overtime1Guest for the home side.
        /// </summary>
        public int Overtime1Home
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Overtime1)
                {
                    return 0;
                }
                return this.overtime1Home;
            }
        }

        public string Overtime2
        {
            get
            {
                return (this.overtime2Home + ":" + this.overtime2Guest);
            }
        }

        /// <summary>
        /// Same LastPeriod rule as Overtime1Guest, starting from Overtime2.
        /// </summary>
        public int Overtime2Guest
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Overtime2)
                {
                    return 0;
                }
                return this.overtime2Guest;
            }
        }

        public int Overtime2Home
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Overtime2)
                {
                    return 0;
                }
                return this.overtime2Home;
            }
        }

        public string Penalties
        {
            get
            {
                return (this.penaltiesHome + ":" + this.penaltiesGuest);
            }
        }

        /// <summary>
        /// Same rule as Overtime1Guest, starting from Shootout.
        /// </summary>
        public int PenaltiesGuest
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Shootout)
                {
                    return 0;
                }
                return this.penaltiesGuest;
            }
        }

        /// <summary>
        /// Mirrors PenaltiesGuest for the home side.
        /// </summary>
        public int PenaltiesHome
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Shootout)
                {
                    return 0;
                }
                return this.penaltiesHome;
            }
        }

        /// <summary>
        /// Same rule as Overtime1Guest, starting from Half2. The SecondHalfTime string does
        /// not apply it.
        /// </summary>
        public int SecondHalfTimeGuest
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Half2)
                {
                    return 0;
                }
                return this.secondHalfTimeGuest;
            }
        }

        /// <summary>
        /// Mirrors SecondHalfTimeGuest for the home side.
        /// </summary>
        public int SecondHalfTimeHome
        {
            get
            {
                if (Globals.CurrentMatch.LastPeriod < Time.PeriodName.Half2)
                {
                    return 0;
                }
                return this.secondHalfTimeHome;
            }
        }

        public string SecondHalfTime
        {
            get
            {
                return (this.secondHalfTimeHome + ":" + this.secondHalfTimeGuest);
            }
        }
    }
}
