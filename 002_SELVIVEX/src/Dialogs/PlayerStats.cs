/*
 * Records one in-match action for a single player: a warning, suspension, disqualification, goal
 * or seven-meter throw, or it marks the player as active goalkeeper or hands off to a shot or
 * other-action dialog. The constructor loads the player from the current match, lists the opposing
 * side's goalkeepers, preloads the match clock into the minute and second spinners and enables
 * only the penalties still allowed. Submit picks the checked action, records it on the player at
 * the edited time and closes. The public IsGoal flag tells the opener whether the goal or
 * seven-meter path chose a scored result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs.Events;
using ValtaVik;

namespace SELVIVEX.Dialogs
{
    public class PlayerStats : Form
    {
        #region Fields (5)

        private int IdPlayer;
        private int IdGoalKeeper;
        private Player Player;
        /// <summary>
        /// Set to true by the goal path and to the checkbox state by the seven-meter path, in both
        /// cases before the time check, so it can change even when no event is recorded.
        /// </summary>
        public bool IsGoal;
        private System.Windows.Forms.Label lbl_Diskvalificiran;

        #endregion Fields

        #region Constructors (1)

        public PlayerStats(int idPlayer)
        {
            InitializeComponent();

            IdPlayer = idPlayer;
            IsGoal = false;
            // Loaded once; every action handler below records on this same player instance.
            Player = Globals.CurrentMatch.GetPlayer(idPlayer);
            // Uses the goalkeeper of the opposing side. Side 0 (Home) maps to Guest and any other
            // value maps to Home.
            IdGoalKeeper = Common.CheckNum(Globals.CurrentMatch.ActiveGoalKeeper(Player.Side == 0 ? Match.TeamSide.Guest : Match.TeamSide.Home));

            // Uses the same opposing-side mapping as IdGoalKeeper, and the next line preselects
            // that active keeper in the list.
            cbox_GoalKeepers.DataSource = Globals.CurrentMatch.GetGoalKeepers(Player.Side == 0 ? Match.TeamSide.Guest : Match.TeamSide.Home);
            Globals.SetSelectedIndexInListPlayers(ref cbox_GoalKeepers, IdGoalKeeper);

            num_Minute.Value = Globals.Time.Minutes;
            num_Second.Value = Globals.Time.Seconds;

            lbl_Ime.Text = Player.DressNbAndName;

            // Warning and disqualification stay enabled only while the stored value is still -1.
            // Suspension stays enabled while fewer than four are recorded: with 3 it is enabled,
            // with 4 it is disabled.
            rb_Opomin.Enabled = Player.Reminder == -1;
            rb_Diskvalifikacija.Enabled = Player.Disqualification == -1;
            rb_Izkljucitev.Enabled = Player.SuspensionsArray.Count < 4;
            btn_ActiveGoalKeeper.Visible = Player.IsGoalKeeper;

            // The red marker shows when the match events hold at least one disqualification for
            // this player.
            var DiscList = Globals.CurrentMatch.Events.GetPlayerDisqualificationsEvents(Player);
            this.lbl_Diskvalificiran.Visible = DiscList.Count > 0;
        }

        #endregion Constructors

        #region Methods (8)

        // Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerStats));
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.lbl_Ime = new System.Windows.Forms.Label();
            this.cb_IsGoal = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.num_Second = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.num_Minute = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_Submit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_7m = new System.Windows.Forms.RadioButton();
            this.rb_Zadetek = new System.Windows.Forms.RadioButton();
            this.rb_Diskvalifikacija = new System.Windows.Forms.RadioButton();
            this.rb_Izkljucitev = new System.Windows.Forms.RadioButton();
            this.rb_Opomin = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.btn_Statistics = new System.Windows.Forms.Button();
            this.cbox_GoalKeepers = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn_ActiveGoalKeeper = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lbl_Diskvalificiran = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.num_Second)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Minute)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.Location = new System.Drawing.Point(8, 120);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 32);
            this.btn_Cancel.TabIndex = 0;
            this.btn_Cancel.Text = "Prekliči";
            this.btn_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // lbl_Ime
            // 
            this.lbl_Ime.AutoSize = true;
            this.lbl_Ime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Ime.Location = new System.Drawing.Point(56, 8);
            this.lbl_Ime.Name = "lbl_Ime";
            this.lbl_Ime.Size = new System.Drawing.Size(46, 13);
            this.lbl_Ime.TabIndex = 1;
            this.lbl_Ime.Text = "Igralec";
            // 
            // cb_IsGoal
            // 
            this.cb_IsGoal.AutoSize = true;
            this.cb_IsGoal.Location = new System.Drawing.Point(224, 80);
            this.cb_IsGoal.Name = "cb_IsGoal";
            this.cb_IsGoal.Size = new System.Drawing.Size(60, 17);
            this.cb_IsGoal.TabIndex = 10;
            this.cb_IsGoal.Text = "Zadeta";
            this.cb_IsGoal.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(200, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(24, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "sec";
            // 
            // num_Second
            // 
            this.num_Second.Location = new System.Drawing.Point(144, 32);
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new System.Drawing.Size(48, 20);
            this.num_Second.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(112, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "min";
            // 
            // num_Minute
            // 
            this.num_Minute.Location = new System.Drawing.Point(56, 32);
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new System.Drawing.Size(48, 20);
            this.num_Minute.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Čas:";
            // 
            // btn_Submit
            // 
            this.btn_Submit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Submit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_Submit.Image = ((System.Drawing.Image)(resources.GetObject("btn_Submit.Image")));
            this.btn_Submit.Location = new System.Drawing.Point(248, 120);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new System.Drawing.Size(72, 32);
            this.btn_Submit.TabIndex = 16;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = false;
            this.btn_Submit.Click += new System.EventHandler(this.btn_Submit_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_7m);
            this.groupBox1.Controls.Add(this.rb_Zadetek);
            this.groupBox1.Controls.Add(this.rb_Diskvalifikacija);
            this.groupBox1.Controls.Add(this.rb_Izkljucitev);
            this.groupBox1.Controls.Add(this.btn_Submit);
            this.groupBox1.Controls.Add(this.rb_Opomin);
            this.groupBox1.Controls.Add(this.cb_IsGoal);
            this.groupBox1.Controls.Add(this.btn_Cancel);
            this.groupBox1.Location = new System.Drawing.Point(8, 96);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(328, 160);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Akcija:";
            // 
            // rb_7m
            // 
            this.rb_7m.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_7m.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_7m.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_7m.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_7m.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_7m.Location = new System.Drawing.Point(224, 48);
            this.rb_7m.Name = "rb_7m";
            this.rb_7m.Size = new System.Drawing.Size(96, 25);
            this.rb_7m.TabIndex = 4;
            this.rb_7m.TabStop = true;
            this.rb_7m.Text = "7 metrov";
            this.rb_7m.UseVisualStyleBackColor = true;
            // 
            // rb_Zadetek
            // 
            this.rb_Zadetek.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Zadetek.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Zadetek.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Zadetek.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Zadetek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Zadetek.Location = new System.Drawing.Point(224, 16);
            this.rb_Zadetek.Name = "rb_Zadetek";
            this.rb_Zadetek.Size = new System.Drawing.Size(96, 25);
            this.rb_Zadetek.TabIndex = 3;
            this.rb_Zadetek.TabStop = true;
            this.rb_Zadetek.Text = "Gol";
            this.rb_Zadetek.UseVisualStyleBackColor = true;
            // 
            // rb_Diskvalifikacija
            // 
            this.rb_Diskvalifikacija.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Diskvalifikacija.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Diskvalifikacija.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Diskvalifikacija.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Diskvalifikacija.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Diskvalifikacija.Location = new System.Drawing.Point(8, 80);
            this.rb_Diskvalifikacija.Name = "rb_Diskvalifikacija";
            this.rb_Diskvalifikacija.Size = new System.Drawing.Size(96, 25);
            this.rb_Diskvalifikacija.TabIndex = 2;
            this.rb_Diskvalifikacija.TabStop = true;
            this.rb_Diskvalifikacija.Text = "Diskvalifikacija";
            this.rb_Diskvalifikacija.UseVisualStyleBackColor = true;
            // 
            // rb_Izkljucitev
            // 
            this.rb_Izkljucitev.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Izkljucitev.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Izkljucitev.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Izkljucitev.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Izkljucitev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Izkljucitev.Location = new System.Drawing.Point(8, 48);
            this.rb_Izkljucitev.Name = "rb_Izkljucitev";
            this.rb_Izkljucitev.Size = new System.Drawing.Size(96, 25);
            this.rb_Izkljucitev.TabIndex = 1;
            this.rb_Izkljucitev.TabStop = true;
            this.rb_Izkljucitev.Text = "Izključitev";
            this.rb_Izkljucitev.UseVisualStyleBackColor = true;
            // 
            // rb_Opomin
            // 
            this.rb_Opomin.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Opomin.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Opomin.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Opomin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Opomin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Opomin.Location = new System.Drawing.Point(8, 16);
            this.rb_Opomin.Name = "rb_Opomin";
            this.rb_Opomin.Size = new System.Drawing.Size(96, 25);
            this.rb_Opomin.TabIndex = 0;
            this.rb_Opomin.TabStop = true;
            this.rb_Opomin.Text = "Opomin";
            this.rb_Opomin.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 64);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Vratar:";
            // 
            // btn_Statistics
            // 
            this.btn_Statistics.Location = new System.Drawing.Point(88, 16);
            this.btn_Statistics.Name = "btn_Statistics";
            this.btn_Statistics.Size = new System.Drawing.Size(75, 23);
            this.btn_Statistics.TabIndex = 20;
            this.btn_Statistics.Text = "Akcija";
            this.btn_Statistics.UseVisualStyleBackColor = true;
            this.btn_Statistics.Click += new System.EventHandler(this.btn_Statistics_Click);
            // 
            // cbox_GoalKeepers
            // 
            this.cbox_GoalKeepers.DisplayMember = "Name";
            this.cbox_GoalKeepers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_GoalKeepers.FormattingEnabled = true;
            this.cbox_GoalKeepers.Location = new System.Drawing.Point(56, 64);
            this.cbox_GoalKeepers.Name = "cbox_GoalKeepers";
            this.cbox_GoalKeepers.Size = new System.Drawing.Size(280, 21);
            this.cbox_GoalKeepers.TabIndex = 21;
            this.cbox_GoalKeepers.ValueMember = "Id";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(8, 16);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 22;
            this.button1.Text = "Strel na gol";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btn_ActiveGoalKeeper);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.btn_Statistics);
            this.groupBox2.Location = new System.Drawing.Point(8, 264);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 48);
            this.groupBox2.TabIndex = 24;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Statistika (in aktivni vratar)";
            // 
            // btn_ActiveGoalKeeper
            // 
            this.btn_ActiveGoalKeeper.Location = new System.Drawing.Point(224, 16);
            this.btn_ActiveGoalKeeper.Name = "btn_ActiveGoalKeeper";
            this.btn_ActiveGoalKeeper.Size = new System.Drawing.Size(96, 24);
            this.btn_ActiveGoalKeeper.TabIndex = 23;
            this.btn_ActiveGoalKeeper.Text = "Aktivni vratar";
            this.btn_ActiveGoalKeeper.UseVisualStyleBackColor = true;
            this.btn_ActiveGoalKeeper.Click += new System.EventHandler(this.btn_ActiveGoalKeeper_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 13);
            this.label5.TabIndex = 25;
            this.label5.Text = "Igralec:";
            // 
            // lbl_Diskvalificiran
            // 
            this.lbl_Diskvalificiran.AutoSize = true;
            this.lbl_Diskvalificiran.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lbl_Diskvalificiran.Location = new System.Drawing.Point(264, 8);
            this.lbl_Diskvalificiran.Name = "lbl_Diskvalificiran";
            this.lbl_Diskvalificiran.Size = new System.Drawing.Size(72, 13);
            this.lbl_Diskvalificiran.TabIndex = 82;
            this.lbl_Diskvalificiran.Text = "Diskvalificiran";
            this.lbl_Diskvalificiran.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PlayerStats
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(344, 320);
            this.Controls.Add(this.lbl_Diskvalificiran);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lbl_Ime);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbox_GoalKeepers);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.num_Second);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.num_Minute);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayerStats";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zapisnikar - Igralec";
            ((System.ComponentModel.ISupportInitialize)(this.num_Second)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Minute)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label lbl_Ime;
        private System.Windows.Forms.CheckBox cb_IsGoal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown num_Second;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown num_Minute;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_Submit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rb_7m;
        private System.Windows.Forms.RadioButton rb_Zadetek;
        private System.Windows.Forms.RadioButton rb_Diskvalifikacija;
        private System.Windows.Forms.RadioButton rb_Izkljucitev;
        private System.Windows.Forms.RadioButton rb_Opomin;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btn_Statistics;
        private System.Windows.Forms.ComboBox cbox_GoalKeepers;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn_ActiveGoalKeeper;
        private System.Windows.Forms.Label label5;


        // Event Handlers (7) 

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        void btn_Opomin_Click()
        {
            // Time in seconds from the spinners, e.g. 12 min 30 s gives 60*12+30 = 750. A negative
            // total returns without recording and without closing.
            int t = 60 * Common.CheckNum(num_Minute.Value) + Common.CheckNum(num_Second.Value);

            if (t < 0)
                return;

            Player.AddReminder(t);
            Close();
        }

        void btn_Izkljucitev_Click()
        {

            int t = 60 * Common.CheckNum(num_Minute.Value) + Common.CheckNum(num_Second.Value);

            if (t < 0)
                return;

            Player.AddSuspension(t);
            Close();
        }

        void btn_Diskvalifikacija_Click()
        {

            int t = 60 * Common.CheckNum(num_Minute.Value) + Common.CheckNum(num_Second.Value);

            if (t < 0)
                return;

            Player.AddDisqualification(t);
            Close();
        }

        void btn_Goal_Click()
        {

            int t = 60 * Common.CheckNum(num_Minute.Value) + Common.CheckNum(num_Second.Value);
            IsGoal = true;

            if (t < 0)
                return;

            // The combo's ValueMember is "Id", so SelectedValue is the chosen goalkeeper's id and
            // is passed with the goal.
            Player.AddGoal(t, Common.CheckNum(this.cbox_GoalKeepers.SelectedValue));
            Close();
        }

        void btn_7Meters_Click()
        {

            int t = 60 * Common.CheckNum(num_Minute.Value) + Common.CheckNum(num_Second.Value);
            IsGoal = this.cb_IsGoal.Checked;

            if (t < 0)
                return;

            // The checkbox decides whether the throw counts as scored, and the selected goalkeeper
            // is passed as for a goal.
            Player.AddSevenMeters(t, this.cb_IsGoal.Checked, Common.CheckNum(this.cbox_GoalKeepers.SelectedValue));
            Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {

            // Only whole minutes reach the global clock. At 12:30 the clock is set to 720 while
            // the event itself is recorded at 750.
            Globals.Time.SetSeconds(60 * Common.CheckNum(num_Minute.Value));

            // Checks run in fixed order and the first checked option wins. With none checked, the
            // dialog closes at the end without recording anything.
            if(rb_Opomin.Checked) {
                btn_Opomin_Click();
                return;
            }

            if(rb_Izkljucitev.Checked) {
                btn_Izkljucitev_Click();
                return;
            }

            if(rb_Diskvalifikacija.Checked) {
                btn_Diskvalifikacija_Click();
                return;
            }

            if(rb_Zadetek.Checked) {
                btn_Goal_Click();
                return;
            }

            if(rb_7m.Checked) {
                btn_7Meters_Click();
                return;
            }


            Close();
        }

        private void btn_Statistics_Click(object sender, EventArgs e)
        {

            // This dialog closes first, then a follow-up dialog opens for the same player. The
            // event is stamped with the global clock, and the spinner values are passed separately
            // through setTime.
            Close();

            PlayerEvent Ev = new PlayerEvent(Player, Globals.Time.SecondsFromStart, aEvent.Type.PlayerOtherAction, false);
            PlayerEventAdditional ShotsStat = new PlayerEventAdditional(Ev);

            ShotsStat.setTime(num_Minute.Value, num_Second.Value);
            ShotsStat.ShowDialog();
        }

        private void button1_Click(object sender, EventArgs e)
        {

            Close();

            PlayerEvent ev = new PlayerEvent(this.Player, SELVIVEX.Classes.Globals.Time.SecondsFromStart, SELVIVEX.Classes.Events.aEvent.Type.PlayerAttack, false);
            PlayerEventAdditionalShot ShotsStat = new PlayerEventAdditionalShot(ev);

            // Set before ShowDialog so the follow-up dialog sees it from the start.
            ShotsStat.isSecondPopup = true;
            ShotsStat.setTime(num_Minute.Value, num_Second.Value);

            ShotsStat.ShowDialog();

        }

        private void btn_ActiveGoalKeeper_Click(object sender, EventArgs e)
        {

            int t = 60 * Common.CheckNum(num_Minute.Value) + Common.CheckNum(num_Second.Value);
            // Unlike the other actions, there is no negative-time check here, and the event goes
            // straight into the match event list rather than through a Player method.
            Classes.Globals.CurrentMatch.Events.Add(new PlayerEvent(Player, t, aEvent.Type.GoalkeeperActive, false));

            Close();
        }
        #endregion Methods
    }
}
