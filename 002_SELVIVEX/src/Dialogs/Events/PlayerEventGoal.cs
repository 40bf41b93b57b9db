/*
 * Dialog that edits a goal's time and the goalkeeper who conceded it. The constructor fills the
 * spinners from the goal's seconds and lists the opposing side's goalkeepers, preselecting the
 * stored keeper or that side's active one. Submit writes both values back on every confirm, then
 * adds a new goal (Id 0) or updates the existing one. The match score is recounted only when the
 * time moved and the app is not the statistics app, where the time spinners are also disabled.
 */
namespace SELVIVEX.Dialogs.Events
{
    using SELVIVEX.Classes;
    using SELVIVEX.Classes.Events;
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog for correcting one goal: its time and the goalkeeper of the other team who conceded
    /// it. The score is counted again when the time changes, since the time decides the period.
    /// </summary>
    public class PlayerEventGoal : Form
    {
        private SELVIVEX.Classes.Events.PlayerEvent Event;
        private IContainer components = null;
        private Label lbl_PlayerText;
        private Label lbl_Player;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label label1;
        private NumericUpDown num_Second;
        private Label label2;
        private Label lbl_GoalKeeperText;
        private ComboBox cbox_GoalKeepers;
        private Button btn_Submit;
        private Button btn_Cancel;

        public PlayerEventGoal(iEvent evt)
        {
            // Any iEvent that is not a player event throws InvalidCastException here.
            this.Event = (SELVIVEX.Classes.Events.PlayerEvent) evt;
            this.InitializeComponent();
            Time time = new Time(this.Event.Seconds);
            // The minute is capped at the spinner's Maximum of 90, because a larger value would
            // throw.
            this.num_Minute.Value = Math.Min(this.num_Minute.Maximum, time.Minutes);
            this.num_Second.Value = time.Seconds;
            this.lbl_Player.Text = this.Event.Player.DressNbAndName;

            // The goal is scored against the other team's goalkeeper; a goal without one falls
            // back to that team's active goalkeeper.
            Match.TeamSide side = this.Event.Player.Side == Match.TeamSide.Home ? Match.TeamSide.Guest : Match.TeamSide.Home;
            // The combo shows DressNbAndName and carries each keeper's Id through ValueMember,
            // which Submit reads back.
            this.cbox_GoalKeepers.DataSource = Globals.CurrentMatch.GetGoalKeepers(side, true);
            // An IdGoalKeeper of 0 means no keeper was stored for this goal.
            int idGoalKeeper = this.Event.IdGoalKeeper == 0 ? Globals.CurrentMatch.ActiveGoalKeeper(side) : this.Event.IdGoalKeeper;
            Globals.SetSelectedIndexInListPlayers(ref this.cbox_GoalKeepers, idGoalKeeper);

            // In the statistics app the time stays as the main app recorded it.
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                this.num_Minute.Enabled = false;
                this.num_Second.Enabled = false;
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            int seconds = Common.CheckNum((60M * this.num_Minute.Value) + this.num_Second.Value, 0);
            // timeChanged must be taken before Seconds is overwritten on the next line; compared
            // afterwards it would always be false.
            bool timeChanged = seconds != this.Event.Seconds;
            this.Event.Seconds = seconds;
            // The keeper is the Id bound through ValueMember on the selected entry.
            this.Event.IdGoalKeeper = Common.CheckNum(this.cbox_GoalKeepers.SelectedValue, 0);
            if (this.Event.Id == 0)
            {
                Globals.CurrentMatch.Events.Add(this.Event);
            }
            else
            {
                // Unlike the plain event dialog, an existing goal is updated on every confirm,
                // since the keeper may have changed even when the time did not.
                this.Event.Update();
            }
            // The recount comes after the goal is stored, so the new time is the one counted.
            if (timeChanged && Globals.ApplicationType != Globals.ApplicationTypeEnum.StatisticsApp)
            {
                Globals.CurrentMatch.RefreshScore();
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_PlayerText = new Label();
            this.lbl_Player = new Label();
            this.lbl_TimeText = new Label();
            this.num_Minute = new NumericUpDown();
            this.label1 = new Label();
            this.num_Second = new NumericUpDown();
            this.label2 = new Label();
            this.lbl_GoalKeeperText = new Label();
            this.cbox_GoalKeepers = new ComboBox();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.num_Minute.BeginInit();
            this.num_Second.BeginInit();
            base.SuspendLayout();
            this.lbl_PlayerText.AutoSize = true;
            this.lbl_PlayerText.Location = new Point(8, 8);
            this.lbl_PlayerText.Name = "lbl_PlayerText";
            this.lbl_PlayerText.Text = "Strelec:";
            this.lbl_Player.AutoSize = true;
            this.lbl_Player.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Player.Location = new Point(72, 8);
            this.lbl_Player.Name = "lbl_Player";
            this.lbl_Player.Text = "Igralec";
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new Point(8, 36);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Text = "Čas:";
            this.num_Minute.Location = new Point(72, 32);
            this.num_Minute.Maximum = 90;
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new Size(48, 20);
            this.num_Minute.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(124, 36);
            this.label1.Name = "label1";
            this.label1.Text = "min";
            this.num_Second.Location = new Point(160, 32);
            this.num_Second.Maximum = 59;
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new Size(48, 20);
            this.num_Second.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(212, 36);
            this.label2.Name = "label2";
            this.label2.Text = "sec";
            this.lbl_GoalKeeperText.AutoSize = true;
            this.lbl_GoalKeeperText.Location = new Point(8, 64);
            this.lbl_GoalKeeperText.Name = "lbl_GoalKeeperText";
            this.lbl_GoalKeeperText.Text = "Vratar:";
            this.cbox_GoalKeepers.DisplayMember = "DressNbAndName";
            this.cbox_GoalKeepers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbox_GoalKeepers.Location = new Point(72, 60);
            this.cbox_GoalKeepers.Name = "cbox_GoalKeepers";
            this.cbox_GoalKeepers.Size = new Size(264, 21);
            this.cbox_GoalKeepers.TabIndex = 2;
            this.cbox_GoalKeepers.ValueMember = "Id";
            this.btn_Submit.DialogResult = DialogResult.OK;
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Location = new Point(256, 96);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 3;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 96);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 4;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            base.AcceptButton = this.btn_Submit;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(344, 136);
            base.Controls.Add(this.lbl_PlayerText);
            base.Controls.Add(this.lbl_Player);
            base.Controls.Add(this.lbl_TimeText);
            base.Controls.Add(this.num_Minute);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.num_Second);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.lbl_GoalKeeperText);
            base.Controls.Add(this.cbox_GoalKeepers);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "PlayerEventGoal";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Gol";
            this.num_Minute.EndInit();
            this.num_Second.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
