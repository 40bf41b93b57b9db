using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SELVIVEX.Classes.Events
{
    /// <summary>
    /// The event list of a match, newest first: Items is kept ordered by second, descending, and
    /// of two events at the same second the one linked later comes first. The queries below that
    /// return lists give them in time order (oldest first).
    /// </summary>
    public class Events
    {
        private BindingList<iEvent> items = new EventList();

        /// <summary>
        /// The list the grids bind to: its columns are iEvent's properties, so each row reads its
        /// own event (Mono's grid otherwise reads every row through the first event's class).
        /// </summary>
        private class EventList : BindingList<iEvent>, ITypedList
        {
            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return TypeDescriptor.GetProperties(typeof(iEvent));
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return "";
            }
        }

        public BindingList<iEvent> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Changes on every change of the list or of an event in it, so cached queries (Match and
        /// Player statistics) know when to rebuild.
        /// </summary>
        public int EventsPosition { get; set; }

        /// <summary>
        /// True when both teams have an active goalkeeper set.
        /// </summary>
        public bool GoalkeepersSelected
        {
            get
            {
                return LastGoalKepperId(Match.TeamSide.Home) != 0 && LastGoalKepperId(Match.TeamSide.Guest) != 0;
            }
        }

        public int Add(iEvent evt)
        {
            return Add(evt, true);
        }

        /// <summary>
        /// The main app saves the event and links it into the list; with notify set it also sends
        /// it to a connected statistician. The statistics app only links it (the main app has
        /// saved it). Returns the event's id; 0 or less when it was not saved.
        /// </summary>
        public int Add(iEvent evt, bool notify)
        {
            if (evt == null)
            {
                return 0;
            }

            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                LinkToList(evt);
                return evt.Id;
            }

            int id = evt.Save();
            if (id <= 0)
            {
                return id;
            }

            LinkToList(evt);
            RefreshMatch(evt);
            if (notify && Globals.Statistic != null)
            {
                CommMainApp.SendNewEvent(evt);
            }
            return id;
        }

        /// <summary>
        /// Removes the event with the same id (the argument may be a copy received from the peer).
        /// The main app also deletes its row.
        /// </summary>
        public void Delete(iEvent evt)
        {
            if (evt == null)
            {
                return;
            }

            iEvent found = Find(evt.Id);
            if (found == null)
            {
                return;
            }

            if (Globals.ApplicationType != Globals.ApplicationTypeEnum.StatisticsApp)
            {
                found.Delete();
            }
            items.Remove(found);
            EventsPosition++;
            RefreshMatch(found);
        }

        /// <summary>
        /// Puts a changed copy (received from the peer) in place of the event with the same id. The
        /// main app also writes the change.
        /// </summary>
        public void RefreshEvent(iEvent evt)
        {
            if (evt == null)
            {
                return;
            }

            iEvent found = Find(evt.Id);
            if (found == null)
            {
                return;
            }

            items.Remove(found);
            LinkToList(evt);
            if (Globals.ApplicationType != Globals.ApplicationTypeEnum.StatisticsApp)
            {
                evt.Update();
            }
            RefreshMatch(evt);
        }

        /// <summary>
        /// The event with this id; null when none has it (or id is 0).
        /// </summary>
        public iEvent Find(int id)
        {
            if (id == 0)
            {
                return null;
            }
            return items.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// The newest event of this type; null when there is none.
        /// </summary>
        public iEvent FindByType(aEvent.Type type)
        {
            return items.FirstOrDefault(e => e.GetEventType() == (int)type);
        }

        /// <summary>
        /// Moves an event whose second changed to its place in the list.
        /// </summary>
        public void Reposition(iEvent evt)
        {
            if (items.Remove(evt))
            {
                LinkToList(evt);
                RefreshMatch(evt);
            }
        }

        /// <summary>
        /// Deletes every event of the current match, rows included.
        /// </summary>
        public void RemoveAll()
        {
            if (Globals.ApplicationType != Globals.ApplicationTypeEnum.StatisticsApp)
            {
                foreach (iEvent evt in items.ToList())
                {
                    evt.Delete();
                }
            }
            Clear();
            RefreshMatch(null);
        }

        /// <summary>
        /// Empties the list; the rows stay.
        /// </summary>
        public void Clear()
        {
            items.Clear();
            EventsPosition++;
        }

        /// <summary>
        /// Inserts an event (saved already) at its place: before the first event at the same or an
        /// earlier second.
        /// </summary>
        public void LinkToList(iEvent evt)
        {
            if (evt == null)
            {
                return;
            }

            int index = 0;
            while (index < items.Count && items[index].Seconds > evt.Seconds)
            {
                index++;
            }
            items.Insert(index, evt);
            EventsPosition++;
        }

        /// <summary>
        /// Keeps the score, the timeouts and the period of the current match in line with its events.
        /// </summary>
        private void RefreshMatch(iEvent evt)
        {
            Match m = Globals.CurrentMatch;
            if (m == null || m.Events != this || m.Data == null)
            {
                return;
            }
            if (evt == null || evt is PlayerEvent)
            {
                m.RefreshScore();
            }
            if (evt == null || evt is Timeout)
            {
                m.Timeouts.Refresh();
            }
            if (evt is Start)
            {
                m.SetPeriod(m.FindLastPeriod());
            }
        }

        /// <summary>
        /// Every scored goal (field goals and scored 7m throws) in time order.
        /// </summary>
        internal List<PlayerEvent> GetGoalEvents()
        {
            return PlayerEvents(e => e.IsGoal);
        }

        internal List<PlayerEvent> Get7mEvents(Match.TeamSide side)
        {
            return PlayerEvents(e => e.EventType == aEvent.Type.Player7m && e.Player.Side == side);
        }

        internal List<PlayerEvent> GetRemindersEvents(Match.TeamSide side)
        {
            return PlayerEvents(e => e.EventType == aEvent.Type.PlayerReminder && e.Player.Side == side);
        }

        internal List<PlayerEvent> GetSuspensionsEvents(Match.TeamSide side)
        {
            return PlayerEvents(e => e.EventType == aEvent.Type.PlayerSuspension && e.Player.Side == side);
        }

        internal List<PlayerEvent> GetDisqualificationsEvents(Match.TeamSide side)
        {
            return PlayerEvents(e => e.EventType == aEvent.Type.PlayerDisqualification && e.Player.Side == side);
        }

        internal List<PlayerEvent> GetPlayerDisqualificationsEvents(Player player)
        {
            return PlayerEvents(e => e.EventType == aEvent.Type.PlayerDisqualification && e.Player.Id == player.Id);
        }

        internal List<OfficialEvent> GetOfficialRemindersEvents(Match.TeamSide side)
        {
            return OfficialEvents(e => e.EventType == aEvent.Type.OfficialReminder && e.Official.Side == side);
        }

        internal List<OfficialEvent> GetOfficialSuspensionsEvents(Match.TeamSide side)
        {
            return OfficialEvents(e => e.EventType == aEvent.Type.OfficialSuspension && e.Official.Side == side);
        }

        internal List<OfficialEvent> GetOfficialDisqualificationsEvents(Match.TeamSide side)
        {
            return OfficialEvents(e => e.EventType == aEvent.Type.OfficialDisqualification && e.Official.Side == side);
        }

        /// <summary>
        /// The id of the player in the team's newest GoalkeeperActive event; 0 when there is none.
        /// </summary>
        internal int LastGoalKepperId(Match.TeamSide side)
        {
            foreach (iEvent evt in items)
            {
                PlayerEvent pe = evt as PlayerEvent;
                if (pe != null && pe.EventType == aEvent.Type.GoalkeeperActive && pe.Player != null && pe.Player.Side == side)
                {
                    return pe.Player.Id;
                }
            }
            return 0;
        }

        /// <summary>
        /// Keeps only the given event of its type for its official: every other one is deleted.
        /// </summary>
        internal void MakeUniqOfficialEvent(int idEvent)
        {
            OfficialEvent kept = Find(idEvent) as OfficialEvent;
            if (kept == null || kept.Official == null)
            {
                return;
            }
            RemoveOthers(kept, e =>
            {
                OfficialEvent oe = e as OfficialEvent;
                return oe != null && oe.Official != null && oe.EventType == kept.EventType &&
                       oe.Official.Id == kept.Official.Id && oe.Official.OfficialType == kept.Official.OfficialType;
            });
        }

        /// <summary>
        /// Keeps only the given event of its type for its player: every other one is deleted.
        /// </summary>
        internal void MakeUniqPlayerEvent(int idEvent)
        {
            PlayerEvent kept = Find(idEvent) as PlayerEvent;
            if (kept == null || kept.Player == null)
            {
                return;
            }
            RemoveOthers(kept, e =>
            {
                PlayerEvent pe = e as PlayerEvent;
                return pe != null && pe.Player != null && pe.EventType == kept.EventType && pe.Player.Id == kept.Player.Id;
            });
        }

        private void RemoveOthers(iEvent kept, System.Func<iEvent, bool> same)
        {
            foreach (iEvent evt in items.Where(e => e != kept && same(e)).ToList())
            {
                Delete(evt);
            }
        }

        private List<PlayerEvent> PlayerEvents(System.Func<PlayerEvent, bool> match)
        {
            return items.OfType<PlayerEvent>().Where(e => e.Player != null && match(e))
                .OrderBy(e => e.Seconds).ThenBy(e => e.Id).ToList();
        }

        private List<OfficialEvent> OfficialEvents(System.Func<OfficialEvent, bool> match)
        {
            return items.OfType<OfficialEvent>().Where(e => e.Official != null && match(e))
                .OrderBy(e => e.Seconds).ThenBy(e => e.Id).ToList();
        }
    }
}
