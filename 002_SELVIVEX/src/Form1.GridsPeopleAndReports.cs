using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using SELVIVEX.Classes;
using SELVIVEX.Classes.Events;
using SELVIVEX.Dialogs;
using SELVIVEX.Dialogs.Events;
using ValtaVik;

namespace SELVIVEX
{
	public partial class Form1 : Form
	{
		void dgv_PlayersGuest_Edit(object sender, int rowIndex)
		{
			DataGridView dgv = (DataGridView)sender;
			int idPlayer = Common.CheckNum(dgv.Rows[rowIndex].Cells[0].Value);
		
			if (idPlayer == 0) {
				return;
			}
			
			Form frm = null;
			if(this.IsEditMatchMode)
				frm = new PlayerEdit(idPlayer);
			else {
				if (Globals.Time.Period == Time.PeriodName.Unknown)
				{
					MessageBox.Show("Najprej začni tekmo!\nKlikni na izbrano periodo (npr. 1.Polčas) in nato na gumb Začni");
					return;
				}
				
				frm = new PlayerStats(idPlayer);
			}
			
			DialogResult dr = frm.ShowDialog();
			
			if (dr == DialogResult.OK) {
				
				if(!this.IsEditMatchMode) {
					if (((PlayerStats)frm).IsGoal) {
						this.DisplayScore(Globals.CurrentMatch);
					}
				}
				else
				{
					if(Globals.Statistic != null)
					{
						CommMainApp.SendRestart();
					}
				}
				
				
				this.RebindGuestPlayers();
			}
		}
		
		void dgv_PlayersHome_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1) {
				return;
			}
			
			this.dgv_PlayersHome_Edit(sender, e.RowIndex);
		}

		void dgv_PlayersGuest_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1) {
				return;
			}
			
			this.dgv_PlayersGuest_Edit(sender, e.RowIndex);
		}

		void dgv_PlayersHome_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
		    try {
		        if (this.dgv_PlayersHome.Rows[e.RowIndex].Cells[4].Value.ToString().IndexOf("atar") > -1) {
		            int idPlayer = (int)this.dgv_PlayersHome.Rows[e.RowIndex].Cells[0].Value;
		            Player goalKeeper = Globals.CurrentMatch.GetActiveGoalKeeper(Match.TeamSide.Home);
		            if (goalKeeper != null && goalKeeper.Id == idPlayer) {
		                this.dgv_PlayersHome.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightGreen;
		            } else {
		                this.dgv_PlayersHome.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.PowderBlue;
		            }
		        }
		    } catch (Exception) {
		    }
		}
		
		void dgv_PlayersGuest_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			try {
		        if (this.dgv_PlayersGuest.Rows[e.RowIndex].Cells[4].Value.ToString().IndexOf("atar") > -1) {
		            int idPlayer = (int)this.dgv_PlayersGuest.Rows[e.RowIndex].Cells[0].Value;
		            Player goalKeeper = Globals.CurrentMatch.GetActiveGoalKeeper(Match.TeamSide.Guest);
		            if (goalKeeper != null && goalKeeper.Id == idPlayer) {
		                this.dgv_PlayersGuest.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightGreen;
		            } else {
		                this.dgv_PlayersGuest.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.PowderBlue;
		            }
		        }
		    } catch (Exception) {
		    }
		}

		void dgv_Events_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1) {
				return;
			}

			DataGridView dgv = (DataGridView)sender;
			
			int id = 0;
			if (id <= 0) {
				return;
			}
			
			iEvent evt = Globals.CurrentMatch.Events.Find(id);
			
			if (evt==null) {
				return;
			}
			
			Form frm = evt.EventDialog();
			
			frm.ShowDialog();
		}
		
		void dgv_Events_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
		{
			if (e.RowIndex < 0) {
				return;
			}
			
			this.dgv_Events.CurrentCell = this.dgv_Events.Rows[e.RowIndex].Cells[2];
			e.ContextMenuStrip = this.cms_Events;
		}

		void dgv_Events_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			bool done = Common.VerifyTrue(this.dgv_Events.Rows[e.RowIndex].Cells[3].Value);
			if (done) {
				this.dgv_Events.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Beige;
				bool inUse = Common.VerifyTrue(this.dgv_Events.Rows[e.RowIndex].Cells[4].Value);
				if (inUse) {
					this.dgv_Events.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
				} else {
					this.dgv_Events.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.DarkRed;
				}
			} else {
				this.dgv_Events.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.DimGray;
			}
		}

		void dgv_Events_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1)
			{
				return;
			}

			DataGridView dgv = (DataGridView)sender;
			
			int id = Common.CheckNum(dgv.Rows[e.RowIndex].Cells[0].Value);
			if (id <= 0) {
				return;
			}
			
			iEvent evt = Globals.CurrentMatch.Events.Find(id);
			
			if (evt==null) {
				return;
			}
			
			Form frm = evt.EventDialog();
			if (frm == null) {
				return;
			}
			
			DialogResult dr = frm.ShowDialog();
			
			if (dr == DialogResult.OK) {
				Globals.CurrentMatch.Events.Reposition(evt);
				this.RefreshAfterContextMenu(evt);
				
				if (Globals.Statistic != null) {
					CommMainApp.SendEventUpdate(evt);
				}
			}
		}
		
		void rb_ModeMatch_CheckedChanged(object sender, EventArgs e)
		{
			this.DisplayPlayers();
			this.btn_NewHomePlayer.Visible = (this.IsEditMatchMode && !this.isInfostatMatch);
			this.btn_NewGuestPlayer.Visible = (this.IsEditMatchMode && !this.isInfostatMatch);
			this.dgv_PlayersHome.ClearSelection();
			this.dgv_PlayersGuest.ClearSelection();
		}
		
		void rb_ModeEdit_CheckedChanged(object sender, EventArgs e)
		{
			this.DisplayPlayers();
			this.btn_NewHomePlayer.Visible = (this.IsEditMatchMode && !this.isInfostatMatch);
			this.btn_NewGuestPlayer.Visible = (this.IsEditMatchMode && !this.isInfostatMatch);
		}

		void dt_Datum_ValueChanged(object sender, EventArgs e)
		{
			DateTimePicker dt = (DateTimePicker)sender;
			DateTime newDate = dt.Value;
			Globals.CurrentMatch.SetMatchDate(newDate);
		}

		
		void btn_ResetEvents_Click(object sender, EventArgs e)
		{
			Globals.CurrentMatch.Events.RemoveAll();
		}
		
		void pb_Time_Click(object sender, EventArgs e)
		{
			TimeJump tj = new TimeJump();
			tj.ShowDialog();
			this.UpdateTimeDisplay();
		}
		
		void btn_NewHomePLayer_Click(object sender, EventArgs e)
		{
			DialogResult dr = new PlayerEdit(0)
			{
				side = Match.TeamSide.Home
			}.ShowDialog();
			
			if (dr == DialogResult.OK) {
				Globals.CurrentMatch.LoadHomePlayers();
				
				this.RebindHomePlayers();
				if (Globals.Statistic != null)
				{
					CommMainApp.SendRestart();
				}
			}
		}

		void button1_Click(object sender, EventArgs e)
		{
			DialogResult dr = new PlayerEdit(0)
			{
				side = Match.TeamSide.Guest
			}.ShowDialog();
			
			
			if (dr == DialogResult.OK) {
				Globals.CurrentMatch.LoadGuestPlayers();
				this.RebindGuestPlayers();
				if (Globals.Statistic != null)
				{
					CommMainApp.SendRestart();
				}
			}
		}

		

		void btn_SodnikNov_Click(object sender, EventArgs e)
		{
			OfficialNew frm = new OfficialNew(Official.Type.Referee1, Match.TeamSide.None);
			
			DialogResult dr = frm.ShowDialog();
			if (dr == DialogResult.OK) {
				
				Match m = Globals.CurrentMatch;
				
				this.cbox_Sodnik1.DataSource = m.GetOfficials(Official.Type.Referee1);
				this.cbox_Sodnik1.SelectedIndex = Globals.IndexInComboBox(this.cbox_Sodnik1, m.IdReferee1);
				
				this.cbox_Sodnik2.DataSource = m.GetOfficials(Official.Type.Referee2);
				this.cbox_Sodnik2.SelectedIndex = Globals.IndexInComboBox(this.cbox_Sodnik2, m.IdReferee2);
				
			}
		}

		void button1_Click_1(object sender, EventArgs e)
		{
			OfficialNew frm = new OfficialNew(Official.Type.Delegate, Match.TeamSide.None);
			
			DialogResult dr = frm.ShowDialog();
			if (dr == DialogResult.OK) {
				
				Match m = Globals.CurrentMatch;
				
				this.cbox_Delegat.DataSource = m.GetOfficials(Official.Type.Delegate);
				this.cbox_Delegat.SelectedIndex = Globals.IndexInComboBox(this.cbox_Delegat, m.IdDelegate);
				
			}
		}

		void btn_CasomerilecNew_Click(object sender, EventArgs e)
		{
			OfficialNew frm = new OfficialNew(Official.Type.Timer, Match.TeamSide.None);
			
			DialogResult dr = frm.ShowDialog();
			if (dr == DialogResult.OK) {
				
				Match m = Globals.CurrentMatch;
				
				this.cbox_Casomerilec.DataSource = m.GetOfficials(Official.Type.Timer);
				this.cbox_Casomerilec.SelectedIndex = Globals.IndexInComboBox(this.cbox_Casomerilec, m.IdTimer);
				
			}
		}

		void btn_RecorderNew_Click(object sender, EventArgs e)
		{
			OfficialNew frm = new OfficialNew(Official.Type.Recorder, Match.TeamSide.None);
			
			DialogResult dr = frm.ShowDialog();
			if (dr == DialogResult.OK) {
				
				Match m = Globals.CurrentMatch;
				
				this.cbox_Zapisnikar.DataSource = m.GetOfficials(Official.Type.Recorder);
				this.cbox_Zapisnikar.SelectedIndex = Globals.IndexInComboBox(this.cbox_Zapisnikar, m.IdRecorder);
				
			}
		}


		void cbox_Casomerilec_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cbox = (ComboBox)sender;
			int id_Official = Common.CheckNum(cbox.SelectedValue, 0);
			Globals.CurrentMatch.SaveOfficial(id_Official, Official.Type.Timer);
		}
		
		void cbox_Zapisnikar_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cbox = (ComboBox)sender;
			int id_Official = Common.CheckNum(cbox.SelectedValue, 0);
			Globals.CurrentMatch.SaveOfficial(id_Official, Official.Type.Recorder);
		}
		
		void cbox_Delegat_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cbox = (ComboBox)sender;
			int id_Official = Common.CheckNum(cbox.SelectedValue, 0);
			Globals.CurrentMatch.SaveOfficial(id_Official, Official.Type.Delegate);
		}
		
		void cbox_Sodnik1_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cbox = (ComboBox)sender;
			int id_Official = Common.CheckNum(cbox.SelectedValue, 0);
			Globals.CurrentMatch.SaveOfficial(id_Official, Official.Type.Referee1);
		}
		
		void cbox_Sodnik2_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cbox = (ComboBox)sender;
			int id_Official = Common.CheckNum(cbox.SelectedValue, 0);
			Globals.CurrentMatch.SaveOfficial(id_Official, Official.Type.Referee2);
		}


		void btn_SodnikNov2_Click(object sender, EventArgs e)
		{
			OfficialNew frm = new OfficialNew(Official.Type.Referee2, Match.TeamSide.None);
			
			DialogResult dr = frm.ShowDialog();
			if (dr == DialogResult.OK) {
				
				Match m = Globals.CurrentMatch;
				
				this.cbox_Sodnik1.DataSource = m.GetOfficials(Official.Type.Referee1);
				this.cbox_Sodnik1.SelectedIndex = Globals.IndexInComboBox(this.cbox_Sodnik1, m.IdReferee1);
				
				this.cbox_Sodnik2.DataSource = m.GetOfficials(Official.Type.Referee2);
				this.cbox_Sodnik2.SelectedIndex = Globals.IndexInComboBox(this.cbox_Sodnik2, m.IdReferee2);
				
			}
		}

		void ll_Notice_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Notice f = new Notice();
			DialogResult dr = f.ShowDialog();
			if(dr == DialogResult.OK)
			{	
				if(Globals.CurrentMatch.Data["opomba"].ToString().Length > 0)
				{
					ll_Notice.Text = Globals.CurrentMatch.Data["opomba"].ToString(); 
				}
				else
				{
					ll_Notice.Text = "Brez opomb";
				}
			}
		}
		
		internal void ShowMsg(string msg)
		{
			if (this.InvokeRequired) {
				this.Invoke(
					new MethodInvoker(() =>
					{
						MessageBox.Show(msg, "Sporočilo statistikarja", MessageBoxButtons.OK);
					})
				);
			}
		}
		 
		
		void novaPraznaTekmaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NewMatch f = new NewMatch(true);
			DialogResult dr = f.ShowDialog();
			
			if (dr == DialogResult.OK) {
				this.LiveStatsChecked = false;
				this.DisplayMatch();
			}
		}
		
		void podatkiZaStatistikaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				MessageBox.Show("Najprej morate povezati računalnika s kablom!");
				return;
			}
			StatisticParameters f = new StatisticParameters();
			f.ShowDialog();
		}
		
		void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (Globals.Statistic == null) {
				MessageBox.Show("Statistik ni priključen.");
				return;
			}
			StatisticManInfo f = new StatisticManInfo();
			f.ShowDialog();
		}
		
		void podatkiOStatistikuToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Globals.Statistic == null) {
				MessageBox.Show("Statistik ni priključen.");
				return;
			}
			StatisticManInfo f = new StatisticManInfo();
			f.ShowDialog();
		}
		
		void ll_MatchType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!Globals.CurrentMatch.IsCustom)
				return;
			
			NewMatch f = new NewMatch(false);
			DialogResult dr = f.ShowDialog();
			
			if (dr == DialogResult.OK) {
				Match m = Globals.CurrentMatch;
				this.ll_MatchType.Text = m.MatchTypeName;
				this.ll_Gender.Text = m.GenderName;
				this.ll_TeamType.Text = m.TeamTypeName;
				this.lbl_MostvoAIme.Text = m.Data["domaci"].ToString();
				this.lbl_MostvoBIme.Text = m.Data["gosti"].ToString();
			}
		}
		 
		internal void UpdateStatisticsPeer()
		{
			if (this.ll_StatisticsPeer.InvokeRequired) {
				this.ll_StatisticsPeer.Invoke(
				new MethodInvoker(() =>
					{
						if (Globals.Statistic != null) {
							this.ll_StatisticsPeer.Text = Globals.Statistic.Name;
							this.ll_StatisticsPeer.LinkColor = Color.Green;
						} else {
							this.ll_StatisticsPeer.Text = "Ni prijavljen";
							this.ll_StatisticsPeer.LinkColor = Color.DarkGray;
						}
					})
				);
			} else {
				if (Globals.Statistic != null) {
					this.ll_StatisticsPeer.Text = Globals.Statistic.Name;
					this.ll_StatisticsPeer.LinkColor = Color.Green;
				} else {
					this.ll_StatisticsPeer.Text = "Ni prijavljen";
					this.ll_StatisticsPeer.LinkColor = Color.DimGray;
				}
			}
		
		}
		
		
		void mnu_Delete_Click(object sender, System.EventArgs e)
		{
			int id = Common.CheckNum(this.dgv_Events.CurrentRow.Cells[0].Value);

			iEvent evt = Globals.CurrentMatch.Events.Find(id);
			if (evt == null) {
				return;
			}
			
			DialogResult dr = MessageBox.Show("Ali res želiš zbrisati dogodek:\n" + evt.Description, "Brisanje", MessageBoxButtons.YesNo);
			if (dr != DialogResult.Yes) {
				return;
			}
			
			evt.Delete();
			if (Globals.Statistic != null) {
				CommMainApp.SendDeleteEvent(evt);
			}
			Globals.CurrentMatch.LoadEvents();
			this.RefreshAfterContextMenu(evt);
		}
		
		void mnu_Change_Click(object sender, System.EventArgs e)
		{
			int id = Common.CheckNum(this.dgv_Events.CurrentRow.Cells[0].Value);

			iEvent evt = Globals.CurrentMatch.Events.Find(id);

			if (evt==null) {
				return;
			}
			
			Form frm = evt.EventDialog();
			if (frm == null) {
				return;
			}
			
			DialogResult dr = frm.ShowDialog();
			
			if (dr != DialogResult.OK) {
				return;
			}
			
			Globals.CurrentMatch.Events.Reposition(evt);
			this.RefreshAfterContextMenu(evt);
			if (Globals.Statistic != null) {
				CommMainApp.SendEventUpdate(evt);
			}
		}
		
		void RefreshAfterContextMenu(iEvent evt)
		{
			aEvent.Type t = (aEvent.Type)evt.GetEventType();

			switch (t) {
				case aEvent.Type.PlayerReminder:
				case aEvent.Type.PlayerSuspension:
				case aEvent.Type.PlayerDisqualification:
				case aEvent.Type.PlayerGoal:
				case aEvent.Type.Player7m:
					PlayerEvent pe = (PlayerEvent)evt;
					if (pe.Player.Side == Match.TeamSide.Home) {
						Globals.CurrentMatch.LoadHomePlayers();
					} else {
						Globals.CurrentMatch.LoadGuestPlayers();
					}
					this.DisplayScore(Globals.CurrentMatch);
					this.DisplayPlayers();
					break;
				case aEvent.Type.OfficialReminder:
				case aEvent.Type.OfficialSuspension:
				case aEvent.Type.OfficialDisqualification:
					Globals.CurrentMatch.LoadHomeOfficials();
					Globals.CurrentMatch.LoadGuestOfficials();
					this.DisplayOfficials(Globals.CurrentMatch);
					break;
				case aEvent.Type.TimeoutA11:
				case aEvent.Type.TimeoutA12: 
				case aEvent.Type.TimeoutA21: 
				case aEvent.Type.TimeoutA22: 
				case aEvent.Type.TimeoutB11: 
				case aEvent.Type.TimeoutB12: 
				case aEvent.Type.TimeoutB21: 
				case aEvent.Type.TimeoutB22:
				
					Globals.CurrentMatch.Timeouts.Refresh();
					this.DisplayTimeouts();
					break;
				
				case aEvent.Type.PlayerAttack:
				case aEvent.Type.PlayerOtherAction:
					break;
				
				default:
					break;
			}
			

		}
		
		void refreshToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.StopMatch();
			
			Globals.CurrentMatch = Match.Load(Globals.CurrentMatch.Id);
			
			Time.PeriodName lastPeriod = Globals.CurrentMatch.FindLastPeriod();
			Globals.Time = new Time(lastPeriod);
			Globals.CurrentMatch.SetPeriod(lastPeriod);
			this.DisplayMatch();
		}
		
		internal void updateDgvEvents()
		{
			if (this.dgv_Events.InvokeRequired) {
				this.dgv_Events.Invoke(
					new MethodInvoker( ()=> 
					{
						this.dgv_Events.DataSource = null;
						this.dgv_Events.DataSource = Globals.CurrentMatch.Events.Items;
					})
				);
			}
		}

		void btn_Attack_Click(object sender, EventArgs e)
		{
			Player player = null;
			if (Globals.CurrentMatch.HomePlayers.Count > 0) {
				player = Globals.CurrentMatch.HomePlayers.First();
			} else if (Globals.CurrentMatch.GuestPlayers.Count > 0) {
				player = Globals.CurrentMatch.GuestPlayers.First();
			} else {
				return;
			}
			
			PlayerEventAdditional f = new PlayerEventAdditional(new PlayerEvent(
				player, Globals.Time.SecondsFromStart, aEvent.Type.PlayerAttack, false));
			
			f.ShowDialog();
		}

		void zakljuciToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Globals.CurrentMatch.SetStatus(Match.StatusType.Finished);
			
			if (this.cb_LiveStatsEnable.Checked) {
				this.SendLiveStatsTick();
			}
			this.LiveStatsChecked = this.cb_LiveStatsEnable.Checked;
			
			this.DisplayMatch();
			
			if (Globals.Statistic != null) {
				CommMainApp.SendRestart();
			}
		}

		void vrniVUporaboToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Globals.CurrentMatch.SetStatus(Match.StatusType.Ready);
			this.DisplayMatch();

			this.cb_LiveStatsEnable.Checked = this.LiveStatsChecked;
			this.timer_LiveStats.Enabled = this.cb_LiveStatsEnable.Checked;
			if (this.cb_LiveStatsEnable.Checked) {
				this.SendLiveStatsTick();
			}
			
			if (Globals.Statistic != null) {
				CommMainApp.SendRestart();
			}
			
			Globals.CurrentMatch.SetSignedOffOfficial(0, Official.Type.Delegate);
			Globals.CurrentMatch.SetSignedOffOfficial(0, Official.Type.Referee1);
			Globals.CurrentMatch.SetSignedOffOfficial(0, Official.Type.Referee2);
		}
		
		void infostatToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Infostat f = new Infostat();
			DialogResult dr = f.ShowDialog();
			if (dr == DialogResult.OK) {
				this.DisplayMatch();
			}
		}
		
		void num_Viewers_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown num = (NumericUpDown)sender;
			int value = Common.CheckNum( num.Value );
			Globals.CurrentMatch.SetViewers(value);
		}
		
		void uradniZapisnikToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReportSave saveForm = new ReportSave();
			saveForm.ReportType = "report";
			saveForm.Owner = this;
			saveForm.ShowDialog();
		}
		 
		void statistikaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			BindingList<iEvent> events = Globals.CurrentMatch.Events.Items;
			bool all = true;
			
			foreach (iEvent item in events) {
				if (!item.HasStatisticData) {
					all = false;
				}
			}
			
			#if !DEBUG
			if (all) {
			#endif
				this.ShowStatistika();
			#if !DEBUG
			} else {
				DialogResult dr = MessageBox.Show("Vsaj en dogodek ni opremljen s statističnimi podatki." +
					"\n\nStatistika morda ne bo prikazana pravilno.", "Opozorilo", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
				if (dr == DialogResult.OK) {
					this.ShowStatistika();
				}
			}
			#endif
		}
		
		private void ShowStatistika()
		{
			ReportSave saveForm = new ReportSave();
			saveForm.ReportType = "statistics";
			saveForm.Owner = this;
			saveForm.ShowDialog();
		}
		
		void cmdAbout_Click(object sender, EventArgs e)
		{
			#region INFO
			string versionName = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(
				Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute), false)).Title;
			
			string versionDescription = ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(
				Assembly.GetExecutingAssembly(), typeof(AssemblyDescriptionAttribute), false)).Description;
			
			string versionCompany = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(
				Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute), false)).Company;
			
			string versionCopyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(
				Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute), false)).Copyright;

			string versionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				
			MessageBox.Show(
				versionName + "\n\n" +
				versionDescription + "\n\n" +
				versionCompany + "\n\n" +
				versionCopyright + "\n\nVerzija: " + versionNumber +
				"\n\nUporabnik: " + Globals.Activation.Data.Username,
				"O programu", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			#endregion
		}
	}
}
