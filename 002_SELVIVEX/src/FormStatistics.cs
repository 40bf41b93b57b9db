/*
 * Mirrors the match that the recorder app keeps in Globals and lets the statistician add or edit
 * player events and exchange short messages with the recorder. The constructor builds the
 * controls, starts CommStatisticsApp's server and shows the link state. Socket threads call the
 * public display methods. Each of those re-invokes itself on the window's thread and then reads
 * Globals.CurrentMatch and the clock values. User actions go through NewPlayerEvent and EditEvent,
 * which open modal dialogs, and through CommStatisticsApp.SendMsg. The connect handler must set
 * CommStatisticsApp.PeerServer before it calls ProcessStart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs;

namespace SELVIVEX
{
    /// <summary>
    /// Main window of the statistics app. It joins the main app over TCP (CommStatisticsApp), shows
    /// the match the main app sends (teams, score, active players, events), follows its clock and
    /// sends the shots and other actions the statistician adds or edits. ShowMsg, updateDgvEvents,
    /// DisplayTicker, RebindData and DisplayMainPannel are called from socket threads, so each hands
    /// its work to the window's own thread.
    /// </summary>
    public class FormStatistics : Form
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and the null check in Dispose
        /// skips it.
        /// </summary>
        private IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem statistikToolStripMenuItem;
        private ToolStripMenuItem connectToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem izhodToolStripMenuItem;
        private Label lbl_Status;
        private Panel pnl_Main;
        private Label lbl_HomeTeam;
        private Label lbl_Score;
        private Label lbl_GuestTeam;
        private Label lbl_Period;
        private Label lbl_Time;
        private DataGridView dgv_PlayersHome;
        private DataGridView dgv_PlayersGuest;
        private DataGridView dgv_Events;
        private Button btn_ShotHome;
        private Button btn_ActionHome;
        private Button btn_ShotGuest;
        private Button btn_ActionGuest;
        private Label label1;
        private Label lbl_Msg;
        private TextBox txt_Msg;
        private Button btn_SendMsg;

        public FormStatistics()
        {
            InitializeComponent();
            // Set after InitializeComponent, because InitializeComponent assigns its own Text and
            // would otherwise overwrite this title.
            this.Text = "ZalvoLix - Statistik, " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // The panel's visibility depends on Globals.PeerConnected, so before any peer has
            // joined the window shows only the menu and the status line.
            CommStatisticsApp.CreateServer();

            this.DisplayMainPannel();
        }

        #region called from the socket threads

        /// <summary>
        /// Shows a message from the recorder in the message line.
        /// </summary>
        public void ShowMsg(string msg)
        {
            // Returns quietly once the window is closed, since Invoke on a disposed form would
            // fail.
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                // Invoke blocks the socket thread until the window's thread has run the call. The
                // nested call then sees InvokeRequired as false and falls through.
                this.Invoke(new MethodInvoker(() => this.ShowMsg(msg)));
                return;
            }
            this.lbl_Msg.ForeColor = Color.DarkBlue;
            // The timestamp is the local time of arrival in 24-hour hours and minutes, not the
            // match clock.
            this.lbl_Msg.Text = DateTime.Now.ToString("HH:mm") + " Zapisnikar: " + msg;
        }

        /// <summary>
        /// The event list changed: the score follows the goal events and the list is shown again.
        /// </summary>
        public void updateDgvEvents()
        {
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.updateDgvEvents));
                return;
            }
            // Checked after marshalling because events can arrive before any match has been
            // received.
            if (Globals.CurrentMatch == null)
                return;
            // RefreshScore must run first, so that DisplayScore reads the score recomputed from
            // the new event list.
            Globals.CurrentMatch.RefreshScore();
            this.DisplayScore();
            this.BindEvents();
        }

        /// <summary>
        /// Shows the period and time of the recorder's clock.
        /// </summary>
        public void DisplayTicker()
        {
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.DisplayTicker));
                return;
            }
            // Example: before the first tick both values are empty, so the period and time come
            // from Globals.Time. If that is null too, the period stays blank and the time shows
            // "00:00".
            string period = ValtaVik.Common.CheckStr(Globals.PeriodNiceStat);
            string time = ValtaVik.Common.CheckStr(Globals.TimeMaster);
            // Before the first tick the clock sent with the match is shown.
            if (period.Length == 0 && Globals.Time != null)
                period = Globals.Time.PeriodNice;
            if (time.Length == 0 && Globals.Time != null)
                time = Globals.Time.Nice;
            this.lbl_Period.Text = period;
            this.lbl_Time.Text = time.Length > 0 ? time : "00:00";
        }

        /// <summary>
        /// Shows the whole match the recorder sent: teams, score, active players, events and clock.
        /// </summary>
        public void RebindData()
        {
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.RebindData));
                return;
            }
            // The labels and player grids use this one read. DisplayScore and BindEvents read
            // Globals.CurrentMatch again themselves.
            Match m = Globals.CurrentMatch;
            // All grids are unbound first, so a null match leaves them empty instead of showing
            // the previous match.
            this.dgv_PlayersHome.DataSource = null;
            this.dgv_PlayersGuest.DataSource = null;
            this.dgv_Events.DataSource = null;
            if (m == null)
            {
                this.lbl_HomeTeam.Text = this.lbl_GuestTeam.Text = "-";
                this.lbl_Score.Text = "-:-";
                return;
            }

            // The team names come from the match's Data entries under these keys.
            this.lbl_HomeTeam.Text = ValtaVik.Common.CheckStr(m.Data["domaci"]);
            this.lbl_GuestTeam.Text = ValtaVik.Common.CheckStr(m.Data["gosti"]);
            this.DisplayScore();

            this.dgv_PlayersHome.DataSource = m.HomePlayersActive;
            this.dgv_PlayersGuest.DataSource = m.GuestPlayersActive;
            // This removes only the highlight. SelectedPlayer goes by CurrentRow, not by the
            // selection.
            this.dgv_PlayersHome.ClearSelection();
            this.dgv_PlayersGuest.ClearSelection();

            this.BindEvents();
            this.DisplayTicker();
        }

        /// <summary>
        /// Shows the match panel while the recorder is joined, and the state of the link.
        /// </summary>
        public void DisplayMainPannel()
        {
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.DisplayMainPannel));
                return;
            }
            // Hiding the panel also hides the action buttons. NewPlayerEvent still checks the link
            // itself.
            this.pnl_Main.Visible = Globals.PeerConnected;
            if (Globals.PeerConnected)
            {
                this.lbl_Status.Text = "Povezan z zapisnikarjem (" + CommStatisticsApp.PeerServer + ")";
                this.lbl_Status.ForeColor = Color.Green;
            }
            else
            {
                this.lbl_Status.Text = "Ni povezave z zapisnikarjem. Izberi Statistik > Poveži z zapisnikarjem.";
                this.lbl_Status.ForeColor = Color.DarkRed;
            }
        }

        #endregion

        /// <summary>
        /// Without a match this does nothing, and the label keeps whatever text it had.
        /// </summary>
        private void DisplayScore()
        {
            if (Globals.CurrentMatch == null)
                return;
            this.lbl_Score.Text = Globals.CurrentMatch.Score.EndResult;
        }

        /// <summary>
        /// The grid gets a table made from the event list: the socket threads change the match's
        /// own list, and a grid bound to it would be redrawn from those threads; the events are of
        /// several classes, which a grid bound to them reads with the first one's properties.
        /// </summary>
        private void BindEvents()
        {
            // The old table is unbound before the new one is built, so an absent match leaves the
            // grid empty.
            this.dgv_Events.DataSource = null;
            if (Globals.CurrentMatch == null)
                return;
            DataTable dt = new DataTable();
            // Id maps a row back to its event on double-click, and the two flags drive the row
            // colours. Because AutoGenerateColumns is off, only the Minute and Description columns
            // are visible.
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Minute", typeof(string));
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("CanStatisticEdit", typeof(bool));
            dt.Columns.Add("HasStatisticData", typeof(bool));
            // The loop enumerates a copied list rather than the match's live Items.
            foreach (iEvent evt in new List<iEvent>(Globals.CurrentMatch.Events.Items))
                dt.Rows.Add(evt.Id, evt.Minute, evt.Description, evt.CanStatisticEdit, evt.HasStatisticData);
            this.dgv_Events.DataSource = dt;
        }

        /// <summary>
        /// Shows a note of this window (a refusal or a sent message) in the message line.
        /// </summary>
        private void ShowNote(string text, Color color)
        {
            this.lbl_Msg.ForeColor = color;
            this.lbl_Msg.Text = text;
        }

        /// <summary>
        /// Seconds of the recorder's clock, or of the match's clock before the first tick.
        /// </summary>
        private int CurrentSeconds
        {
            get
            {
                // A clock reading of exactly 0 also falls through to Globals.Time. Example:
                // SecondsMaster 0 with Time.SecondsFromStart 754 gives 754, and with no Time the
                // result is 0.
                if (Globals.SecondsMaster > 0)
                    return Globals.SecondsMaster;
                return Globals.Time != null ? Globals.Time.SecondsFromStart : 0;
            }
        }

        /// <summary>
        /// Opens the dialog of a new event of the player. Only the events that CanStatisticCreate
        /// allows are opened; the dialog sends the event to the recorder.
        /// </summary>
        internal void NewPlayerEvent(Player player, aEvent.Type type)
        {
            // The link is checked here as well as through the hidden panel, because the peer can
            // drop while the window is open.
            if (Globals.CurrentMatch == null || !Globals.PeerConnected)
            {
                this.ShowNote("Najprej se poveži z zapisnikarjem.", Color.DarkRed);
                return;
            }
            if (player == null)
            {
                this.ShowNote("Najprej izberi igralca.", Color.DarkRed);
                return;
            }

            // The event is built first so that it can decide for itself whether the statistician
            // may create it.
            PlayerEvent ev = new PlayerEvent(player, this.CurrentSeconds, type, false);
            if (!ev.CanStatisticCreate)
            {
                this.ShowNote("Tega dogodka statistik ne more vnesti, vnese ga zapisnikar.", Color.DarkRed);
                return;
            }

            Form f;
            // Shots get the shot dialog and every other type gets the general one. Nothing is
            // rebound here; the grid changes when updateDgvEvents or RebindData runs.
            if (type == aEvent.Type.PlayerAttack)
                f = new Dialogs.Events.PlayerEventAdditionalShot(ev);
            else
                f = new Dialogs.Events.PlayerEventAdditional(ev);
            f.ShowDialog(this);
        }

        /// <summary>
        /// Opens the event's own dialog when the statistician may change it; the dialog sends the
        /// change to the recorder.
        /// </summary>
        internal void EditEvent(iEvent evt)
        {
            if (evt == null)
                return;
            if (!evt.CanStatisticEdit)
            {
                this.ShowNote("Tega dogodka statistik ne more spreminjati.", Color.DarkRed);
                return;
            }
            // An event without its own dialog returns null, and then nothing opens.
            Form f = evt.EventDialog();
            if (f == null)
                return;
            f.ShowDialog(this);
            // Runs after the modal dialog closes, so the list reflects the event's current state.
            this.BindEvents();
        }

        private static Player SelectedPlayer(DataGridView dgv)
        {
            // Returns null when no row is current or the row's item is not a Player, and
            // NewPlayerEvent then shows its hint.
            if (dgv.CurrentRow == null)
                return null;
            return dgv.CurrentRow.DataBoundItem as Player;
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StatisticsConnect f = new StatisticsConnect();
            if (f.ShowDialog(this) != DialogResult.OK)
                return;

            // PeerServer must be set before ProcessStart, which connects to it.
            CommStatisticsApp.PeerServer = Globals.PeerIP;
            this.lbl_Status.Text = "Povezujem z zapisnikarjem (" + Globals.PeerIP + ") ...";
            this.lbl_Status.ForeColor = Color.DimGray;
            // The recorder answers on its own connection with the match ("init") or with "wait".
            if (!CommStatisticsApp.ProcessStart())
            {
                // On failure this replaces the "connecting" text with the not-connected status,
                // provided PeerConnected is still false.
                this.DisplayMainPannel();
                MessageBox.Show("Napaka pri povezavi z zapisnikarjem (" + Globals.PeerIP + ")!\n\nPreverite IP naslov in ali je program zapisnikarja zagnan.", "Napaka");
            }
        }

        private void izhodToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void btn_ShotHome_Click(object sender, EventArgs e)
        {
            this.NewPlayerEvent(SelectedPlayer(this.dgv_PlayersHome), aEvent.Type.PlayerAttack);
        }

        private void btn_ActionHome_Click(object sender, EventArgs e)
        {
            this.NewPlayerEvent(SelectedPlayer(this.dgv_PlayersHome), aEvent.Type.PlayerOtherAction);
        }

        private void btn_ShotGuest_Click(object sender, EventArgs e)
        {
            this.NewPlayerEvent(SelectedPlayer(this.dgv_PlayersGuest), aEvent.Type.PlayerAttack);
        }

        private void btn_ActionGuest_Click(object sender, EventArgs e)
        {
            this.NewPlayerEvent(SelectedPlayer(this.dgv_PlayersGuest), aEvent.Type.PlayerOtherAction);
        }

        private void dgv_Players_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header row.
            if (e.RowIndex < 0)
                return;
            DataGridView dgv = (DataGridView)sender;
            // Both player grids share this handler through sender. A double-click acts like the
            // shot button.
            this.NewPlayerEvent(dgv.Rows[e.RowIndex].DataBoundItem as Player, aEvent.Type.PlayerAttack);
        }

        private void dgv_Events_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || Globals.CurrentMatch == null)
                return;
            // The grid is bound to a DataTable, so each item is a DataRowView. Find may return
            // null if the list changed meanwhile, and EditEvent ignores null.
            DataRowView row = (DataRowView)this.dgv_Events.Rows[e.RowIndex].DataBoundItem;
            this.EditEvent(Globals.CurrentMatch.Events.Find((int)row["Id"]));
        }

        private void dgv_Events_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            DataRowView row = this.dgv_Events.Rows[e.RowIndex].DataBoundItem as DataRowView;
            // Rows without a DataRowView are left with their default style.
            if (row == null)
                return;
            // Grey: the recorder's events; yellow: events the statistician still has to fill in.
            if (!(bool)row["CanStatisticEdit"])
                this.dgv_Events.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.DimGray;
            else if (!(bool)row["HasStatisticData"])
                this.dgv_Events.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightYellow;
        }

        private void btn_SendMsg_Click(object sender, EventArgs e)
        {
            // Blank input is ignored. When the peer is offline the text stays in the box so it can
            // be sent later.
            string text = this.txt_Msg.Text.Trim();
            if (text.Length == 0)
                return;
            if (!Globals.PeerConnected)
            {
                this.ShowNote("Ni povezave z zapisnikarjem.", Color.DarkRed);
                return;
            }
            CommStatisticsApp.SendMsg(text);
            this.txt_Msg.Clear();
            // The sent text is echoed locally in grey, while messages received from the recorder
            // appear in dark blue through ShowMsg.
            this.ShowNote(DateTime.Now.ToString("HH:mm") + " Poslano: " + text, Color.DimGray);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static DataGridView NewGrid()
        {
            // Read-only, single full-row selection with no generated columns. Only the columns
            // from NewColumn appear, and the DataTable's Id and flag columns stay hidden.
            DataGridView dgv = new DataGridView();
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.AllowUserToResizeRows = false;
            dgv.AutoGenerateColumns = false;
            dgv.BackgroundColor = SystemColors.Window;
            dgv.MultiSelect = false;
            dgv.ReadOnly = true;
            dgv.RowHeadersVisible = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            return dgv;
        }

        /// <summary>
        /// When fill is true the width argument is ignored, which is why callers pass 0.
        /// DataPropertyName must match a Player property or a column name in BindEvents.
        /// </summary>
        private static DataGridViewTextBoxColumn NewColumn(string property, string header, int width, bool fill)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = property;
            col.HeaderText = header;
            col.Name = property;
            col.ReadOnly = true;
            if (fill)
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            else
                col.Width = width;
            return col;
        }

        /// <summary>
        /// AcceptButton is btn_SendMsg, so Enter sends the message. The grids' BeginInit and
        /// EndInit calls bracket the column setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.statistikToolStripMenuItem = new ToolStripMenuItem();
            this.connectToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.izhodToolStripMenuItem = new ToolStripMenuItem();
            this.lbl_Status = new Label();
            this.pnl_Main = new Panel();
            this.lbl_HomeTeam = new Label();
            this.lbl_Score = new Label();
            this.lbl_GuestTeam = new Label();
            this.lbl_Period = new Label();
            this.lbl_Time = new Label();
            this.dgv_PlayersHome = NewGrid();
            this.dgv_PlayersGuest = NewGrid();
            this.dgv_Events = NewGrid();
            this.btn_ShotHome = new Button();
            this.btn_ActionHome = new Button();
            this.btn_ShotGuest = new Button();
            this.btn_ActionGuest = new Button();
            this.label1 = new Label();
            this.lbl_Msg = new Label();
            this.txt_Msg = new TextBox();
            this.btn_SendMsg = new Button();
            this.menuStrip1.SuspendLayout();
            this.pnl_Main.SuspendLayout();
            ((ISupportInitialize)(this.dgv_PlayersHome)).BeginInit();
            ((ISupportInitialize)(this.dgv_PlayersGuest)).BeginInit();
            ((ISupportInitialize)(this.dgv_Events)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.statistikToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // statistikToolStripMenuItem
            // 
            this.statistikToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.connectToolStripMenuItem,
                this.toolStripSeparator1,
                this.izhodToolStripMenuItem });
            this.statistikToolStripMenuItem.Name = "statistikToolStripMenuItem";
            this.statistikToolStripMenuItem.Text = "Statistik";
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Text = "Poveži z zapisnikarjem";
            this.connectToolStripMenuItem.Click += new EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // izhodToolStripMenuItem
            // 
            this.izhodToolStripMenuItem.Name = "izhodToolStripMenuItem";
            this.izhodToolStripMenuItem.Text = "Izhod";
            this.izhodToolStripMenuItem.Click += new EventHandler(this.izhodToolStripMenuItem_Click);
            // 
            // lbl_Status
            // 
            this.lbl_Status.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Status.Location = new Point(8, 32);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new Size(984, 20);
            this.lbl_Status.TabIndex = 1;
            // 
            // pnl_Main
            // 
            this.pnl_Main.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnl_Main.Controls.Add(this.lbl_HomeTeam);
            this.pnl_Main.Controls.Add(this.lbl_Score);
            this.pnl_Main.Controls.Add(this.lbl_GuestTeam);
            this.pnl_Main.Controls.Add(this.lbl_Period);
            this.pnl_Main.Controls.Add(this.lbl_Time);
            this.pnl_Main.Controls.Add(this.dgv_PlayersHome);
            this.pnl_Main.Controls.Add(this.dgv_Events);
            this.pnl_Main.Controls.Add(this.dgv_PlayersGuest);
            this.pnl_Main.Controls.Add(this.btn_ShotHome);
            this.pnl_Main.Controls.Add(this.btn_ActionHome);
            this.pnl_Main.Controls.Add(this.btn_ShotGuest);
            this.pnl_Main.Controls.Add(this.btn_ActionGuest);
            this.pnl_Main.Controls.Add(this.label1);
            this.pnl_Main.Controls.Add(this.lbl_Msg);
            this.pnl_Main.Controls.Add(this.txt_Msg);
            this.pnl_Main.Controls.Add(this.btn_SendMsg);
            this.pnl_Main.Location = new Point(0, 56);
            this.pnl_Main.Name = "pnl_Main";
            this.pnl_Main.Size = new Size(1000, 616);
            this.pnl_Main.TabIndex = 2;
            // 
            // lbl_HomeTeam
            // 
            this.lbl_HomeTeam.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_HomeTeam.Location = new Point(8, 8);
            this.lbl_HomeTeam.Name = "lbl_HomeTeam";
            this.lbl_HomeTeam.Size = new Size(380, 32);
            this.lbl_HomeTeam.Text = "-";
            this.lbl_HomeTeam.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_Score
            // 
            this.lbl_Score.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Score.Location = new Point(396, 8);
            this.lbl_Score.Name = "lbl_Score";
            this.lbl_Score.Size = new Size(208, 32);
            this.lbl_Score.Text = "-:-";
            this.lbl_Score.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_GuestTeam
            // 
            this.lbl_GuestTeam.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_GuestTeam.Location = new Point(612, 8);
            this.lbl_GuestTeam.Name = "lbl_GuestTeam";
            this.lbl_GuestTeam.Size = new Size(380, 32);
            this.lbl_GuestTeam.Text = "-";
            this.lbl_GuestTeam.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbl_Period
            // 
            this.lbl_Period.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Period.Location = new Point(396, 44);
            this.lbl_Period.Name = "lbl_Period";
            this.lbl_Period.Size = new Size(112, 24);
            this.lbl_Period.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_Time
            // 
            this.lbl_Time.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Time.ForeColor = Color.DarkRed;
            this.lbl_Time.Location = new Point(512, 44);
            this.lbl_Time.Name = "lbl_Time";
            this.lbl_Time.Size = new Size(92, 24);
            this.lbl_Time.Text = "00:00";
            this.lbl_Time.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dgv_PlayersHome
            // 
            this.dgv_PlayersHome.Columns.AddRange(new DataGridViewColumn[] {
                NewColumn("DressNb", "Št.", 40, false),
                NewColumn("Name", "Ime", 0, true),
                NewColumn("Role", "Vloga", 80, false) });
            this.dgv_PlayersHome.Location = new Point(8, 76);
            this.dgv_PlayersHome.Name = "dgv_PlayersHome";
            this.dgv_PlayersHome.Size = new Size(300, 420);
            this.dgv_PlayersHome.TabIndex = 3;
            this.dgv_PlayersHome.CellDoubleClick += new DataGridViewCellEventHandler(this.dgv_Players_CellDoubleClick);
            // 
            // dgv_Events
            // 
            this.dgv_Events.Columns.AddRange(new DataGridViewColumn[] {
                NewColumn("Minute", "Minuta", 50, false),
                NewColumn("Description", "Dogodek", 0, true) });
            this.dgv_Events.Location = new Point(316, 76);
            this.dgv_Events.Name = "dgv_Events";
            this.dgv_Events.Size = new Size(368, 460);
            this.dgv_Events.TabIndex = 8;
            this.dgv_Events.CellDoubleClick += new DataGridViewCellEventHandler(this.dgv_Events_CellDoubleClick);
            this.dgv_Events.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.dgv_Events_RowPrePaint);
            // 
            // dgv_PlayersGuest
            // 
            this.dgv_PlayersGuest.Columns.AddRange(new DataGridViewColumn[] {
                NewColumn("DressNb", "Št.", 40, false),
                NewColumn("Name", "Ime", 0, true),
                NewColumn("Role", "Vloga", 80, false) });
            this.dgv_PlayersGuest.Location = new Point(692, 76);
            this.dgv_PlayersGuest.Name = "dgv_PlayersGuest";
            this.dgv_PlayersGuest.Size = new Size(300, 420);
            this.dgv_PlayersGuest.TabIndex = 9;
            this.dgv_PlayersGuest.CellDoubleClick += new DataGridViewCellEventHandler(this.dgv_Players_CellDoubleClick);
            // 
            // btn_ShotHome
            // 
            this.btn_ShotHome.Location = new Point(8, 504);
            this.btn_ShotHome.Name = "btn_ShotHome";
            this.btn_ShotHome.Size = new Size(146, 32);
            this.btn_ShotHome.TabIndex = 4;
            this.btn_ShotHome.Text = "Strel na gol";
            this.btn_ShotHome.UseVisualStyleBackColor = true;
            this.btn_ShotHome.Click += new EventHandler(this.btn_ShotHome_Click);
            // 
            // btn_ActionHome
            // 
            this.btn_ActionHome.Location = new Point(162, 504);
            this.btn_ActionHome.Name = "btn_ActionHome";
            this.btn_ActionHome.Size = new Size(146, 32);
            this.btn_ActionHome.TabIndex = 5;
            this.btn_ActionHome.Text = "Ostali dogodki";
            this.btn_ActionHome.UseVisualStyleBackColor = true;
            this.btn_ActionHome.Click += new EventHandler(this.btn_ActionHome_Click);
            // 
            // btn_ShotGuest
            // 
            this.btn_ShotGuest.Location = new Point(692, 504);
            this.btn_ShotGuest.Name = "btn_ShotGuest";
            this.btn_ShotGuest.Size = new Size(146, 32);
            this.btn_ShotGuest.TabIndex = 10;
            this.btn_ShotGuest.Text = "Strel na gol";
            this.btn_ShotGuest.UseVisualStyleBackColor = true;
            this.btn_ShotGuest.Click += new EventHandler(this.btn_ShotGuest_Click);
            // 
            // btn_ActionGuest
            // 
            this.btn_ActionGuest.Location = new Point(846, 504);
            this.btn_ActionGuest.Name = "btn_ActionGuest";
            this.btn_ActionGuest.Size = new Size(146, 32);
            this.btn_ActionGuest.TabIndex = 11;
            this.btn_ActionGuest.Text = "Ostali dogodki";
            this.btn_ActionGuest.UseVisualStyleBackColor = true;
            this.btn_ActionGuest.Click += new EventHandler(this.btn_ActionGuest_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 552);
            this.label1.Name = "label1";
            this.label1.Text = "Sporočila:";
            // 
            // lbl_Msg
            // 
            this.lbl_Msg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Msg.Location = new Point(80, 552);
            this.lbl_Msg.Name = "lbl_Msg";
            this.lbl_Msg.Size = new Size(912, 20);
            // 
            // txt_Msg
            // 
            this.txt_Msg.Location = new Point(8, 580);
            this.txt_Msg.Name = "txt_Msg";
            this.txt_Msg.Size = new Size(880, 20);
            this.txt_Msg.TabIndex = 12;
            // 
            // btn_SendMsg
            // 
            this.btn_SendMsg.Location = new Point(896, 576);
            this.btn_SendMsg.Name = "btn_SendMsg";
            this.btn_SendMsg.Size = new Size(96, 28);
            this.btn_SendMsg.TabIndex = 13;
            this.btn_SendMsg.Text = "Pošlji";
            this.btn_SendMsg.UseVisualStyleBackColor = true;
            this.btn_SendMsg.Click += new EventHandler(this.btn_SendMsg_Click);
            // 
            // FormStatistics
            // 
            this.AcceptButton = this.btn_SendMsg;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1000, 672);
            this.Controls.Add(this.pnl_Main);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormStatistics";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Statistik";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((ISupportInitialize)(this.dgv_PlayersHome)).EndInit();
            ((ISupportInitialize)(this.dgv_PlayersGuest)).EndInit();
            ((ISupportInitialize)(this.dgv_Events)).EndInit();
            this.pnl_Main.ResumeLayout(false);
            this.pnl_Main.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
