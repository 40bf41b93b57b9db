/*
 * Edits the shot details of a single player event in a modal dialog: time, goalkeeper or blocker,
 * attack type, defense state, court position and goal position. The constructor copies the event's
 * current values into the spinners, radio buttons and combo boxes. CheckedChanged handlers then
 * enable or disable dependent controls as the choices change. On submit the selections are
 * validated and written back onto the same PlayerEvent object. New events (Id 0) are then sent or
 * added, and existing ones are saved through Update. Match data and the shared clock come from
 * Globals.CurrentMatch and Globals.Time.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using ValtaVik;

#endregion

namespace SELVIVEX.Dialogs.Events
{
    /// <summary>
    /// Edits are written straight into the event object passed in; a check that fails in
    /// btn_Submit_Click returns before any event field is assigned.
    /// </summary>
    public class PlayerEventAdditionalShot : Form
    {
        /// <summary>
        /// The event being edited; the cast in the constructor throws InvalidCastException when the
        /// iEvent is not a PlayerEvent.
        /// </summary>
        private readonly PlayerEvent Event;
        private IContainer components;
        /// <summary>
        /// Id preselected in cbox_GoalKeepers and also in ddl_Blocker, because a blocked shot
        /// stores the blocker's id in the event's IdGoalKeeper field.
        /// </summary>
        private int IdGoalKeeper;
        public bool isSecondPopup;
        private ComboBox cbox_GoalKeepers;
        private GroupBox groupBox1;
        private RadioButton rb_Defense_NotReady;
        private RadioButton rb_Defense_Ready;
        private Button button2;
        private GroupBox groupBox3;
        private RadioButton rb_Goal_Bottom_Right;
        private RadioButton rb_Goal_Bottom_Center;
        private RadioButton rb_Goal_Bottom_Left;
        private RadioButton rb_Goal_Middle_Right;
        private RadioButton rb_Goal_Center;
        private RadioButton rb_PostHit;
        private RadioButton rb_MIssedShot;
        private RadioButton rb_Goal_Top_Right;
        private RadioButton rb_Goal_Top_Center;
        private RadioButton rb_Goal_Top_Left;
        private Label label6;
        private Label lbl_Player;
        private Button btn_Submit;
        private Label label2;
        private NumericUpDown num_Second;
        private Label label1;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label lbl_PlayerText;
        private GroupBox groupBox2;
        private RadioButton rb_Shot_Penetration;
        private RadioButton rb_Shot_CouterAttackIndividual;
        private RadioButton rb_Shot_Wing_Right;
        private Label label10;
        private RadioButton rb_Shot_Wing_Left;
        private RadioButton rb_Shot_6m_Right;
        private RadioButton rb_Shot_6m_Center;
        private Label label9;
        private RadioButton rb_Shot_6m_Left;
        private RadioButton rb_Shot_9m_Right;
        private RadioButton rb_Shot_9m_Center;
        private Label label8;
        private RadioButton rb_Shot_9m_Left;
        private Label label4;
        private RadioButton rb_BlockedShot;
        private RadioButton rb_Shot_Unknown;
        private RadioButton rb_Shot_CouterAttackTeam;
        private GroupBox gb_AttackType;
        private RadioButton rb_AttackFastBreakIndividual;
        private RadioButton rb_AttackFastBreakTeam;
        private RadioButton rb_AttackNormal;
        private Label lbl_Diskvalificiran;
        private ComboBox ddl_Blocker;
        private RadioButton rb_Goal_Middle_Left;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;

        public PlayerEventAdditionalShot(iEvent evt)
        {
            Event = (PlayerEvent) evt;
            InitializeComponent();

            // Builds a Time from the stored seconds and loads its Minutes and Seconds; the
            // spinners keep the default NumericUpDown range of 0 to 100, so a value outside it
            // throws ArgumentOutOfRangeException.
            var time = new Time(Event.Seconds);
            num_Minute.Value = time.Minutes;
            num_Second.Value = time.Seconds;

            // All goal-position buttons start unchecked, so a GoalPosition with no branch below,
            // such as Unknown, shows no selection.
            rb_Goal_Top_Left.Checked = rb_Goal_Top_Center.Checked = rb_Goal_Middle_Left.Checked = rb_Goal_Center.Checked
                = rb_Goal_Middle_Right.Checked = rb_Goal_Bottom_Left.Checked = rb_Goal_Bottom_Center.Checked =
                    rb_Goal_Bottom_Right.Checked = rb_MIssedShot.Checked = rb_PostHit.Checked =
                        rb_BlockedShot.Checked = false;

            // Checking a goal-position button below raises its CheckedChanged handler, which sets
            // the enabled states too; the BlockedShot branch also sets them explicitly.
            ddl_Blocker.Enabled = false;
            if (Event.GoalPosition == PlayerEvent.GoalPositionType.TopLeft)
            {
                rb_Goal_Top_Left.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.TopCenter)
            {
                rb_Goal_Top_Center.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.TopRight)
            {
                rb_Goal_Top_Right.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.MiddleLeft)
            {
                rb_Goal_Middle_Left.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.Center)
            {
                rb_Goal_Center.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.MiddleRight)
            {
                rb_Goal_Middle_Right.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.BottomLeft)
            {
                rb_Goal_Bottom_Left.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.BottomCenter)
            {
                rb_Goal_Bottom_Center.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.BottomRight)
            {
                rb_Goal_Bottom_Right.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.MissedShot)
            {
                rb_MIssedShot.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.PostHit)
            {
                rb_PostHit.Checked = true;
            }
            else if (Event.GoalPosition == PlayerEvent.GoalPositionType.BlockedShot)
            {
                rb_BlockedShot.Checked = true;
                ddl_Blocker.Enabled = true;
                cbox_GoalKeepers.Enabled = false;
            }
            // If Defense matches neither value, the designer default (Postavljena checked) stays.
            if (Event.Defense == PlayerEvent.DefenseType.Ready)
            {
                rb_Defense_Ready.Checked = true;
            }
            else if (Event.Defense == PlayerEvent.DefenseType.NotReady)
            {
                rb_Defense_NotReady.Checked = true;
            }
            // Checking a fast-break button here raises its handler, which disables the court
            // group; for the individual case it also forces defense to not ready, overriding the
            // Defense value just loaded.
            if (Event.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakIndividual)
            {
                rb_AttackFastBreakIndividual.Checked = true;
            }
            else if (Event.AdditionalEvent == PlayerEvent.AdditionalEventType.FastBreakTeam)
            {
                rb_AttackFastBreakTeam.Checked = true;
            }
            else
            {
                rb_AttackNormal.Checked = true;
            }

            // Shot values with no case in the switch, such as the fast-break ones, leave every
            // visible court button unchecked.
            rb_Shot_9m_Left.Checked = rb_Shot_9m_Center.Checked = rb_Shot_9m_Right.Checked = rb_Shot_6m_Left.Checked
                = rb_Shot_6m_Center.Checked = rb_Shot_6m_Right.Checked = rb_Shot_Wing_Left.Checked
                    = rb_Shot_Wing_Right.Checked = false;

            switch (Event.ShotPosition)
            {
                case PlayerEvent.ShotPositionType.BreakThrough:
                    rb_Shot_Penetration.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.Shot9mLeft:
                    rb_Shot_9m_Left.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.Shot9mCenter:
                    rb_Shot_9m_Center.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.Shot9mRight:
                    rb_Shot_9m_Right.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.Shot6mLeft:
                    rb_Shot_6m_Left.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.Shot6mCenter:
                    rb_Shot_6m_Center.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.Shot6mRight:
                    rb_Shot_6m_Right.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.WingLeft:
                    rb_Shot_Wing_Left.Checked = true;
                    break;
                case PlayerEvent.ShotPositionType.WingRight:
                    rb_Shot_Wing_Right.Checked = true;
                    break;
                // rb_Shot_Unknown is hidden, so checking it clears the other buttons of its group
                // while showing no visible selection.
                case PlayerEvent.ShotPositionType.Unknown:
                    rb_Shot_Unknown.Checked = true;
                    break;
            }

            lbl_Player.Text = Event.Player.DressNbAndName;

            IdGoalKeeper = Common.CheckNum(Event.IdGoalKeeper);

            // Casts 1 for a home-side player and 0 otherwise; the resulting side picks both the
            // fallback goalkeeper and the goalkeeper list.
            var side = (Match.TeamSide) (Event.Player.Side == Match.TeamSide.Home ? 1 : 0);

            // An event with no goalkeeper id (CheckNum gives 0) falls back to the id from
            // ActiveGoalKeeper for that side.
            if (IdGoalKeeper == 0)
            {
                IdGoalKeeper = Common.CheckNum(Globals.CurrentMatch.ActiveGoalKeeper(side));
            }

            cbox_GoalKeepers.DataSource = Globals.CurrentMatch.GetGoalKeepers(side, false);

            Globals.SetSelectedIndexInListPlayers(ref cbox_GoalKeepers, IdGoalKeeper);

            // Blockers come from the team opposite the shooter: guest players for a home shooter,
            // home players otherwise.
            ddl_Blocker.DataSource = Event.Player.Side == Match.TeamSide.Home
                ? Globals.CurrentMatch.GuestPlayersActive
                : Globals.CurrentMatch.HomePlayersActive;
            Globals.SetSelectedIndexInListPlayers(ref ddl_Blocker, IdGoalKeeper);


            // The red label shows when the shooter has at least one disqualification event in the
            // match.
            List<PlayerEvent> eventsPDis = Globals.CurrentMatch.Events.GetPlayerDisqualificationsEvents(Event.Player);
            lbl_Diskvalificiran.Visible = (eventsPDis.Count > 0);
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from the finalizer path.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (PlayerEventAdditionalShot));
            cbox_GoalKeepers = new System.Windows.Forms.ComboBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            rb_Defense_NotReady = new System.Windows.Forms.RadioButton();
            rb_Defense_Ready = new System.Windows.Forms.RadioButton();
            rb_Shot_Unknown = new System.Windows.Forms.RadioButton();
            button2 = new System.Windows.Forms.Button();
            groupBox3 = new System.Windows.Forms.GroupBox();
            ddl_Blocker = new System.Windows.Forms.ComboBox();
            rb_BlockedShot = new System.Windows.Forms.RadioButton();
            rb_Goal_Bottom_Right = new System.Windows.Forms.RadioButton();
            rb_Goal_Bottom_Center = new System.Windows.Forms.RadioButton();
            rb_Goal_Bottom_Left = new System.Windows.Forms.RadioButton();
            rb_Goal_Middle_Right = new System.Windows.Forms.RadioButton();
            rb_Goal_Center = new System.Windows.Forms.RadioButton();
            rb_PostHit = new System.Windows.Forms.RadioButton();
            rb_Goal_Middle_Left = new System.Windows.Forms.RadioButton();
            rb_MIssedShot = new System.Windows.Forms.RadioButton();
            rb_Goal_Top_Right = new System.Windows.Forms.RadioButton();
            rb_Goal_Top_Center = new System.Windows.Forms.RadioButton();
            rb_Goal_Top_Left = new System.Windows.Forms.RadioButton();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            label6 = new System.Windows.Forms.Label();
            lbl_Player = new System.Windows.Forms.Label();
            btn_Submit = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            num_Second = new System.Windows.Forms.NumericUpDown();
            label1 = new System.Windows.Forms.Label();
            lbl_TimeText = new System.Windows.Forms.Label();
            num_Minute = new System.Windows.Forms.NumericUpDown();
            lbl_PlayerText = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            rb_Shot_CouterAttackTeam = new System.Windows.Forms.RadioButton();
            rb_Shot_Penetration = new System.Windows.Forms.RadioButton();
            rb_Shot_CouterAttackIndividual = new System.Windows.Forms.RadioButton();
            rb_Shot_Wing_Right = new System.Windows.Forms.RadioButton();
            label10 = new System.Windows.Forms.Label();
            rb_Shot_Wing_Left = new System.Windows.Forms.RadioButton();
            rb_Shot_6m_Right = new System.Windows.Forms.RadioButton();
            rb_Shot_6m_Center = new System.Windows.Forms.RadioButton();
            label9 = new System.Windows.Forms.Label();
            rb_Shot_6m_Left = new System.Windows.Forms.RadioButton();
            rb_Shot_9m_Right = new System.Windows.Forms.RadioButton();
            rb_Shot_9m_Center = new System.Windows.Forms.RadioButton();
            label8 = new System.Windows.Forms.Label();
            rb_Shot_9m_Left = new System.Windows.Forms.RadioButton();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            label4 = new System.Windows.Forms.Label();
            gb_AttackType = new System.Windows.Forms.GroupBox();
            rb_AttackFastBreakIndividual = new System.Windows.Forms.RadioButton();
            rb_AttackFastBreakTeam = new System.Windows.Forms.RadioButton();
            rb_AttackNormal = new System.Windows.Forms.RadioButton();
            lbl_Diskvalificiran = new Label();
            groupBox1.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (num_Second)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (num_Minute)).BeginInit();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (pictureBox1)).BeginInit();
            gb_AttackType.SuspendLayout();
            SuspendLayout();
            // 
            // cbox_GoalKeepers
            // 
            cbox_GoalKeepers.DisplayMember = "Name";
            cbox_GoalKeepers.DropDownStyle = ComboBoxStyle.DropDownList;
            cbox_GoalKeepers.FormattingEnabled = true;
            cbox_GoalKeepers.Location = new System.Drawing.Point(64, 64);
            cbox_GoalKeepers.Name = "cbox_GoalKeepers";
            cbox_GoalKeepers.Size = new System.Drawing.Size(272, 21);
            cbox_GoalKeepers.TabIndex = 61;
            cbox_GoalKeepers.ValueMember = "Id";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rb_Defense_NotReady);
            groupBox1.Controls.Add(rb_Defense_Ready);
            groupBox1.Location = new System.Drawing.Point(8, 160);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(328, 56);
            groupBox1.TabIndex = 76;
            groupBox1.TabStop = false;
            groupBox1.Text = "Obramba:";
            // 
            // rb_Defense_NotReady
            // 
            rb_Defense_NotReady.Appearance = Appearance.Button;
            rb_Defense_NotReady.FlatAppearance.BorderColor = Color.Black;
            rb_Defense_NotReady.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Defense_NotReady.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Defense_NotReady.FlatStyle = FlatStyle.Flat;
            rb_Defense_NotReady.Location = new System.Drawing.Point(112, 16);
            rb_Defense_NotReady.Name = "rb_Defense_NotReady";
            rb_Defense_NotReady.Size = new System.Drawing.Size(96, 25);
            rb_Defense_NotReady.TabIndex = 4;
            rb_Defense_NotReady.Text = "Ni postavljena";
            rb_Defense_NotReady.TextAlign = ContentAlignment.MiddleCenter;
            rb_Defense_NotReady.UseVisualStyleBackColor = true;
            // 
            // rb_Defense_Ready
            // 
            rb_Defense_Ready.Appearance = Appearance.Button;
            rb_Defense_Ready.Checked = true;
            rb_Defense_Ready.FlatAppearance.BorderColor = Color.Black;
            rb_Defense_Ready.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Defense_Ready.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Defense_Ready.FlatStyle = FlatStyle.Flat;
            rb_Defense_Ready.Location = new System.Drawing.Point(8, 16);
            rb_Defense_Ready.Name = "rb_Defense_Ready";
            rb_Defense_Ready.Size = new System.Drawing.Size(96, 25);
            rb_Defense_Ready.TabIndex = 3;
            rb_Defense_Ready.TabStop = true;
            rb_Defense_Ready.Text = "Postavljena";
            rb_Defense_Ready.TextAlign = ContentAlignment.MiddleCenter;
            rb_Defense_Ready.UseVisualStyleBackColor = true;
            // 
            // rb_Shot_Unknown
            // 
            rb_Shot_Unknown.Appearance = Appearance.Button;
            rb_Shot_Unknown.AutoSize = true;
            rb_Shot_Unknown.Location = new System.Drawing.Point(200, 152);
            rb_Shot_Unknown.MaximumSize = new System.Drawing.Size(10, 0);
            rb_Shot_Unknown.Name = "rb_Shot_Unknown";
            rb_Shot_Unknown.Size = new System.Drawing.Size(10, 23);
            rb_Shot_Unknown.TabIndex = 14;
            rb_Shot_Unknown.Text = "Unknown";
            rb_Shot_Unknown.UseVisualStyleBackColor = true;
            rb_Shot_Unknown.Visible = false;
            // 
            // button2
            // 
            button2.DialogResult = DialogResult.Cancel;
            button2.Image = ((Image) (resources.GetObject("button2.Image")));
            button2.Location = new System.Drawing.Point(8, 616);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(80, 32);
            button2.TabIndex = 75;
            button2.Text = "Zapri";
            button2.TextImageRelation = TextImageRelation.ImageBeforeText;
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(button2_Click);
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(ddl_Blocker);
            groupBox3.Controls.Add(rb_BlockedShot);
            groupBox3.Controls.Add(rb_Goal_Bottom_Right);
            groupBox3.Controls.Add(rb_Goal_Bottom_Center);
            groupBox3.Controls.Add(rb_Goal_Bottom_Left);
            groupBox3.Controls.Add(rb_Goal_Middle_Right);
            groupBox3.Controls.Add(rb_Goal_Center);
            groupBox3.Controls.Add(rb_PostHit);
            groupBox3.Controls.Add(rb_Goal_Middle_Left);
            groupBox3.Controls.Add(rb_MIssedShot);
            groupBox3.Controls.Add(rb_Goal_Top_Right);
            groupBox3.Controls.Add(rb_Goal_Top_Center);
            groupBox3.Controls.Add(rb_Goal_Top_Left);
            groupBox3.Controls.Add(pictureBox2);
            groupBox3.Location = new System.Drawing.Point(8, 424);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(328, 184);
            groupBox3.TabIndex = 74;
            groupBox3.TabStop = false;
            groupBox3.Text = "Pozicija strela na gol:";
            // 
            // ddl_Blocker
            // 
            ddl_Blocker.DisplayMember = "DressNbAndName";
            ddl_Blocker.DropDownStyle = ComboBoxStyle.DropDownList;
            ddl_Blocker.FormattingEnabled = true;
            ddl_Blocker.Location = new System.Drawing.Point(112, 144);
            ddl_Blocker.Name = "ddl_Blocker";
            ddl_Blocker.Size = new System.Drawing.Size(202, 21);
            ddl_Blocker.TabIndex = 79;
            ddl_Blocker.ValueMember = "Id";
            // 
            // rb_BlockedShot
            // 
            rb_BlockedShot.Appearance = Appearance.Button;
            rb_BlockedShot.FlatAppearance.BorderColor = Color.Black;
            rb_BlockedShot.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_BlockedShot.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_BlockedShot.FlatStyle = FlatStyle.Flat;
            rb_BlockedShot.Location = new System.Drawing.Point(8, 144);
            rb_BlockedShot.Name = "rb_BlockedShot";
            rb_BlockedShot.Size = new System.Drawing.Size(96, 25);
            rb_BlockedShot.TabIndex = 18;
            rb_BlockedShot.TabStop = true;
            rb_BlockedShot.Text = "Blokiral igralec";
            rb_BlockedShot.TextAlign = ContentAlignment.MiddleCenter;
            rb_BlockedShot.UseVisualStyleBackColor = true;
            rb_BlockedShot.CheckedChanged += new System.EventHandler(rb_BlockedShot_CheckedChanged);
            // 
            // rb_Goal_Bottom_Right
            // 
            rb_Goal_Bottom_Right.Appearance = Appearance.Button;
            rb_Goal_Bottom_Right.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Bottom_Right.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Bottom_Right.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Bottom_Right.FlatStyle = FlatStyle.Flat;
            rb_Goal_Bottom_Right.Location = new System.Drawing.Point(144, 104);
            rb_Goal_Bottom_Right.Name = "rb_Goal_Bottom_Right";
            rb_Goal_Bottom_Right.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Bottom_Right.TabIndex = 17;
            rb_Goal_Bottom_Right.TabStop = true;
            rb_Goal_Bottom_Right.Text = "DS";
            rb_Goal_Bottom_Right.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Bottom_Right.UseVisualStyleBackColor = true;
            rb_Goal_Bottom_Right.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Bottom_Center
            // 
            rb_Goal_Bottom_Center.Appearance = Appearance.Button;
            rb_Goal_Bottom_Center.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Bottom_Center.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Bottom_Center.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Bottom_Center.FlatStyle = FlatStyle.Flat;
            rb_Goal_Bottom_Center.Location = new System.Drawing.Point(88, 104);
            rb_Goal_Bottom_Center.Name = "rb_Goal_Bottom_Center";
            rb_Goal_Bottom_Center.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Bottom_Center.TabIndex = 16;
            rb_Goal_Bottom_Center.TabStop = true;
            rb_Goal_Bottom_Center.Text = "CS";
            rb_Goal_Bottom_Center.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Bottom_Center.UseVisualStyleBackColor = true;
            rb_Goal_Bottom_Center.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Bottom_Left
            // 
            rb_Goal_Bottom_Left.Appearance = Appearance.Button;
            rb_Goal_Bottom_Left.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Bottom_Left.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Bottom_Left.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Bottom_Left.FlatStyle = FlatStyle.Flat;
            rb_Goal_Bottom_Left.Location = new System.Drawing.Point(32, 104);
            rb_Goal_Bottom_Left.Name = "rb_Goal_Bottom_Left";
            rb_Goal_Bottom_Left.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Bottom_Left.TabIndex = 15;
            rb_Goal_Bottom_Left.TabStop = true;
            rb_Goal_Bottom_Left.Text = "LS";
            rb_Goal_Bottom_Left.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Bottom_Left.UseVisualStyleBackColor = true;
            rb_Goal_Bottom_Left.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Middle_Right
            // 
            rb_Goal_Middle_Right.Appearance = Appearance.Button;
            rb_Goal_Middle_Right.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Middle_Right.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Middle_Right.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Middle_Right.FlatStyle = FlatStyle.Flat;
            rb_Goal_Middle_Right.Location = new System.Drawing.Point(144, 72);
            rb_Goal_Middle_Right.Name = "rb_Goal_Middle_Right";
            rb_Goal_Middle_Right.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Middle_Right.TabIndex = 14;
            rb_Goal_Middle_Right.TabStop = true;
            rb_Goal_Middle_Right.Text = "DC";
            rb_Goal_Middle_Right.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Middle_Right.UseVisualStyleBackColor = true;
            rb_Goal_Middle_Right.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Center
            // 
            rb_Goal_Center.Appearance = Appearance.Button;
            rb_Goal_Center.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Center.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Center.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Center.FlatStyle = FlatStyle.Flat;
            rb_Goal_Center.Location = new System.Drawing.Point(88, 72);
            rb_Goal_Center.Name = "rb_Goal_Center";
            rb_Goal_Center.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Center.TabIndex = 13;
            rb_Goal_Center.TabStop = true;
            rb_Goal_Center.Text = "C";
            rb_Goal_Center.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Center.UseVisualStyleBackColor = true;
            rb_Goal_Center.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_PostHit
            // 
            rb_PostHit.Appearance = Appearance.Button;
            rb_PostHit.FlatAppearance.BorderColor = Color.Black;
            rb_PostHit.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_PostHit.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_PostHit.FlatStyle = FlatStyle.Flat;
            rb_PostHit.Location = new System.Drawing.Point(192, 24);
            rb_PostHit.Name = "rb_PostHit";
            rb_PostHit.Size = new System.Drawing.Size(80, 25);
            rb_PostHit.TabIndex = 1;
            rb_PostHit.TabStop = true;
            rb_PostHit.Text = "Okvir vrat";
            rb_PostHit.TextAlign = ContentAlignment.MiddleCenter;
            rb_PostHit.UseVisualStyleBackColor = true;
            rb_PostHit.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Middle_Left
            // 
            rb_Goal_Middle_Left.Appearance = Appearance.Button;
            rb_Goal_Middle_Left.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Middle_Left.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Middle_Left.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Middle_Left.FlatStyle = FlatStyle.Flat;
            rb_Goal_Middle_Left.Location = new System.Drawing.Point(32, 72);
            rb_Goal_Middle_Left.Name = "rb_Goal_Middle_Left";
            rb_Goal_Middle_Left.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Middle_Left.TabIndex = 12;
            rb_Goal_Middle_Left.TabStop = true;
            rb_Goal_Middle_Left.Text = "LC";
            rb_Goal_Middle_Left.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Middle_Left.UseVisualStyleBackColor = true;
            rb_Goal_Middle_Left.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_MIssedShot
            // 
            rb_MIssedShot.Appearance = Appearance.Button;
            rb_MIssedShot.FlatAppearance.BorderColor = Color.Black;
            rb_MIssedShot.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_MIssedShot.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_MIssedShot.FlatStyle = FlatStyle.Flat;
            rb_MIssedShot.Location = new System.Drawing.Point(232, 112);
            rb_MIssedShot.Name = "rb_MIssedShot";
            rb_MIssedShot.Size = new System.Drawing.Size(80, 25);
            rb_MIssedShot.TabIndex = 0;
            rb_MIssedShot.TabStop = true;
            rb_MIssedShot.Text = "Zgrešen strel";
            rb_MIssedShot.TextAlign = ContentAlignment.MiddleCenter;
            rb_MIssedShot.UseVisualStyleBackColor = true;
            rb_MIssedShot.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Top_Right
            // 
            rb_Goal_Top_Right.Appearance = Appearance.Button;
            rb_Goal_Top_Right.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Top_Right.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Top_Right.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Top_Right.FlatStyle = FlatStyle.Flat;
            rb_Goal_Top_Right.Location = new System.Drawing.Point(144, 40);
            rb_Goal_Top_Right.Name = "rb_Goal_Top_Right";
            rb_Goal_Top_Right.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Top_Right.TabIndex = 11;
            rb_Goal_Top_Right.TabStop = true;
            rb_Goal_Top_Right.Text = "DZ";
            rb_Goal_Top_Right.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Top_Right.UseVisualStyleBackColor = true;
            rb_Goal_Top_Right.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Top_Center
            // 
            rb_Goal_Top_Center.Appearance = Appearance.Button;
            rb_Goal_Top_Center.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Top_Center.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Top_Center.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Top_Center.FlatStyle = FlatStyle.Flat;
            rb_Goal_Top_Center.Location = new System.Drawing.Point(88, 40);
            rb_Goal_Top_Center.Name = "rb_Goal_Top_Center";
            rb_Goal_Top_Center.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Top_Center.TabIndex = 10;
            rb_Goal_Top_Center.TabStop = true;
            rb_Goal_Top_Center.Text = "CZ";
            rb_Goal_Top_Center.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Top_Center.UseVisualStyleBackColor = true;
            rb_Goal_Top_Center.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // rb_Goal_Top_Left
            // 
            rb_Goal_Top_Left.Appearance = Appearance.Button;
            rb_Goal_Top_Left.FlatAppearance.BorderColor = Color.Black;
            rb_Goal_Top_Left.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Goal_Top_Left.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Goal_Top_Left.FlatStyle = FlatStyle.Flat;
            rb_Goal_Top_Left.Location = new System.Drawing.Point(32, 40);
            rb_Goal_Top_Left.Name = "rb_Goal_Top_Left";
            rb_Goal_Top_Left.Size = new System.Drawing.Size(40, 25);
            rb_Goal_Top_Left.TabIndex = 9;
            rb_Goal_Top_Left.TabStop = true;
            rb_Goal_Top_Left.Text = "LZ";
            rb_Goal_Top_Left.TextAlign = ContentAlignment.MiddleCenter;
            rb_Goal_Top_Left.UseVisualStyleBackColor = true;
            rb_Goal_Top_Left.CheckedChanged += new System.EventHandler(rb_NotBlocked_CheckedChanged);
            // 
            // pictureBox2
            // 
            pictureBox2.Image = ((Image) (resources.GetObject("pictureBox2.Image")));
            pictureBox2.Location = new System.Drawing.Point(16, 24);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(184, 112);
            pictureBox2.TabIndex = 80;
            pictureBox2.TabStop = false;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(8, 64);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(38, 13);
            label6.TabIndex = 70;
            label6.Text = "Vratar:";
            // 
            // lbl_Player
            // 
            lbl_Player.AutoSize = true;
            lbl_Player.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte) (238)));
            lbl_Player.Location = new System.Drawing.Point(64, 8);
            lbl_Player.Name = "lbl_Player";
            lbl_Player.Size = new System.Drawing.Size(46, 13);
            lbl_Player.TabIndex = 69;
            lbl_Player.Text = "Igralec";
            // 
            // btn_Submit
            // 
            btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte) (238)));
            btn_Submit.Image = ((Image) (resources.GetObject("btn_Submit.Image")));
            btn_Submit.Location = new System.Drawing.Point(256, 616);
            btn_Submit.Name = "btn_Submit";
            btn_Submit.Size = new System.Drawing.Size(80, 32);
            btn_Submit.TabIndex = 68;
            btn_Submit.Text = "Potrdi";
            btn_Submit.TextImageRelation = TextImageRelation.ImageBeforeText;
            btn_Submit.UseVisualStyleBackColor = true;
            btn_Submit.Click += new System.EventHandler(btn_Submit_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(208, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(24, 13);
            label2.TabIndex = 67;
            label2.Text = "sec";
            // 
            // num_Second
            // 
            num_Second.Location = new System.Drawing.Point(152, 32);
            num_Second.Name = "num_Second";
            num_Second.Size = new System.Drawing.Size(48, 20);
            num_Second.TabIndex = 66;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(120, 40);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(23, 13);
            label1.TabIndex = 65;
            label1.Text = "min";
            // 
            // lbl_TimeText
            // 
            lbl_TimeText.AutoSize = true;
            lbl_TimeText.Location = new System.Drawing.Point(8, 32);
            lbl_TimeText.Name = "lbl_TimeText";
            lbl_TimeText.Size = new System.Drawing.Size(28, 13);
            lbl_TimeText.TabIndex = 64;
            lbl_TimeText.Text = "Čas:";
            // 
            // num_Minute
            // 
            num_Minute.Location = new System.Drawing.Point(64, 32);
            num_Minute.Name = "num_Minute";
            num_Minute.Size = new System.Drawing.Size(48, 20);
            num_Minute.TabIndex = 63;
            // 
            // lbl_PlayerText
            // 
            lbl_PlayerText.AutoSize = true;
            lbl_PlayerText.Location = new System.Drawing.Point(8, 8);
            lbl_PlayerText.Name = "lbl_PlayerText";
            lbl_PlayerText.Size = new System.Drawing.Size(42, 13);
            lbl_PlayerText.TabIndex = 62;
            lbl_PlayerText.Text = "Igralec:";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rb_Shot_CouterAttackTeam);
            groupBox2.Controls.Add(rb_Shot_Unknown);
            groupBox2.Controls.Add(rb_Shot_Penetration);
            groupBox2.Controls.Add(rb_Shot_CouterAttackIndividual);
            groupBox2.Controls.Add(rb_Shot_Wing_Right);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(rb_Shot_Wing_Left);
            groupBox2.Controls.Add(rb_Shot_6m_Right);
            groupBox2.Controls.Add(rb_Shot_6m_Center);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(rb_Shot_6m_Left);
            groupBox2.Controls.Add(rb_Shot_9m_Right);
            groupBox2.Controls.Add(rb_Shot_9m_Center);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(rb_Shot_9m_Left);
            groupBox2.Controls.Add(pictureBox1);
            groupBox2.Location = new System.Drawing.Point(8, 224);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(328, 192);
            groupBox2.TabIndex = 34;
            groupBox2.TabStop = false;
            groupBox2.Text = "Pozicija strela na igrišču:";
            // 
            // rb_Shot_CouterAttackTeam
            // 
            rb_Shot_CouterAttackTeam.Appearance = Appearance.Button;
            rb_Shot_CouterAttackTeam.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_CouterAttackTeam.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_CouterAttackTeam.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_CouterAttackTeam.FlatStyle = FlatStyle.Flat;
            rb_Shot_CouterAttackTeam.Location = new System.Drawing.Point(216, 152);
            rb_Shot_CouterAttackTeam.Name = "rb_Shot_CouterAttackTeam";
            rb_Shot_CouterAttackTeam.Size = new System.Drawing.Size(96, 25);
            rb_Shot_CouterAttackTeam.TabIndex = 15;
            rb_Shot_CouterAttackTeam.Text = "Protinapad-M";
            rb_Shot_CouterAttackTeam.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_CouterAttackTeam.UseVisualStyleBackColor = true;
            rb_Shot_CouterAttackTeam.Visible = false;
            // 
            // rb_Shot_Penetration
            // 
            rb_Shot_Penetration.Appearance = Appearance.Button;
            rb_Shot_Penetration.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_Penetration.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_Penetration.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_Penetration.FlatStyle = FlatStyle.Flat;
            rb_Shot_Penetration.Location = new System.Drawing.Point(104, 152);
            rb_Shot_Penetration.Name = "rb_Shot_Penetration";
            rb_Shot_Penetration.Size = new System.Drawing.Size(88, 25);
            rb_Shot_Penetration.TabIndex = 13;
            rb_Shot_Penetration.Text = "Prodor";
            rb_Shot_Penetration.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_Penetration.UseVisualStyleBackColor = true;
            // 
            // rb_Shot_CouterAttackIndividual
            // 
            rb_Shot_CouterAttackIndividual.Appearance = Appearance.Button;
            rb_Shot_CouterAttackIndividual.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_CouterAttackIndividual.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_CouterAttackIndividual.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_CouterAttackIndividual.FlatStyle = FlatStyle.Flat;
            rb_Shot_CouterAttackIndividual.Location = new System.Drawing.Point(16, 152);
            rb_Shot_CouterAttackIndividual.Name = "rb_Shot_CouterAttackIndividual";
            rb_Shot_CouterAttackIndividual.Size = new System.Drawing.Size(80, 25);
            rb_Shot_CouterAttackIndividual.TabIndex = 12;
            rb_Shot_CouterAttackIndividual.Text = "Protinapad-I";
            rb_Shot_CouterAttackIndividual.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_CouterAttackIndividual.UseVisualStyleBackColor = true;
            rb_Shot_CouterAttackIndividual.Visible = false;
            // 
            // rb_Shot_Wing_Right
            // 
            rb_Shot_Wing_Right.Appearance = Appearance.Button;
            rb_Shot_Wing_Right.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_Wing_Right.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_Wing_Right.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_Wing_Right.FlatStyle = FlatStyle.Flat;
            rb_Shot_Wing_Right.Location = new System.Drawing.Point(232, 40);
            rb_Shot_Wing_Right.Name = "rb_Shot_Wing_Right";
            rb_Shot_Wing_Right.Size = new System.Drawing.Size(40, 24);
            rb_Shot_Wing_Right.TabIndex = 11;
            rb_Shot_Wing_Right.Text = "DK";
            rb_Shot_Wing_Right.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_Wing_Right.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte) (238)));
            label10.Location = new System.Drawing.Point(288, 40);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(32, 13);
            label10.TabIndex = 9;
            label10.Text = "Krilo";
            // 
            // rb_Shot_Wing_Left
            // 
            rb_Shot_Wing_Left.Appearance = Appearance.Button;
            rb_Shot_Wing_Left.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_Wing_Left.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_Wing_Left.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_Wing_Left.FlatStyle = FlatStyle.Flat;
            rb_Shot_Wing_Left.Location = new System.Drawing.Point(24, 40);
            rb_Shot_Wing_Left.Name = "rb_Shot_Wing_Left";
            rb_Shot_Wing_Left.Size = new System.Drawing.Size(40, 24);
            rb_Shot_Wing_Left.TabIndex = 8;
            rb_Shot_Wing_Left.Text = "LK";
            rb_Shot_Wing_Left.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_Wing_Left.UseVisualStyleBackColor = true;
            // 
            // rb_Shot_6m_Right
            // 
            rb_Shot_6m_Right.Appearance = Appearance.Button;
            rb_Shot_6m_Right.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_6m_Right.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_6m_Right.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_6m_Right.FlatStyle = FlatStyle.Flat;
            rb_Shot_6m_Right.Location = new System.Drawing.Point(184, 64);
            rb_Shot_6m_Right.Name = "rb_Shot_6m_Right";
            rb_Shot_6m_Right.Size = new System.Drawing.Size(40, 24);
            rb_Shot_6m_Right.TabIndex = 7;
            rb_Shot_6m_Right.Text = "D6";
            rb_Shot_6m_Right.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_6m_Right.UseVisualStyleBackColor = true;
            // 
            // rb_Shot_6m_Center
            // 
            rb_Shot_6m_Center.Appearance = Appearance.Button;
            rb_Shot_6m_Center.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_6m_Center.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_6m_Center.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_6m_Center.FlatStyle = FlatStyle.Flat;
            rb_Shot_6m_Center.Location = new System.Drawing.Point(128, 80);
            rb_Shot_6m_Center.Name = "rb_Shot_6m_Center";
            rb_Shot_6m_Center.Size = new System.Drawing.Size(40, 24);
            rb_Shot_6m_Center.TabIndex = 6;
            rb_Shot_6m_Center.Text = "S6";
            rb_Shot_6m_Center.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_6m_Center.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte) (238)));
            label9.Location = new System.Drawing.Point(288, 72);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(23, 13);
            label9.TabIndex = 5;
            label9.Text = "6m";
            // 
            // rb_Shot_6m_Left
            // 
            rb_Shot_6m_Left.Appearance = Appearance.Button;
            rb_Shot_6m_Left.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_6m_Left.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_6m_Left.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_6m_Left.FlatStyle = FlatStyle.Flat;
            rb_Shot_6m_Left.Location = new System.Drawing.Point(72, 64);
            rb_Shot_6m_Left.Name = "rb_Shot_6m_Left";
            rb_Shot_6m_Left.Size = new System.Drawing.Size(40, 24);
            rb_Shot_6m_Left.TabIndex = 4;
            rb_Shot_6m_Left.Text = "L6";
            rb_Shot_6m_Left.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_6m_Left.UseVisualStyleBackColor = true;
            // 
            // rb_Shot_9m_Right
            // 
            rb_Shot_9m_Right.Appearance = Appearance.Button;
            rb_Shot_9m_Right.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_9m_Right.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_9m_Right.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_9m_Right.FlatStyle = FlatStyle.Flat;
            rb_Shot_9m_Right.Location = new System.Drawing.Point(192, 96);
            rb_Shot_9m_Right.Name = "rb_Shot_9m_Right";
            rb_Shot_9m_Right.Size = new System.Drawing.Size(40, 24);
            rb_Shot_9m_Right.TabIndex = 3;
            rb_Shot_9m_Right.Text = "D9";
            rb_Shot_9m_Right.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_9m_Right.UseVisualStyleBackColor = true;
            // 
            // rb_Shot_9m_Center
            // 
            rb_Shot_9m_Center.Appearance = Appearance.Button;
            rb_Shot_9m_Center.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_9m_Center.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_9m_Center.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_9m_Center.FlatStyle = FlatStyle.Flat;
            rb_Shot_9m_Center.Location = new System.Drawing.Point(128, 112);
            rb_Shot_9m_Center.Name = "rb_Shot_9m_Center";
            rb_Shot_9m_Center.Size = new System.Drawing.Size(40, 24);
            rb_Shot_9m_Center.TabIndex = 2;
            rb_Shot_9m_Center.Text = "S9";
            rb_Shot_9m_Center.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_9m_Center.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte) (238)));
            label8.Location = new System.Drawing.Point(288, 104);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(23, 13);
            label8.TabIndex = 1;
            label8.Text = "9m";
            // 
            // rb_Shot_9m_Left
            // 
            rb_Shot_9m_Left.Appearance = Appearance.Button;
            rb_Shot_9m_Left.FlatAppearance.BorderColor = Color.Black;
            rb_Shot_9m_Left.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_Shot_9m_Left.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_Shot_9m_Left.FlatStyle = FlatStyle.Flat;
            rb_Shot_9m_Left.Location = new System.Drawing.Point(64, 96);
            rb_Shot_9m_Left.Name = "rb_Shot_9m_Left";
            rb_Shot_9m_Left.Size = new System.Drawing.Size(40, 24);
            rb_Shot_9m_Left.TabIndex = 0;
            rb_Shot_9m_Left.Text = "L9";
            rb_Shot_9m_Left.TextAlign = ContentAlignment.MiddleCenter;
            rb_Shot_9m_Left.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = ((Image) (resources.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new System.Drawing.Point(16, 24);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(264, 120);
            pictureBox1.TabIndex = 16;
            pictureBox1.TabStop = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(-85, 299);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(71, 13);
            label4.TabIndex = 33;
            label4.Text = "Pozicija strela";
            // 
            // gb_AttackType
            // 
            gb_AttackType.Controls.Add(rb_AttackFastBreakIndividual);
            gb_AttackType.Controls.Add(rb_AttackFastBreakTeam);
            gb_AttackType.Controls.Add(rb_AttackNormal);
            gb_AttackType.Location = new System.Drawing.Point(8, 96);
            gb_AttackType.Name = "gb_AttackType";
            gb_AttackType.Size = new System.Drawing.Size(328, 56);
            gb_AttackType.TabIndex = 77;
            gb_AttackType.TabStop = false;
            gb_AttackType.Text = "Tip napada:";
            // 
            // rb_AttackFastBreakIndividual
            // 
            rb_AttackFastBreakIndividual.Appearance = Appearance.Button;
            rb_AttackFastBreakIndividual.FlatAppearance.BorderColor = Color.Black;
            rb_AttackFastBreakIndividual.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_AttackFastBreakIndividual.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_AttackFastBreakIndividual.FlatStyle = FlatStyle.Flat;
            rb_AttackFastBreakIndividual.Location = new System.Drawing.Point(216, 16);
            rb_AttackFastBreakIndividual.Name = "rb_AttackFastBreakIndividual";
            rb_AttackFastBreakIndividual.Size = new System.Drawing.Size(96, 25);
            rb_AttackFastBreakIndividual.TabIndex = 5;
            rb_AttackFastBreakIndividual.Text = "Protinapad - I";
            rb_AttackFastBreakIndividual.TextAlign = ContentAlignment.MiddleCenter;
            rb_AttackFastBreakIndividual.UseVisualStyleBackColor = true;
            rb_AttackFastBreakIndividual.CheckedChanged += new System.EventHandler(rb_AttackFastBreakIndividual_CheckedChanged);
            // 
            // rb_AttackFastBreakTeam
            // 
            rb_AttackFastBreakTeam.Appearance = Appearance.Button;
            rb_AttackFastBreakTeam.FlatAppearance.BorderColor = Color.Black;
            rb_AttackFastBreakTeam.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_AttackFastBreakTeam.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_AttackFastBreakTeam.FlatStyle = FlatStyle.Flat;
            rb_AttackFastBreakTeam.Location = new System.Drawing.Point(112, 16);
            rb_AttackFastBreakTeam.Name = "rb_AttackFastBreakTeam";
            rb_AttackFastBreakTeam.Size = new System.Drawing.Size(96, 25);
            rb_AttackFastBreakTeam.TabIndex = 4;
            rb_AttackFastBreakTeam.Text = "Protinapad-M";
            rb_AttackFastBreakTeam.TextAlign = ContentAlignment.MiddleCenter;
            rb_AttackFastBreakTeam.UseVisualStyleBackColor = true;
            rb_AttackFastBreakTeam.CheckedChanged += new System.EventHandler(rb_AttackFastBreakTeam_CheckedChanged);
            // 
            // rb_AttackNormal
            // 
            rb_AttackNormal.Appearance = Appearance.Button;
            rb_AttackNormal.Checked = true;
            rb_AttackNormal.FlatAppearance.BorderColor = Color.Black;
            rb_AttackNormal.FlatAppearance.CheckedBackColor = Color.Lime;
            rb_AttackNormal.FlatAppearance.MouseDownBackColor = Color.Lime;
            rb_AttackNormal.FlatStyle = FlatStyle.Flat;
            rb_AttackNormal.Location = new System.Drawing.Point(8, 16);
            rb_AttackNormal.Name = "rb_AttackNormal";
            rb_AttackNormal.Size = new System.Drawing.Size(96, 25);
            rb_AttackNormal.TabIndex = 3;
            rb_AttackNormal.TabStop = true;
            rb_AttackNormal.Text = "Navaden";
            rb_AttackNormal.TextAlign = ContentAlignment.MiddleCenter;
            rb_AttackNormal.UseVisualStyleBackColor = true;
            rb_AttackNormal.CheckedChanged += new System.EventHandler(rb_AttackNormal_CheckedChanged);
            // 
            // lbl_Diskvalificiran
            // 
            lbl_Diskvalificiran.AutoSize = true;
            lbl_Diskvalificiran.ForeColor = Color.FromArgb(((int) (((byte) (192)))), ((int) (((byte) (0)))), ((int) (((byte) (0)))));
            lbl_Diskvalificiran.Location = new System.Drawing.Point(266, 8);
            lbl_Diskvalificiran.Name = "lbl_Diskvalificiran";
            lbl_Diskvalificiran.Size = new System.Drawing.Size(72, 13);
            lbl_Diskvalificiran.TabIndex = 78;
            lbl_Diskvalificiran.Text = "Diskvalificiran";
            lbl_Diskvalificiran.TextAlign = ContentAlignment.TopRight;
            // 
            // PlayerEventAdditionalShot
            // 
            AcceptButton = btn_Submit;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button2;
            ClientSize = new System.Drawing.Size(344, 656);
            Controls.Add(lbl_Diskvalificiran);
            Controls.Add(gb_AttackType);
            Controls.Add(groupBox2);
            Controls.Add(label4);
            Controls.Add(cbox_GoalKeepers);
            Controls.Add(groupBox1);
            Controls.Add(button2);
            Controls.Add(groupBox3);
            Controls.Add(label6);
            Controls.Add(lbl_Player);
            Controls.Add(btn_Submit);
            Controls.Add(label2);
            Controls.Add(num_Second);
            Controls.Add(label1);
            Controls.Add(lbl_TimeText);
            Controls.Add(num_Minute);
            Controls.Add(lbl_PlayerText);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PlayerEventAdditionalShot";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Statistik - Strel";
            groupBox1.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (num_Second)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (num_Minute)).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (pictureBox1)).EndInit();
            gb_AttackType.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Closes without writing anything to the event; button2's DialogResult.Cancel is what a
        /// modal caller receives.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Validates, copies every selection onto Event, then stores it as new or updated; each
        /// failed check shows a message and returns before any event field changes.
        /// </summary>
        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // The checks that require a choice apply only in the statistics application; other
            // types may save with nothing chosen, which maps to Unknown below.
            if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
            {
                if (!rb_Goal_Top_Left.Checked && !rb_Goal_Top_Center.Checked && !rb_Goal_Top_Right.Checked
                    && !rb_Goal_Middle_Left.Checked && !rb_Goal_Center.Checked && !rb_Goal_Middle_Right.Checked
                    && !rb_Goal_Bottom_Left.Checked && !rb_Goal_Bottom_Center.Checked && !rb_Goal_Bottom_Right.Checked
                    && !rb_PostHit.Checked && !rb_MIssedShot.Checked && !rb_BlockedShot.Checked)
                {
                    MessageBox.Show("Označi pozicijo strela na gol!");
                    // The dialog stays open so the user can correct the input (btn_Submit carries
                    // no DialogResult: on Mono one closes the dialog even when reset to None).
                    DialogResult = DialogResult.None;
                    return;
                }

                // The court check is skipped while groupBox2 is disabled, which the fast-break
                // handlers do, because those shots take their position from the attack type.
                if (groupBox2.Enabled && !rb_Shot_Penetration.Checked && !rb_Shot_9m_Left.Checked
                    && !rb_Shot_9m_Center.Checked && !rb_Shot_9m_Right.Checked && !rb_Shot_6m_Left.Checked
                    && !rb_Shot_6m_Center.Checked && !rb_Shot_6m_Right.Checked && !rb_Shot_Wing_Left.Checked
                    && !rb_Shot_Wing_Right.Checked)
                {
                    MessageBox.Show("Označi pozicijo strela na igrišču!");
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            // Runs in every application type: a blocked shot is rejected with a 6m or wing
            // position, while 9m and breakthrough positions pass.
            if (rb_BlockedShot.Checked)
            {
                if (rb_Shot_6m_Center.Checked || rb_Shot_6m_Left.Checked || rb_Shot_6m_Right.Checked
                    || rb_Shot_Wing_Left.Checked || rb_Shot_Wing_Right.Checked)
                {
                    MessageBox.Show("Blokiran strel dovoljuje samo pozicije iz 9m!");
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            // For a new event only, sets the shared clock to the start of the entered minute, e.g.
            // 12 min 34 s sets 720.
            if (Event.Id == 0)
            {
                Globals.Time.SetSeconds(Common.CheckNum(num_Minute.Value)*60);
            }

            // Total seconds from the spinners, e.g. 12 min 34 s gives 60*12+34 = 754.
            int seconds = Common.CheckNum(60*num_Minute.Value + num_Second.Value);
            Event.Seconds = seconds;

            // Default goalkeeper id; the BlockedShot branch below replaces it with the blocker's
            // id.
            Event.IdGoalKeeper = Common.CheckNum(cbox_GoalKeepers.SelectedValue);

            // All goal buttons share one group, so at most one branch matches; the final Unknown
            // is reached only when none is checked, which validation prevents in the statistics
            // application.
            if (rb_Goal_Top_Left.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.TopLeft;
            }
            else if (rb_Goal_Top_Center.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.TopCenter;
            }
            else if (rb_Goal_Top_Right.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.TopRight;
            }
            else if (rb_Goal_Middle_Left.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.MiddleLeft;
            }
            else if (rb_Goal_Center.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.Center;
            }
            else if (rb_Goal_Middle_Right.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.MiddleRight;
            }
            else if (rb_Goal_Bottom_Left.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.BottomLeft;
            }
            else if (rb_Goal_Bottom_Center.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.BottomCenter;
            }
            else if (rb_Goal_Bottom_Right.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.BottomRight;
            }
            else if (rb_MIssedShot.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.MissedShot;
            }
            else if (rb_PostHit.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.PostHit;
            }
            else if (rb_BlockedShot.Checked)
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.BlockedShot;
                Event.IdGoalKeeper = Common.CheckNum(ddl_Blocker.SelectedValue);
            }
            else
            {
                Event.GoalPosition = PlayerEvent.GoalPositionType.Unknown;
            }

            // Defense ends up Unknown only if neither button is checked; the designer checks
            // Postavljena by default.
            if (rb_Defense_Ready.Checked)
            {
                Event.Defense = PlayerEvent.DefenseType.Ready;
            }
            else if (rb_Defense_NotReady.Checked)
            {
                Event.Defense = PlayerEvent.DefenseType.NotReady;
            }
            else
            {
                Event.Defense = PlayerEvent.DefenseType.Unknown;
            }

            if (rb_AttackFastBreakIndividual.Checked)
            {
                Event.AdditionalEvent = PlayerEvent.AdditionalEventType.FastBreakIndividual;
            }
            else if (rb_AttackFastBreakTeam.Checked)
            {
                Event.AdditionalEvent = PlayerEvent.AdditionalEventType.FastBreakTeam;
            }
            else
            {
                Event.AdditionalEvent = PlayerEvent.AdditionalEventType.NormalAttack;
            }

            // Fast-break attack types are tested first, so they win over any court button still
            // checked in the disabled group, e.g. an individual fast break with L9 checked stores
            // FastBreakIndividual.
            if (rb_AttackFastBreakIndividual.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.FastBreakIndividual;
            }
            else if (rb_AttackFastBreakTeam.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.FastBreakTeam;
            }
            else if (rb_Shot_Penetration.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.BreakThrough;
            }
            else if (rb_Shot_9m_Left.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Shot9mLeft;
            }
            else if (rb_Shot_9m_Center.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Shot9mCenter;
            }
            else if (rb_Shot_9m_Right.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Shot9mRight;
            }
            else if (rb_Shot_6m_Left.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Shot6mLeft;
            }
            else if (rb_Shot_6m_Center.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Shot6mCenter;
            }
            else if (rb_Shot_6m_Right.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Shot6mRight;
            }
            else if (rb_Shot_Wing_Left.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.WingLeft;
            }
            else if (rb_Shot_Wing_Right.Checked)
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.WingRight;
            }
            else
            {
                Event.ShotPosition = PlayerEvent.ShotPositionType.Unknown;
            }

            // For new events in the statistics application, SendNewEvent runs only when
            // CanStatisticEdit is true; other application types add the event to the current
            // match's event list.
            if (Event.Id == 0)
            {
                if (Globals.ApplicationType == Globals.ApplicationTypeEnum.StatisticsApp)
                {
                    if (Event.CanStatisticEdit)
                    {
                        CommStatisticsApp.SendNewEvent(Event);
                    }
                }
                else
                {
                    Globals.CurrentMatch.Events.Add(Event);
                }
            }
            else
            {
                // Existing events are saved through their own Update.
                Event.Update();
            }
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Lets a caller overwrite the time after construction; the same 0 to 100 spinner range
        /// applies.
        /// </summary>
        internal void setTime(decimal min, decimal sec)
        {
            num_Minute.Value = min;
            num_Second.Value = sec;
        }

        /// <summary>
        /// Does not read Checked, so it runs on both check and uncheck; while it holds,
        /// btn_Submit_Click takes the saved id from the blocker list.
        /// </summary>
        private void rb_BlockedShot_CheckedChanged(object sender, EventArgs e)
        {
            ddl_Blocker.Enabled = true;
            cbox_GoalKeepers.Enabled = false;
        }

        /// <summary>
        /// Shared by every other goal-position button; like the blocked handler it ignores Checked,
        /// so it runs on both transitions.
        /// </summary>
        private void rb_NotBlocked_CheckedChanged(object sender, EventArgs e)
        {
            ddl_Blocker.Enabled = false;
            cbox_GoalKeepers.Enabled = true;
        }

        /// <summary>
        /// An individual fast break forces defense to not ready and locks the ready button and
        /// court group; unchecking unlocks them but leaves defense on not ready.
        /// </summary>
        private void rb_AttackFastBreakIndividual_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_AttackFastBreakIndividual.Checked)
            {
                rb_Defense_NotReady.Checked = true;
                rb_Defense_Ready.Enabled = false;
                groupBox2.Enabled = false;
            }
            else
            {
                rb_Defense_Ready.Enabled = true;
                groupBox2.Enabled = true;
            }
        }

        /// <summary>
        /// Switching to or from a team fast break also re-enables the ready button, which an
        /// individual fast break had disabled.
        /// </summary>
        private void rb_AttackFastBreakTeam_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_AttackFastBreakTeam.Checked)
            {
                groupBox2.Enabled = false;
            }
            else
            {
                groupBox2.Enabled = true;
            }

            rb_Defense_Ready.Enabled = true;
        }

        private void rb_AttackNormal_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck; the court group is restored by the fast-break
            // handlers' unchecked branches.
            rb_Defense_Ready.Enabled = true;
        }
    }
}
