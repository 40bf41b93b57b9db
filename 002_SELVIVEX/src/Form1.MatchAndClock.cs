/*
 * Drives the main scoring window for the selected match: it loads a match from the global
 * current-match slot into labels, grids, combo boxes and the menu, then lets the user record play.
 * A radio choice switches between edit mode and match mode, and that choice decides which player
 * rows and grid columns appear and which dialog a grid click or Enter key opens. The period
 * buttons reset a shared global clock for the chosen period. The start/stop button then toggles a
 * running flag and appends Start and Stop events to the match, after checking that goalkeepers are
 * set and that a new period may begin. Dialogs opened from here change the shared match, and this
 * code rebinds or redraws only the parts affected when a dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using System.Threading;

using SELVIVEX.Classes;
using SELVIVEX.Dialogs;
using ValtaVik;

using System.Security.Cryptography;


namespace SELVIVEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// True while the edit radio button is checked; every grid handler and rebind reads it
        /// live, so switching the radio changes later behaviour without extra bookkeeping.
        /// </summary>
        public bool IsEditMatchMode
        {
            get { return rb_ModeEdit.Checked; }
        }
        /// <summary>
        /// Cleared whenever a new match is displayed, so no hash value carries over from the
        /// previously shown match.
        /// </summary>
        public string LiveStatsHashSent = "";
        public string LiveStatsHashSending = "";

        public Form1()
        {
            InitializeComponent();
            // The main panel stays hidden until a match is loaded; DisplayMatch makes it visible
            // again.
            this.pnl_Main.Visible = false;

            // Without a writable application directory the form shows a message and asks the
            // application to exit instead of continuing.
            if (!Globals.CreateAppRWDir()) {
                MessageBox.Show("Ne morem pisati v APP dir!");
                Application.Exit();
            }

            if (Globals.Activation.Data != null) {
                // Only the three listed account names get the import menu item, and only when
                // activation data exists; everyone else keeps the designer's default visibility.
                if (Globals.Activation.Data.Username == "user_alpha" || Globals.Activation.Data.Username == "user_beta" ||
                   Globals.Activation.Data.Username == "user_gamma") {
                    this.importMatchToolStripMenuItem.Visible = true;
                }
            }

            CommMainApp.CreateServer();

            // The debug button appears only in debug builds of the global settings.
            if (Globals.isDebug) {
                button1.Visible = true;
            }
            this.Text = "ZalvoLix - Zapisnikar, " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // check app ver
            Thread t = new Thread(() =>
            {
                // A background thread does not keep the process alive, so closing the window is
                // not held up by a slow version request.
                Thread.CurrentThread.IsBackground = true;
                string URL = Common.CheckStr(ConfigurationSettings.AppSettings["appVer"]);
                // An empty config value skips the check entirely, and an empty server response
                // skips the comparison.
                if (URL.Length > 0) {
                    string currAppVer = Common.CheckStr(Globals.GetResponseText(URL));
                    if (currAppVer.Length > 0) {
                        string appVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        System.Version v1 = new System.Version(currAppVer);
                        System.Version v2 = new System.Version(appVer);
                        int x = v1.CompareTo(v2);
                        if (x > 0) {
                            MessageBox.Show("Na spletni strani DALVOTIA obstaja novejša verzija programa.\nPriporočamo, da jo prenesete, ker morda vsebuje pomembne spremembe.", "Informacija",MessageBoxButtons.OK,MessageBoxIcon.Information);
                        }
                    }
                }
            });
            // The version check runs in parallel with the rest of the constructor, so the window
            // opens without waiting for the network.
            t.Start();
            // end of check app ver

            // toggle live stats
            this.ToggleLiveStats();
           
        }
        private void izhodToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void cakajoceTekmeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The matches dialog is modal; whatever it leaves in the global current-match slot is
            // then shown.
            FormMatches fm = new FormMatches();
            fm.ShowDialog();

            if (Globals.CurrentMatch != null) {
                // Live stats are unchecked before the redisplay whenever a current match exists,
                // even if the dialog left the same match in place.
                this.LiveStatsChecked = false;
                DisplayMatch();
            }
        }

        /// <summary>
        /// Rebuilds the whole window from Globals.CurrentMatch: it first resets clock, period and
        /// mode controls, then fills match details, score, players, officials, events and menu.
        /// Edit mode is forced on, so the player grids bind every player with the edit columns.
        /// </summary>
        public void DisplayMatch()
        {
            // Any running state from a previously shown match is dropped here without recording a
            // Stop event.
            this.IsRunningState = false;
            this.LiveStatsHashSent = "";

            // Passing null clears every period highlight without selecting a new one.
            ResetPeriodButtons(null);
            btn_Time.BackColor = System.Drawing.Color.Empty;
            btn_Time.Text = "Začetek";
            timer_LiveStats.Enabled = false;
            cb_LiveStatsEnable.Checked = true;

            rb_ModeEdit.Checked = true;
            rb_ModeMatch.Checked = false;

            Match m = Globals.CurrentMatch;

            // Period buttons are re-enabled and the minute slider disabled, the same layout
            // StopMatch leaves behind.
            btn_1polcas.Enabled = btn_2polcas.Enabled = btn_1podaljsek.Enabled = btn_2podaljsek.Enabled = btn_7metrovke.Enabled = true;
            tb_Minute.Enabled = false;

            // Empty location, hall and notice fields fall back to placeholder text instead of a
            // blank label.
            ll_IgranoV.Text = m.Data["lokacija"].ToString().Length > 0 ? m.Data["lokacija"].ToString() : "?";
            ll_Place.Text = m.Data["dvorana"].ToString().Length > 0 ? m.Data["dvorana"].ToString() : "?";
            ll_Notice.Text = m.Data["opomba"].ToString().Length > 0 ? m.Data["opomba"].ToString() : "Brez opomb.";
            // The stored date is a Unix timestamp; a missing or non-numeric value becomes 0 before
            // conversion.
            dt_Datum.Value = Common.UnixTimeToDateTime(Common.CheckNum(m.Data["dt"],0));
            this.num_Viewers.Value = Common.CheckNum(Common.CheckNum(m.Data["st_gledalcev"], 0));
            this.txt_Doctor.Text = Common.CheckStr(m.Data["zdravnik"]);
            this.ll_MatchType.Text = m.MatchTypeName;
            this.ll_Gender.Text = m.GenderName;
            this.ll_TeamType.Text = m.TeamTypeName;
            // The attendee is looked up three times: once for the short name and twice for the
            // full name, which is shown in brackets only when it is non-empty.
            this.lbl_Recorder.Text = "Spremljevalec: " + Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).Name) + (Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).NameSurname).Length > 0 ? " [" + Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).NameSurname) + "]" : " [ni imena]");

            this.DisplayTimeouts();

            // dislay teams
            lbl_MostvoAIme.Text = m.Data["domaci"].ToString();
            lbl_MostvoBIme.Text = m.Data["gosti"].ToString();

            this.DisplayScore(m);
            this.DisplayPlayers();
            this.DisplayOfficials(m);

            this.DisplayEvents();

            this.ShowScoreTexts();
            this.DisplayMenu(m);

            // Only a match with status Ready can be edited. Finished or signed-off matches are
            // shown read-only.
            if (m.Status == Match.StatusType.Ready) {
                pnl_Main.Enabled = true;
            } else {
                pnl_Main.Enabled = false;
            }
            pnl_Main.Visible = true;

            // A positive match Id sets the flag; an Id of 0 or below clears it, and the flag then
            // decides whether new-player buttons are offered.
            if (m.Id > 0) {
                this.isInfostatMatch = true;
            } else {
                this.isInfostatMatch = false;
            }

            // The new-player buttons appear only when the flag is false.
            btn_NewGuestPlayer.Visible = !isInfostatMatch;
            btn_NewHomePlayer.Visible = !isInfostatMatch;

        }
        /// <summary>
        /// Every item is first disabled, then enabled by status. Ready allows finishing. Finished
        /// allows returning the match to use, plus signatures and authorisations when it is not
        /// custom. SignedOff allows sending to Infostat when it is not custom.
        /// </summary>
        private void DisplayMenu(Match match)
        {
            // all
            (menuStrip1.Items["tekmaToolStripMenuItem"]).Enabled = true;
            // zakljuci
            ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["zakljuciToolStripMenuItem"].Enabled = false;
            // vrni v uporabo
            ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["vrniVUporaboToolStripMenuItem"].Enabled = false;
            // podpisi
            ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["podpisiToolStripMenuItem"].Enabled = false;
            // avtorizacije
            ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["avtorizacijeToolStripMenuItem"].Enabled = false;
            // posli v infostat
            ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["infostatToolStripMenuItem"].Enabled = false;

            // if possible
            // zakljuci
            if (Globals.CurrentMatch.Status == Match.StatusType.Ready)
            {
                ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["zakljuciToolStripMenuItem"].Enabled = true;
            }
            // podpisi
            // vrni v uporabo
            // avtorizacije
            if (Globals.CurrentMatch.Status == Match.StatusType.Finished)
            {
                if (match.IsCustom == false) {
                    ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["podpisiToolStripMenuItem"].Enabled = true;
                    ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["avtorizacijeToolStripMenuItem"].Enabled = true;
                }
                ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["vrniVUporaboToolStripMenuItem"].Enabled = true;
            }
            // posli v infostat
            if (Globals.CurrentMatch.Status == Match.StatusType.SignedOff && match.IsCustom == false)
            {
                ((ToolStripMenuItem)(menuStrip1.Items["tekmaToolStripMenuItem"])).DropDownItems["infostatToolStripMenuItem"].Enabled = true;
            }
        }
        /// <summary>
        /// Binds the event grid straight to the match's event list, using only the columns defined
        /// in the designer.
        /// </summary>
        private void DisplayEvents()
        {
            dgv_Events.AutoGenerateColumns = false;
            dgv_Events.DataSource = Globals.CurrentMatch.Events.Items;
            
        }

        /// <summary>
        /// Turns off automatic columns before binding so both player grids keep their designer
        /// column layout, which the fixed column indices in the rebind methods depend on.
        /// </summary>
        private void DisplayPlayers()
        {
            dgv_PlayersHome.AutoGenerateColumns = false;
            dgv_PlayersGuest.AutoGenerateColumns = false;

            this.RebindHomePlayers();

            this.RebindGuestPlayers();

        }

        /// <summary>
        /// Rebinds the home grid to a fresh sortable copy of the list chosen by mode. Edit mode
        /// shows every home player, match mode only active ones, and the visible columns swap with
        /// the mode.
        /// </summary>
        private void RebindHomePlayers()
        {
            // Clearing the source first makes the grid drop the old binding before the new list is
            // attached.
            dgv_PlayersHome.DataSource = null;
            if (this.IsEditMatchMode)
            {
                Library.Forms.SortableBindingList<Player> SortedList = new Library.Forms.SortableBindingList<Player>(Globals.CurrentMatch.HomePlayers);
                dgv_PlayersHome.DataSource = SortedList;
            }
            else
            {
                Library.Forms.SortableBindingList<Player> SortedList = new Library.Forms.SortableBindingList<Player>(Globals.CurrentMatch.HomePlayersActive);
                dgv_PlayersHome.DataSource = SortedList;
            }
            // Columns 6 to 10 show only in match mode and columns 2, 4 and 5 only in edit mode;
            // these are positions in the designer column order.
            foreach (int i in new int[] { 6, 7, 8, 9, 10 })
            {
                dgv_PlayersHome.Columns[i].Visible = !this.IsEditMatchMode;
            }

            foreach (int i in new int[] { 2, 4, 5 })
            {
                dgv_PlayersHome.Columns[i].Visible = this.IsEditMatchMode;
            }

            // The home seven-metre summary text is refreshed with each rebind.
            lbl_7MetersHome.Text = Globals.CurrentMatch.All7mHome;
        }
        /// <summary>
        /// Mirrors RebindHomePlayers for the guest grid, with the same mode-dependent list and
        /// column indices.
        /// </summary>
        private void RebindGuestPlayers()
        {
            dgv_PlayersGuest.DataSource = null;
            if (this.IsEditMatchMode)
            {
                Library.Forms.SortableBindingList<Player> SortedList = new Library.Forms.SortableBindingList<Player>(Globals.CurrentMatch.GuestPlayers);
                dgv_PlayersGuest.DataSource = SortedList;
            }
            else
            {
                Library.Forms.SortableBindingList<Player> SortedList = new Library.Forms.SortableBindingList<Player>(Globals.CurrentMatch.GuestPlayersActive);
                dgv_PlayersGuest.DataSource = SortedList;
            }
            foreach (int i in new int[] { 6, 7, 8, 9, 10 })
            {
                dgv_PlayersGuest.Columns[i].Visible = !this.IsEditMatchMode;
            }

            foreach (int i in new int[] { 2, 4, 5 })
            {
                dgv_PlayersGuest.Columns[i].Visible = this.IsEditMatchMode;
            }

            lbl_7MetersGuests.Text = Globals.CurrentMatch.All7mGuests;
        }

        /// <summary>
        /// Fills both officials grids without reloading, then binds one combo box per official role
        /// and selects the entry that Globals.IndexInComboBox returns for the match's stored id of
        /// that role.
        /// </summary>
        private void DisplayOfficials(Match match)
        {
            this.dgv_OfficialsHome.AutoGenerateColumns = false;
            this.dgv_OfficialsGuest.AutoGenerateColumns = false;

            this.RebindHomeOfficials(false);
            this.RebindGuestOfficials(false);

            cbox_Sodnik1.DataSource = match.GetOfficials(Official.Type.Referee1);
            cbox_Sodnik1.SelectedIndex = Globals.IndexInComboBox(cbox_Sodnik1, match.IdReferee1);

            cbox_Sodnik2.DataSource = match.GetOfficials(Official.Type.Referee2);
            cbox_Sodnik2.SelectedIndex = Globals.IndexInComboBox(cbox_Sodnik2, match.IdReferee2);

            cbox_Delegat.DataSource = match.GetOfficials(Official.Type.Delegate);
            cbox_Delegat.SelectedIndex = Globals.IndexInComboBox(cbox_Delegat, match.IdDelegate);

            cbox_Casomerilec.DataSource = match.GetOfficials(Official.Type.Timer);
            cbox_Casomerilec.SelectedIndex = Globals.IndexInComboBox(cbox_Casomerilec, match.IdTimer);

            cbox_Zapisnikar.DataSource = match.GetOfficials(Official.Type.Recorder);
            cbox_Zapisnikar.SelectedIndex = Globals.IndexInComboBox(cbox_Zapisnikar, match.IdRecorder);

            // For matches not marked custom, the buttons for adding new referees, delegate, timer
            // and doctor are hidden; custom matches keep the designer visibility.
            if (match.IsCustom == false)
            {
                this.btn_SodnikNov.Visible = this.btn_DelegatNew.Visible = this.btn_Sodnik2New.Visible = this.btn_CasomerilecNew.Visible = this.btn_ZdravnikNew.Visible = this.btn_ZdravnikNew.Visible = false;
            }

            // A team with no signed-off official shows the "not authorised" text instead of a
            // name.
            Official signedOfficialHome = match.TeamSignedOffOfficial(Match.TeamSide.Home);
            Official signedOfficialGuest = match.TeamSignedOffOfficial(Match.TeamSide.Guest);
            this.lblAvtoriziralA.Text = signedOfficialHome != null ? signedOfficialHome.NameSurname : "ni avtorizirano";
            this.lblAvtoriziralB.Text = signedOfficialGuest != null ? signedOfficialGuest.NameSurname : "ni avtorizirano";
        }

        /// <summary>
        /// Passing true reloads the guest officials into the match before binding; false just
        /// rebinds the list already held by the match.
        /// </summary>
        private void RebindGuestOfficials(bool reload)
        {
            if (reload)
                Globals.CurrentMatch.LoadGuestOfficials();
            // Setting the source to null first forces the grid to rebind even when the match
            // returns the same list object.
            this.dgv_OfficialsGuest.DataSource = null;
            this.dgv_OfficialsGuest.DataSource = Globals.CurrentMatch.GuestOfficials;
        }

        private void RebindHomeOfficials(bool reload)
        {
            if (reload)
                Globals.CurrentMatch.LoadHomeOfficials();
            this.dgv_OfficialsHome.DataSource = null;
            this.dgv_OfficialsHome.DataSource = Globals.CurrentMatch.HomeOfficials;
        }
        /// <summary>
        /// Reads every result string from the global current match; the match parameter is not
        /// read.
        /// </summary>
        private void DisplayScore(Match match)
        {
            this.lbl_ResultEnd.Text = Globals.CurrentMatch.Score.EndResult;
            this.lbl_ResultPolcas.Text = Globals.CurrentMatch.Score.HalfTime;
            this.lbl_ResultPodaljsek1.Text = Globals.CurrentMatch.Score.Overtime1;
            this.lbl_ResultPodaljsek2.Text = Globals.CurrentMatch.Score.Overtime2;
            this.lbl_Result7Metrovke.Text = Globals.CurrentMatch.Score.Penalties;
            this.lbl_Goals.Text = Globals.CurrentMatch.Score.GoalsTimeline;
        }
        /// <summary>
        /// Shows the four timeout slots per team (A is home, B is guest), with missing or
        /// non-numeric values treated as 0 seconds.
        /// </summary>
        private void DisplayTimeouts()
        {
            Match m = Globals.CurrentMatch;

            DisplayTimeout(lbl_TimeoutA11, Common.CheckNum(m.Timeouts.A11, 0));
            DisplayTimeout(lbl_TimeoutA12, Common.CheckNum(m.Timeouts.A12, 0));
            DisplayTimeout(lbl_TimeoutA21, Common.CheckNum(m.Timeouts.A21, 0));
            DisplayTimeout(lbl_TimeoutA22, Common.CheckNum(m.Timeouts.A22, 0));

            DisplayTimeout(lbl_TimeoutB11, Common.CheckNum(m.Timeouts.B11, 0));
            DisplayTimeout(lbl_TimeoutB12, Common.CheckNum(m.Timeouts.B12, 0));
            DisplayTimeout(lbl_TimeoutB21, Common.CheckNum(m.Timeouts.B21, 0));
            DisplayTimeout(lbl_TimeoutB22, Common.CheckNum(m.Timeouts.B22, 0));
        }
        /// <summary>
        /// A value of -1 shows a bold dash instead of a time; any other value is formatted as
        /// seconds through Time. For example 0 formats as a zero time, not as a dash.
        /// </summary>
        private void DisplayTimeout(Label lbl_Timeout, int sekunde)
        {
            if (sekunde == -1)
            {
                lbl_Timeout.Text = "-";
                // Bold is applied on top of the label's current font and is not undone on the time
                // branch.
                lbl_Timeout.Font = new System.Drawing.Font(lbl_Timeout.Font, System.Drawing.FontStyle.Bold);
                return;
            }
            Time t = new Time(sekunde);
            lbl_Timeout.Text = t.Nice;
        }

        /// <summary>
        /// Shared handler for all eight timeout links; the slot is taken from the last three
        /// characters of the link's control name, so those names must end in A11 to B22.
        /// </summary>
        private void ll_Timeout_A11_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel lb = (LinkLabel)sender;
            // For example a link named ll_Timeout_B21 yields "B21", which selects TimeoutB21 and,
            // from its leading B, the guest team name.
            string m = lb.Name.Substring(lb.Name.Length - 3);
            string Team = "";
            Classes.Events.aEvent.Type type = Classes.Events.aEvent.Type.TimeoutA11;
            switch (m)
            {
                case "A11": type = Classes.Events.aEvent.Type.TimeoutA11; break;
                case "A12": type = Classes.Events.aEvent.Type.TimeoutA12; break;
                case "A21": type = Classes.Events.aEvent.Type.TimeoutA21; break;
                case "A22": type = Classes.Events.aEvent.Type.TimeoutA22; break;
                case "B11": type = Classes.Events.aEvent.Type.TimeoutB11; break;
                case "B12": type = Classes.Events.aEvent.Type.TimeoutB12; break;
                case "B21": type = Classes.Events.aEvent.Type.TimeoutB21; break;
                case "B22": type = Classes.Events.aEvent.Type.TimeoutB22; break;
                // A name ending in any other suffix does nothing.
                default: return;
            }

            if (m.Substring(0, 1) == "A")
            {
                Team = Globals.CurrentMatch.Data["domaci"].ToString();
            }
            else
            {
                Team = Globals.CurrentMatch.Data["gosti"].ToString();
            }

            TeamTimeout f = new TeamTimeout(type, Team);
            DialogResult dr = f.ShowDialog();
            // Only a confirmed dialog reloads the match events and redraws the timeout labels;
            // cancelling leaves the display as it was.
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                Globals.CurrentMatch.LoadEvents();
                this.DisplayTimeouts();
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Ticks are sent to the statistics side only while a statistics object exists.
            if(Globals.Statistic != null)
                CommMainApp.SendTick();
        }

        /// <summary>
        /// Shows the clock text and copies the same text into Globals.TimeMaster, so both always
        /// hold the same formatted value.
        /// </summary>
        private void UpdateTimeDisplay()
        {
            lbl_Time.Text = Globals.Time.Nice;
            Globals.TimeMaster = Globals.Time.Nice;
        }

        
        /// <summary>
        /// Returns the controls to the stopped layout and logs a Stop event only if the clock was
        /// running, so a repeated call does not log a second stop.
        /// </summary>
        private void StopMatch()
        {
            // stop timer
            btn_Time.Text = "Začetek";
            btn_Time.BackColor = System.Drawing.Color.Yellow;
            // Period buttons come back once the clock stops; they stay disabled while it runs so
            // the period cannot change mid-run.
            btn_1polcas.Enabled = btn_2polcas.Enabled = btn_1podaljsek.Enabled = btn_2podaljsek.Enabled = btn_7metrovke.Enabled = true;

            if (IsRunningState) {
                Globals.CurrentMatch.Events.Add(new Classes.Events.Stop());
            }
            tb_Minute.Enabled = false;
            IsRunningState = false;
        }
        
        /// <summary>
        /// Toggles the clock: a running clock is stopped, otherwise the match must pass the
        /// goalkeeper check and the period check before a Start event is logged.
        /// </summary>
        private void btn_Time_Click(object sender, EventArgs e)
        {
            if (IsRunningState)
            {
                StopMatch();
                return;
            }


            // check if goal keepers are set !
            if (!Globals.CurrentMatch.Events.GoalkeepersSelected)
            {
                MessageBox.Show("Najprej nastavi aktivna vratarja.\nKlikni na vratarja in nato pritisni na gumb 'Aktivni vratar'.");
                return;
            }
            // check if match is half time or match just not started
            if (!Globals.CurrentMatch.CanStartPeriod())
            {
                MessageBox.Show("Nova perioda se ne more začeti, ker prejšnja ni zaključena!");
                return;
            }

            // The running flag is set before the Start event is added, after both checks have
            // passed.
            IsRunningState = true;

            btn_1polcas.Enabled = btn_2polcas.Enabled = btn_1podaljsek.Enabled = btn_2podaljsek.Enabled = btn_7metrovke.Enabled = false;

            tb_Minute.Enabled = true;
            btn_Time.Text = "Konec";
            btn_Time.BackColor = System.Drawing.Color.Lime;
            Globals.CurrentMatch.Events.Add(new Classes.Events.Start());

            // Result rows are refreshed on start because LastPeriod may have moved to a later
            // period.
            this.ShowScoreTexts();
        }
        /// <summary>
        /// Hides every result row, then shows the rows allowed by the last period of the current
        /// match.
        /// </summary>
        private void ShowScoreTexts()
        {
            this.lbl_ResultPolcasText.Visible = this.lbl_ResultPolcas.Visible = this.lbl_ResultPodaljsek1Text.Visible = this.lbl_ResultPodaljsek1.Visible =
              this.lbl_ResultPodaljsek2Text.Visible = this.lbl_ResultPodaljsek2.Visible = this.lbl_Result7MetrovkeText.Visible = this.lbl_Result7Metrovke.Visible = false;
            // Result rows are cumulative: each later period also shows the rows of the earlier
            // ones. Half1 and Unknown leave every row hidden.
            switch (Globals.CurrentMatch.LastPeriod)
            {
                case Time.PeriodName.Shootout:
                    this.lbl_ResultPolcasText.Visible = this.lbl_ResultPolcas.Visible = this.lbl_ResultPodaljsek1Text.Visible = this.lbl_ResultPodaljsek1.Visible =
               this.lbl_ResultPodaljsek2Text.Visible = this.lbl_ResultPodaljsek2.Visible = this.lbl_Result7MetrovkeText.Visible = this.lbl_Result7Metrovke.Visible = true;
                    break;
                case Time.PeriodName.Overtime2:
                    // Overtime2 shows the half-time and first-overtime rows but leaves the
                    // second-overtime and shootout rows hidden.
                    this.lbl_ResultPolcasText.Visible = this.lbl_ResultPolcas.Visible = this.lbl_ResultPodaljsek1Text.Visible = this.lbl_ResultPodaljsek1.Visible = true;
                    break;
                // Overtime1 and Half2 both show only the half-time row.
                case Time.PeriodName.Overtime1:
                    this.lbl_ResultPolcasText.Visible = this.lbl_ResultPolcas.Visible = true;
                    break;
                case Time.PeriodName.Half2:
                    this.lbl_ResultPolcasText.Visible = this.lbl_ResultPolcas.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Stops a running clock through the button's own click handler, so a Stop event is logged
        /// before the global clock is replaced with a new Time for the chosen period.
        /// </summary>
        private void ResetTimer(Time.PeriodName period)
        {
            if (IsRunningState)
            {
                this.btn_Time.PerformClick();
            }
            Globals.Time = new Time(period);
            lbl_Period.Text = Globals.Time.PeriodNice;

            // The minute slider spans the chosen period: with a start minute of 30 and a length of
            // 30, it runs from 30 to 60 and is placed at 30.
            tb_Minute.Minimum = Globals.Time.PeriodStartMinute;
            tb_Minute.Maximum = Globals.Time.PeriodStartMinute + Globals.Time.PeriodMinutes;
            tb_Minute.Value = tb_Minute.Minimum;
            UpdateTimeDisplay();
        }

        /// <summary>
        /// Clears every period highlight and then marks only the given button; null leaves all of
        /// them unmarked.
        /// </summary>
        private void ResetPeriodButtons(Button selected)
        {
            btn_1polcas.BackColor = System.Drawing.Color.Empty;
            btn_2polcas.BackColor = System.Drawing.Color.Empty;
            btn_1podaljsek.BackColor = System.Drawing.Color.Empty;
            btn_2podaljsek.BackColor = System.Drawing.Color.Empty;
            btn_7metrovke.BackColor = System.Drawing.Color.Empty;

            if (selected != null)
            {
                selected.BackColor = System.Drawing.Color.Lime;
                selected.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
                selected.FlatAppearance.BorderSize = 1;
            }
        }

        /// <summary>
        /// Needed before a period is chosen because DisplayMatch leaves the minute slider disabled.
        /// </summary>
        private void EnableTimerCtrls()
        {
            btn_Time.Enabled = true;
            tb_Minute.Enabled = true;
        }
        /// <summary>
        /// Each period handler follows the same order: enable the clock controls, highlight its own
        /// button, then reset the clock to its period.
        /// </summary>
        private void btn_1polcas_Click(object sender, EventArgs e)
        {
            EnableTimerCtrls();
            ResetPeriodButtons(btn_1polcas);
            ResetTimer(Time.PeriodName.Half1);
        }

        private void btn_2polcas_Click(object sender, EventArgs e)
        {
            EnableTimerCtrls();
            ResetPeriodButtons(btn_2polcas);
            ResetTimer(Time.PeriodName.Half2);
        }

        private void btn_1podaljsek_Click(object sender, EventArgs e)
        {
            EnableTimerCtrls();
            ResetPeriodButtons(btn_1podaljsek);
            ResetTimer(Time.PeriodName.Overtime1);
        }

        private void btn_2podaljsek_Click(object sender, EventArgs e)
        {
            EnableTimerCtrls();
            ResetPeriodButtons(btn_2podaljsek);
            ResetTimer(Time.PeriodName.Overtime2);
        }

        private void btn_7metrovke_Click(object sender, EventArgs e)
        {
            EnableTimerCtrls();
            ResetPeriodButtons(btn_7metrovke);
            ResetTimer(Time.PeriodName.Shootout);
        }

        /// <summary>
        /// Opens the location dialog and, on OK, rereads location and hall from the match data,
        /// showing "?" for an empty value.
        /// </summary>
        private void ll_IgranoV_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Location lf = new Location();
            DialogResult dr = lf.ShowDialog();
            if (dr == DialogResult.OK) {
                if (Globals.CurrentMatch.Data["lokacija"].ToString().Length > 0) {
                    ll_IgranoV.Text = Globals.CurrentMatch.Data["lokacija"].ToString();
                }
                else {
                    ll_IgranoV.Text = "?";
                }
                if (Globals.CurrentMatch.Data["dvorana"].ToString().Length > 0) {
                    ll_Place.Text = Globals.CurrentMatch.Data["dvorana"].ToString();
                }
                else {
                    ll_Place.Text = "?";
                }
            }
        }

        /// <summary>
        /// Opens a dialog for the clicked home official: the editor in edit mode, the stats dialog
        /// in match mode. Cell 0 holds the official id and cell 1 the role as an integer.
        /// </summary>
        private void dgv_OfficialsHome_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            // Row index -1 is the header row, which has no official behind it.
            if (e.RowIndex == -1)
                return;

            DataGridView dg = (DataGridView)sender;
            int idOfficial = Common.CheckNum(dg.Rows[e.RowIndex].Cells[0].Value, 0);
            Official.Type type = (Official.Type)Common.CheckNum(dg.Rows[e.RowIndex].Cells[1].Value, 0);

            Form f = null;
            // Edit mode opens the editor even for id 0, while match mode ignores rows without an
            // id.
            if (IsEditMatchMode) {
                f = new OfficialEdit(idOfficial, type, Match.TeamSide.Home);
            }
            else {
                if (idOfficial == 0)
                    return;
                f = new OfficialStats(idOfficial, type, Match.TeamSide.Home);
            }


            DialogResult dr = f.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                // Officials are reloaded from the match only in edit mode; in match mode the grid
                // is just rebound.
                this.RebindHomeOfficials(IsEditMatchMode);
                Official signedOfficialHome =  Globals.CurrentMatch.TeamSignedOffOfficial(Match.TeamSide.Home);
                // The authorisation label changes only when a signed-off official is found;
                // otherwise it keeps its previous text.
                if(signedOfficialHome!=null)
                    this.lblAvtoriziralA.Text = signedOfficialHome.NameSurname;
            }
        }

        /// <summary>
        /// Mirrors the home handler for guest officials, with the guest side passed to both
        /// dialogs.
        /// </summary>
        private void dgv_OfficialsGuest_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            DataGridView dg = (DataGridView)sender;
            int idOfficial = Common.CheckNum(dg.Rows[e.RowIndex].Cells[0].Value, 0);
            Official.Type type = (Official.Type)Common.CheckNum(dg.Rows[e.RowIndex].Cells[1].Value, 0);

            Form f= null;
            if (IsEditMatchMode) {
                f = new OfficialEdit(idOfficial, type, Match.TeamSide.Guest);
            }
            else {
                if (idOfficial == 0)
                    return;
                f = new OfficialStats(idOfficial, type, Match.TeamSide.Guest);
            }

            DialogResult dr = f.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                this.RebindGuestOfficials(IsEditMatchMode);
                Official signedOfficialGuest = Globals.CurrentMatch.TeamSignedOffOfficial(Match.TeamSide.Guest);
                if (signedOfficialGuest != null)
                    this.lblAvtoriziralB.Text = signedOfficialGuest.NameSurname;
            }
        }

        /// <summary>
        /// Enter is marked handled so the grid does not move to the next row, and the edit opens
        /// for the current row.
        /// </summary>
        private void dgv_PlayersHome_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                int rowIndex = dgv_PlayersHome.CurrentCell.RowIndex;
                e.Handled = true;
                this.dgv_PlayersHome_Edit(sender,rowIndex);
            }
        }

        private void dgv_PlayersGuest_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                int rowIndex = dgv_PlayersGuest.CurrentCell.RowIndex;
                e.Handled = true;
                this.dgv_PlayersGuest_Edit(sender, rowIndex);
            }
        }

        /// <summary>
        /// Opens the player editor in edit mode or the stats dialog in match mode for the row's
        /// "id" cell, ignoring rows whose id is missing or 0.
        /// </summary>
        private void dgv_PlayersHome_Edit(object sender, int rowIndex)
        {
            DataGridView dg = (DataGridView)sender;
            int Id = Common.CheckNum(dg.Rows[rowIndex].Cells["id"].Value, 0);
            if (Id == 0)
                return;

            Form pf = null;
            if (IsEditMatchMode) {
                pf = new PlayerEdit(Id);
            }
            else {
                // Stats can be entered only after a period is chosen; while the clock period is
                // Unknown, a hint is shown instead.
                if (Globals.Time.Period == Time.PeriodName.Unknown) {
                    MessageBox.Show("Najprej začni tekmo!\nKlikni na izbrano periodo (npr. 1.Polčas) in nato na gumb Začni");
                    return;
                }
                pf = new PlayerStats(Id);
            }

            DialogResult dr = pf.ShowDialog();
            if (dr == DialogResult.OK)
            {

                // In match mode the score is redrawn only when the stats dialog reports a goal;
                // the cast is valid because match mode always creates PlayerStats here.
                if (!IsEditMatchMode) {
                    if (((PlayerStats)pf).IsGoal) {
                        DisplayScore(Globals.CurrentMatch);
                    }
                }
                else {
                    // Edits in edit mode send a restart to the statistics side, but only while a
                    // statistics object exists.
                    if (Globals.Statistic != null) {
                        CommMainApp.SendRestart();
                    }
                }
                // The home grid is rebound after any confirmed dialog so changed or newly active
                // players appear.
                this.RebindHomePlayers();
            }
        }
    }
}
