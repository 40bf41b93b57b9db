/*
 * Edits or records the additional action of one player event: its time in minutes and seconds, one
 * of six actions chosen with button-style radio buttons, and a goalkeeper id. The constructor
 * copies the event's values into the controls. CmdSubmit runs from the confirm button or from a
 * double-click on any action button. It checks that an action is chosen, then writes the time and
 * the action back into the event. A new event (Id 0) is sent through CommStatisticsApp when
 * running as the statistics app and is otherwise added to the current match's events; an existing
 * event is updated in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using static SELVIVEX.Classes.Match;
using ValtaVik;

namespace SELVIVEX.Dialogs.Events
{
    public class PlayerEventAdditional : Form
    {
        /// <summary>
        /// The constructor casts the incoming iEvent to PlayerEvent, so a non-null event of any
        /// other type throws InvalidCastException there.
        /// </summary>
        private PlayerEvent Event;
        /// <summary>
        /// Holds the goalkeeper to preselect: the event's own goalkeeper, or the opposing side's
        /// active goalkeeper when the event's id is 0.
        /// </summary>
        private int IdGoalKeeper;

        private IContainer components = null;
        private Label label2;
        private NumericUpDown num_Second;
        private Label label1;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label lbl_PlayerText;
        private RadioButton rb_Won7m;
        private RadioButton rb_Caused7m;
        private RadioButton rb_LostBall;
        private RadioButton rb_Assistance;
        private RadioButton rb_Won2Min;
        private RadioButton rb_ConqueredBall;
        private Label lbl_Player;
        private Label label6;
        private GroupBox groupBox2;
        private Button btn_Submit1;
        private Button button1;
        private ComboBox cbox_GoalKeepers;
        private Label lbl_Diskvalificiran;

        public PlayerEventAdditional(iEvent evt)
        {
            Event = (PlayerEvent)evt;
            this.InitializeComponent();

            //Ome6imo dvoklik za selektiranje radiobutonov
            MethodInfo theMethod = typeof(RadioButton).GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance);
            // SetStyle is protected on Control, so it is reached through reflection. Enabling
            // StandardClick and StandardDoubleClick lets a RadioButton raise MouseDoubleClick,
            // which the handlers attached below depend on.
            if (theMethod != null)
            {
                theMethod.Invoke(rb_Won7m, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                theMethod.Invoke(rb_Caused7m, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                theMethod.Invoke(rb_ConqueredBall, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                theMethod.Invoke(rb_LostBall, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                theMethod.Invoke(rb_Assistance, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
                theMethod.Invoke(rb_Won2Min, new object[] { ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true });
            }

            // On a double-click, the first click checks the button and the double-click then
            // submits through CmdSubmit.
            rb_Won7m.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Caused7m.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_ConqueredBall.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_LostBall.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Assistance.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);
            rb_Won2Min.MouseDoubleClick += new MouseEventHandler(rb_MouseDoubleClick);

            Time eventTime = new Time(this.Event.Seconds);

            this.num_Minute.Value = eventTime.Minutes;
            this.num_Second.Value = eventTime.Seconds;

            // If the event holds any other value, such as Unknown, no button is checked, and
            // CmdSubmit refuses to submit until the user picks an action.
            switch (this.Event.AdditionalEvent)
            {
                case (PlayerEvent.AdditionalEventType.Assistance): this.rb_Assistance.Checked = true; break;
                case (PlayerEvent.AdditionalEventType.Caused7m): this.rb_Caused7m.Checked = true; break;
                case (PlayerEvent.AdditionalEventType.BallPlus): this.rb_ConqueredBall.Checked = true; break;
                case (PlayerEvent.AdditionalEventType.BallMinus): this.rb_LostBall.Checked = true; break;
                case (PlayerEvent.AdditionalEventType.Won2Min): this.rb_Won2Min.Checked = true; break;
                case (PlayerEvent.AdditionalEventType.Won7m): this.rb_Won7m.Checked = true; break;
            }

            this.lbl_Player.Text = this.Event.Player.DressNbAndName;

            this.IdGoalKeeper = Common.CheckNum(this.Event.IdGoalKeeper);
            // An id of 0 means no goalkeeper is stored on the event, so the code falls back to the
            // opponent's active goalkeeper.
            if (this.IdGoalKeeper == 0)
            {
                // The goalkeeper belongs to the opposite side: a Home player maps to the Guest
                // side, and any other side maps to Home.
                TeamSide side = (TeamSide)((int)(this.Event.Player.Side == TeamSide.Home ? TeamSide.Guest : TeamSide.Home));
                this.IdGoalKeeper = Common.CheckNum(Globals.CurrentMatch.ActiveGoalKeeper(side));
            }


            // The combo is bound to the goalkeepers of that same opposite side, showing Name and
            // returning Id, and the chosen id is then selected in it. InitializeComponent makes
            // the combo invisible.
            this.cbox_GoalKeepers.DataSource = Globals.CurrentMatch.GetGoalKeepers((TeamSide)((int)(this.Event.Player.Side == TeamSide.Home ? TeamSide.Guest : TeamSide.Home)), false);
            Globals.SetSelectedIndexInListPlayers(ref this.cbox_GoalKeepers, this.IdGoalKeeper);

            List<PlayerEvent> diskvalPlayers = Globals.CurrentMatch.Events.GetPlayerDisqualificationsEvents( this.Event.Player);
            // The red label appears when at least one disqualification event is recorded for this
            // player.
            this.lbl_Diskvalificiran.Visible = diskvalPlayers.Count > 0;
        }

        private void rb_MouseDoubleClick(object sender, EventArgs e)
        {
            this.CmdSubmit();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // For example, 12 min and 34 s give 60*12+34 = 754 seconds. Unlike CmdSubmit, this
            // path sets the action to Unknown and stores the goalkeeper selected in the combo.
            int seconds = Common.CheckNum(((60 * this.num_Minute.Value) + this.num_Second.Value));

            this.Event.Seconds = seconds;
            this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.Unknown;
            this.Event.IdGoalKeeper = Common.CheckNum(this.cbox_GoalKeepers.SelectedValue);

            if (this.Event.Id == 0)
            {
                if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
                {
                    if (this.Event.CanStatisticEdit)
                        CommStatisticsApp.SendNewEvent(this.Event);
                }
                else
                    Globals.CurrentMatch.Events.Add(Event);
            }
            else
                this.Event.Update();

            this.Close();
        }

        private void CmdSubmit()
        {
            // At least one action must be checked; otherwise a message is shown and DialogResult
            // stays None, so the dialog remains open.
            if (!this.rb_Assistance.Checked && !this.rb_Caused7m.Checked && !this.rb_ConqueredBall.Checked && !this.rb_LostBall.Checked && !this.rb_Won2Min.Checked && !this.rb_Won7m.Checked)
            {
                MessageBox.Show("Označi vrsto dogodka!");
                // The dialog stays open (the submit button carries no DialogResult: on Mono one
                // closes the dialog even when reset to None).
                this.DialogResult = DialogResult.None;
                return;
            }

            // Only for a new event is the global clock moved, and only to the whole minutes
            // entered: 12 min 34 s sets it to 720 s, not 754.
            if (this.Event.Id == 0)
                Globals.Time.SetSeconds(Common.CheckNum(this.num_Minute.Value) * 60);

            int seconds = Common.CheckNum(((60 * this.num_Minute.Value) + this.num_Second.Value));

            this.Event.Seconds = seconds;
            if (this.rb_Assistance.Checked)
                this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.Assistance;
            else if (this.rb_Caused7m.Checked)
                this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.Caused7m;
            else if (this.rb_ConqueredBall.Checked)
                this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.BallPlus;
            else if (this.rb_LostBall.Checked)
                this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.BallMinus;
            else if (this.rb_Won2Min.Checked)
                this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.Won2Min;
            else if (this.rb_Won7m.Checked)
                this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.Won7m;
            else this.Event.AdditionalEvent = PlayerEvent.AdditionalEventType.Unknown;
            // Goal position and defence are always cleared here, whatever values they held before.
            this.Event.GoalPosition = PlayerEvent.GoalPositionType.Unknown;
            this.Event.Defense = PlayerEvent.DefenseType.Unknown;
            if (this.Event.Id == 0)
            {
                if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
                {
                    // When this check fails, nothing is sent or stored, yet the dialog still
                    // closes with OK.
                    if (this.Event.CanStatisticEdit)
                        CommStatisticsApp.SendNewEvent(this.Event);
                }
                else
                    Globals.CurrentMatch.Events.Add(Event);
            }
            else
                this.Event.Update();
            // Setting DialogResult to OK closes a dialog shown with ShowDialog and returns OK to
            // its caller.
            this.DialogResult = DialogResult.OK;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {            
            this.Close();
        }

        private void btn_Submit1_Click(object sender, EventArgs e)
        {
            this.CmdSubmit();            
        }

        /// <summary>
        /// Lets a caller replace the time that the constructor loaded. The NumericUpDown controls
        /// keep their default range of 0 to 100, so a value outside it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void setTime(decimal min, decimal sec)
        {
            this.num_Minute.Value = min;
            this.num_Second.Value = sec;           
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only the base disposal runs here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerEventAdditional));
            this.rb_ConqueredBall = new System.Windows.Forms.RadioButton();
            this.rb_Won2Min = new System.Windows.Forms.RadioButton();
            this.rb_Won7m = new System.Windows.Forms.RadioButton();
            this.rb_Caused7m = new System.Windows.Forms.RadioButton();
            this.rb_LostBall = new System.Windows.Forms.RadioButton();
            this.rb_Assistance = new System.Windows.Forms.RadioButton();
            this.lbl_TimeText = new System.Windows.Forms.Label();
            this.num_Minute = new System.Windows.Forms.NumericUpDown();
            this.lbl_PlayerText = new System.Windows.Forms.Label();
            this.lbl_Player = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn_Submit1 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.cbox_GoalKeepers = new System.Windows.Forms.ComboBox();
            this.lbl_Diskvalificiran = new System.Windows.Forms.Label();
            this.num_Second = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.num_Minute)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Second)).BeginInit();
            this.SuspendLayout();
            // 
            // rb_ConqueredBall
            // 
            this.rb_ConqueredBall.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_ConqueredBall.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_ConqueredBall.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_ConqueredBall.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_ConqueredBall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_ConqueredBall.Location = new System.Drawing.Point(8, 48);
            this.rb_ConqueredBall.MinimumSize = new System.Drawing.Size(100, 0);
            this.rb_ConqueredBall.Name = "rb_ConqueredBall";
            this.rb_ConqueredBall.Size = new System.Drawing.Size(100, 25);
            this.rb_ConqueredBall.TabIndex = 9;
            this.rb_ConqueredBall.TabStop = true;
            this.rb_ConqueredBall.Text = "Žoga +";
            this.rb_ConqueredBall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_ConqueredBall.UseVisualStyleBackColor = true;
            // 
            // rb_Won2Min
            // 
            this.rb_Won2Min.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Won2Min.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Won2Min.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Won2Min.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Won2Min.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Won2Min.Location = new System.Drawing.Point(112, 80);
            this.rb_Won2Min.MinimumSize = new System.Drawing.Size(100, 0);
            this.rb_Won2Min.Name = "rb_Won2Min";
            this.rb_Won2Min.Size = new System.Drawing.Size(100, 25);
            this.rb_Won2Min.TabIndex = 8;
            this.rb_Won2Min.TabStop = true;
            this.rb_Won2Min.Text = "Priborjeni 2 min";
            this.rb_Won2Min.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Won2Min.UseVisualStyleBackColor = true;
            // 
            // rb_Won7m
            // 
            this.rb_Won7m.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Won7m.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Won7m.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Won7m.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Won7m.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Won7m.Location = new System.Drawing.Point(8, 16);
            this.rb_Won7m.MinimumSize = new System.Drawing.Size(100, 0);
            this.rb_Won7m.Name = "rb_Won7m";
            this.rb_Won7m.Size = new System.Drawing.Size(100, 25);
            this.rb_Won7m.TabIndex = 7;
            this.rb_Won7m.TabStop = true;
            this.rb_Won7m.Text = "7m +";
            this.rb_Won7m.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Won7m.UseVisualStyleBackColor = true;
            // 
            // rb_Caused7m
            // 
            this.rb_Caused7m.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Caused7m.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Caused7m.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Caused7m.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Caused7m.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Caused7m.Location = new System.Drawing.Point(112, 16);
            this.rb_Caused7m.MinimumSize = new System.Drawing.Size(100, 0);
            this.rb_Caused7m.Name = "rb_Caused7m";
            this.rb_Caused7m.Size = new System.Drawing.Size(100, 25);
            this.rb_Caused7m.TabIndex = 6;
            this.rb_Caused7m.TabStop = true;
            this.rb_Caused7m.Text = "7m -";
            this.rb_Caused7m.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Caused7m.UseVisualStyleBackColor = true;
            // 
            // rb_LostBall
            // 
            this.rb_LostBall.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_LostBall.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_LostBall.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_LostBall.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_LostBall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_LostBall.Location = new System.Drawing.Point(112, 48);
            this.rb_LostBall.MinimumSize = new System.Drawing.Size(100, 0);
            this.rb_LostBall.Name = "rb_LostBall";
            this.rb_LostBall.Size = new System.Drawing.Size(100, 25);
            this.rb_LostBall.TabIndex = 4;
            this.rb_LostBall.TabStop = true;
            this.rb_LostBall.Text = "Žoga -";
            this.rb_LostBall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_LostBall.UseVisualStyleBackColor = true;
            // 
            // rb_Assistance
            // 
            this.rb_Assistance.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Assistance.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Assistance.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Assistance.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Assistance.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Assistance.Location = new System.Drawing.Point(8, 80);
            this.rb_Assistance.MinimumSize = new System.Drawing.Size(100, 0);
            this.rb_Assistance.Name = "rb_Assistance";
            this.rb_Assistance.Size = new System.Drawing.Size(100, 25);
            this.rb_Assistance.TabIndex = 3;
            this.rb_Assistance.TabStop = true;
            this.rb_Assistance.Text = "Asistenca";
            this.rb_Assistance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Assistance.UseVisualStyleBackColor = true;
            // 
            // lbl_TimeText
            // 
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new System.Drawing.Point(8, 32);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Size = new System.Drawing.Size(28, 13);
            this.lbl_TimeText.TabIndex = 39;
            this.lbl_TimeText.Text = "Čas:";
            // 
            // num_Minute
            // 
            this.num_Minute.Location = new System.Drawing.Point(64, 32);
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new System.Drawing.Size(48, 20);
            this.num_Minute.TabIndex = 38;
            // 
            // lbl_PlayerText
            // 
            this.lbl_PlayerText.AutoSize = true;
            this.lbl_PlayerText.Location = new System.Drawing.Point(8, 8);
            this.lbl_PlayerText.Name = "lbl_PlayerText";
            this.lbl_PlayerText.Size = new System.Drawing.Size(42, 13);
            this.lbl_PlayerText.TabIndex = 36;
            this.lbl_PlayerText.Text = "Igralec:";
            // 
            // lbl_Player
            // 
            this.lbl_Player.AutoSize = true;
            this.lbl_Player.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Player.Location = new System.Drawing.Point(64, 8);
            this.lbl_Player.Name = "lbl_Player";
            this.lbl_Player.Size = new System.Drawing.Size(46, 13);
            this.lbl_Player.TabIndex = 51;
            this.lbl_Player.Text = "Igralec";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(256, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 13);
            this.label6.TabIndex = 52;
            this.label6.Text = "Vratar:";
            this.label6.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_Won7m);
            this.groupBox2.Controls.Add(this.rb_Caused7m);
            this.groupBox2.Controls.Add(this.rb_LostBall);
            this.groupBox2.Controls.Add(this.rb_Won2Min);
            this.groupBox2.Controls.Add(this.rb_ConqueredBall);
            this.groupBox2.Controls.Add(this.rb_Assistance);
            this.groupBox2.Location = new System.Drawing.Point(8, 64);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 118);
            this.groupBox2.TabIndex = 55;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Akcija";
            // 
            // btn_Submit1
            // 
            this.btn_Submit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_Submit1.Image = ((System.Drawing.Image)(resources.GetObject("btn_Submit1.Image")));
            this.btn_Submit1.Location = new System.Drawing.Point(256, 192);
            this.btn_Submit1.Name = "btn_Submit1";
            this.btn_Submit1.Size = new System.Drawing.Size(80, 32);
            this.btn_Submit1.TabIndex = 56;
            this.btn_Submit1.Text = "Potrdi";
            this.btn_Submit1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Submit1.UseVisualStyleBackColor = true;
            this.btn_Submit1.Click += new System.EventHandler(this.btn_Submit1_Click);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(8, 192);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 32);
            this.button1.TabIndex = 57;
            this.button1.Text = "Zapri";
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbox_GoalKeepers
            // 
            this.cbox_GoalKeepers.DisplayMember = "Name";
            this.cbox_GoalKeepers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_GoalKeepers.FormattingEnabled = true;
            this.cbox_GoalKeepers.Location = new System.Drawing.Point(296, 32);
            this.cbox_GoalKeepers.Name = "cbox_GoalKeepers";
            this.cbox_GoalKeepers.Size = new System.Drawing.Size(40, 21);
            this.cbox_GoalKeepers.TabIndex = 22;
            this.cbox_GoalKeepers.ValueMember = "Id";
            this.cbox_GoalKeepers.Visible = false;
            // 
            // lbl_Diskvalificiran
            // 
            this.lbl_Diskvalificiran.AutoSize = true;
            this.lbl_Diskvalificiran.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lbl_Diskvalificiran.Location = new System.Drawing.Point(264, 8);
            this.lbl_Diskvalificiran.Name = "lbl_Diskvalificiran";
            this.lbl_Diskvalificiran.Size = new System.Drawing.Size(72, 13);
            this.lbl_Diskvalificiran.TabIndex = 79;
            this.lbl_Diskvalificiran.Text = "Diskvalificiran";
            this.lbl_Diskvalificiran.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // num_Second
            // 
            this.num_Second.Location = new System.Drawing.Point(152, 32);
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new System.Drawing.Size(48, 20);
            this.num_Second.TabIndex = 41;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(120, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 13);
            this.label1.TabIndex = 40;
            this.label1.Text = "min";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(208, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 13);
            this.label2.TabIndex = 42;
            this.label2.Text = "sec";
            // 
            // PlayerEventAdditional
            // 
            this.AcceptButton = this.btn_Submit1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(344, 232);
            this.Controls.Add(this.lbl_Diskvalificiran);
            this.Controls.Add(this.cbox_GoalKeepers);
            this.Controls.Add(this.btn_Submit1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lbl_Player);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.num_Second);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbl_TimeText);
            this.Controls.Add(this.num_Minute);
            this.Controls.Add(this.lbl_PlayerText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayerEventAdditional";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Statistik - Akcija";
            ((System.ComponentModel.ISupportInitialize)(this.num_Minute)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.num_Second)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
