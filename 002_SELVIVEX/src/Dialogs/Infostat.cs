/*
 * Shows the current match's teams and status, lets the user send the match to Infostat, and on
 * success sets its status to Transfered and closes with OK. The constructor reads
 * Globals.CurrentMatch once to fill the labels and to enable or disable Send. The click handler
 * reads Globals.CurrentMatch again for the JSON and the status change, so what is sent is whatever
 * match is current when the button is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes;
using ValtaVik;

namespace SELVIVEX.Dialogs
{
    /// <summary>
    /// Dialog that sends the signed-off current match (Match.AsJson) to Infostat through the online
    /// service (Api) and marks it as transferred. Only a signed-off match can be sent.
    /// </summary>
    public class Infostat : Form
    {
        /// <summary>
        /// Action of the online service that takes a finished match.
        /// </summary>
        public const string SendAction = "SendMatch";

        private IContainer components = null;
        private Label lbl_Match;
        private Label lbl_MatchStatus;
        private Label lbl_Status;
        private Button btn_Send;
        private Button btn_Cancel;

        public Infostat()
        {
            InitializeComponent();
            Match m = Globals.CurrentMatch;
            lbl_Match.Text = Common.CheckStr(m.Data["domaci"]) + " : " + Common.CheckStr(m.Data["gosti"]);
            lbl_MatchStatus.Text = "Stanje tekme: " + Match.MatchStatusDescription(m.Status);
            // Send is enabled only for SignedOff; any other status leaves it disabled and puts the
            // explanation in lbl_Status instead.
            btn_Send.Enabled = m.Status == Match.StatusType.SignedOff;
            lbl_Status.Text = btn_Send.Enabled ? "" : "Na Infostat se lahko prenese samo avtorizirana tekma.";
        }

        private void btn_Send_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            lbl_Status.Text = "Pošiljam tekmo ...";
            // The request runs synchronously on the UI thread, so the label is repainted now, or
            // the message would not appear until the call returns.
            lbl_Status.Refresh();
            try
            {
                Api api = new Api(Globals.Activation);
                api.Request(SendAction, Globals.CurrentMatch.AsJson);
            }
            catch (ApiErrorException ex)
            {
                lbl_Status.Text = "Infostat je zavrnil tekmo: " + ex.Message;
                return;
            }
            catch (Exception ex)
            {
                lbl_Status.Text = "Napaka pri prenosu tekme: " + ex.Message;
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // This is reached only when Request returned without throwing, so a failed send never
            // marks the match as transferred.
            Globals.CurrentMatch.SetStatus(Match.StatusType.Transfered);
            MessageBox.Show("Tekma je prenesena na Infostat.", "Infostat", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_Match = new Label();
            this.lbl_MatchStatus = new Label();
            this.lbl_Status = new Label();
            this.btn_Send = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_Match
            // 
            this.lbl_Match.AutoSize = true;
            this.lbl_Match.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Match.Location = new Point(8, 8);
            this.lbl_Match.Name = "lbl_Match";
            this.lbl_Match.Text = "Ekipa A : Ekipa B";
            // 
            // lbl_MatchStatus
            // 
            this.lbl_MatchStatus.AutoSize = true;
            this.lbl_MatchStatus.Location = new Point(8, 32);
            this.lbl_MatchStatus.Name = "lbl_MatchStatus";
            this.lbl_MatchStatus.Text = "Stanje tekme:";
            // 
            // lbl_Status
            // 
            this.lbl_Status.ForeColor = Color.DarkRed;
            this.lbl_Status.Location = new Point(8, 56);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new Size(384, 48);
            // 
            // btn_Send
            // 
            this.btn_Send.Location = new Point(296, 112);
            this.btn_Send.Name = "btn_Send";
            this.btn_Send.Size = new Size(96, 32);
            this.btn_Send.TabIndex = 0;
            this.btn_Send.Text = "Prenesi";
            this.btn_Send.UseVisualStyleBackColor = true;
            this.btn_Send.Click += new EventHandler(this.btn_Send_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 112);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 1;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // Infostat
            // 
            this.AcceptButton = this.btn_Send;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(400, 152);
            this.Controls.Add(this.lbl_Match);
            this.Controls.Add(this.lbl_MatchStatus);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.btn_Send);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Infostat";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Prenos v Infostat";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
