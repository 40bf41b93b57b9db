/*
 * Edits one player of the current match and writes it back through the Player object. The
 * constructor binds the role list first, then looks the id up in the match. An unknown id switches
 * to new-player mode with id 0; otherwise the fields are filled from the player. On confirm the
 * name and licence are checked, and the player is created on side or fetched by id. Its fields are
 * then set, RoleId resolves or creates the role, and Save writes the player.
 */
namespace SELVIVEX.Dialogs
{
    using SELVIVEX.Classes;
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog for entering a new player or editing one player of the current match. Id 0 makes a
    /// new player on the team given in side; Player.Save gives it a negative id.
    /// </summary>
    public class PlayerEdit : Form
    {
        /// <summary>
        /// Team for a new player; the caller may set it before showing the form, and for an
        /// existing player it is overwritten with the player's own side.
        /// </summary>
        public Match.TeamSide side = Match.TeamSide.Home;
        /// <summary>
        /// Zero marks a new player; any id the match doesn't know is turned into zero.
        /// </summary>
        private int IdPlayer;
        private IContainer components = null;
        private Label lbl_NameText;
        private TextBox txt_Name;
        private Label lbl_DressText;
        private NumericUpDown num_Dress;
        private Label lbl_LicenseText;
        private TextBox txt_License;
        private Label lbl_RoleText;
        private ComboBox cbox_Role;
        private CheckBox cb_Active;
        private CheckBox cb_Captain;
        private Button btn_Submit;
        private Button btn_Cancel;

        public PlayerEdit(int idPlayer)
        {
            this.IdPlayer = idPlayer;
            this.InitializeComponent();
            // Bound before either branch picks a role index, so the items exist when SelectedIndex
            // is set.
            this.cbox_Role.DataSource = Globals.CurrentMatch.GetPlayerRoles();
            Player player = Globals.CurrentMatch.GetPlayer(this.IdPlayer);
            if (player == null)
            {
                // A new player is active by default and has no role chosen yet.
                this.IdPlayer = 0;
                this.Text = "Nov igralec";
                this.cb_Active.Checked = true;
                this.cbox_Role.SelectedIndex = Globals.IndexInComboBox(this.cbox_Role, 0);
                return;
            }
            this.side = player.Side;
            this.txt_Name.Text = player.Name;
            // Kept within the spinner's 0 to 999 range, since Value outside it throws; a stored
            // number of 1200 shows as 999.
            this.num_Dress.Value = Math.Max(this.num_Dress.Minimum, Math.Min(this.num_Dress.Maximum, player.DressNb));
            // A licence of 0 shows as an empty box, and an empty box saves back as 0.
            this.txt_License.Text = player.LicenseNb == 0 ? "" : player.LicenseNb.ToString();
            this.cb_Active.Checked = player.IsActive;
            this.cb_Captain.Checked = player.IsCaptain;
            this.cbox_Role.SelectedIndex = Globals.IndexInComboBox(this.cbox_Role, player.IdRole);
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            string name = this.txt_Name.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show("Vnesi ime igralca!", "Informacija", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                base.DialogResult = DialogResult.None;
                return;
            }
            string license = this.txt_License.Text.Trim();
            // CheckNum falls back to -1 here, so licence text giving a negative result is refused
            // while an empty box passes.
            if (license.Length > 0 && Common.CheckNum(license, -1) < 0)
            {
                MessageBox.Show("Licenca mora biti število!", "Informacija", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                base.DialogResult = DialogResult.None;
                return;
            }

            // New players are made on the team in side; an existing one is fetched again by its
            // id.
            Player player = this.IdPlayer == 0 ? Globals.CurrentMatch.NewPlayer(this.side) : Globals.CurrentMatch.GetPlayer(this.IdPlayer);
            player.name = name;
            player.dressNb = Common.CheckNum(this.num_Dress.Value, 0);
            player.licenseNb = Common.CheckNum(license, 0);
            player.isActive = this.cb_Active.Checked;
            player.isCaptain = this.cb_Captain.Checked;
            // Can add a new role to the match before the player is saved, so a typed role has an
            // id first.
            player.IdRole = this.RoleId();
            player.Save();
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// The chosen role, or a role typed into the box: a name not yet in Vloge is added there.
        /// </summary>
        private int RoleId()
        {
            string text = this.cbox_Role.Text.Trim();
            DataTable roles = (DataTable) this.cbox_Role.DataSource;
            // Both sides are trimmed and case is ignored, so typing " trener" picks an existing
            // "Trener" row instead of adding a duplicate.
            foreach (DataRow row in roles.Rows)
            {
                if (string.Equals(row["naziv"].ToString().Trim(), text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return Common.CheckNum(row["id"], 0);
                }
            }
            // Empty text means no role (0); any unmatched text becomes a new role through AddRole.
            return text.Length == 0 ? 0 : Globals.CurrentMatch.AddRole(text);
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
            this.lbl_NameText = new Label();
            this.txt_Name = new TextBox();
            this.lbl_DressText = new Label();
            this.num_Dress = new NumericUpDown();
            this.lbl_LicenseText = new Label();
            this.txt_License = new TextBox();
            this.lbl_RoleText = new Label();
            this.cbox_Role = new ComboBox();
            this.cb_Active = new CheckBox();
            this.cb_Captain = new CheckBox();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.num_Dress.BeginInit();
            base.SuspendLayout();
            this.lbl_NameText.AutoSize = true;
            this.lbl_NameText.Location = new Point(8, 12);
            this.lbl_NameText.Name = "lbl_NameText";
            this.lbl_NameText.Text = "Ime in priimek:";
            this.txt_Name.Location = new Point(112, 8);
            this.txt_Name.MaxLength = 100;
            this.txt_Name.Name = "txt_Name";
            this.txt_Name.Size = new Size(224, 20);
            this.txt_Name.TabIndex = 0;
            this.lbl_DressText.AutoSize = true;
            this.lbl_DressText.Location = new Point(8, 40);
            this.lbl_DressText.Name = "lbl_DressText";
            this.lbl_DressText.Text = "Številka dresa:";
            this.num_Dress.Location = new Point(112, 36);
            this.num_Dress.Maximum = 999;
            this.num_Dress.Name = "num_Dress";
            this.num_Dress.Size = new Size(56, 20);
            this.num_Dress.TabIndex = 1;
            this.lbl_LicenseText.AutoSize = true;
            this.lbl_LicenseText.Location = new Point(8, 68);
            this.lbl_LicenseText.Name = "lbl_LicenseText";
            this.lbl_LicenseText.Text = "Licenca:";
            this.txt_License.Location = new Point(112, 64);
            this.txt_License.MaxLength = 9;
            this.txt_License.Name = "txt_License";
            this.txt_License.Size = new Size(96, 20);
            this.txt_License.TabIndex = 2;
            this.lbl_RoleText.AutoSize = true;
            this.lbl_RoleText.Location = new Point(8, 96);
            this.lbl_RoleText.Name = "lbl_RoleText";
            this.lbl_RoleText.Text = "Vloga:";
            this.cbox_Role.DisplayMember = "naziv";
            this.cbox_Role.DropDownStyle = ComboBoxStyle.DropDown;
            this.cbox_Role.Location = new Point(112, 92);
            this.cbox_Role.Name = "cbox_Role";
            this.cbox_Role.Size = new Size(224, 21);
            this.cbox_Role.TabIndex = 3;
            this.cbox_Role.ValueMember = "id";
            this.cb_Active.Location = new Point(112, 120);
            this.cb_Active.Size = new Size(88, 20);
            this.cb_Active.Name = "cb_Active";
            this.cb_Active.TabIndex = 4;
            this.cb_Active.Text = "Aktiven";
            this.cb_Captain.Location = new Point(208, 120);
            this.cb_Captain.Size = new Size(88, 20);
            this.cb_Captain.Name = "cb_Captain";
            this.cb_Captain.TabIndex = 5;
            this.cb_Captain.Text = "Kapetan";
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Location = new Point(256, 152);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 6;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 152);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 7;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            base.AcceptButton = this.btn_Submit;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(344, 192);
            base.Controls.Add(this.lbl_NameText);
            base.Controls.Add(this.txt_Name);
            base.Controls.Add(this.lbl_DressText);
            base.Controls.Add(this.num_Dress);
            base.Controls.Add(this.lbl_LicenseText);
            base.Controls.Add(this.txt_License);
            base.Controls.Add(this.lbl_RoleText);
            base.Controls.Add(this.cbox_Role);
            base.Controls.Add(this.cb_Active);
            base.Controls.Add(this.cb_Captain);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "PlayerEdit";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Urejanje igralca";
            this.num_Dress.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
