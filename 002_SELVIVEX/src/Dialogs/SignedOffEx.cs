/*
 * A sign-off dialog for the current match. It lets the first referee, the second referee and the
 * delegate each confirm with a password, then locks the match once the user confirms. The three
 * officials are read from Globals.CurrentMatch when the form is constructed. On Load, the sign-off
 * records for all three types are written back to Id 0, and each panel's enabled state is set from
 * SignedOffOfficial. A correct password records that official's sign-off and disables their panel.
 * It also enables the confirm button, which sets the SignedOff status and then opens the save and
 * optional transfer dialogs in sequence.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SELVIVEX.Dialogs
{
    public class SignedOffEx : Form
    {
        // Fields
        private IContainer components = null;
        private Button btn_Cancel;
        private Button btn_ConfirmName;
        private Panel panSodnikA;
        private Button btnSubmitSodnikA;
        private Label label7;
        private TextBox txtPwdSodnikA;
        private Label lblSodnikA;
        private Label label1;
        private Panel panSodnikB;
        private Button btnSodnikB;
        private Label label8;
        private TextBox txtPwdSodnikB;
        private Label lblSodnikB;
        private Label label2;
        private Panel panDelegat;
        private Button btnDelegat;
        private Label label9;
        private TextBox txtPwdDelegat;
        private Label lblDelegat;
        private Label label3;
        /// <summary>
        /// These initializers run before the constructor body, so Globals.CurrentMatch must already
        /// be set when the dialog is created; otherwise the member access throws a
        /// NullReferenceException.
        /// </summary>
        private Classes.Official Referee1 = Classes.Globals.CurrentMatch.GetOfficial(Classes.Official.Type.Referee1, Classes.Match.TeamSide.None);
        private Classes.Official Referee2 = Classes.Globals.CurrentMatch.GetOfficial(Classes.Official.Type.Referee2, Classes.Match.TeamSide.None);
        private Classes.Official Delegat = Classes.Globals.CurrentMatch.GetOfficial(Classes.Official.Type.Delegate, Classes.Match.TeamSide.None);

        // Methods
        public SignedOffEx()
        {
            this.InitializeComponent();
        }

        private void SignedOffEx_Load(object sender, EventArgs e)
        {
            this.ResetForm();
            // An official that is missing or has Id 0 leaves the designer placeholder text in the
            // label. Otherwise the label reads like "[1234] Name", with the license number in
            // brackets.
            if (this.Referee1 != null && this.Referee1.Id > 0)
            {
                this.lblSodnikA.Text = "[" + this.Referee1.LicenseNb + "] " + this.Referee1.Name;
            }
            if (this.Referee2 != null && this.Referee2.Id > 0)
            {
                this.lblSodnikB.Text = "[" + this.Referee2.LicenseNb + "] " + this.Referee2.Name;
            }
            if (this.Delegat != null && this.Delegat.Id > 0)
            {
                this.lblDelegat.Text = "[" + this.Delegat.LicenseNb + "] " + this.Delegat.Name;
            }

            // A panel stays enabled only when SignedOffOfficial returns null for its type.
            // ResetForm has already written Id 0 for every type by this point.
            var r1 = Classes.Globals.CurrentMatch.SignedOffOfficial(Classes.Official.Type.Referee1);
            var r2 = Classes.Globals.CurrentMatch.SignedOffOfficial(Classes.Official.Type.Referee2);
            var r3 = Classes.Globals.CurrentMatch.SignedOffOfficial(Classes.Official.Type.Delegate);
            this.panSodnikA.Enabled = r1 == null;
            this.panSodnikB.Enabled = r2 == null;
            this.panDelegat.Enabled = r3 == null;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Answering No to the first prompt leaves the match status untouched and keeps the dialog
        /// open. Answering No to the second prompt only skips the transfer dialog; the match is
        /// already signed off and saved.
        /// </summary>
        private void btn_ConfirmName_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Tekma je pripravljena za avtorizacijo. Po avtorizaciji spremembe ne bodo možne.", "Opozorilo", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (result == DialogResult.Yes)
            {
                // The status change happens before the save dialog is shown, so the status cannot
                // be undone by cancelling the later prompts.
                Classes.Globals.CurrentMatch.SetStatus(Classes.Match.StatusType.SignedOff);
                new ReportSave { ReportType = "save", Owner = this }.ShowDialog();
                MessageBox.Show("Tekma je avtorizirana. Spreminjanje ni več možno.", "Opozorilo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                DialogResult result1 = MessageBox.Show("Če želite prenesti tekmo na Infostat sedaj - to potrdite." + Environment.NewLine + Environment.NewLine + "V nasprotnem primeru, jo ne pozabite prenesti kasneje!", "Opozorilo", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (result1 == DialogResult.Yes)
                {
                    Infostat infostat = new Infostat();
                    infostat.ShowDialog();
                }

                // Setting OK lets the caller tell a completed sign-off apart from btn_Cancel,
                // whose DialogResult is Cancel.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnSubmitSodnikA_Click(object sender, EventArgs e)
        {
            // A missing official makes the button do nothing, with no message shown.
            if (Referee1 == null) return;

            // The text is trimmed before the check, so leading and trailing spaces in the typed
            // password are ignored.
            if (Referee1.IsPassword(txtPwdSodnikA.Text.Trim()))
            {
                // One successful official is enough to enable confirmation; the code does not wait
                // for all three.
                this.btn_ConfirmName.Enabled = true;
                this.panSodnikA.Enabled = false;
                // The Id is recorded under the official's own OfficialType, not under a fixed
                // type.
                Classes.Globals.CurrentMatch.SetSignedOffOfficial(Referee1.Id, Referee1.OfficialType);
                MessageBox.Show("Avtoriziral: " + Referee1.Name, "Avtoriziral", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("Geslo ni pravo.", "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same flow as btnSubmitSodnikA_Click, applied to Referee2 and its panel.
        /// </summary>
        private void btnSodnikB_Click(object sender, EventArgs e)
        {
            if (Referee2 == null) return;

            if (Referee2.IsPassword(txtPwdSodnikB.Text.Trim()))
            {
                this.btn_ConfirmName.Enabled = true;
                this.panSodnikB.Enabled = false;
                Classes.Globals.CurrentMatch.SetSignedOffOfficial(Referee2.Id, Referee2.OfficialType);
                MessageBox.Show("Avtoriziral: " + Referee2.Name, "Avtoriziral", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("Geslo ni pravo.", "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same flow as btnSubmitSodnikA_Click, applied to the delegate and its panel.
        /// </summary>
        private void btnDelegat_Click(object sender, EventArgs e)
        {
            if (Delegat == null) return;

            if (Delegat.IsPassword(txtPwdDelegat.Text.Trim()))
            {
                this.btn_ConfirmName.Enabled = true;
                this.panDelegat.Enabled = false;
                Classes.Globals.CurrentMatch.SetSignedOffOfficial(Delegat.Id, Delegat.OfficialType);
                MessageBox.Show("Avtoriziral: " + Delegat.Name, "Avtoriziral", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("Geslo ni pravo.", "Napaka", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Writes Id 0 as the sign-off for each of the three types and re-enables every panel.
        /// Confirm stays disabled until a password check succeeds.
        /// </summary>
        private void ResetForm()
        {
            Classes.Globals.CurrentMatch.SetSignedOffOfficial(0, Classes.Official.Type.Delegate);
            Classes.Globals.CurrentMatch.SetSignedOffOfficial(0, Classes.Official.Type.Referee1);
            Classes.Globals.CurrentMatch.SetSignedOffOfficial(0, Classes.Official.Type.Referee2);
            this.panSodnikA.Enabled = true;
            this.panSodnikB.Enabled = true;
            this.panDelegat.Enabled = true;
            this.btn_ConfirmName.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three identical panels, each holding a bold role label, a name label, a masked
        /// password box and a submit button. Enter is mapped to confirm through AcceptButton, and
        /// Escape is mapped to close through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignedOffEx));
            this.btn_Cancel = new Button();
            this.btn_ConfirmName = new Button();
            this.panSodnikA = new Panel();
            this.btnSubmitSodnikA = new Button();
            this.label7 = new Label();
            this.txtPwdSodnikA = new TextBox();
            this.lblSodnikA = new Label();
            this.label1 = new Label();
            this.panSodnikB = new Panel();
            this.btnSodnikB = new Button();
            this.label8 = new Label();
            this.txtPwdSodnikB = new TextBox();
            this.lblSodnikB = new Label();
            this.label2 = new Label();
            this.panDelegat = new Panel();
            this.btnDelegat = new Button();
            this.label9 = new Label();
            this.txtPwdDelegat = new TextBox();
            this.lblDelegat = new Label();
            this.label3 = new Label();
            this.panSodnikA.SuspendLayout();
            this.panSodnikB.SuspendLayout();
            this.panDelegat.SuspendLayout();
            base.SuspendLayout();
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Image = (Image)resources.GetObject("btn_Cancel.Image");
            this.btn_Cancel.Location = new Point(8, 0xf8);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 0x20);
            this.btn_Cancel.TabIndex = 11;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            this.btn_ConfirmName.DialogResult = DialogResult.None;
            this.btn_ConfirmName.Enabled = false;
            this.btn_ConfirmName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_ConfirmName.Image = (Image)resources.GetObject("btn_ConfirmName.Image");
            this.btn_ConfirmName.Location = new Point(0xd0, 0xf8);
            this.btn_ConfirmName.Name = "btn_ConfirmName";
            this.btn_ConfirmName.Size = new Size(80, 0x20);
            this.btn_ConfirmName.TabIndex = 12;
            this.btn_ConfirmName.Text = "Potrdi";
            this.btn_ConfirmName.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_ConfirmName.UseVisualStyleBackColor = true;
            this.btn_ConfirmName.Click += new EventHandler(this.btn_ConfirmName_Click);
            this.panSodnikA.Controls.Add(this.btnSubmitSodnikA);
            this.panSodnikA.Controls.Add(this.label7);
            this.panSodnikA.Controls.Add(this.txtPwdSodnikA);
            this.panSodnikA.Controls.Add(this.lblSodnikA);
            this.panSodnikA.Controls.Add(this.label1);
            this.panSodnikA.Location = new Point(8, 8);
            this.panSodnikA.Name = "panSodnikA";
            this.panSodnikA.Size = new Size(280, 0x40);
            this.panSodnikA.TabIndex = 0x1d;
            this.btnSubmitSodnikA.Location = new Point(0xc0, 0x20);
            this.btnSubmitSodnikA.Name = "btnSubmitSodnikA";
            this.btnSubmitSodnikA.Size = new Size(0x4b, 0x17);
            this.btnSubmitSodnikA.TabIndex = 0x1f;
            this.btnSubmitSodnikA.Text = "Avtoriziraj";
            this.btnSubmitSodnikA.UseVisualStyleBackColor = true;
            this.btnSubmitSodnikA.Click += new EventHandler(this.btnSubmitSodnikA_Click);
            this.label7.AutoSize = true;
            this.label7.Location = new Point(40, 0x20);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x25, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "Geslo:";
            this.txtPwdSodnikA.Location = new Point(80, 0x20);
            this.txtPwdSodnikA.Name = "txtPwdSodnikA";
            this.txtPwdSodnikA.Size = new Size(100, 20);
            this.txtPwdSodnikA.TabIndex = 0x1d;
            this.txtPwdSodnikA.UseSystemPasswordChar = true;
            this.lblSodnikA.AutoSize = true;
            this.lblSodnikA.Location = new Point(80, 8);
            this.lblSodnikA.Name = "lblSodnikA";
            this.lblSodnikA.Size = new Size(0x41, 13);
            this.lblSodnikA.TabIndex = 0x1c;
            this.lblSodnikA.Text = "[nedefiniran]";
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.label1.Location = new Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x3e, 13);
            this.label1.TabIndex = 0x1b;
            this.label1.Text = "Sodnik A:";
            this.panSodnikB.Controls.Add(this.btnSodnikB);
            this.panSodnikB.Controls.Add(this.label8);
            this.panSodnikB.Controls.Add(this.txtPwdSodnikB);
            this.panSodnikB.Controls.Add(this.lblSodnikB);
            this.panSodnikB.Controls.Add(this.label2);
            this.panSodnikB.Location = new Point(8, 88);
            this.panSodnikB.Name = "panSodnikB";
            this.panSodnikB.Size = new Size(280, 0x40);
            this.panSodnikB.TabIndex = 30;
            this.btnSodnikB.Location = new Point(0xc0, 0x20);
            this.btnSodnikB.Name = "btnSodnikB";
            this.btnSodnikB.Size = new Size(0x4b, 0x17);
            this.btnSodnikB.TabIndex = 0x20;
            this.btnSodnikB.Text = "Avtoriziraj";
            this.btnSodnikB.UseVisualStyleBackColor = true;
            this.btnSodnikB.Click += new EventHandler(this.btnSodnikB_Click);
            this.label8.AutoSize = true;
            this.label8.Location = new Point(40, 0x20);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x25, 13);
            this.label8.TabIndex = 0x1f;
            this.label8.Text = "Geslo:";
            this.txtPwdSodnikB.Location = new Point(80, 0x20);
            this.txtPwdSodnikB.Name = "txtPwdSodnikB";
            this.txtPwdSodnikB.Size = new Size(100, 20);
            this.txtPwdSodnikB.TabIndex = 30;
            this.txtPwdSodnikB.UseSystemPasswordChar = true;
            this.lblSodnikB.AutoSize = true;
            this.lblSodnikB.Location = new Point(80, 8);
            this.lblSodnikB.Name = "lblSodnikB";
            this.lblSodnikB.Size = new Size(0x41, 13);
            this.lblSodnikB.TabIndex = 0x1d;
            this.lblSodnikB.Text = "[nedefiniran]";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.label2.Location = new Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x3e, 13);
            this.label2.TabIndex = 0x1c;
            this.label2.Text = "Sodnik B:";
            this.panDelegat.Controls.Add(this.btnDelegat);
            this.panDelegat.Controls.Add(this.label9);
            this.panDelegat.Controls.Add(this.txtPwdDelegat);
            this.panDelegat.Controls.Add(this.lblDelegat);
            this.panDelegat.Controls.Add(this.label3);
            this.panDelegat.Location = new Point(8, 0xa8);
            this.panDelegat.Name = "panDelegat";
            this.panDelegat.Size = new Size(280, 0x40);
            this.panDelegat.TabIndex = 0x1f;
            this.btnDelegat.Location = new Point(0xc0, 0x20);
            this.btnDelegat.Name = "btnDelegat";
            this.btnDelegat.Size = new Size(0x4b, 0x17);
            this.btnDelegat.TabIndex = 0x21;
            this.btnDelegat.Text = "Avtoriziraj";
            this.btnDelegat.UseVisualStyleBackColor = true;
            this.btnDelegat.Click += new EventHandler(this.btnDelegat_Click);
            this.label9.AutoSize = true;
            this.label9.Location = new Point(40, 0x20);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x25, 13);
            this.label9.TabIndex = 0x20;
            this.label9.Text = "Geslo:";
            this.txtPwdDelegat.Location = new Point(80, 0x20);
            this.txtPwdDelegat.Name = "txtPwdDelegat";
            this.txtPwdDelegat.Size = new Size(100, 20);
            this.txtPwdDelegat.TabIndex = 0x1f;
            this.txtPwdDelegat.UseSystemPasswordChar = true;
            this.lblDelegat.AutoSize = true;
            this.lblDelegat.Location = new Point(80, 8);
            this.lblDelegat.Name = "lblDelegat";
            this.lblDelegat.Size = new Size(0x41, 13);
            this.lblDelegat.TabIndex = 30;
            this.lblDelegat.Text = "[nedefiniran]";
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.label3.Location = new Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x37, 13);
            this.label3.TabIndex = 0x1d;
            this.label3.Text = "Delegat:";
            base.AcceptButton = this.btn_ConfirmName;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(0x128, 0x11f);
            base.Controls.Add(this.panDelegat);
            base.Controls.Add(this.panSodnikB);
            base.Controls.Add(this.panSodnikA);
            base.Controls.Add(this.btn_ConfirmName);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SignedOffEx";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Avtorizacije";
            base.Load += new EventHandler(this.SignedOffEx_Load);
            this.panSodnikA.ResumeLayout(false);
            this.panSodnikA.PerformLayout();
            this.panSodnikB.ResumeLayout(false);
            this.panSodnikB.PerformLayout();
            this.panDelegat.ResumeLayout(false);
            this.panDelegat.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
