/*
 * Dialog for choosing which official fills a given role for one team in the current match, with
 * the option to add a new official or authorise the team with that official's password. The
 * constructor fills the list and locks it when the team is already authorised or the loaded
 * official has signed off. Both confirming and a successful authorisation end in Submit, which
 * saves the choice only when it differs from the id passed in and then closes with OK.
 */
namespace SELVIVEX.Dialogs
{
    using SELVIVEX.Classes;
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class OfficialEdit : Form
    {
        public Official.Type OfficialType;
        public Match.TeamSide TeamSide;
        /// <summary>
        /// Keeps the id passed in; Submit compares the selection against it and does not update it.
        /// </summary>
        public int IdOfficial;
        private IContainer components;
        private Label lbl_Type;
        private ComboBox cbox_Official;
        private Button btn_Submit;
        private Button btn_New;
        private Button btn_Cancel;
        private Panel panSign;
        private Label label1;
        private Button btnSign;
        private TextBox txtPwd;

        public OfficialEdit(int idOfficial, Official.Type officialType, Match.TeamSide side)
        {
            this.IdOfficial = idOfficial;
            this.OfficialType = officialType;
            this.TeamSide = side;
            this.InitializeComponent();
            this.lbl_Type.Text = Official.GetRoleName(this.OfficialType);
            // The list's display and value members are "ime" and "id", set in InitializeComponent,
            // so SelectedValue is an official id.
            this.cbox_Official.DataSource = Globals.CurrentMatch.GetOfficials(this.OfficialType);
            this.cbox_Official.SelectedIndex = Globals.IndexInComboBox(this.cbox_Official, this.IdOfficial);
            this.btn_New.Visible = Globals.CurrentMatch.IsCustom;
            // Once any official has authorised this side, the choice, the password panel and
            // confirming are all locked.
            if (Globals.CurrentMatch.TeamSignedOffOfficial(side) != null)
            {
                this.cbox_Official.Enabled = false;
                this.panSign.Enabled = false;
                this.btn_Submit.Enabled = false;
            }
            else
            {
                this.cbox_Official.Enabled = true;
                this.panSign.Enabled = true;
                this.btn_Submit.Enabled = true;
            }
            Sqlite db = new Sqlite(DbParams.CurrentMatch());
            Official official = Official.Load(this.IdOfficial, this.OfficialType, this.TeamSide, Globals.CurrentMatch.Id, db);
            db.Close();
            // A separate lock for an official who has already signed off; the null check covers an
            // id for which Load returns nothing.
            if ((official != null) && official.HasSignedOff)
            {
                this.cbox_Official.Enabled = false;
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btn_New_Click(object sender, EventArgs e)
        {
            OfficialNew officialNew = new OfficialNew(this.OfficialType, this.TeamSide);
            DialogResult result = officialNew.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Reloads the list so that the newly created official appears, then selects it by
                // the id OfficialNew reports.
                this.cbox_Official.DataSource = Globals.CurrentMatch.GetOfficials(this.OfficialType);
                this.cbox_Official.SelectedIndex = Globals.IndexInComboBox(this.cbox_Official, officialNew.IdOfficial);
            }
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            this.Submit();
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            int value = Common.CheckNum(this.cbox_Official.SelectedValue, 0);
            // Needs a selected id above 0 and a non-empty password before the database is opened.
            if ((value > 0) && (this.txtPwd.Text.Length > 0))
            {
                Sqlite db = new Sqlite(DbParams.CurrentMatch());
                Official official = Official.Load(value, this.OfficialType, this.TeamSide, Globals.CurrentMatch.Id, db);
                if (official.IsPassword(this.txtPwd.Text))
                {
                    // Records the sign-off and locks the choice and the panel, then Submit saves
                    // the selection and closes the dialog with OK.
                    Globals.CurrentMatch.SetTeamSignedOffOfficial(value, this.OfficialType, this.TeamSide);
                    MessageBox.Show("Ekipa je avtorizirana.", "Informacija", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.cbox_Official.Enabled = false;
                    this.panSign.Enabled = false;
                    this.Submit();
                }
                else
                {
                    MessageBox.Show("Oseba ni izbrana ali pa geslo ni pravilno!", "Informacija", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Runs after either outcome of the password check.
                db.Close();
            }
            else
            {
                MessageBox.Show("Oseba ni izbrana ali pa geslo ni pravilno.", "Informacija", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OfficialEdit));
            this.lbl_Type = new Label();
            this.cbox_Official = new ComboBox();
            this.btn_Submit = new Button();
            this.btn_New = new Button();
            this.btn_Cancel = new Button();
            this.panSign = new Panel();
            this.label1 = new Label();
            this.btnSign = new Button();
            this.txtPwd = new TextBox();
            this.panSign.SuspendLayout();
            base.SuspendLayout();
            this.lbl_Type.AutoSize = true;
            this.lbl_Type.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Type.Location = new Point(8, 8);
            this.lbl_Type.Name = "lbl_Type";
            this.lbl_Type.Size = new Size(0x2b, 13);
            this.lbl_Type.TabIndex = 0;
            this.lbl_Type.Text = "Oseba";
            this.cbox_Official.DisplayMember = "ime";
            this.cbox_Official.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbox_Official.FormattingEnabled = true;
            this.cbox_Official.Location = new Point(8, 0x22);
            this.cbox_Official.Name = "cbox_Official";
            this.cbox_Official.Size = new Size(0x120, 0x15);
            this.cbox_Official.TabIndex = 1;
            this.cbox_Official.ValueMember = "id";
            this.btn_Submit.DialogResult = DialogResult.OK;
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Image = (Image) resources.GetObject("btn_Submit.Image");
            this.btn_Submit.Location = new Point(0x100, 0x66);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 0x20);
            this.btn_Submit.TabIndex = 2;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.btn_New.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_New.Location = new Point(0x130, 0x22);
            this.btn_New.Name = "btn_New";
            this.btn_New.Size = new Size(0x20, 0x17);
            this.btn_New.TabIndex = 3;
            this.btn_New.Text = "...";
            this.btn_New.UseVisualStyleBackColor = true;
            this.btn_New.Click += new EventHandler(this.btn_New_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Image = (Image) resources.GetObject("btn_Cancel.Image");
            this.btn_Cancel.Location = new Point(8, 0x66);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 0x20);
            this.btn_Cancel.TabIndex = 10;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            this.panSign.Controls.Add(this.label1);
            this.panSign.Controls.Add(this.btnSign);
            this.panSign.Controls.Add(this.txtPwd);
            this.panSign.Location = new Point(0, 0x38);
            this.panSign.Name = "panSign";
            this.panSign.Size = new Size(0x158, 0x30);
            this.panSign.TabIndex = 11;
            this.panSign.Visible = false;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x6b, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Geslo za avtorizacijo:";
            this.btnSign.Location = new Point(0x100, 8);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new Size(80, 0x20);
            this.btnSign.TabIndex = 1;
            this.btnSign.Text = "Avtoriziraj";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new EventHandler(this.btnSign_Click);
            this.txtPwd.Location = new Point(120, 8);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Size = new Size(120, 20);
            this.txtPwd.TabIndex = 0;
            this.txtPwd.UseSystemPasswordChar = true;
            base.AcceptButton = this.btn_Submit;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(0x158, 0x8d);
            base.Controls.Add(this.panSign);
            base.Controls.Add(this.btn_Cancel);
            base.Controls.Add(this.btn_New);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.cbox_Official);
            base.Controls.Add(this.lbl_Type);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "OfficialEdit";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Urejanje oseb";
            this.panSign.ResumeLayout(false);
            this.panSign.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void Submit()
        {
            int num = Common.CheckNum(this.cbox_Official.SelectedValue, 0);
            // Saves only a changed selection; DialogResult is set to OK either way, including when
            // Submit is called after authorisation.
            if (this.IdOfficial != num)
            {
                Globals.CurrentMatch.SaveOfficial(num, this.OfficialType, this.TeamSide);
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}
