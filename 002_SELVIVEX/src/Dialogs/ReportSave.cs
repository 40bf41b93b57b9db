/*
 * Builds match documents as PDF files inside a small progress dialog: a match record sheet and a
 * statistics report. Each is made by reading an HTML template and replacing comment markers such
 * as <!--a_team--> with values from Globals.CurrentMatch. The caller sets ReportType and shows the
 * form. Load starts a BackgroundWorker whose DoWork picks the generators, and each generator
 * passes its finished HTML to GeneratePdf, which converts it with Pechkin and then either saves
 * the file in the match folder or writes a temporary file and opens it. Two completion flags set
 * by the generators decide whether RunWorkerCompleted closes the dialog, while Pechkin's callbacks
 * are marshalled to the UI thread to update the status strip or show messages.
 */
namespace SELVIVEX.Dialogs
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;

	using Pechkin;
	using System.Text;
    using System.Collections.Generic;
    using System.Linq;

    using SELVIVEX.Classes;
	using SELVIVEX.Classes.Events;
	using Common = ValtaVik.Common;

	/// <summary>
	/// ControlBox is switched off in InitializeComponent, so the dialog can only be left through
	/// button1 or through the automatic Close in backgroundWorker1_RunWorkerCompleted.
	/// </summary>
	public class ReportSave : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// Set to true as the last step of GenerateReport, after GeneratePdf returns, and never
        /// reset. GeneratePdf catches its own failures, so the flag means the method ran to its
        /// end, not that a file was written. It is read by the completed handler for the "save" and
        /// "report" types.
        /// </summary>
        private bool reportFinshed = false;
        /// <summary>
        /// Counterpart of reportFinshed for GenerateStatistics; read for the "save" and
        /// "statistics" types. It stays false when an exception escapes GenerateStatistics before
        /// its last line.
        /// </summary>
        private bool statisticsFinished = false;
        /// <summary>
        /// Runs StartGeneratingPdf off the UI thread. Cancellation is supported, but
        /// CancellationPending is only looked at inside GeneratePdf, so a cancel request does not
        /// stop template filling that is already running.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button button1;
        /// <summary>
        /// Selects the work: "save" writes both documents to the match folder, "report" previews
        /// the record sheet and "statistics" previews the statistics. It must be set before the
        /// form loads, because ReportSave_Load reads it once. Any other non-empty value still
        /// starts the worker, which then does nothing, and the dialog stays open until button1 is
        /// pressed.
        /// </summary>
        public string ReportType
        {
	        get { return this.reportType; }
	        set { this.reportType = value; }
        }
        /// <summary>
        /// Starts empty, so a form shown without a type reports an error instead of starting the
        /// worker. Assigning null would make the Length check in ReportSave_Load throw.
        /// </summary>
        private string reportType = String.Empty;
        
		/// <summary>
		/// Only builds the controls; nothing is generated until the Load event fires.
		/// </summary>
		public ReportSave()
		{
			InitializeComponent();
		}

        private void ReportSave_Load(object sender, System.EventArgs e)
        {
	        if (this.reportType.Length > 0)
	        {
		        // RunWorkerAsync returns immediately, so the status text below is set while DoWork
		        // may already be running on a pool thread. Later Pechkin callbacks overwrite this
		        // text.
		        this.backgroundWorker1.RunWorkerAsync();
				this.toolStripStatusLabel1.Text = "Odpiram dokument...";
	        }
	        else
	        {
		        // No worker is started on this path, so RunWorkerCompleted never fires and the
		        // dialog waits for button1.
		        this.toolStripStatusLabel1.Text = "Napaka: neznan tip dokumenta.";
	        }
        }

        /// <summary>
        /// Runs on a thread-pool thread. An exception the generators do not catch themselves ends
        /// up in RunWorkerCompletedEventArgs.Error. The completed handler does not inspect it and
        /// simply finds the matching flag still false.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
	        this.StartGeneratingPdf();
        }

        /// <summary>
        /// Never raised: WorkerReportsProgress is left at its default in InitializeComponent and
        /// nothing calls ReportProgress. Progress reaches the user through the Pechkin callbacks
        /// instead.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
	        
        }

        /// <summary>
        /// Runs on the UI thread once DoWork has ended, either normally or by exception. For
        /// example, in "save" mode, if GenerateReport completes but GenerateStatistics throws,
        /// statisticsFinished stays false and the dialog remains open.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
	        bool close = false;
	        // Uses the same type strings as StartGeneratingPdf. Any other type leaves close false.
	        switch (this.reportType)
	        {
		        case "save":
					if (this.reportFinshed && this.statisticsFinished)
					{
						close = true;
					}
			        break;
		        case "report":
			        if (this.reportFinshed)
			        {
				        close = true;
			        }
			        break;
		        case "statistics":
			        if (this.statisticsFinished)
			        {
				        close = true;
			        }
			        break;
	        }
	        // Closing here is the only automatic exit. It happens after a successful preview has
	        // already been launched, or after saving has finished.
	        if (close)
	        {
				this.Close();
	        }
        }

        /// <summary>
        /// Called on the worker thread. For "save", the record sheet is built before the
        /// statistics, and both get isPreview false so they are written under the match folder. The
        /// preview types pass true. A type matching no case does no work.
        /// </summary>
        protected void StartGeneratingPdf()
        {
	        switch (this.reportType)
	        {
		        case "save":
					this.GenerateReport(false);
			        this.GenerateStatistics(false);
			        break;
		        case "report":
			        this.GenerateReport(true);
			        break;
		        case "statistics":
			        this.GenerateStatistics(true);
			        break;
	        }
        }
        
        /// <summary>
        /// Generira PDF dokument z zapisnikom.
        /// </summary>
        protected void GenerateReport(bool isPreview)
        {
	        
			// Fills resources\report.html for Globals.CurrentMatch and converts it on the worker
			// thread. Each step is a whole-string MyReplace of one marker. Markers that are never
			// replaced stay in the HTML as comments and do not appear in the PDF, which is how
			// unused rows, unchecked boxes and missing signatures end up blank.
			string body = String.Empty;
	        StreamReader reader = null;
			try
			{
				// The template is read from the application folder as UTF-8. If reading fails, the
				// error is shown and cancellation is requested. Because GeneratePdf checks
				// CancellationPending before writing, no file is then written or opened.
				reader = new StreamReader(Path.Combine(Globals.AppPath, @"resources\report.html"), Encoding.UTF8);
				body = reader.ReadToEnd();
				reader.Close();
			}
			catch (Exception E)
			{
				if (reader != null)
				{
					reader.Close();
				}
				MessageBox.Show("Napaka pri branju predloge za dokument." + E.ToString(), "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.backgroundWorker1.CancelAsync();
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
	        

	        // The current match is read once, and every value below comes from this object.
	        Match m = Globals.CurrentMatch;

	        // head
	        body = this.MyReplace(body, "<!--title-->", "DALVOTIA - Uradni zapisnik");

            // X-s
	        string cross = "<div class=\"circle\">X</div>";

	        // watermark
	        if (m.Status == Match.StatusType.SignedOff)
	        {
		        body = this.MyReplace(body, "/*watermark*/", "/*");
	        }

	        // logo
			body = this.MyReplace(body, "<!--logo-->", "<img src=\"" + Path.Combine(Globals.AppPath, @"resources\logo1.png") + "\" width=\"150\" height=\"120\" alt=\"\">");

	        // type of match
	        string gender = String.Empty;
	        // Only Female and Male set a letter. For any other value gender stays empty, and the
	        // markers searched become <!--typ_--> and <!--typ__c-->, <!--typ__ml--> and so on.
	        if (m.Gender == Match.GenderType.Female)
	        {
		        gender = "z";
	        }
	        if (m.Gender == Match.GenderType.Male)
	        {
		        gender = "m";
	        }
	        // cross is an HTML box containing an X, and placing it at a marker ticks that box on
	        // the sheet. Example: a female Kadeti match ticks <!--typ_z--> here and
	        // <!--typ_z_kd--> in the switch below.
	        body = this.MyReplace(body, "<!--typ_" + gender + "-->", cross);

	        // teams
	        switch (m.TeamsType)
	        {
		        // Several team types share one box: the four Clani variants all tick _c, and both
		        // Mladinci variants tick _ml. A team type not listed ticks no category box.
		        case Match.TeamType.Clani:
		        case Match.TeamType.ClaniB:
		        case Match.TeamType.Clani35:
		        case Match.TeamType.Clani45:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_c-->", cross);
			        break;
		        case Match.TeamType.Mladinci:
		        case Match.TeamType.MladinciB:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_ml-->", cross);
			        break;
		        case Match.TeamType.Kadeti:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_kd-->", cross);
			        break;
		        case Match.TeamType.StarejsiDeckiA:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_sda-->", cross);
			        break;
		        case Match.TeamType.StarejsiDeckiB:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_sdb-->", cross);
			        break;
		        case Match.TeamType.MlajsiDeckiA:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_mda-->", cross);
			        break;
		        case Match.TeamType.MlajsiDeckiB:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_mdb-->", cross);
			        break;
		        case Match.TeamType.MiniRokomet:
			        body = this.MyReplace(body, "<!--typ_" + gender + "_mini-->", cross);
			        break;
	        }
	        
	        // match
	        switch (m.Type)
	        {
		        // The match kind is ticked independently of gender, using fixed marker names. A
		        // type other than League, Cup and Friendly ticks nothing.
		        case Match.MatchType.League:
			        body = this.MyReplace(body, "<!--typ_t_dp-->", cross);
			        break;
		        case Match.MatchType.Cup:
			        body = this.MyReplace(body, "<!--typ_t_pkt-->", cross);
			        break;
		        case Match.MatchType.Friendly:
			        body = this.MyReplace(body, "<!--typ_t_pt-->", cross);
			        break;
	        }


            // timeouts
	        body = this.MyReplace(body, "<!--a_to_half_1_1-->", ValtaVik.Common.CheckNum(m.Timeouts.A11, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.A11)).ToString() : String.Empty);
	        // All eight timeout cells use the same rule. A cell gets Time.MM of the stored value
	        // only when CheckNum with fallback -1 is above zero, otherwise it is blank. A and B
	        // are home and guest, and the digits give half and slot: B21 fills the guest's first
	        // cell of the second half.
	        body = this.MyReplace(body, "<!--a_to_half_1_2-->", ValtaVik.Common.CheckNum(m.Timeouts.A12, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.A12)).ToString() : String.Empty);
	        body = this.MyReplace(body, "<!--a_to_half_2_1-->", ValtaVik.Common.CheckNum(m.Timeouts.A21, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.A21)).ToString() : String.Empty);
	        body = this.MyReplace(body, "<!--a_to_half_2_2-->", ValtaVik.Common.CheckNum(m.Timeouts.A22, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.A22)).ToString() : String.Empty);
	        body = this.MyReplace(body, "<!--b_to_half_1_1-->", ValtaVik.Common.CheckNum(m.Timeouts.B11, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.B11)).ToString() : String.Empty);
	        body = this.MyReplace(body, "<!--b_to_half_1_2-->", ValtaVik.Common.CheckNum(m.Timeouts.B12, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.B12)).ToString() : String.Empty);
	        body = this.MyReplace(body, "<!--b_to_half_2_1-->", ValtaVik.Common.CheckNum(m.Timeouts.B21, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.B21)).ToString() : String.Empty);
	        body = this.MyReplace(body, "<!--b_to_half_2_2-->", ValtaVik.Common.CheckNum(m.Timeouts.B22, -1) > 0 ? Time.MM(ValtaVik.Common.CheckNum(m.Timeouts.B22)).ToString() : String.Empty);

            // info
	        body = this.MyReplace(body, "<!--a_team-->", Globals.Left(ValtaVik.Common.CheckStr(m.Data["domaci"]), 32));
	        // Unlike the statistics header, the record sheet passes both team names through
	        // Globals.Left with 32.
	        body = this.MyReplace(body, "<!--b_team-->", Globals.Left(ValtaVik.Common.CheckStr(m.Data["gosti"]), 32));

	        // Half-time and second-half scores use fallback -1 and the test > -1. A real score of
	        // 0 is therefore printed in bold, while an unusable value leaves the cell blank.
	        body = this.MyReplace(body, "<!--a_res_h-->", ValtaVik.Common.CheckNum(m.Score.HalfTimeHome, -1) > -1 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.HalfTimeHome) + "</b>" : String.Empty);
	        body = this.MyReplace(body, "<!--b_res_h-->", ValtaVik.Common.CheckNum(m.Score.HalfTimeGuest, -1) > -1 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.HalfTimeGuest) + "</b>" : String.Empty);

	        body = this.MyReplace(body, "<!--a_res_h2-->", ValtaVik.Common.CheckNum(m.Score.SecondHalfTimeHome, -1) > -1 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.SecondHalfTimeHome) + "</b>" : String.Empty);
	        body = this.MyReplace(body, "<!--b_res_h2-->", ValtaVik.Common.CheckNum(m.Score.SecondHalfTimeGuest, -1) > -1 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.SecondHalfTimeGuest) + "</b>" : String.Empty);

	        body = this.MyReplace(body, "<!--a_res_f-->", ValtaVik.Common.CheckNum(m.Score.EndResultHome, -1) > -1 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.EndResultHome) + "</b>" : String.Empty);
	        body = this.MyReplace(body, "<!--b_res_f-->", ValtaVik.Common.CheckNum(m.Score.EndResultGuest, -1) > -1 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.EndResultGuest) + "</b>" : String.Empty);

	        // Overtime and penalty cells use the test > 0 instead, so a 0 shows as an empty cell.
	        // A match decided in regular time leaves all six of these cells blank.
	        body = this.MyReplace(body, "<!--a_res_1e-->", ValtaVik.Common.CheckNum(m.Score.Overtime1Home) > 0 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.Overtime1Home) + "</b>" : String.Empty);
	        body = this.MyReplace(body, "<!--b_res_1e-->", ValtaVik.Common.CheckNum(m.Score.Overtime1Guest) > 0 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.Overtime1Guest) + "</b>" : String.Empty);

	        body = this.MyReplace(body, "<!--a_res_2e-->", ValtaVik.Common.CheckNum(m.Score.Overtime2Home) > 0 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.Overtime2Home) + "</b>" : String.Empty);
	        body = this.MyReplace(body, "<!--b_res_2e-->", ValtaVik.Common.CheckNum(m.Score.Overtime2Guest) > 0 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.Overtime2Guest) + "</b>" : String.Empty);

	        body = this.MyReplace(body, "<!--a_res_7-->", ValtaVik.Common.CheckNum(m.Score.PenaltiesHome) > 0 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.PenaltiesHome) + "</b>" : String.Empty);
	        body = this.MyReplace(body, "<!--b_res_7-->", ValtaVik.Common.CheckNum(m.Score.PenaltiesGuest) > 0 ? "<b>" + ValtaVik.Common.CheckNum(m.Score.PenaltiesGuest) + "</b>" : String.Empty);

	        body = this.MyReplace(body, "<!--city-->", ValtaVik.Common.CheckStr(m.Data["lokacija"]));
	        body = this.MyReplace(body, "<!--hall-->", ValtaVik.Common.CheckStr(m.Data["dvorana"]));
	        // Data["dt"] is read as a Unix time. A value of 0 or one CheckNumDouble cannot read
	        // blanks both the date cell and the time cell.
	        body = this.MyReplace(body, "<!--date-->", ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d) > 0d ? ValtaVik.Common.FormatDateTime(ValtaVik.Common.UnixTimeToDateTime(ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d)), "dd.mm.yyyy") : String.Empty);
	        body = this.MyReplace(body, "<!--time-->", ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d) > 0d ? ValtaVik.Common.FormatDateTime(ValtaVik.Common.UnixTimeToDateTime(ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d)), "hh.nn") : String.Empty);



            // PLAYERS
            string by = "a";
	        // The home side is filled first with prefix "a". The same block is repeated below for
	        // the guest side with prefix "b", so any change to one copy has to be mirrored in the
	        // other.
	        List<Player> players = m.HomePlayersActive;
	        // The bound is min(Count, 16) - 1: with 20 players i runs 0..15, with 3 players 0..2,
	        // and with none the loop does not run. Markers are numbered i + 1, so sheet rows are
	        // 1-based and players beyond the sixteenth are left off.
	        for (int i = 0; i <= (players.Count <= 16 ? players.Count - 1 : 16 - 1); i++)
	        {
		        // Licence and shirt numbers are written only when positive. A 0 becomes an empty
		        // cell, not the digit.
		        body = this.MyReplace(body, @"<!--" + by + @"_lic_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].LicenseNb) > 0 ? ValtaVik.Common.CheckStr(players[i].LicenseNb) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_dress_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].DressNb) > 0 ? ValtaVik.Common.CheckStr(players[i].DressNb) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_player_" + (i + 1) + @"-->", ValtaVik.Common.CheckStr(players[i].Name));
		        // Reminder, Disqualification and every suspension or goal time below are shown
		        // through Time.MM only when CheckNum with fallback -1 is positive.
		        body = this.MyReplace(body, @"<!--" + by + @"_warn_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].Reminder, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].Reminder)) : String.Empty);
		        // 2 minute suspensions
		        for (int j = 0; j <= (players[i].SuspensionsArray.Count <= 4 ? players[i].SuspensionsArray.Count - 1 : 4 - 1); j++)
		        {
			        // The search key includes the "&nbsp;" that follows the marker in the
			        // template, so a filled cell loses its filler while an unused cell keeps it.
			        // At most 4 suspension times are written per player. A value that is not
			        // positive is replaced by an empty string, which also removes the filler.
			        body = this.MyReplace(body, @"<!--" + by + @"_sus_" + (i + 1) + @"_" + (j + 1) + @"-->&nbsp;", ValtaVik.Common.CheckNum(players[i].SuspensionsArray[j], -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].SuspensionsArray[j])) : String.Empty);
		        }
		        body = this.MyReplace(body, @"<!--" + by + @"_dis_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].Disqualification, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].Disqualification)) : String.Empty);
		        // Same bound pattern as the suspensions: a player with 17 goal times gets only the
		        // first 14 written.
		        for (int j = 0; j <= (players[i].GoalsArray.Count <= 14 ? players[i].GoalsArray.Count - 1 : 14 - 1); j++)
		        {
			        // At most 14 goal times per player. As with suspensions, the key includes the
			        // trailing "&nbsp;" filler.
			        body = this.MyReplace(body, @"<!--" + by + @"_pg_" + (i + 1) + @"_" + (j + 1) + @"-->&nbsp;", ValtaVik.Common.CheckNum(players[i].GoalsArray[j], -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].GoalsArray[j])) : String.Empty);
		        }
		        // The total comes from GoalsNb, not from the size of GoalsArray, so it can be
		        // larger than the number of time cells filled.
		        body = this.MyReplace(body, @"<!--" + by + @"_pg_" + (i + 1) + @"_tot-->", ValtaVik.Common.CheckNum(players[i].GoalsNb, -1) > 0 ? ValtaVik.Common.CheckStr(players[i].GoalsNb) : String.Empty);
	        }

	        // staff
	        List<Official> staff = m.HomeOfficials;
	        // At most four officials per side, using the _esc_ markers. A name or role that
	        // CheckStr returns empty replaces its marker with an empty string.
	        for (int i = 0; i <= (staff.Count <= 4 ? staff.Count - 1 : 4 - 1); i++)
	        {
		        body = this.MyReplace(body, @"<!--" + by + @"_lic_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].LicenseNb) > 0 ? ValtaVik.Common.CheckStr(staff[i].LicenseNb) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckStr(staff[i].Name).Length > 0 ? ValtaVik.Common.CheckStr(staff[i].Name) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_warn_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].Reminder, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(staff[i].Reminder)) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_sus_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].Suspension, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(staff[i].Suspension)) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_dis_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].Disqualification, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(staff[i].Disqualification)) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_esc_type_" + (i + 1) + @"-->", ValtaVik.Common.CheckStr(staff[i].Role).Length > 0 ? ValtaVik.Common.CheckStr(staff[i].Role) : String.Empty);
	        }

            by = "b";
	        // Guest players use exactly the same 16-row, 4-suspension and 14-goal limits with
	        // prefix "b".
	        players = m.GuestPlayersActive;
	        for (int i = 0; i <= (players.Count <= 16 ? players.Count - 1 : 16 - 1); i++)
	        {
		        body = this.MyReplace(body, @"<!--" + by + @"_lic_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].LicenseNb) > 0 ? ValtaVik.Common.CheckStr(players[i].LicenseNb) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_dress_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].DressNb) > 0 ? ValtaVik.Common.CheckStr(players[i].DressNb) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_player_" + (i + 1) + @"-->", ValtaVik.Common.CheckStr(players[i].Name));
		        body = this.MyReplace(body, @"<!--" + by + @"_warn_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].Reminder, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].Reminder)) : String.Empty);
		        for (int j = 0; j <= (players[i].SuspensionsArray.Count <= 4 ? players[i].SuspensionsArray.Count - 1 : 4 - 1); j++)
		        {
			        body = this.MyReplace(body, @"<!--" + by + @"_sus_" + (i + 1) + @"_" + (j + 1) + @"-->&nbsp;", ValtaVik.Common.CheckNum(players[i].SuspensionsArray[j], -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].SuspensionsArray[j])) : String.Empty);
		        }
		        body = this.MyReplace(body, @"<!--" + by + @"_dis_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(players[i].Disqualification, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].Disqualification)) : String.Empty);
		        for (int j = 0; j <= (players[i].GoalsArray.Count <= 14 ? players[i].GoalsArray.Count - 1 : 14 - 1); j++)
		        {
			        body = this.MyReplace(body, @"<!--" + by + @"_pg_" + (i + 1) + @"_" + (j + 1) + @"-->&nbsp;", ValtaVik.Common.CheckNum(players[i].GoalsArray[j], -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(players[i].GoalsArray[j])) : String.Empty);
		        }
		        body = this.MyReplace(body, @"<!--" + by + @"_pg_" + (i + 1) + @"_tot-->", ValtaVik.Common.CheckNum(players[i].GoalsNb, -1) > 0 ? ValtaVik.Common.CheckStr(players[i].GoalsNb) : String.Empty);
	        }
	        // Guest officials use the same four slots as the home officials, filled with prefix
	        // "b".
	        staff = m.GuestOfficials;
	        for (int i = 0; i <= (staff.Count <= 4 ? staff.Count - 1 : 4 - 1); i++)
	        {
		        body = this.MyReplace(body, @"<!--" + by + @"_lic_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].LicenseNb) > 0 ? ValtaVik.Common.CheckStr(staff[i].LicenseNb) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckStr(staff[i].Name).Length > 0 ? ValtaVik.Common.CheckStr(staff[i].Name) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_warn_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].Reminder, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(staff[i].Reminder)) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_sus_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].Suspension, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(staff[i].Suspension)) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_dis_esc_" + (i + 1) + @"-->", ValtaVik.Common.CheckNum(staff[i].Disqualification, -1) > 0 ? ValtaVik.Common.CheckStr(Time.MM(staff[i].Disqualification)) : String.Empty);
		        body = this.MyReplace(body, @"<!--" + by + @"_esc_type_" + (i + 1) + @"-->", ValtaVik.Common.CheckStr(staff[i].Role).Length > 0 ? ValtaVik.Common.CheckStr(staff[i].Role) : String.Empty);
	        }


            // penalties
	        body = this.MyReplace(body, @"<!--a_7m-->", ValtaVik.Common.CheckStr(m.All7mHome));
	        body = this.MyReplace(body, @"<!--b_7m-->", ValtaVik.Common.CheckStr(m.All7mGuests));


	        // GoalsTimeline and the note below are inserted as they come from the match, so any
	        // markup they contain becomes part of the sheet.
	        body = this.MyReplace(body, "<!--result_array-->", ValtaVik.Common.CheckStr(m.Score.GoalsTimeline));

            // note
	        body = this.MyReplace(body, "<!--note_array-->", ValtaVik.Common.CheckStr(m.Data["opomba"]));

	        // Referee names are upper-cased, and a positive licence is appended after a space. For
	        // example, licence 1234 turns the name into "NAME 1234". Officials are looked up with
	        // TeamSide.None.
	        body = this.MyReplace(body, "<!--a_ref_name-->", ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee1, Match.TeamSide.None).Name).ToUpper() + (ValtaVik.Common.CheckNum(m.GetOfficial(Official.Type.Referee1, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee1, Match.TeamSide.None).LicenseNb) : String.Empty));
	        body = this.MyReplace(body, "<!--b_ref_name-->", ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee2, Match.TeamSide.None).Name).ToUpper() + (ValtaVik.Common.CheckNum(m.GetOfficial(Official.Type.Referee2, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee2, Match.TeamSide.None).LicenseNb) : String.Empty));
	        body = this.MyReplace(body, "<!--delegate_name-->", ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Delegate, Match.TeamSide.None).Name).ToUpper() + (ValtaVik.Common.CheckNum(m.GetOfficial(Official.Type.Delegate, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Delegate, Match.TeamSide.None).LicenseNb) : String.Empty));
			// The attendee prefers NameSurname, upper-cased, and falls back to Name unchanged. The
			// licence is appended the same way as for the referees. The recorder below is built
			// with the same rule.
			String attendee = (ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).NameSurname).Length > 0 ? ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).NameSurname).ToUpper() : ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).Name)) + (ValtaVik.Common.CheckNum(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).LicenseNb) : String.Empty);
			String recorder = (ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Recorder, Match.TeamSide.None).NameSurname).Length > 0 ? ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Recorder, Match.TeamSide.None).NameSurname).ToUpper() : ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Recorder, Match.TeamSide.None).Name)) + (ValtaVik.Common.CheckNum(m.GetOfficial(Official.Type.Recorder, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Recorder, Match.TeamSide.None).LicenseNb) : String.Empty);
			// A recorder string of two characters or fewer is replaced by the attendee string. If
			// both name fields come back empty and no licence is appended, the length is 0 and
			// this branch is taken.
			if (recorder.Length <= 2)
			{
				recorder = attendee;
			}
	        body = this.MyReplace(body, "<!--doc_name-->", ValtaVik.Common.CheckStr(m.Data["zdravnik"]));
	        body = this.MyReplace(body, "<!--recorder_name-->", recorder);
	        body = this.MyReplace(body, "<!--timer_name-->", ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Timer, Match.TeamSide.None).Name).ToUpper() + (ValtaVik.Common.CheckNum(m.GetOfficial(Official.Type.Timer, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Timer, Match.TeamSide.None).LicenseNb) : String.Empty));

	        // Signature markers are filled only for matches that are not custom, and each one only
	        // when SignedOffOfficial returns an official of that type. The other markers stay as
	        // comments, so their signature lines remain empty.
	        if (!m.IsCustom)
	        {
		        // signatures
		        Official del = m.SignedOffOfficial(Official.Type.Delegate);
		        Official ref1 = m.SignedOffOfficial(Official.Type.Referee1);
		        Official ref2 = m.SignedOffOfficial(Official.Type.Referee2);
		        if (ref1 != null)
		        {
			        body = this.MyReplace(body, "<!--a_ref_sig-->", "[elektronsko avtoriziral]");
		        }
		        if (ref2 != null)
		        {
			        body = this.MyReplace(body, "<!--b_ref_sig-->", "[elektronsko avtoriziral]");
		        }
		        if (del != null)
		        {
			        body = this.MyReplace(body, "<!--delegate_sig-->", "[elektronsko avtoriziral]");
		        }
	        }

	        // The footer joins the running assembly version, the match Id and the attendee's Id
	        // with " - ".
	        body = this.MyReplace(body, "<!--ver-->", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - " + m.Id + " - " + ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).Id));
	        
	        // "Zapisnik" becomes the PDF document title and, when saving, the file name
	        // Zapisnik.pdf in the match folder.
	        this.GeneratePdf("Zapisnik", body, isPreview);
	        this.reportFinshed = true;
        }

        /// <summary>
        /// Generira PDF dokument s statistiko.
        /// </summary>
        protected void GenerateStatistics(bool isPreview)
        {
	        // Builds the statistics document from resources\statistics.html and snippets in
	        // HtmlTemplates. The header, score and referee snippets are filled separately and then
	        // inserted into the body. CreateTeamStats runs for home and then guest, and a single
	        // pass over all match events builds the goal list and the event log. The method ends
	        // by converting the document and setting statisticsFinished.
	        string body = String.Empty;
	        StreamReader reader = null;
	        try
	        {
		        reader = new StreamReader(Path.Combine(Globals.AppPath, @"resources\statistics.html"), Encoding.UTF8);
		        body = reader.ReadToEnd();
		        reader.Close();
	        }
	        catch (Exception E)
	        {
		        if (reader != null)
		        {
			        reader.Close();
		        }
		        MessageBox.Show("Napaka pri branju predloge za dokument." + E.ToString(), "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		        this.backgroundWorker1.CancelAsync();
	        }
	        finally
	        {
		        if (reader != null)
		        {
			        reader.Close();
		        }
	        }

	        Match m = Globals.CurrentMatch;

	        // head
	        body = this.MyReplace(body, "<!--title-->", "DALVOTIA - Statistika");
	        
	        // watermark
	        if (m.Status == Match.StatusType.SignedOff)
	        {
		        body = this.MyReplace(body, "/*watermark*/", "/*");
	        }

	        // header
	        String header = HtmlTemplates.statHeader;
	        // Each snippet is filled in its own local string before it goes into the body. This
	        // lets a snippet reuse marker names such as <!--title--> without touching the body's
	        // markers, which were already replaced.
	        header = this.MyReplace(header, "<!--logo-->", "<img src=\"" + Path.Combine(Globals.AppPath, @"resources\logo1.png") + "\" width=\"150\" height=\"120\" alt=\"\">");
	        header = this.MyReplace(header, "<!--match_type-->", m.MatchTypeName);
	        header = this.MyReplace(header, "<!--match_category-->", m.TeamTypeName);
	        header = this.MyReplace(header, "<!--match_date-->", ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d) > 0d ? ValtaVik.Common.FormatDateTime(ValtaVik.Common.UnixTimeToDateTime(ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d)), "dd.mm.yyyy") : String.Empty);
	        header = this.MyReplace(header, "<!--match_time-->", ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d) > 0d ? ValtaVik.Common.FormatDateTime(ValtaVik.Common.UnixTimeToDateTime(ValtaVik.Common.CheckNumDouble(m.Data["dt"], 0d)), "hh.nn") : String.Empty);
	        header = this.MyReplace(header, "<!--match_location-->", ValtaVik.Common.CheckStr(m.Data["lokacija"]));
	        header = this.MyReplace(header, "<!--match_hall-->", ValtaVik.Common.CheckStr(m.Data["dvorana"]));
	        // A missing or zero spectator count is printed as "/".
	        header = this.MyReplace(header, "<!--visitors-->", ValtaVik.Common.CheckNum(m.Data["st_gledalcev"]) > 0 ? ValtaVik.Common.CheckStr(m.Data["st_gledalcev"]) : "/");
	        body = this.MyReplace(body, "<!--header-->", header);

	        // score
	        String score = HtmlTemplates.statScore;
	        score = this.MyReplace(score, "<!--title-->", "<h2>REZULTATI</h2>");
	        score = this.MyReplace(score, "<!--a_team-->", ValtaVik.Common.CheckStr(m.Data["domaci"]));
	        score = this.MyReplace(score, "<!--b_team-->", ValtaVik.Common.CheckStr(m.Data["gosti"]));
	        score = this.MyReplace(score, "<!--a_score-->", ValtaVik.Common.CheckStr(m.Score.EndResultHome));
	        score = this.MyReplace(score, "<!--b_score-->", ValtaVik.Common.CheckStr(m.Score.EndResultGuest));
	        // Builds a chain of bracketed part scores. Both halves are always shown, while the
	        // overtime and penalty pairs are added only when their combined goals are above zero.
	        // Example: halves 12-10 and 13-14, first overtime 3-2, nothing else gives
	        // "(12-10)(13-14)(3-2)".
	        score = this.MyReplace(score, "<!--scores-->", "(" + ValtaVik.Common.CheckNum(m.Score.HalfTimeHome) + "-" + ValtaVik.Common.CheckNum(m.Score.HalfTimeGuest) + ")" + ("(" + ValtaVik.Common.CheckNum(m.Score.SecondHalfTimeHome) + "-" + ValtaVik.Common.CheckNum(m.Score.SecondHalfTimeGuest) + ")") + (ValtaVik.Common.CheckNum(m.Score.Overtime1Home) + ValtaVik.Common.CheckNum(m.Score.Overtime1Guest) > 0 ? "(" + ValtaVik.Common.CheckNum(m.Score.Overtime1Home) + "-" + ValtaVik.Common.CheckNum(m.Score.Overtime1Guest) + ")" : String.Empty) + (ValtaVik.Common.CheckNum(m.Score.Overtime2Home) + ValtaVik.Common.CheckNum(m.Score.Overtime2Guest) > 0 ? "(" + ValtaVik.Common.CheckNum(m.Score.Overtime2Home) + "-" + ValtaVik.Common.CheckNum(m.Score.Overtime2Guest) + ")" : String.Empty) + (ValtaVik.Common.CheckNum(m.Score.PenaltiesHome) + ValtaVik.Common.CheckNum(m.Score.PenaltiesGuest) > 0 ? "(" + ValtaVik.Common.CheckNum(m.Score.PenaltiesHome) + "-" + ValtaVik.Common.CheckNum(m.Score.PenaltiesGuest) + ")" : String.Empty));

	        body = this.MyReplace(body, "<!--score-->", score);

	        // referees
	        String referees = HtmlTemplates.statReferees;
	        // A missing referee name prints as "/", and the two names are separated by a line
	        // break.
	        referees = this.MyReplace(referees, "<!--referees-->", (ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee1, Match.TeamSide.None).Name).Length > 0 ? ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee1, Match.TeamSide.None).Name) : "/") + "<br />" + (ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee2, Match.TeamSide.None).Name).Length > 0 ? ValtaVik.Common.CheckStr(m.GetOfficial(Official.Type.Referee2, Match.TeamSide.None).Name) : "/"));
	        body = this.MyReplace(body, "<!--referees-->", referees);

			// team stats
			body = this.CreateTeamStats(true, body);
			// Each call returns the body with only its own side's a_ or b_ markers filled, so the
			// result has to be assigned back to body before the next call.
			body = this.CreateTeamStats(false, body);





			// EVENTS

	        String goals_que = String.Empty;
	        // goals_que collects rows for the compact goal list and events_que rows for the full
	        // log. scoreHome and scoreAway are running tallies moved only by goal events, and
	        // nbLines numbers the log rows.
	        String events_que = String.Empty;
	        int scoreHome = 0;
	        int scoreAway = 0;
	        int nbLines = 0;
	        // Set once any period-start event has been seen. It only decides whether the fallback
	        // header row is needed at the end.
	        bool emptyMinuteTimeout = false;
	        
	        // Sorting by Seconds, then by Id for events in the same second, gives a repeatable
	        // chronological order whatever the order of the Items collection.
	        var eventsOrder = Globals.CurrentMatch.Events.Items.OrderBy(x => x.Seconds).ThenBy(x => x.Id).ToList();
			// The BindingList only wraps the sorted list for indexed access in the loop below.
			var eventsOrdered = new BindingList<iEvent>(eventsOrder);
	        
	        for (int i = 0; i <= eventsOrdered.Count - 1; i++)
	        {
				String plr1 = String.Empty;
		        String plr2 = String.Empty;
		        String plr1evt = String.Empty;
		        String plr2evt = String.Empty;
		        String scoreHomeStr = String.Empty;
		        String scoreAwayStr = String.Empty;
		        // The log's column header row (line number, playing time, home team, score,
		        // difference, guest team). It is rebuilt on every pass but only appended after a
		        // period heading or in the fallback below.
		        String elapsed = "<tr class='padding'><td>ZŠ</td>" + "<td align='center'><b>Igralni čas</b></td>" + "<td align='center'><b>" + ValtaVik.Common.CheckStr(m.Data["domaci"]) + "</b></td>" + "<td align='center'><b>Rezultat</b></td>" + "<td align='center'><b>Razlika</b></td>" + "<td align='center'><b>" + ValtaVik.Common.CheckStr(m.Data["gosti"]) + "</b></td></tr>";

		        // The event type is compared against each category in turn. An event matching none
		        // of them, such as a plain period end, adds no row to either table.
		        aEvent.Type type = (aEvent.Type)eventsOrdered[i].GetEventType();
		        if (type == Classes.Events.aEvent.Type.MatchStart1Half)
		        {
			        // Every period start writes a heading into both tables and repeats the header
			        // row in the log, so each period begins with its own column titles. The other
			        // period starts below differ only in label and top padding.
			        goals_que = goals_que + "<tr class='padding'><td><!----></td>" + "<td colspan='3' align='center' style='border-bottom:solid 1px #000;'><b>1.pol.</b></td>" + "<td><!----></td></tr>";
			        events_que = events_que + "<tr class='padding2x'><td colspan='6' align='center'><b>1.POLČAS</b></td></tr>" + elapsed;
			        emptyMinuteTimeout = true;
		        }
		        if (type == Classes.Events.aEvent.Type.MatchStart2Half)
		        {
			        goals_que = goals_que + "<tr class='padding'><td><!----></td>" + "<td colspan='3' align='center' style='border-bottom:solid 1px #000;padding:10px 0 0 0;'><b>2.pol.</b></td>" + "<td><!----></td></tr>";
			        events_que = events_que + "<tr class='padding2x'><td colspan='6' align='center'><b>2.POLČAS</b></td></tr>" + elapsed;
			        emptyMinuteTimeout = true;
		        }
		        if (type == Classes.Events.aEvent.Type.MatchStart1Overtime)
		        {
			        goals_que = goals_que + "<tr class='padding'><td><!----></td>" + "<td colspan='3' align='center' style='border-bottom:solid 1px #000;padding:10px 0 0 0;'><b>1.pod.</b></td>" + "<td><!----></td></tr>";
			        events_que = events_que + "<tr class='padding2x'><td colspan='6' align='center'><b>1.PODALJŠEK</b></td></tr>" + elapsed;
			        emptyMinuteTimeout = true;
		        }
		        if (type == Classes.Events.aEvent.Type.MatchStart2Overtime)
		        {
			        goals_que = goals_que + "<tr class='padding'><td><!----></td>" + "<td colspan='3' align='center' style='border-bottom:solid 1px #000;padding:10px 0 0 0;'><b>2.pod.</b></td>" + "<td><!----></td></tr>";
			        events_que = events_que + "<tr class='padding2x'><td colspan='6' align='center'><b>2.PODALJŠEK</b></td></tr>" + elapsed;
			        emptyMinuteTimeout = true;
		        }
		        if (type == Classes.Events.aEvent.Type.MatchStartShootout)
		        {
			        goals_que = goals_que + "<tr class='padding'><td><!----></td>" + "<td colspan='3' align='center' style='border-bottom:solid 1px #000;padding:10px 0 0 0;'><b>Sedemmetrovke</b></td>" + "<td><!----></td></tr>";
			        events_que = events_que + "<tr class='padding2x'><td colspan='6' align='center'><b>SEDEMMETROVKE</b></td></tr>" + elapsed;
			        emptyMinuteTimeout = true;
		        }
		        // Fallback for a log without any period-start event. The header row is added once,
		        // on the last pass, just before that event's own row. With a single event it
		        // therefore sits at the top, and with more events it sits above the last row.
		        if (i == (eventsOrdered.Count - 1) && !emptyMinuteTimeout)
		        {
			        events_que = events_que + elapsed;
		        }


		        // Timeout rows carry no score. A home timeout goes in the home column, prefixed
		        // with Data["trenerDomaci"]. Guest timeouts mirror this in the guest column with
		        // Data["trenerGosti"].
		        if (type == Classes.Events.aEvent.Type.TimeoutA11 || type == Classes.Events.aEvent.Type.TimeoutA12 || type == Classes.Events.aEvent.Type.TimeoutA21 || type == Classes.Events.aEvent.Type.TimeoutA22)
		        {
			        nbLines++;
			        events_que = events_que + "<tr class='padding'><td>" + nbLines + "</td>" + "<td align='right'>" + eventsOrdered[i].Minute + "</td>" + "<td>" + m.Data["trenerDomaci"] + eventsOrdered[i].Description + "</td>" + "<td align='center'>&nbsp;</td>" + "<td align='center'>&nbsp;</td>" + "<td>&nbsp;</td></tr>";
		        }
		        if (type == Classes.Events.aEvent.Type.TimeoutB11 || type == Classes.Events.aEvent.Type.TimeoutB12 || type == Classes.Events.aEvent.Type.TimeoutB21 || type == Classes.Events.aEvent.Type.TimeoutB22)
		        {
			        nbLines++;
			        events_que = events_que + "<tr class='padding'><td>" + nbLines + "</td>" + "<td align='right'>" + eventsOrdered[i].Minute + "</td>" + "<td>&nbsp;</td>" + "<td align='center'>&nbsp;</td>" + "<td align='center'>&nbsp;</td>" + "<td>" + m.Data["trenerGosti"] + eventsOrdered[i].Description + "</td></tr>";
		        }

		        // officials
		        if (type == Classes.Events.aEvent.Type.OfficialReminder || type == Classes.Events.aEvent.Type.OfficialSuspension || type == Classes.Events.aEvent.Type.OfficialDisqualification)
		        {
			        // These three types are cast to OfficialEvent. The licence in brackets
			        // precedes StatsDescription. An official whose Side is neither Home nor Guest
			        // still gets a numbered row, with both side columns empty.
			        OfficialEvent evt = (OfficialEvent)eventsOrdered[i];
			        if (evt.Official.Side == Classes.Match.TeamSide.Home)
			        {
				        plr1evt = "[" + evt.Official.LicenseNb + "]&nbsp;" + eventsOrdered[i].StatsDescription;
			        }
			        if (evt.Official.Side == Classes.Match.TeamSide.Guest)
			        {
				        plr2evt = "[" + evt.Official.LicenseNb + "]&nbsp;" + eventsOrdered[i].StatsDescription;
			        }
			        nbLines++;
			        // scoreHomeStr and scoreAwayStr are reset at the top of each pass and set only
			        // by a player goal. On official rows they are always empty, so the score and
			        // difference cells are always &nbsp;.
			        events_que = events_que + "<tr class='padding'><td>" + nbLines + "</td>" + "<td align='right'>" + eventsOrdered[i].Minute + "</td>" + "<td><div class='nobreak'>" + plr1evt + "</div></td>" + "<td align='center'><b>" + (scoreHomeStr.Length > 0 && scoreAwayStr.Length > 0 ? scoreHomeStr + "-" + scoreAwayStr : "&nbsp;") + "</b></td>" + "<td align='right'><b>" + (scoreHomeStr.Length > 0 && scoreAwayStr.Length > 0 ? (scoreHome - scoreAway).ToString() : "&nbsp;") + "</b></td>" + "<td><div class='nobreak'>" + plr2evt + "</div></td></tr>";
		        }

		        // players
		        if (type == Classes.Events.aEvent.Type.Player7m || type == Classes.Events.aEvent.Type.PlayerAttack || type == Classes.Events.aEvent.Type.PlayerDataChange || type == Classes.Events.aEvent.Type.PlayerDisqualification || type == Classes.Events.aEvent.Type.PlayerGoal || type == Classes.Events.aEvent.Type.PlayerOtherAction || type == Classes.Events.aEvent.Type.PlayerReminder || type == Classes.Events.aEvent.Type.PlayerSuspension || type == Classes.Events.aEvent.Type.GoalkeeperActive)
		        {
			        // The listed player types, GoalkeeperActive included, are cast to PlayerEvent.
			        // A player appears as the shirt number in brackets, a non-breaking space and
			        // the first space-separated word of Name, so DressNb 7 gives "[7]&nbsp;"
			        // followed by that first word.
			        PlayerEvent evt = (PlayerEvent)eventsOrdered[i];
			        if (evt.Player.Side == Classes.Match.TeamSide.Home)
			        {
				        plr1 = "[" + evt.Player.DressNb + "]&nbsp;" + evt.Player.Name.Split(new char[] { ' ' })[0];
				        plr1evt = eventsOrdered[i].StatsDescription;
			        }
			        if (evt.Player.Side == Classes.Match.TeamSide.Guest)
			        {
				        plr2 = "[" + evt.Player.DressNb + "]&nbsp;" + evt.Player.Name.Split(new char[] { ' ' })[0];
				        plr2evt = eventsOrdered[i].StatsDescription;
			        }
			        // Only events with IsGoal move the score. Example: home goal, guest goal, home
			        // goal give log scores 1-0, 1-1, 2-1 with differences 1, 0, 1. The goal list
			        // shows the same tallies with the minute between them.
			        if (evt.IsGoal)
			        {
				        if (evt.Player.Side == Match.TeamSide.Home)
				        {
					        scoreHome++;
				        }
				        if (evt.Player.Side == Match.TeamSide.Guest)
				        {
					        scoreAway++;
				        }
				        // These strings make the score and difference cells non-empty on this row.
				        // They are reset at the top of every pass, so only goal rows show the
				        // score.
				        scoreHomeStr = "" + scoreHome;
				        scoreAwayStr = "" + scoreAway;
				        goals_que = goals_que + "<tr class='padding'><td align='right'>" + plr1 + "</td>" + "<td align='center' width='1%' nowrap style='border-bottom:solid 1px #000;'><b>" + scoreHome + "</b></td>" + "<td align='center' width='1%' nowrap style='border-bottom:solid 1px #000;'>(" + eventsOrdered[i].Minute + "')</td>" + "<td align='center' width='1%' nowrap style='border-bottom:solid 1px #000;'><b>" + scoreAway + "</b></td>" + "<td align='left'>" + plr2 + "</td></tr>";
			        }
			        // Every listed player event gets a numbered log row, goal or not. Non-goal
			        // events show only their StatsDescription in the side column.
			        nbLines++;
			        events_que = events_que + "<tr class='padding'><td>" + nbLines + "</td>" + "<td align='right'>" + eventsOrdered[i].Minute + "</td>" + "<td><div class='nobreak'>" + plr1evt + "</div></td>" + "<td align='center'><b>" + (scoreHomeStr.Length > 0 && scoreAwayStr.Length > 0 ? scoreHomeStr + "-" + scoreAwayStr : "&nbsp;") + "</b></td>" + "<td align='right'><b>" + (scoreHomeStr.Length > 0 && scoreAwayStr.Length > 0 ? (scoreHome - scoreAway).ToString() : "&nbsp;") + "</b></td>" + "<td><div class='nobreak'>" + plr2evt + "</div></td></tr>";
		        }

	        }
	        // The closing row of empty cells sets the goal list's column widths, 33% per outer
	        // column and 33% for the three-column middle span. The data rows above it have no
	        // widths of their own.
	        body = this.MyReplace(body, "<!--goals_que-->", "<table width='100%' border='0' cellspacing='0' cellpadding='0' class='mini'>" + (goals_que + "<tr><td width='33%'><!----></td><td colspan='3' width='33%'><!----></td><td width='33%'><!----></td></tr></table>"));
	        // The log closes the same way, with widths 1%, 2%, 47%, 2%, 2% and 47% across its six
	        // columns.
	        body = this.MyReplace(body, "<!--events_que-->", "<table width='100%' border='0' cellspacing='0' cellpadding='0' class='borders'>" + (events_que + "<tr><td width='1%'><!----></td><td width='2%'><!----></td><td width='47%'><!----></td><td width='2%'><!----></td><td width='2%'><!----></td><td width='47%'><!----></td></tr></table>"));

	        // legend
	        body = this.MyReplace(body, "<!--legend-->", HtmlTemplates.statLegend);

	        // footer
	        body = this.MyReplace(body, "<!--ver-->", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - " + m.Id);
	     
	        this.GeneratePdf("Statistika", body, isPreview);
	        this.statisticsFinished = true;
        }
        
        /// <summary>
        /// Generira HTML za eno moštvo.
        /// </summary>
        protected string CreateTeamStats(bool HomeTeam, string html)
        {
	        // Fills several HtmlTemplates snippets for one side and places them into html at that
	        // side's a_ or b_ markers. These are the player and goalkeeper overview (in two
	        // variants), attacks, the team shot table, the shot distribution with two court
	        // pictures, and the team grid. HomeTeam selects the lists, Data keys and Stats_
	        // dictionaries to read. For the court pictures the opponent's dictionaries are read as
	        // well.
	        String overview = HtmlTemplates.statOverview;
	        Match m = Globals.CurrentMatch;
	        overview = this.MyReplace(overview, "<!--team-->", Common.CheckStr(HomeTeam ? m.Data["domaci"] : m.Data["gosti"]));
	        overview = this.MyReplace(overview, "<!--coach-->", Common.CheckStr(HomeTeam ? m.Data["trenerDomaci"] : m.Data["trenerGosti"]));
	        // Adds 1 for each of the side's four timeout slots whose CheckNum value, with fallback
	        // 0, is above -1, so the printed figure lies between 0 and 4.
	        overview = this.MyReplace(overview, "<!--timeouts-->", Common.CheckStr(
		        (Common.CheckNum((HomeTeam ? m.Timeouts.A11 : m.Timeouts.B11), 0) > -1 ? 1 : 0) +
		        (Common.CheckNum((HomeTeam ? m.Timeouts.A12 : m.Timeouts.B12), 0) > -1 ? 1 : 0) +
		        (Common.CheckNum((HomeTeam ? m.Timeouts.A21 : m.Timeouts.B21), 0) > -1 ? 1 : 0) +
		        (Common.CheckNum((HomeTeam ? m.Timeouts.A22 : m.Timeouts.B22), 0) > -1 ? 1 : 0)
	        ));

	        // za distribucijo metov
	        String shots_distribution = HtmlTemplates.statShotsDistribution;
	        // shots_distribution and team_grid are filled per player in the loop below and are
	        // only placed into html near the end of the method.
	        String team_grid = HtmlTemplates.statTeamGrid;

	        // Team totals summed inside the player loop. Each category total only takes in players
	        // whose shot or count value for that category is positive.
	        int goals = 0;
	        int shots = 0;
	        int p7goals = 0;
	        int p7shots = 0;
	        int p6goals = 0;
	        int p6shots = 0;
	        int pWingsGoals = 0;
	        int pWingsShots = 0;
	        int pBreakGoals = 0;
	        int pBreakShots = 0;
	        int pFastBreakGoals = 0;
	        int pFastBreakShots = 0;
	        int p9goals = 0;
	        int p9shots = 0;
	        int yellowCards = 0;
	        int redCards = 0;
	        int cards2min = 0;
	        int cards22min = 0;
	        int assists = 0;
	        int roll7s = 0;
	        int ballsMinus = 0;
	        int ballsPlus = 0;
	        int blocks = 0;
	        int causedPenalties = 0;
	        int nbPlayers = 0;

	        // Uses the same active-player lists as the record sheet, with the same 16-row limit
	        // and 1-based marker numbers.
	        List<Player> players = HomeTeam ? m.HomePlayersActive : m.GuestPlayersActive;

	        // igralce
	        for (int i = 0; i <= (players.Count <= 16 ? players.Count - 1 : 16 - 1); i++)
	        {
		        overview = this.MyReplace(overview, "<!--dress_" + (i + 1) + "-->", Common.CheckNum(players[i].DressNb) > 0 ? Common.CheckStr(players[i].DressNb) : String.Empty);
		        overview = this.MyReplace(overview, "<!--player_" + (i + 1) + "-->", Common.CheckStr(players[i].Name));

		        // golov
		        if (Common.CheckNum(players[i].Stats_NbGoals) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--pg_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbGoals));
			        goals += Common.CheckNum(players[i].Stats_NbGoals);
		        }

		        // streli
		        if (Common.CheckNum(players[i].Stats_NbShots) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--ps_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbShots));
			        shots += Common.CheckNum(players[i].Stats_NbShots);
		        }
		        // Per-player success rate, goals*100/shots, rounded with Math.Round, which rounds
		        // a half to the even number. 5 of 7 gives 71.43 and prints 71, while 1 of 8 gives
		        // 12.5 and prints 12. The cell is blank when the player has no shots.
		        overview = this.MyReplace(overview, "<!--pg%_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_NbShots) > 0 ? Common.CheckStr(Math.Round(Common.CheckNumDouble(players[i].Stats_NbGoals) * 100 / Common.CheckNumDouble(players[i].Stats_NbShots))) : String.Empty);

		        // 7 metrovke
		        if (Common.CheckNum(players[i].Stats_Nb7mShots) > 0)
		        {
			        // Category cells read goals/shots, for example "2/3" for 2 goals from 3
			        // penalty shots. With no shots in a category the marker is left in place and
			        // prints nothing.
			        overview = this.MyReplace(overview, "<!--7m_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_Nb7mGoals) + "/" + Common.CheckNum(players[i].Stats_Nb7mShots));
			        p7goals += Common.CheckNum(players[i].Stats_Nb7mGoals);
			        p7shots += Common.CheckNum(players[i].Stats_Nb7mShots);
		        }
		        overview = this.MyReplace(overview, "<!--7m%_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_Nb7mShots) > 0 ? Common.CheckStr(Math.Round(Common.CheckNumDouble(players[i].Stats_Nb7mGoals) * 100 / Common.CheckNumDouble(players[i].Stats_Nb7mShots))) : String.Empty);

		        // meti 6m
		        if (Common.CheckNum(players[i].Stats_Nb6mShots) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--6m_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_Nb6mGoals) + "/" + Common.CheckNum(players[i].Stats_Nb6mShots));
			        p6goals += Common.CheckNum(players[i].Stats_Nb6mGoals);
			        p6shots += Common.CheckNum(players[i].Stats_Nb6mShots);
		        }

		        // meti z bokov
		        if (Common.CheckNum(players[i].Stats_NbWingShots) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--wi_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_NbWingGoals) + "/" + Common.CheckNum(players[i].Stats_NbWingShots));
			        pWingsGoals += Common.CheckNum(players[i].Stats_NbWingGoals);
			        pWingsShots += Common.CheckNum(players[i].Stats_NbWingShots);
		        }

		        // prodori
		        if (Common.CheckNum(players[i].Stats_NbBTShots) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--bt_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_NbBTGoals) + "/" + Common.CheckNum(players[i].Stats_NbBTShots));
			        pBreakGoals += Common.CheckNum(players[i].Stats_NbBTGoals);
			        pBreakShots += Common.CheckNum(players[i].Stats_NbBTShots);
		        }

		        // hitro napadi
		        if (Common.CheckNum(players[i].Stats_NbFBShots) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--fb_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_NbFBGoals) + "/" + Common.CheckNum(players[i].Stats_NbFBShots));
			        pFastBreakGoals += Common.CheckNum(players[i].Stats_NbFBGoals);
			        pFastBreakShots += Common.CheckNum(players[i].Stats_NbFBShots);
		        }

		        // smetna sredina
		        if (Common.CheckNum(players[i].Stats_Nb9mShots) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--9m_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_Nb9mGoals) + "/" + Common.CheckNum(players[i].Stats_Nb9mShots));
			        p9goals += Common.CheckNum(players[i].Stats_Nb9mGoals);
			        p9shots += Common.CheckNum(players[i].Stats_Nb9mShots);
		        }

		        // rumeni kartoni
		        if (Common.CheckNum(players[i].Reminder, -1) > 0)
		        {
			        // Cards are flags, not counts: a positive Reminder or Disqualification prints
			        // 1 and adds exactly 1 to the team total.
			        overview = this.MyReplace(overview, "<!--yc_" + (i + 1) + "-->", "1");
			        yellowCards++;
		        }
		        // rdeči kartoni
		        if (Common.CheckNum(players[i].Disqualification, -1) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--rc_" + (i + 1) + "-->", "1");
			        redCards++;
		        }
		        // 2-min
		        int nb2mKaps = Common.CheckNum(players[i].SuspensionsArray.Count);
		        // Example: 3 entries in SuspensionsArray and 1 in Suspensions2And2Array leave 3 -
		        // 2 = 1 single two-minute suspension plus 1 double one. Each double entry is thus
		        // taken to account for two entries of SuspensionsArray.
		        int nb22mKaps = Common.CheckNum(players[i].Suspensions2And2Array.Count);
		        nb2mKaps = nb2mKaps - 2 * nb22mKaps;
		        // Only a positive remainder is printed and summed. A negative result from the
		        // subtraction leaves the cell empty and the total unchanged.
		        if (nb2mKaps > 0)
		        {
			        overview = this.MyReplace(overview, "<!--2min_" + (i + 1) + "-->", nb2mKaps.ToString());
			        cards2min += nb2mKaps;
		        }
		        // 2 x 2-min-ki-je
		        if (nb22mKaps > 0)
		        {
			        overview = this.MyReplace(overview, "<!--22min_" + (i + 1) + "-->", nb22mKaps.ToString());
			        cards22min += nb22mKaps;
		        }

		        // asistence
		        if (Common.CheckNum(players[i].Stats_NbAssists) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--as_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbAssists));
			        assists += Common.CheckNum(players[i].Stats_NbAssists);
		        }

		        // povzročene 7ke
		        if (Common.CheckNum(players[i].Stats_NbGet7m) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--r7_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbGet7m));
			        roll7s += Common.CheckNum(players[i].Stats_NbGet7m);
		        }

		        // izgubljene žoge
		        if (Common.CheckNum(players[i].Stats_NbBallsMinus) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--b-_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbBallsMinus));
			        ballsMinus += Common.CheckNum(players[i].Stats_NbBallsMinus);
		        }
		        
		        // pridobljene žoge
		        if (Common.CheckNum(players[i].Stats_NbBallsPlus) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--b+_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbBallsPlus));
			        ballsPlus += Common.CheckNum(players[i].Stats_NbBallsPlus);
		        }
		        
		        // blokade, avt centri
		        if (Common.CheckNum(players[i].Stats_NbBlocks) > 0 || Common.CheckNum(players[i].Stats_NbBlocker) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--bl_" + (i + 1) + "-->", Common.CheckNum(players[i].Stats_NbBlocker) > 0 ? "" + Common.CheckNum(players[i].Stats_NbBlocker) : String.Empty);
			        blocks += Common.CheckNum(players[i].Stats_NbBlocker);
		        }
		        
		        // izzvane 7ke
		        if (Common.CheckNum(players[i].Stats_NbCaused7m) > 0)
		        {
			        overview = this.MyReplace(overview, "<!--p7_" + (i + 1) + "-->", "" + Common.CheckNum(players[i].Stats_NbCaused7m));
			        causedPenalties += Common.CheckNum(players[i].Stats_NbCaused7m);
		        }


                // A fresh copy of the goal-grid snippet is made for every player, but only field
                // players fill it. Goalkeepers get their own grid from their save statistics
                // further down.
                String goal = HtmlTemplates.statGoal;
		        if (!players[i].IsGoalKeeper)
		        {
			        nbPlayers++;

			        goal = this.MyReplace(goal, "<!--dress-->", Common.CheckNum((players[i].DressNb)) > 0 ? Common.CheckStr(players[i].DressNb) : String.Empty);
			        goal = this.MyReplace(goal, "<!--player-->", Common.CheckStr(players[i].Name));

			        // Each of the nine zone keys TL to BR shows goals/shots when its shot count is
			        // positive, otherwise three non-breaking spaces so the cell keeps its width.
			        goal = this.MyReplace(goal, "<!--goal_tl-->", Common.CheckNum((players[i].Stats_DistributionShots["TL"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["TL"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["TL"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_tc-->", Common.CheckNum((players[i].Stats_DistributionShots["TC"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["TC"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["TC"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_tr-->", Common.CheckNum((players[i].Stats_DistributionShots["TR"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["TR"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["TR"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_ml-->", Common.CheckNum((players[i].Stats_DistributionShots["ML"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["ML"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["ML"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_mc-->", Common.CheckNum((players[i].Stats_DistributionShots["MC"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["MC"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["MC"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_mr-->", Common.CheckNum((players[i].Stats_DistributionShots["MR"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["MR"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["MR"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_bl-->", Common.CheckNum((players[i].Stats_DistributionShots["BL"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["BL"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["BL"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_bc-->", Common.CheckNum((players[i].Stats_DistributionShots["BC"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["BC"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["BC"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_br-->", Common.CheckNum((players[i].Stats_DistributionShots["BR"])) > 0 ? Common.CheckNum((players[i].Stats_DistributionGoals["BR"])) + "/" + Common.CheckNum((players[i].Stats_DistributionShots["BR"])) : "&nbsp;&nbsp;&nbsp;");

			        goal = this.MyReplace(goal, "<!--missed-->", Common.CheckNum((players[i].Stats_NbMissed)) > 0 ? "Zgrešenih:" + Common.CheckNum((players[i].Stats_NbMissed)) : String.Empty);
			        goal = this.MyReplace(goal, "<!--post-->", Common.CheckNum((players[i].Stats_NbPost)) > 0 ? "Vratnic:" + Common.CheckNum((players[i].Stats_NbPost)) : String.Empty);
			        goal = this.MyReplace(goal, "<!--blocked-->", Common.CheckNum((players[i].Stats_NbBlocks)) > 0 ? "Blokiranih:" + Common.CheckNum((players[i].Stats_NbBlocks)) : String.Empty);

			
			        // Field players fill the distribution slots in their own running count, not by
			        // list position. With a goalkeeper first in the list, the next player goes
			        // into <!--player_1--> here but into row 2 of the team grid.
			        shots_distribution = this.MyReplace(shots_distribution, "<!--player_" + nbPlayers + "-->", goal);
		        }
		        // The team grid lists every active player, goalkeepers included, as the shirt
		        // number, a non-breaking space and the name. A shirt number of 0 is left out.
		        team_grid = this.MyReplace(team_grid, "<!--player_" + (i + 1) + "-->", (Common.CheckNum((players[i].DressNb)) > 0 ? Common.CheckStr(players[i].DressNb) + "&nbsp;" : String.Empty) + Common.CheckStr(players[i].Name));
	        }

            // golmanji
	        int gkS = 0;
	        int gkN = 0;
	        int gk7mS = 0;
	        int gk7mN = 0;
	        int gk6mS = 0;
	        int gk6mN = 0;
	        int gkWingsS = 0;
	        int gkWingsN = 0;
	        int gkBreakS = 0;
	        int gkBreakN = 0;
	        int gkFastBreakS = 0;
	        int gkFastBreakN = 0;
	        int gk9mS = 0;
	        int gk9mN = 0;
	        // Goalkeepers are fetched for the side through GetGoalKeepers with false as the second
	        // argument, and at most three are shown.
	        List<Player> gk = m.GetGoalKeepers((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest), false);
	        if (gk.Count > 0)
	        {
		        // Deleting the attribute text class='hide gk_hide_N' from the overview is what
		        // shows goalkeeper row N. Rows beyond the number of goalkeepers keep the
		        // attribute.
		        for (int i = 0; i <= (gk.Count <= 3 ? gk.Count - 1 : 3 - 1); i++)
		        {
			        // javi ga tudi v drugi tabeli
			        overview = this.MyReplace(overview, "class='hide gk_hide_" + (i + 1) + "'", String.Empty);
			        overview = this.MyReplace(overview, "<!--gk_dress_" + (i + 1) + "-->", Common.CheckNum((gk[i].DressNb)) > 0 ? Common.CheckStr((gk[i].DressNb)) : String.Empty);
			        overview = this.MyReplace(overview, "<!--gk_player_" + (i + 1) + "-->", Common.CheckStr(gk[i].Name));

			        // ubranjeni
			        if (Common.CheckNum((gk[i].Stats_GK_NbSaves)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_pd_" + (i + 1) + "-->", "" + Common.CheckNum((gk[i].Stats_GK_NbSaves)));
				        gkS += Common.CheckNum((gk[i].Stats_GK_NbSaves));
			        }
			        if (Common.CheckNum((gk[i].Stats_GK_NbShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_ps_" + (i + 1) + "-->", "" + Common.CheckNum((gk[i].Stats_GK_NbShots)));
				        gkN += Common.CheckNum((gk[i].Stats_GK_NbShots));
			        }
			        // Save rate is saves*100/shots, rounded. For example, 12 saves from 30 shots
			        // print 40, and no shots leave the cell blank.
			        overview = this.MyReplace(overview, "<!--gk_pd%_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_NbShots)) > 0 ? Common.CheckStr(Math.Round(Common.CheckNumDouble((gk[i].Stats_GK_NbSaves)) * 100 / Common.CheckNumDouble((gk[i].Stats_GK_NbShots)))) : String.Empty);

			        // 7-metrovke
			        if (Common.CheckNum((gk[i].Stats_GK_Nb7mShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_7m_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_Nb7mSaves)) + "/" + Common.CheckNum((gk[i].Stats_GK_Nb7mShots)));
				        gk7mS += Common.CheckNum((gk[i].Stats_GK_Nb7mSaves));
				        gk7mN += Common.CheckNum((gk[i].Stats_GK_Nb7mShots));
			        }
			        overview = this.MyReplace(overview, "<!--gk_7m%_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_Nb7mSaves)) > 0 ? "" + Math.Round(Common.CheckNumDouble((gk[i].Stats_GK_Nb7mSaves)) * 100 / Common.CheckNumDouble((gk[i].Stats_GK_Nb7mShots))) : String.Empty);

			        // 6-metrovke
			        if (Common.CheckNum((gk[i].Stats_GK_Nb6mShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_6m_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_Nb6mSaves)) + "/" + Common.CheckNum((gk[i].Stats_GK_Nb6mShots)));
				        gk6mS += Common.CheckNum((gk[i].Stats_GK_Nb6mSaves));
				        gk6mN += Common.CheckNum((gk[i].Stats_GK_Nb6mShots));
			        }

			        // meti z bokov
			        if (Common.CheckNum((gk[i].Stats_GK_NbWingShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_wi_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_NbWingSaves)) + "/" + Common.CheckNum((gk[i].Stats_GK_NbWingShots)));
				        gkWingsS += Common.CheckNum((gk[i].Stats_GK_NbWingSaves));
				        gkWingsN += Common.CheckNum((gk[i].Stats_GK_NbWingShots));
			        }

			        // prodori
			        if (Common.CheckNum((gk[i].Stats_GK_NbBTShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_bt_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_NbBTSaves)) + "/" + Common.CheckNum((gk[i].Stats_GK_NbBTShots)));
				        gkBreakS += Common.CheckNum((gk[i].Stats_GK_NbBTSaves));
				        gkBreakN += Common.CheckNum((gk[i].Stats_GK_NbBTShots));
			        }

			        // hitri napadi
			        if (Common.CheckNum((gk[i].Stats_GK_NbFBShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_fb_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_NbFBSaves)) + "/" + Common.CheckNum((gk[i].Stats_GK_NbFBShots)));
				        gkFastBreakS += Common.CheckNum((gk[i].Stats_GK_NbFBSaves));
				        gkFastBreakN += Common.CheckNum((gk[i].Stats_GK_NbFBShots));
			        }

			        // smetna sredina
			        if (Common.CheckNum((gk[i].Stats_GK_Nb9mShots)) > 0)
			        {
				        overview = this.MyReplace(overview, "<!--gk_9m_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_Nb9mSaves)) + "/" + Common.CheckNum((gk[i].Stats_GK_Nb9mShots)));
				        gk9mS += Common.CheckNum((gk[i].Stats_GK_Nb9mSaves));
				        gk9mN += Common.CheckNum((gk[i].Stats_GK_Nb9mShots));
			        }
			        overview = this.MyReplace(overview, "<!--gk_9m%_" + (i + 1) + "-->", Common.CheckNum((gk[i].Stats_GK_Nb9mShots)) > 0 ? "" + Math.Round(Common.CheckNumDouble((gk[i].Stats_GK_Nb9mSaves)) * 100 / Common.CheckNumDouble((gk[i].Stats_GK_Nb9mShots))) : String.Empty);


			        // Goalkeeper grids show saves/shots per zone and go into <!--gk_N-->, separate
			        // from the field-player slots.
			        String goal = HtmlTemplates.statGoal;

			        goal = this.MyReplace(goal, "<!--dress-->", Common.CheckNum((gk[i].DressNb)) > 0 ? Common.CheckStr(gk[i].DressNb) : String.Empty);
			        goal = this.MyReplace(goal, "<!--player-->", Common.CheckStr(gk[i].Name));

			        goal = this.MyReplace(goal, "<!--goal_tl-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["TL"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["TL"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["TL"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_tc-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["TC"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["TC"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["TC"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_tr-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["TR"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["TR"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["TR"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_ml-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["ML"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["ML"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["ML"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_mc-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["MC"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["MC"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["MC"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_mr-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["MR"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["MR"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["MR"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_bl-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["BL"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["BL"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["BL"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_bc-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["BC"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["BC"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["BC"])) : "&nbsp;&nbsp;&nbsp;");
			        goal = this.MyReplace(goal, "<!--goal_br-->", Common.CheckNum((gk[i].Stats_GK_DistributionShots["BR"])) > 0 ? Common.CheckNum((gk[i].Stats_GK_DistributionSaves["BR"])) + "/" + Common.CheckNum((gk[i].Stats_GK_DistributionShots["BR"])) : "&nbsp;&nbsp;&nbsp;");

			        shots_distribution = this.MyReplace(shots_distribution, "<!--gk_" + (i + 1) + "-->", goal);
		        }
	        }

	        // skupna statistika oseb
	        overview = this.MyReplace(overview, "<!--pg_tot-->", "" + Common.CheckNum((goals)));
	        // Totals are printed even when zero. Percentage cells print "0" when the divisor is
	        // zero instead of dividing.
	        overview = this.MyReplace(overview, "<!--ps_tot-->", "" + Common.CheckNum((shots)));
	        overview = this.MyReplace(overview, "<!--pg%_tot-->", shots > 0 ? "" + Math.Round(Common.CheckNumDouble((goals * 100d / shots))) : "0");
	        overview = this.MyReplace(overview, "<!--7m_tot-->", Common.CheckNum((p7goals)) + "/" + Common.CheckNum((p7shots)));
	        overview = this.MyReplace(overview, "<!--7m%_tot-->", p7shots > 0 ? "" + Math.Round(Common.CheckNumDouble((p7goals * 100d / p7shots))) : "0");
	        overview = this.MyReplace(overview, "<!--6m_tot-->", Common.CheckNum((p6goals)) + "/" + Common.CheckNum((p6shots)));
	        overview = this.MyReplace(overview, "<!--wi_tot-->", Common.CheckNum((pWingsGoals)) + "/" + Common.CheckNum((pWingsShots)));
	        overview = this.MyReplace(overview, "<!--bt_tot-->", Common.CheckNum((pBreakGoals)) + "/" + Common.CheckNum((pBreakShots)));
	        overview = this.MyReplace(overview, "<!--fb_tot-->", Common.CheckNum((pFastBreakGoals)) + "/" + Common.CheckNum((pFastBreakShots)));
	        overview = this.MyReplace(overview, "<!--9m_tot-->", Common.CheckNum((p9goals)) + "/" + Common.CheckNum((p9shots)));
	        overview = this.MyReplace(overview, "<!--yc_tot-->", "" + Common.CheckNum((yellowCards)));
	        overview = this.MyReplace(overview, "<!--rc_tot-->", "" + Common.CheckNum((redCards)));
	        overview = this.MyReplace(overview, "<!--2min_tot-->", "" + Common.CheckNum((cards2min)));
	        overview = this.MyReplace(overview, "<!--22min_tot-->", "" + Common.CheckNum((cards22min)));
	        overview = this.MyReplace(overview, "<!--as_tot-->", "" + Common.CheckNum((assists)));
	        overview = this.MyReplace(overview, "<!--r7_tot-->", "" + Common.CheckNum((roll7s)));
	        overview = this.MyReplace(overview, "<!--b-_tot-->", "" + Common.CheckNum((ballsMinus)));
	        overview = this.MyReplace(overview, "<!--b+_tot-->", "" + Common.CheckNum((ballsPlus)));
	        overview = this.MyReplace(overview, "<!--bl_tot-->", "" + Common.CheckNum((blocks)));
	        overview = this.MyReplace(overview, "<!--p7_tot-->", "" + Common.CheckNum((causedPenalties)));

	        // vratarji
	        overview = this.MyReplace(overview, "<!--gk_pd_tot-->", "" + Common.CheckNum((gkS)));
	        overview = this.MyReplace(overview, "<!--gk_ps_tot-->", "" + Common.CheckNum((gkN)));
	        overview = this.MyReplace(overview, "<!--gk_pd%_tot-->", gkN > 0 ? "" + Math.Round(Common.CheckNumDouble((gkS * 100d / gkN))) : "0");
	        overview = this.MyReplace(overview, "<!--gk_7m_tot-->", Common.CheckNum((gk7mS)) + "/" + Common.CheckNum((gk7mN)));
	        overview = this.MyReplace(overview, "<!--gk_7m%_tot-->", gk7mN > 0 ? "" + Math.Round(Common.CheckNumDouble((gk7mS * 100d / gk7mN))) : "0");
	        overview = this.MyReplace(overview, "<!--gk_6m_tot-->", Common.CheckNum((gk6mS)) + "/" + Common.CheckNum((gk6mN)));
	        overview = this.MyReplace(overview, "<!--gk_wi_tot-->", Common.CheckNum((gkWingsS)) + "/" + Common.CheckNum((gkWingsN)));
	        overview = this.MyReplace(overview, "<!--gk_bt_tot-->", Common.CheckNum((gkBreakS)) + "/" + Common.CheckNum((gkBreakN)));
	        overview = this.MyReplace(overview, "<!--gk_fb_tot-->", Common.CheckNum((gkFastBreakS)) + "/" + Common.CheckNum((gkFastBreakN)));
	        overview = this.MyReplace(overview, "<!--gk_9m_tot-->", Common.CheckNum((gk9mS)) + "/" + Common.CheckNum((gk9mN)));
	        overview = this.MyReplace(overview, "<!--gk_9m%_tot-->", gk9mN > 0 ? "" + Math.Round(Common.CheckNumDouble((gk9mS * 100d / gk9mN))) : "0");



            // Q vratarji
	        String show = this.MyReplace(overview, "<!--class_hide-->", "class='hide'");
	        // Two variants of the same filled overview. show gets class='hide' in place of
	        // <!--class_hide--> with 6 and 6 for the two toggles, while hide gets no class with 6
	        // and 8. They go to the *_overview and *_overview_ext markers respectively.
	        show = this.MyReplace(show, "<!--toggle67-->", "6");
	        show = this.MyReplace(show, "<!--toggle68-->", "6");

	        String hide = this.MyReplace(overview, "<!--class_hide-->", String.Empty);
	        hide = this.MyReplace(hide, "<!--toggle67-->", "6");
	        hide = this.MyReplace(hide, "<!--toggle68-->", "8");

	        html = this.MyReplace(html, HomeTeam ? "<!--a_overview-->" : "<!--b_overview-->", show);
	        html = this.MyReplace(html, HomeTeam ? "<!--a_overview_ext-->" : "<!--b_overview_ext-->", hide);





            String attacks = HtmlTemplates.statAttacks;
	        // Attacks are read from three keys, AT-N, FB-I and FB-M, and the all-attacks line is
	        // their sum. Example: attempts 40, 5 and 3 with goals 20, 4 and 1 give "25/48" and 52,
	        // since 2500/48 is about 52.08.
	        int totalAt_at = Common.CheckNum(m.Stats_Attacks((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["AT-N"]);
	        int totalGo_at = Common.CheckNum(m.Stats_Goals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["AT-N"]);
	        int totalAt_fbi = Common.CheckNum(m.Stats_Attacks((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["FB-I"]);
	        int totalGo_fbi = Common.CheckNum(m.Stats_Goals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["FB-I"]);
	        int totalAt_fbm = Common.CheckNum(m.Stats_Attacks((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["FB-M"]);
	        int totalGo_fbm = Common.CheckNum(m.Stats_Goals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["FB-M"]);
	        int totalAt = totalAt_at + totalAt_fbi + totalAt_fbm;
	        int totalGo = totalGo_at + totalGo_fbi + totalGo_fbm;
	        attacks = this.MyReplace(attacks, "<!--att_team-->", Common.CheckStr(HomeTeam ? m.Data["domaci"] : m.Data["gosti"]));
	        attacks = this.MyReplace(attacks, "<!--att_all-->", totalGo + "/" + totalAt);
	        attacks = this.MyReplace(attacks, "<!--att_all%-->", totalAt > 0 ? "" + Math.Round(Common.CheckNumDouble((totalGo * 100d / totalAt))) : "0");
	        attacks = this.MyReplace(attacks, "<!--att_pos-->", totalGo_at + "/" + totalAt_at);
	        attacks = this.MyReplace(attacks, "<!--att_pos%-->", totalAt_at > 0 ? "" + Math.Round(Common.CheckNumDouble((totalGo_at * 100d / totalAt_at))) : "0");
	        attacks = this.MyReplace(attacks, "<!--att_fbi-->", totalGo_fbi + "/" + totalAt_fbi);
	        attacks = this.MyReplace(attacks, "<!--att_fbi%-->", totalAt_fbi > 0 ? "" + Math.Round(Common.CheckNumDouble((totalGo_fbi * 100d / totalAt_fbi))) : "0");
	        attacks = this.MyReplace(attacks, "<!--att_fbm-->", totalGo_fbm + "/" + totalAt_fbm);
	        attacks = this.MyReplace(attacks, "<!--att_fbm%-->", totalAt_fbm > 0 ? "" + Math.Round(Common.CheckNumDouble((totalGo_fbm * 100d / totalAt_fbm))) : "0");

	        html = this.MyReplace(html, HomeTeam ? "<!--a_attacks-->" : "<!--b_attacks-->", attacks);




            // SKUPNA STATISTIKA za moštvo
	        String teamShots = HtmlTemplates.statTeamShots;
	        // The side's own dictionaries feed the shot table and the a markers of the court
	        // pictures. The *_r dictionaries hold the opponent's figures and are used only for the
	        // b markers, so on the guest call the b markers show home figures.
	        Dictionary<String, int> goals_d = HomeTeam ? m.Stats_Goals(Match.TeamSide.Home) : m.Stats_Goals(Match.TeamSide.Guest);
	        Dictionary<String, int> saved_d = HomeTeam ? m.Stats_Saves(Match.TeamSide.Home) : m.Stats_Saves(Match.TeamSide.Guest);
	        Dictionary<String, int> missed_d = HomeTeam ? m.Stats_Missed(Match.TeamSide.Home) : m.Stats_Missed(Match.TeamSide.Guest);
	        Dictionary<String, int> post_d = HomeTeam ? m.Stats_Post(Match.TeamSide.Home) : m.Stats_Post(Match.TeamSide.Guest);
	        Dictionary<String, int> blocked_d = HomeTeam ? m.Stats_Blocked(Match.TeamSide.Home) : m.Stats_Blocked(Match.TeamSide.Guest);
	        Dictionary<String, int> total_d = HomeTeam ? m.Stats_Total(Match.TeamSide.Home) : m.Stats_Total(Match.TeamSide.Guest);
	        Dictionary<String, int> fbm_shots_d = HomeTeam ? m.Stats_FBM_Shots(Match.TeamSide.Home) : m.Stats_FBM_Shots(Match.TeamSide.Guest);
	        Dictionary<String, int> fbm_goals_d = HomeTeam ? m.Stats_FBM_Goals(Match.TeamSide.Home) : m.Stats_FBM_Goals(Match.TeamSide.Guest);
	        Dictionary<String, int> goals_d_r = HomeTeam ? m.Stats_Goals(Match.TeamSide.Guest) : m.Stats_Goals(Match.TeamSide.Home);
	        Dictionary<String, int> total_d_r = HomeTeam ? m.Stats_Total(Match.TeamSide.Guest) : m.Stats_Total(Match.TeamSide.Home);
	        Dictionary<String, int> fbm_shots_d_r = HomeTeam ? m.Stats_FBM_Shots(Match.TeamSide.Guest) : m.Stats_FBM_Shots(Match.TeamSide.Home);
	        Dictionary<String, int> fbm_goals_d_r = HomeTeam ? m.Stats_FBM_Goals(Match.TeamSide.Guest) : m.Stats_FBM_Goals(Match.TeamSide.Home);

	        int tot_goals = 0;
	        int tot_saved = 0;
	        int tot_missed = 0;
	        int tot_post = 0;
	        int tot_blocked = 0;
	        int tot_total = 0;

	        // Eleven shot types. Each key is read with the dictionary indexer, so a key missing
	        // from any of the dictionaries throws KeyNotFoundException. Marker names use the key
	        // in lower case, so "9mL" fills <!--goals_9ml-->.
	        string[] types = { "6m", "Wing", "WingL", "WingR", "9m", "9mL", "9mC", "9mR", "7m", "FB", "BT" };
	        for (int i = 0; i <= types.Length - 1; i++)
	        {
		        teamShots = this.MyReplace(teamShots, "<!--goals_" + types[i].ToLower() + "-->", Common.CheckNum(goals_d[types[i]]).ToString());
		        teamShots = this.MyReplace(teamShots, "<!--saves_" + types[i].ToLower() + "-->", Common.CheckNum(saved_d[types[i]]).ToString());
		        teamShots = this.MyReplace(teamShots, "<!--missed_" + types[i].ToLower() + "-->", Common.CheckNum(missed_d[types[i]]).ToString());
		        teamShots = this.MyReplace(teamShots, "<!--post_" + types[i].ToLower() + "-->", Common.CheckNum(post_d[types[i]]).ToString());
		        teamShots = this.MyReplace(teamShots, "<!--blocked_" + types[i].ToLower() + "-->", Common.CheckNum(blocked_d[types[i]]).ToString());
		        teamShots = this.MyReplace(teamShots, "<!--total_" + types[i].ToLower() + "-->", Common.CheckNum(total_d[types[i]]).ToString());
		        // The per-type rate is goals*100/total, rounded half to even. For example, 3 of 8
		        // gives 37.5 and prints 38, and a total of 0 prints "0".
		        teamShots = this.MyReplace(teamShots, "<!--total%_" + types[i].ToLower() + "-->", Common.CheckNum((total_d[types[i]])) > 0 ? "" + Math.Round(Common.CheckNumDouble((goals_d[types[i]] * 100d / total_d[types[i]]))) : "0");
		        // vsota
		        if (types[i].ToLower() != "wing" && types[i].ToLower() != "9m")
		        {
			        // Wing and 9m are left out of the sums, so the totals add the other nine
			        // types: 6m, WingL, WingR, 9mL, 9mC, 9mR, 7m, FB and BT.
			        tot_goals += Common.CheckNum(goals_d[types[i]]);
			        tot_saved += Common.CheckNum(saved_d[types[i]]);
			        tot_missed += Common.CheckNum(missed_d[types[i]]);
			        tot_post += Common.CheckNum(post_d[types[i]]);
			        tot_blocked += Common.CheckNum(blocked_d[types[i]]);
			        tot_total += Common.CheckNum(total_d[types[i]]);
		        }
	        }

            // povzetki
	        teamShots = this.MyReplace(teamShots, "<!--goals_total-->", Common.CheckNum(tot_goals).ToString());
	        teamShots = this.MyReplace(teamShots, "<!--saves_total-->", Common.CheckNum(tot_saved).ToString());
	        teamShots = this.MyReplace(teamShots, "<!--missed_total-->", Common.CheckNum(tot_missed).ToString());
	        teamShots = this.MyReplace(teamShots, "<!--post_total-->", Common.CheckNum(tot_post).ToString());
	        teamShots = this.MyReplace(teamShots, "<!--blocked_total-->", Common.CheckNum(tot_blocked).ToString());
	        teamShots = this.MyReplace(teamShots, "<!--total_total-->", Common.CheckNum(tot_total).ToString());
	        // With tot_goals 27 and tot_total 45 this prints 60. The proportions below divide each
	        // type's attempts by the same nine-type total, so 9 attempts from 6m out of 45 print
	        // 20. Wing and 9m are divided by this total too.
	        teamShots = this.MyReplace(teamShots, "<!--total%_total-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((tot_goals * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_6m-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["6m"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_wing-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["Wing"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_wingl-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["WingL"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_wingr-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["WingR"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_9m-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["9m"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_9ml-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["9mL"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_9mc-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["9mC"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_9mr-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["9mR"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_7m-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["7m"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_fb-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["FB"] * 100d / tot_total))) : "0");
	        teamShots = this.MyReplace(teamShots, "<!--prop%_bt-->", Common.CheckNum(tot_total) > 0 ? "" + Math.Round(Common.CheckNumDouble((total_d["BT"] * 100d / tot_total))) : "0");
	        // The proportion for the total row is fixed text, not computed from the figures above.
	        teamShots = this.MyReplace(teamShots, "<!--prop%_total-->", "100");
	        html = this.MyReplace(html, HomeTeam ? "<!--a_team_shots-->" : "<!--b_team_shots-->", teamShots);

            // skupna statistika (moštev)
	        String goalQ = HtmlTemplates.statGoal;

	        // The team-level grid uses the same snippet as the player grids. The label takes the
	        // place of the player name, and the dress marker is not filled.
	        goalQ = this.MyReplace(goalQ, "<!--player-->", "<b>Moštvo</b><br />Zadetki/Streli");

	        goalQ = this.MyReplace(goalQ, "<!--goal_tl-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TL"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TL"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TL"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_tc-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TC"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TC"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TC"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_tr-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TR"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TR"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TR"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_ml-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["ML"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["ML"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["ML"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_mc-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MC"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MC"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MC"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_mr-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MR"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MR"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MR"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_bl-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BL"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BL"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BL"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_bc-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BC"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BC"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BC"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ = this.MyReplace(goalQ, "<!--goal_br-->", Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BR"])) > 0 ? Common.CheckNum((m.Stats_DistributionGoals((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BR"])) + "/" + Common.CheckNum((m.Stats_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BR"])) : "&nbsp;&nbsp;&nbsp;");

	        // Unlike the player grids, these three cells show bare numbers without a label. They
	        // come from the nine-type sums computed for the shot table.
	        goalQ = this.MyReplace(goalQ, "<!--missed-->", Common.CheckNum((tot_missed)).ToString());
	        goalQ = this.MyReplace(goalQ, "<!--post-->", Common.CheckNum((tot_post)).ToString());
	        goalQ = this.MyReplace(goalQ, "<!--blocked-->", Common.CheckNum((tot_blocked)).ToString());
	        shots_distribution = this.MyReplace(shots_distribution, "<!--team_total-->", goalQ);

            // skupna statistika za vratarje
	        String goalQ_gk = HtmlTemplates.statGoal;

	        // The combined goalkeeper grid shows the side's saves/shots per zone from the
	        // match-level GK distribution.
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--player-->", "<b>Vratarji</b><br />Ubranjeni/Streli");

	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_tl-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TL"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TL"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TL"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_tc-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TC"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TC"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TC"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_tr-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TR"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TR"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["TR"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_ml-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["ML"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["ML"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["ML"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_mc-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MC"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MC"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MC"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_mr-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MR"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MR"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["MR"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_bl-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BL"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BL"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BL"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_bc-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BC"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BC"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BC"])) : "&nbsp;&nbsp;&nbsp;");
	        goalQ_gk = this.MyReplace(goalQ_gk, "<!--goal_br-->", Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BR"])) > 0 ? Common.CheckNum((m.Stats_GK_DistributionSaves((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BR"])) + "/" + Common.CheckNum((m.Stats_GK_DistributionShots((HomeTeam ? Match.TeamSide.Home : Match.TeamSide.Guest))["BR"])) : "&nbsp;&nbsp;&nbsp;");
	        shots_distribution = this.MyReplace(shots_distribution, "<!--gk_total-->", goalQ_gk);




            // SKUPNA GRAFIKA

	        String court = HtmlTemplates.statCourt;
	        // The court image is given as an absolute file path under the application folder. The
	        // same snippet is used twice: with this image for shots by position, and with
	        // court-arrows.png for the fast-break lanes.
	        court = this.MyReplace(court, "<!--court_type-->", Path.Combine(Globals.AppPath, "resources", "court-normal.png"));
	        court = this.MyReplace(court, "<!--txt_bt-->", "Prodori");
	        court = this.MyReplace(court, "<!--txt_pt-->", "Meti iz pozicij");
	        court = this.MyReplace(court, "<!--txt_fb-->", "PN ind.");
	        // Court cells read goals/attempts. The fb cells use the FB-I key, which is not among
	        // the eleven types of the shot table but must exist in both dictionaries.
	        court = this.MyReplace(court, "<!--wingl_a-->", Common.CheckNum((goals_d["WingL"])) + "/" + Common.CheckNum((total_d["WingL"])));
	        court = this.MyReplace(court, "<!--7m_a-->", "<b>7m</b>&nbsp;" + Common.CheckNum((goals_d["7m"])) + "/" + Common.CheckNum((total_d["7m"])));
	        court = this.MyReplace(court, "<!--wingr_a-->", Common.CheckNum((goals_d["WingR"])) + "/" + Common.CheckNum((total_d["WingR"])));
	        court = this.MyReplace(court, "<!--9ml_a-->", Common.CheckNum((goals_d["9mL"])) + "/" + Common.CheckNum((total_d["9mL"])));
	        court = this.MyReplace(court, "<!--6m_a-->", Common.CheckNum((goals_d["6m"])) + "/" + Common.CheckNum((total_d["6m"])));
	        court = this.MyReplace(court, "<!--9mr_a-->", Common.CheckNum((goals_d["9mR"])) + "/" + Common.CheckNum((total_d["9mR"])));
	        court = this.MyReplace(court, "<!--9mc_a-->", Common.CheckNum((goals_d["9mC"])) + "/" + Common.CheckNum((total_d["9mC"])));
	        court = this.MyReplace(court, "<!--bt_a-->", Common.CheckNum((goals_d["BT"])) + "/" + Common.CheckNum((total_d["BT"])));
	        court = this.MyReplace(court, "<!--fb_a-->", Common.CheckNum((goals_d["FB-I"])) + "/" + Common.CheckNum((total_d["FB-I"])));

	        // b cells come from the opponent's dictionaries, using the same keys as the a cells
	        // above.
	        court = this.MyReplace(court, "<!--wingl_b-->", Common.CheckNum((goals_d_r["WingL"])) + "/" + Common.CheckNum((total_d_r["WingL"])));
	        court = this.MyReplace(court, "<!--7m_b-->", "<b>7m</b>&nbsp;" + Common.CheckNum((goals_d_r["7m"])) + "/" + Common.CheckNum((total_d_r["7m"])));
	        court = this.MyReplace(court, "<!--wingr_b-->", Common.CheckNum((goals_d_r["WingR"])) + "/" + Common.CheckNum((total_d_r["WingR"])));
	        court = this.MyReplace(court, "<!--9ml_b-->", Common.CheckNum((goals_d_r["9mL"])) + "/" + Common.CheckNum((total_d_r["9mL"])));
	        court = this.MyReplace(court, "<!--6m_b-->", Common.CheckNum((goals_d_r["6m"])) + "/" + Common.CheckNum((total_d_r["6m"])));
	        court = this.MyReplace(court, "<!--9mr_b-->", Common.CheckNum((goals_d_r["9mR"])) + "/" + Common.CheckNum((total_d_r["9mR"])));
	        court = this.MyReplace(court, "<!--9mc_b-->", Common.CheckNum((goals_d_r["9mC"])) + "/" + Common.CheckNum((total_d_r["9mC"])));
	        court = this.MyReplace(court, "<!--bt_b-->", Common.CheckNum((goals_d_r["BT"])) + "/" + Common.CheckNum((total_d_r["BT"])));
	        court = this.MyReplace(court, "<!--fb_b-->", Common.CheckNum((goals_d_r["FB-I"])) + "/" + Common.CheckNum((total_d_r["FB-I"])));

            
	        String courtQ = HtmlTemplates.statCourt;
	        courtQ = this.MyReplace(courtQ, "<!--court_type-->", Path.Combine(Globals.AppPath, "resources", "court-arrows.png"));

	        courtQ = this.MyReplace(courtQ, "<!--txt_title-->", "<tr><td colspan='2' align='center'><h3>Distribucija ind. protinap.</h3></td></tr>");

	        // The FBM shots and goals are grouped into three lanes per side by pairing zones:
	        // WingL with 9mL, 9mC with 6m, and WingR with 9mR.
	        int aBt_go = Common.CheckNum((fbm_goals_d["WingL"])) + Common.CheckNum((fbm_goals_d["9mL"]));
	        int bBt_go = Common.CheckNum((fbm_goals_d_r["WingL"])) + Common.CheckNum((fbm_goals_d_r["9mL"]));
	        int a9mC_go = Common.CheckNum((fbm_goals_d["9mC"])) + Common.CheckNum((fbm_goals_d["6m"]));
	        int b9mC_go = Common.CheckNum((fbm_goals_d_r["9mC"])) + Common.CheckNum((fbm_goals_d_r["6m"]));
	        int aFB_go = Common.CheckNum((fbm_goals_d["WingR"])) + Common.CheckNum((fbm_goals_d["9mR"]));
	        int bFB_go = Common.CheckNum((fbm_goals_d_r["WingR"])) + Common.CheckNum((fbm_goals_d_r["9mR"]));
	        int aBt_at = Common.CheckNum((fbm_shots_d["WingL"])) + Common.CheckNum((fbm_shots_d["9mL"]));
	        int bBt_at = Common.CheckNum((fbm_shots_d_r["WingL"])) + Common.CheckNum((fbm_shots_d_r["9mL"]));
	        int a9mC_at = Common.CheckNum((fbm_shots_d["9mC"])) + Common.CheckNum((fbm_shots_d["6m"]));
	        int b9mC_at = Common.CheckNum((fbm_shots_d_r["9mC"])) + Common.CheckNum((fbm_shots_d_r["6m"]));
	        int aFB_at = Common.CheckNum((fbm_shots_d["WingR"])) + Common.CheckNum((fbm_shots_d["9mR"]));
	        int bFB_at = Common.CheckNum((fbm_shots_d_r["WingR"])) + Common.CheckNum((fbm_shots_d_r["9mR"]));

	        // In the arrows picture, the WingR+9mR sums fill the bt markers, the centre sums fill
	        // 9mc, and the WingL+9mL sums fill the fb markers.
	        courtQ = this.MyReplace(courtQ, "<!--bt_a-->", aFB_go + "/" + aFB_at);
	        courtQ = this.MyReplace(courtQ, "<!--bt_b-->", bFB_go + "/" + bFB_at);
	        courtQ = this.MyReplace(courtQ, "<!--9mc_a-->", a9mC_go + "/" + a9mC_at);
	        courtQ = this.MyReplace(courtQ, "<!--9mc_b-->", b9mC_go + "/" + b9mC_at);
	        courtQ = this.MyReplace(courtQ, "<!--fb_a-->", aBt_go + "/" + aBt_at);
	        courtQ = this.MyReplace(courtQ, "<!--fb_b-->", bBt_go + "/" + bBt_at);






            // Both courts go into the distribution snippet before it is placed into html. Markers
            // still unfilled at this point remain as comments.
            shots_distribution = this.MyReplace(shots_distribution, "<!--court_normal-->", court);
	        shots_distribution = this.MyReplace(shots_distribution, "<!--court_arrows-->", courtQ);
	        html = this.MyReplace(html, (HomeTeam ? "<!--a_shots_distribution-->" : "<!--b_shots_distribution-->"), shots_distribution);


            // TEAM GRID
	        team_grid = this.MyReplace(team_grid, "<!--team-->", Common.CheckStr(HomeTeam ? m.Data["domaci"] : m.Data["gosti"]));
	        // The grid's team name is filled last, after all player rows, and the grid is then
	        // placed at the side's team-grid marker.
	        html = this.MyReplace(html, (HomeTeam ? "<!--a_team_grid-->" : "<!--b_team_grid-->"), team_grid);

	        // The caller has to use the returned string. Reassigning the html parameter does not
	        // change the caller's variable.
	        return html;
        }
        
        /// <summary>
        /// Runs on the worker thread. It converts html with Pechkin and writes either a new
        /// temporary .pdf, which is then opened, or &lt;title&gt;.pdf in the current match's
        /// folder. Failures are caught here: they request worker cancellation and show a generic
        /// message, so the calling generator still reaches its end and sets its finished flag.
        /// </summary>
        protected void GeneratePdf(string title, string html, bool isPreview)
        {
	        GlobalConfig globalConfig = null;
	        ObjectConfig objectConfig = null;
	        IPechkin pechkin = null;
	        FileStream fs = null;
	        String path = String.Empty;
	        // Stays true only if conversion and writing complete. It selects between opening the
	        // preview and showing the internal-error message after the finally block.
	        bool noExceptions = true;
	        try
	        {
		        // Static Factory switches, set before Create so the converter made below is built
		        // with them.
		        Factory.UseSynchronization = true;
		        Factory.UseDynamicLoading = true;

		        globalConfig = new GlobalConfig();
		        // A4 page with Margins(30, 20, 20, 20), whose constructor takes left, right, top
		        // and bottom in that order. Images keep quality 100 with lossless compression,
		        // capped at 150 dpi.
		        globalConfig.SetMargins(new Margins(30, 20, 20, 20))
				        .SetDocumentTitle(title)
		                .SetCopyCount(1)
		                .SetImageQuality(100)
		                .SetLosslessCompression(true)
		                .SetMaxImageDpi(150)
		                .SetOutlineGeneration(false)
		                .SetOutputDpi(1200)
		                .SetPaperOrientation(false)
		                .SetPaperSize(PaperKind.A4);
		        
		        // Images must be loaded because the logo and court pictures are referenced by
		        // absolute file paths in the HTML.
		        objectConfig = new ObjectConfig();
		        objectConfig.SetCreateExternalLinks(false)
				        .SetFallbackEncoding(Encoding.UTF8)
		                .SetLoadImages(true)
		                .SetPrintBackground(true);
		        
		        
		        // Handlers are attached before Convert. They may be called on a thread other than
		        // the UI thread, which is why each one checks InvokeRequired.
		        pechkin = Factory.Create(globalConfig);
		        pechkin.Begin += this.OnSpBegin;
		        pechkin.Error += this.OnSpError;
		        pechkin.Warning += this.OnSpWarning;
		        pechkin.PhaseChanged += this.OnSpPhase;
		        pechkin.ProgressChanged += this.OnSpProgress;
		        pechkin.Finished += this.OnSpFinished;
		        
		        // Convert renders the whole document and returns the PDF bytes before any file is
		        // opened or written.
		        byte[] output = pechkin.Convert(objectConfig, html);
		        
		        if (isPreview)
		        {
			        // GetTempFileName supplies a unique name, and adding ".pdf" gives the shell a
			        // file type it can pass to the registered PDF viewer in Process.Start below.
			        path = Path.GetTempFileName() + ".pdf";
		        }
		        else
		        {
			        // Built by plain concatenation, so MatchesPath has to end with a path
			        // separator and the match's subfolder has to exist. Otherwise the FileStream
			        // constructor throws and the catch block takes over.
			        path = Globals.MatchesPath + Globals.CurrentMatch.Id + @"\" + title + ".pdf";
		        }
		        
		        // CancellationPending is checked only after the conversion. A cancelled run leaves
		        // an earlier file as it was.
		        if( ! this.backgroundWorker1.CancellationPending)
		        {
			        // FileMode.Create replaces an existing file of the same name, so saving again
			        // overwrites the earlier Zapisnik.pdf or Statistika.pdf.
			        fs = new FileStream(path, FileMode.Create);
			        fs.Write(output, 0, output.Length);
			        fs.Close();
		        }
		        
	        }
	        catch (Exception)
	        {
		        // Clearing the flag here makes the code after finally show the internal-error
		        // message and skip the preview.
		        noExceptions = false;
		        
		        if (globalConfig != null) globalConfig = null;
		        if (objectConfig != null) objectConfig = null;
		        if (pechkin != null) pechkin = null;
		        if (fs != null) fs.Close();
		        
		        // In "save" mode, requesting cancellation here also stops the following statistics
		        // call from writing its file, because it checks CancellationPending before
		        // writing.
		        this.backgroundWorker1.CancelAsync();
	        }
	        finally
	        {
		        if (globalConfig != null) globalConfig = null;
		        if (objectConfig != null) objectConfig = null;
		        if (pechkin != null) pechkin = null;
		        if (fs != null) fs.Close();
	        }


	        // Reached after conversion whether or not it failed. The preview, or the error
	        // message, is decided here instead of inside the try block.
	        if (noExceptions)
	        {
		        try
		        {
			        // A preview is only opened when nothing requested cancellation. Pressing
			        // button1 during conversion therefore suppresses the viewer.
			        if (isPreview && !this.backgroundWorker1.CancellationPending)
			        {
				        // Starting a Process with a document path relies on the shell file
				        // association (UseShellExecute defaults to true on .NET Framework), so the
				        // program registered for .pdf opens the file.
				        Process p = new Process();
				        p.StartInfo.FileName = path;
				        p.Start();
			        }
		        }
		        catch (Exception)
		        {
			        noExceptions = false;
			        // Reached when Process.Start fails, typically when no program is registered
			        // for .pdf. Cancellation is requested as well.
			        MessageBox.Show("Napaka: Ne morem odpreti PDF-ja za predogled. Najprej namesti program za pregledovanje PDF datotek (npr. brezplačni Adobe Reader ali FoxIt Reader).");
			        this.backgroundWorker1.CancelAsync();
		        }
	        }
	        else
	        {
		        // Shown for any exception caught during configuration, conversion or writing. The
		        // exception text itself is not displayed.
		        MessageBox.Show("Notranja napaka.");
	        }
        }

		/// <summary>
		/// Public so it can serve as the Action&lt;string&gt; target that OnSpProgress posts to the
		/// UI thread.
		/// </summary>
		public void SetToolStripStatusLabelText(string text)
		{
			this.toolStripStatusLabel1.Text = text;
		}
        /// <summary>
        /// Progress callback from the converter. When raised off the UI thread, the label update is
        /// queued and the method returns, so the label is only ever written on the UI thread.
        /// </summary>
        private void OnSpProgress(IPechkin converter, int progress, string progressdescription)
        {
	        if (this.InvokeRequired)
	        {
		        // BeginInvoke does not wait, so conversion continues while the label update is
		        // still queued.
		        this.BeginInvoke(new Action<String>(this.SetToolStripStatusLabelText), "Obdelujem " + progress + @": " + progressdescription);
		        return;
	        }
	        // Display progress in label
	        this.toolStripStatusLabel1.Text = "Obdelujem " + progress + @": " + progressdescription;
        }

        /// <summary>
        /// Phase callback; it uses the same marshalling pattern as OnSpProgress, with a lambda
        /// instead of a named method.
        /// </summary>
        private void OnSpPhase(IPechkin converter, int phasenumber, string phasedescription)
        {
	        if (this.InvokeRequired)
	        {
		        this.BeginInvoke(
			        (Action)(() =>
			        {
				        // Set phase
				        this.toolStripStatusLabel1.Text = "Status " + phasenumber + @": " + phasedescription;
			        }));
		        return;
	        }
	        // Set phase
	        this.toolStripStatusLabel1.Text = "Status " + phasenumber + @": " + phasedescription;

        }

        /// <summary>
        /// Called when the converter finishes; success selects "OK" or "Napaka" in the status text.
        /// </summary>
        private void OnSpFinished(IPechkin converter, bool success)
        {
	        if (this.InvokeRequired)
	        {
		        this.BeginInvoke(
			        (Action)(() =>
			        {
				        this.toolStripStatusLabel1.Text = "Dokument končan (status: " + (success ? "OK" : "Napaka") + ")";
			        }));
		        return;
	        }
	        this.toolStripStatusLabel1.Text = "Dokument končan (status: " + (success ? "OK" : "Napaka") + ")";
        }

        /// <summary>
        /// Converter warnings are shown as modal message boxes on the UI thread. Each warning
        /// produces its own box.
        /// </summary>
        private void OnSpWarning(IPechkin converter, string warningtext)
        {
	        if (this.InvokeRequired)
	        {
		        this.BeginInvoke(
			        (Action)(() =>
			        {
				        MessageBox.Show("Napaka: " + warningtext);
			        }));
		        return;
	        }
	        MessageBox.Show("Napaka: " + warningtext);
        }

        /// <summary>
        /// Called once when conversion starts, with the number of phases the converter expects.
        /// </summary>
        private void OnSpBegin(IPechkin converter, int expectedphasecount)
        {
	        if (this.InvokeRequired)
			{
		        this.BeginInvoke(
			        (Action)(() =>
			        {
				        this.toolStripStatusLabel1.Text = "Obdelujem, korakov: " + expectedphasecount;
			        }));
		        return;
	        }
	        this.toolStripStatusLabel1.Text = "Obdelujem, status: " + expectedphasecount;
        }

        /// <summary>
        /// Converter errors are shown as modal message boxes, marshalled to the UI thread when
        /// needed.
        /// </summary>
        private void OnSpError(IPechkin converter, string errorText)
        {
	        if (this.InvokeRequired)
	        {
		        this.BeginInvoke(
			        (Action)(() =>
			        {
				        // Show error
				        MessageBox.Show("Napaka: " + errorText);
			        }));
		        return;
	        }
	        // Show error
	        MessageBox.Show("Napaka: " + errorText);
        }
        
        /// <summary>
        /// Every fill in this class goes through here. String.Replace swaps every occurrence, so a
        /// marker that appears twice in a template is filled in both places. An empty search string
        /// would throw ArgumentException, and all callers pass fixed, non-empty markers.
        /// </summary>
        protected string MyReplace(string s, string olds, string news)
        {
	        return s.Replace(olds, news);
        }

        /// <summary>
        /// Requests cancellation and closes the form at once, without waiting for the worker. The
        /// worker keeps running, and GeneratePdf skips writing and previewing if it reaches its
        /// CancellationPending checks after this request.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
	        this.backgroundWorker1.CancelAsync();
	        MessageBox.Show("Shranjevanje je bilo prekinjeno. Podatki morda ne bodo prikazani pravilno.", "Opozorilo", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			// Close is called while the worker may still be busy. RunWorkerCompleted can then
			// still fire later and call Close again.
			Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
	        // Disposes the designer component container only on an explicit Dispose. The controls
	        // themselves are released by the base Form.Dispose call below.
	        if (disposing)
	        {
		        if (components != null)
		        {
			        components.Dispose();
		        }
	        }
	        base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSave));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 48);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(342, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(109, 17);
			this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(248, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "Izdelujem dokument...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button1
			// 
			this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
			this.button1.Location = new System.Drawing.Point(264, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 32);
			this.button1.TabIndex = 3;
			this.button1.Text = "Prekini";
			this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// ReportSave
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(342, 70);
			this.ControlBox = false;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.statusStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ReportSave";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Izdelovanje dokumenta";
			this.Load += new System.EventHandler(this.ReportSave_Load);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
	}
}
