using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SELVIVEX.Classes;
using SELVIVEX.Dialogs;
using ValtaVik;

namespace SELVIVEX
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// The menu shows the items that the open match's status allows; with no match the
		/// match menu stays off.
		/// </summary>
		void menuStrip1_Click(object sender, EventArgs e)
		{
			if (Globals.CurrentMatch != null) {
				this.DisplayMenu(Globals.CurrentMatch);
			} else {
				this.tekmaToolStripMenuItem.Enabled = false;
			}
		}

		/// <summary>
		/// The referees' and delegate's sign-off (SignedOffEx). A signed-off match is shown
		/// read-only and the statistician loads it again.
		/// </summary>
		void podpisiToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SignedOffEx f = new SignedOffEx();
			f.ShowDialog();

			if (Globals.CurrentMatch.Status == Match.StatusType.SignedOff) {
				this.DisplayMatch();
				if (Globals.Statistic != null) {
					CommMainApp.SendRestart();
				}
			}
		}

		void avtorizacijeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.podpisiToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Closes the open match: a running clock is stopped first, and the statistician is told
		/// to load again (the recorder then answers "wait").
		/// </summary>
		void closeMatchMenuItem_Click(object sender, EventArgs e)
		{
			if (Globals.CurrentMatch == null) {
				return;
			}
			this.StopMatch();
			this.timer_LiveStats.Enabled = false;

			Globals.CurrentMatch = null;
			Globals.Time = new Time(Time.PeriodName.Unknown);

			this.ResetPeriodButtons(null);
			this.lbl_Period.Text = "";
			this.pnl_Main.Visible = false;
			this.tekmaToolStripMenuItem.Enabled = false;

			if (Globals.Statistic != null) {
				CommMainApp.SendRestart();
			}
		}

		/// <summary>
		/// The help window is opened once and brought to the front on later clicks.
		/// </summary>
		void cmdDocumentation_Click(object sender, EventArgs e)
		{
			if (Program.frmDocumentation == null || Program.frmDocumentation.IsDisposed) {
				Program.frmDocumentation = new Documentation();
			}
			Program.frmDocumentation.Show();
			Program.frmDocumentation.Activate();
		}

		/// <summary>
		/// Action of the online service that returns one match as JSON (the shape that
		/// Match.CreateFromJson reads).
		/// </summary>
		const string DownloadAction = "GetMatch";

		/// <summary>
		/// Downloads a match by its id from the online service and stores it as a waiting match.
		/// </summary>
		void importMatchToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string idText = Microsoft.VisualBasic.Interaction.InputBox("Vpiši številko (ID) tekme:", "Uvoz tekme", "");
			int idMatch = Common.CheckNum(idText.Trim(), 0);
			if (idMatch <= 0) {
				return;
			}

			if (Match.Exists(idMatch)) {
				DialogResult dr = MessageBox.Show("Tekma " + idMatch + " že obstaja. Ali jo želite zamenjati?", "Uvoz tekme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr != DialogResult.Yes) {
					return;
				}
			}

			try {
				Api api = new Api(Globals.Activation);
				JObject data = new JObject();
				data.Add("idTekma", idMatch);
				string response = api.Request(DownloadAction, data);

				// The old row goes only once the new match has arrived.
				Match.Remove(idMatch);
				if (!Match.CreateFromJson(JObject.Parse(response))) {
					MessageBox.Show("Tekme ni bilo mogoče uvoziti!", "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				MessageBox.Show("Tekma je uvožena. Najdete jo v meniju Tekme > Moje tekme.", "Uvoz tekme", MessageBoxButtons.OK, MessageBoxIcon.Information);
			} catch (Exception ex) {
				MessageBox.Show("Napaka pri uvozu tekme!\n" + ex.Message, "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Tells the online service that this computer gives up its activation, removes the
		/// activation file and ends the program; the next start asks for activation again.
		/// </summary>
		void deaktivirajAplikacijoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DialogResult dr = MessageBox.Show("Ali res želite deaktivirati aplikacijo na tem računalniku?\nPo deaktivaciji se bo program zaprl.", "Deaktivacija", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dr != DialogResult.Yes) {
				return;
			}

			try {
				Api api = new Api(Globals.Activation);
				api.Request("Deactivate");
				File.Delete(Globals.AppRWPath + @"Resources\activation.txt");
			} catch (Exception ex) {
				MessageBox.Show("Deaktivacija ni uspela!\n" + ex.Message, "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			MessageBox.Show("Aplikacija je deaktivirana.", "Deaktivacija", MessageBoxButtons.OK, MessageBoxIcon.Information);
			Application.Exit();
		}

		void txt_Doctor_Leave(object sender, EventArgs e)
		{
			if (Globals.CurrentMatch == null) {
				return;
			}
			string doctor = this.txt_Doctor.Text.Trim();
			if (doctor == Common.CheckStr(Globals.CurrentMatch.Data["zdravnik"])) {
				return;
			}
			Globals.CurrentMatch.SetDoctor(doctor);
		}

		/// <summary>
		/// Debug button (shown with __debug): the Test dialog runs the statistics of the open match.
		/// </summary>
		void button1_Click_3(object sender, EventArgs e)
		{
			if (Globals.CurrentMatch == null) {
				MessageBox.Show("Najprej odpri tekmo.");
				return;
			}
			Test f = new Test();
			f.ShowDialog();
		}

		/// <summary>
		/// Sends a typed message to the statistician.
		/// </summary>
		void button2_Click(object sender, EventArgs e)
		{
			if (Globals.Statistic == null) {
				MessageBox.Show("Statistik ni priključen.");
				return;
			}
			string msg = Microsoft.VisualBasic.Interaction.InputBox("Sporočilo za statistika:", "Sporočilo", "");
			if (msg.Trim().Length == 0) {
				return;
			}
			CommMainApp.SendMsg(msg.Trim());
		}

		void cb_LiveStatsEnable_CheckedChanged(object sender, EventArgs e)
		{
			this.ToggleLiveStats();
			if (this.timer_LiveStats.Enabled) {
				this.SendLiveStatsTick();
			}
		}

		void timer_LiveStats_Tick(object sender, EventArgs e)
		{
			this.SendLiveStatsTick();
		}

		/// <summary>
		/// Live statistics run while the box is checked and the open match is in use (a finished
		/// match sends its last state once, from Zaključi).
		/// </summary>
		internal void ToggleLiveStats()
		{
			this.timer_LiveStats.Enabled = this.cb_LiveStatsEnable.Checked
				&& Globals.CurrentMatch != null
				&& Globals.CurrentMatch.Status == Match.StatusType.Ready;
		}

		/// <summary>
		/// Sends the match's live state to the online service when it changed since the last
		/// sent state. The send runs on its own thread; one send at a time.
		/// </summary>
		internal void SendLiveStatsTick()
		{
			if (Globals.CurrentMatch == null || this.LiveStatsIsSending) {
				return;
			}

			JObject json = Globals.CurrentMatch.LiveStatsJson;
			// DateSend and Md5 change on every call, so the state is compared without them.
			JObject state = (JObject)json.DeepClone();
			((JObject)state["Main"]).Remove("DateSend");
			((JObject)state["Main"]).Remove("Md5");
			string hash = Common.Md5Hash(state.ToString(Formatting.None));
			if (hash == this.LiveStatsHashSent) {
				return;
			}

			this.LiveStatsIsSending = true;
			this.LiveStatsHashSending = hash;
			Thread t = new Thread(() =>
			{
				try {
					Api api = new Api(Globals.Activation);
					api.Request("LiveStats", json);
					this.LiveStatsHashSent = this.LiveStatsHashSending;
				} catch (Exception) {
					// Not sent: the next tick tries again.
				} finally {
					this.LiveStatsIsSending = false;
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>
		/// The slider sets the clock to the chosen minute.
		/// </summary>
		void tb_Minute_Scroll(object sender, EventArgs e)
		{
			Globals.Time.SetSeconds(this.tb_Minute.Value * 60);
			this.UpdateTimeDisplay();
		}

		/// <summary>
		/// "&lt;": one minute back.
		/// </summary>
		void button1_Click_2(object sender, EventArgs e)
		{
			this.MoveClockMinute(-1);
		}

		/// <summary>
		/// "&gt;": one minute forward.
		/// </summary>
		void btn_TimePlus_Click(object sender, EventArgs e)
		{
			this.MoveClockMinute(1);
		}

		/// <summary>
		/// Moves the clock by whole minutes within the slider's range (the period), while the
		/// slider may be moved.
		/// </summary>
		void MoveClockMinute(int step)
		{
			if (!this.tb_Minute.Enabled) {
				return;
			}
			int minute = Globals.Time.Minutes + step;
			if (minute < this.tb_Minute.Minimum) {
				minute = this.tb_Minute.Minimum;
			}
			if (minute > this.tb_Minute.Maximum) {
				minute = this.tb_Minute.Maximum;
			}
			this.tb_Minute.Value = minute;
			this.tb_Minute_Scroll(this.tb_Minute, EventArgs.Empty);
		}

		/// <summary>
		/// Coming back to the window (after a dialog) sets the live statistics timer again.
		/// </summary>
		void Form1_Activated(object sender, EventArgs e)
		{
			this.ToggleLiveStats();
		}

		void Form1_KeyDown(object sender, KeyEventArgs e)
		{
		}
	}
}
