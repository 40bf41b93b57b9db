/*
 * Asks for a name and licence for an official of the given role and side, then adds that person to
 * the current match through AddOfficial and SaveOfficial. The new id is exposed in IdOfficial.
 * Cancelling or closing the window leaves IdOfficial at 0, so a caller can tell whether a person
 * was added.
 */
namespace SELVIVEX.Dialogs
{
    using SELVIVEX.Classes;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog for adding a new official of one role to the current match. The new official gets a
    /// negative id (Match.AddOfficial), becomes the match's official for that role and side, and
    /// IdOfficial holds the id for the caller.
    /// </summary>
    public class OfficialNew : Form
    {
        public Official.Type OfficialType;
        public Match.TeamSide TeamSide;
        public int IdOfficial;
        private IContainer components = null;
        private Label lbl_Type;
        private Label lbl_NameText;
        private TextBox txt_Name;
        private Label lbl_LicenseText;
        private TextBox txt_License;
        private Button btn_Submit;
        private Button btn_Cancel;

        public OfficialNew(Official.Type officialType, Match.TeamSide side)
        {
            this.OfficialType = officialType;
            this.TeamSide = side;
            this.IdOfficial = 0;
            this.InitializeComponent();
            this.lbl_Type.Text = Official.GetRoleName(this.OfficialType);
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // The Cancel button's own DialogResult already makes the dialog end with Cancel, so
            // this handler only closes it.
            base.Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            string name = this.txt_Name.Text.Trim();
            string license = this.txt_License.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show("Vnesi ime in priimek!", "Informacija", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The name is required, but the licence may be empty. Setting DialogResult to None
                // keeps the dialog open for another try.
                base.DialogResult = DialogResult.None;
                return;
            }
            // This must run before SaveOfficial, which takes the id it returns.
            this.IdOfficial = Globals.CurrentMatch.AddOfficial(this.OfficialType, this.TeamSide, name, license);
            // AddOfficial already names the new official in the match data, so the match file
            // is given the same choice.
            Globals.CurrentMatch.SaveOfficial(this.IdOfficial, this.OfficialType, this.TeamSide);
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
            this.lbl_Type = new Label();
            this.lbl_NameText = new Label();
            this.txt_Name = new TextBox();
            this.lbl_LicenseText = new Label();
            this.txt_License = new TextBox();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            base.SuspendLayout();
            this.lbl_Type.AutoSize = true;
            this.lbl_Type.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Type.Location = new Point(8, 8);
            this.lbl_Type.Name = "lbl_Type";
            this.lbl_Type.Text = "Oseba";
            this.lbl_NameText.AutoSize = true;
            this.lbl_NameText.Location = new Point(8, 36);
            this.lbl_NameText.Name = "lbl_NameText";
            this.lbl_NameText.Text = "Ime in priimek:";
            this.txt_Name.Location = new Point(104, 32);
            this.txt_Name.MaxLength = 100;
            this.txt_Name.Name = "txt_Name";
            this.txt_Name.Size = new Size(232, 20);
            this.txt_Name.TabIndex = 0;
            this.lbl_LicenseText.AutoSize = true;
            this.lbl_LicenseText.Location = new Point(8, 64);
            this.lbl_LicenseText.Name = "lbl_LicenseText";
            this.lbl_LicenseText.Text = "Licenca:";
            this.txt_License.Location = new Point(104, 60);
            this.txt_License.MaxLength = 9;
            this.txt_License.Name = "txt_License";
            this.txt_License.Size = new Size(96, 20);
            this.txt_License.TabIndex = 1;
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Location = new Point(256, 96);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 2;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 96);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            base.AcceptButton = this.btn_Submit;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(344, 136);
            base.Controls.Add(this.lbl_Type);
            base.Controls.Add(this.lbl_NameText);
            base.Controls.Add(this.txt_Name);
            base.Controls.Add(this.lbl_LicenseText);
            base.Controls.Add(this.txt_License);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "OfficialNew";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Nova oseba";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
