namespace SELVIVEX.Dialogs.Events
{
    using SELVIVEX.Classes.Events;

    /// <summary>
    /// Dialog for correcting the time at which a goalkeeper became the active one. The event keeps
    /// its goalkeeper; only the time is saved, as for the other player events.
    /// </summary>
    public class GoalKeeper : PlayerEventEdit
    {
        public GoalKeeper(iEvent evt) : base(evt)
        {
            base.Name = "GoalKeeper";
            this.Text = "Aktivni vratar";
        }
    }
}
