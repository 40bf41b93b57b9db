/*
 * Edits one player event: the constructor copies the event's time, player, shot position,
 * goalkeeper and goal flag into the form, and CmdSubmit writes the edited values back into the
 * same object, calls Update on it and closes the dialog with OK. CmdSubmit runs from the submit
 * button and from a double-click on any of the twelve position buttons, so one double-click picks
 * a position and saves. The goal checkbox handler keeps the missed, post and blocked buttons
 * disabled while a goal is marked. In the statistics application the time and goal flag are
 * read-only, and a position that fits the goal flag must be chosen before saving.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using System.Windows.Forms;
using SELVIVEX.Classes;
using static SELVIVEX.Classes.Match;

namespace SELVIVEX.Dialogs.Events
{
    #region EVENT FORM
    public partial class PlayerEvent7m : Form
    {
        #region EVENT PROPERTIES

        /// <summary>
        /// The event being edited. The constructor reads it and CmdSubmit writes into this same
        /// object, so saved changes land on the caller's instance.
        /// </summary>
        private Classes.Events.PlayerEvent Event;

        #endregion EVENT PROPERTIES

        #region CONSTRUCTOR
        public PlayerEvent7m(Classes.Events.iEvent evt)
        {
            // The cast runs before InitializeComponent, so an iEvent that is not a PlayerEvent
            // throws InvalidCastException before any control exists.
            Event = (Classes.Events.PlayerEvent)evt;
            InitializeComponent();

            // RadioButton turns off its StandardClick and StandardDoubleClick styles, so by
            // default it raises no MouseDoubleClick. SetStyle is protected, so reflection turns
            // the styles back on for each position button below. If the lookup returns null, the
            // styles stay off and a double-click does not submit.
            MethodInfo mi = typeof(RadioButton).GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance);

            if (mi != null)
            {
                mi.Invoke(rb_BlockedShot, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Bottom_Center, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Bottom_Left, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Bottom_Right, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Center, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Middle_Left, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Middle_Right, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Top_Center, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Top_Left, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Goal_Top_Right, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_MIssed, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                mi.Invoke(rb_Post, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
            }

            // The handler takes EventArgs, and a MouseEventHandler can still wrap it because
            // delegate parameters are contravariant.
            rb_BlockedShot.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);

            rb_Goal_Bottom_Center.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Bottom_Left.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Bottom_Right.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Center.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Middle_Left.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Middle_Right.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Top_Center.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Top_Left.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Goal_Top_Right.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_MIssed.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Post.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);


            Classes.Time T = new Classes.Time(Event.Seconds);

            // The designer sets no Minimum or Maximum, so both boxes keep the NumericUpDown
            // default range of 0 to 100. Assigning a value outside that range throws
            // ArgumentOutOfRangeException.
            num_Minute.Value = T.Minutes;
            num_Second.Value = T.Seconds;

            lbl_Player.Text = Event.Player.DressNbAndName;
            lbl_Event.Text = Event.ShortDescription;

            // All twelve buttons are children of groupBox2, so checking one unchecks the others.
            // Unknown, or any value not listed here, matches no case and leaves every button
            // unchecked.
            switch (Event.GoalPosition)
            {
                case Classes.Events.PlayerEvent.GoalPositionType.TopLeft: rb_Goal_Top_Left.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.TopCenter: rb_Goal_Top_Center.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.TopRight: rb_Goal_Top_Right.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.MiddleLeft: rb_Goal_Middle_Left.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.Center: rb_Goal_Center.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.MiddleRight: rb_Goal_Middle_Right.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.BottomLeft: rb_Goal_Bottom_Left.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.BottomCenter: rb_Goal_Bottom_Center.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.BottomRight: rb_Goal_Bottom_Right.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.MissedShot: rb_MIssed.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.PostHit: rb_Post.Checked = true; break;
                case Classes.Events.PlayerEvent.GoalPositionType.BlockedShot: rb_BlockedShot.Checked = true; break;
            }

            // A side whose underlying value is 0 selects the Guest goalkeepers. Every other value
            // selects Home.
            Classes.Match.TeamSide Side = TeamSide.Home;
            if ((int)Event.Player.Side == 0)
            {
                Side = TeamSide.Guest;
            }

            cbox_GoalKeeper.DataSource = Globals.CurrentMatch.GetGoalKeepers(Side, true);
            // When CheckNum yields 0 for the stored goalkeeper id, the side's active goalkeeper is
            // preselected instead. Otherwise the stored id is kept.
            int PlayerId = ValtaVik.Common.CheckNum(Event.IdGoalKeeper, 0) == 0 ? Globals.CurrentMatch.ActiveGoalKeeper(Side) : ValtaVik.Common.CheckNum(Event.IdGoalKeeper, 0);

            Globals.SetSelectedIndexInListPlayers(ref cbox_GoalKeeper, PlayerId);

            // Setting Checked to true raises cb_Successful_CheckedChanged here. That handler
            // unchecks and disables the post, missed and blocked buttons, even if the switch above
            // checked one of them. Setting false leaves the default unchanged, so no event is
            // raised.
            cb_Successful.Checked = Event.IsGoal;

            // In the statistics application the time and goal flag cannot be edited. cb_Successful
            // is disabled only after its handler has already run.
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                num_Minute.Enabled = false;
                num_Second.Enabled = false;

                cb_Successful.Enabled = false;
            }

            List<Classes.Events.PlayerEvent> DisqualificationEvents = Globals.CurrentMatch.Events.GetPlayerDisqualificationsEvents(Event.Player);
            // The warning label shows whenever the match holds at least one disqualification event
            // for this player.
            this.lbl_Diskvalificiran.Visible = DisqualificationEvents.Count > 0;
        }
        #endregion CONSTRUCTOR

        #region EVENT HANDLERS

        #region radio button double click
        /// <summary>
        /// Lets a double-click on a position button choose that position and save in a single
        /// gesture.
        /// </summary>
        private void rb_MouseDoubleClick(object sender, System.EventArgs e)
        {
            CmdSubmit();
        }

        /// <summary>
        /// The shared save path for the submit button and the double-click handler. It validates
        /// the input, copies the form back into Event, persists it and closes the dialog with OK.
        /// </summary>
        private void CmdSubmit()
        {
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                // Rejects two combinations: goal marked with no goal zone checked, or goal not
                // marked with none of missed, post or blocked checked. For example, goal unchecked
                // with only the centre zone checked fails the second test.
                if ((cb_Successful.Checked && (!rb_Goal_Top_Left.Checked &&
                        !rb_Goal_Top_Center.Checked &&
                        !rb_Goal_Top_Right.Checked &&
                        !rb_Goal_Middle_Left.Checked &&
                        !rb_Goal_Center.Checked &&
                        !rb_Goal_Middle_Right.Checked &&
                        !rb_Goal_Bottom_Left.Checked &&
                        !rb_Goal_Bottom_Center.Checked &&
                        !rb_Goal_Bottom_Right.Checked))
                        ||
                        (!cb_Successful.Checked && !rb_MIssed.Checked && !rb_Post.Checked && !rb_BlockedShot.Checked)
                        )
                {
                    MessageBox.Show("Označi pozicijo strela!");
                    // The dialog stays open (btn_Submit carries no DialogResult: on Mono one
                    // closes the dialog even when reset to None).
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            // For an event whose Id is 0, the global clock is set to whole minutes only. For
            // example, 12 min 34 sec sets it to 720 seconds.
            if (Event.Id == 0)
            {
                Globals.Time.SetSeconds(ValtaVik.Common.CheckNum(num_Minute.Value) * 60);
            }

            // Total seconds are 60 × minutes + seconds, so 12 min 34 sec gives 754.
            int Secs = ValtaVik.Common.CheckNum(new decimal(60) * num_Minute.Value + num_Second.Value, 0);
            Event.Seconds = Secs;

            // This chain mirrors the constructor's switch. Outside the statistics application no
            // validation runs, so when no button is checked the event stores Unknown.
            if (rb_Goal_Top_Left.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.TopLeft;
            }
            else if (rb_Goal_Top_Center.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.TopCenter;
            }
            else if (rb_Goal_Top_Right.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.TopRight;
            }
            else if (rb_Goal_Middle_Left.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.MiddleLeft;
            }
            else if (rb_Goal_Center.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.Center;
            }
            else if (rb_Goal_Middle_Right.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.MiddleRight;
            }
            else if (rb_Goal_Bottom_Left.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.BottomLeft;
            }
            else if (rb_Goal_Bottom_Center.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.BottomCenter;
            }
            else if (rb_Goal_Bottom_Right.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.BottomRight;
            }
            else if (rb_MIssed.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.MissedShot;
            }
            else if (rb_Post.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.PostHit;
            }
            else if (rb_BlockedShot.Checked)
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.BlockedShot;
            }
            else
            {
                Event.GoalPosition = Classes.Events.PlayerEvent.GoalPositionType.Unknown;
            }

            // SelectedValue is the Id of the chosen goalkeeper, because the designer sets
            // ValueMember to "Id".
            Event.IdGoalKeeper = ValtaVik.Common.CheckNum(cbox_GoalKeeper.SelectedValue, 0);

            // The old flag is kept so the score is refreshed only when the goal flag actually
            // changes, and only after Update has stored the event.
            bool PreviousIsGoal = Event.IsGoal;
            Event.IsGoal = cb_Successful.Checked;
            Event.Update();
            if (PreviousIsGoal != Event.IsGoal)
            {
                Globals.CurrentMatch.RefreshScore();
            }
            // Setting DialogResult on a form shown modally closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }
        #endregion radio button double click

        #region Cmd Submit and Cancel Click
        private void btn_Submit_Click(object sender, System.EventArgs e)
        {
            CmdSubmit();
        }

        private void btn_Cancel_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is already Cancel, so the dialog ends with Cancel and
            // nothing is written to Event.
            this.Close();

        }
        #endregion Cmd Submit and Cancel Click

        #region Successful check changed
        /// <summary>
        /// Unchecking the box only re-enables the three non-goal buttons and clears nothing, so a
        /// goal zone checked earlier stays checked.
        /// </summary>
        private void cb_Successful_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_Successful.Checked)
            {
                // Each non-goal outcome is unchecked before it is disabled, so a checked but
                // disabled button is never saved together with the goal flag.
                rb_Post.Checked = false;
                rb_Post.Enabled = false;
                rb_MIssed.Checked = false;
                rb_MIssed.Enabled = false;
                rb_BlockedShot.Checked = false;
                rb_BlockedShot.Enabled = false;
            }
            else
            {
                rb_Post.Enabled = true;
                rb_MIssed.Enabled = true;
                rb_BlockedShot.Enabled = true;
            }
        }
        #endregion Successful check changed
        #endregion EVENT HANDLERS
    }
    #endregion EVENT FORM
}
