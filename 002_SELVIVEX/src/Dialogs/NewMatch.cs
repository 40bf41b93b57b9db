/*
 * Collects two team names and three choices for a custom match, then either creates a new current
 * match or changes the existing one, as chosen by the constructor's isNew flag. The three combo
 * boxes are filled from the Match lists, with each entry carrying its enum key, and are preset by
 * searching for a key. On confirm the names and selections are checked, the selected keys are cast
 * back to the enums, and the result goes to Match.Blank or to SetCustomMatchData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes;
using ValtaVik;

namespace SELVIVEX.Dialogs
{
    /// <summary>
    /// Dialog for a custom match. With isNew it makes a new blank match (Match.Blank) and makes it
    /// the current match; otherwise it edits the teams, match type, gender and team type of the
    /// current custom match (Match.SetCustomMatchData).
    /// </summary>
    public class NewMatch : Form
    {
        private IContainer components = null;
        private Label lbl_Home;
        private TextBox txt_Home;
        private Label lbl_Guest;
        private TextBox txt_Guest;
        private Label lbl_MatchType;
        private ComboBox cbox_MatchType;
        private Label lbl_Gender;
        private ComboBox cbox_Gender;
        private Label lbl_TeamType;
        private ComboBox cbox_TeamType;
        private Button btn_Submit;
        private Button btn_Cancel;

        /// <summary>
        /// Set once by the constructor. It picks the window title, the preset values and, on
        /// submit, whether the current match is replaced or changed in place.
        /// </summary>
        private bool isNew;

        /// <summary>
        /// One combo entry: the enum value and its name from the Match lists.
        /// </summary>
        private class Item
        {
            public int Key;
            public string Text;
            /// <summary>
            /// ComboBox displays each item through ToString, so only Text is shown, while Key stays
            /// with the item for the cast back to the enum.
            /// </summary>
            public override string ToString() { return Text; }
        }

        public NewMatch(bool isNew)
        {
            this.isNew = isNew;
            InitializeComponent();

            // The combos must be filled before any SelectedIndex is set, because SelectedIndexOf
            // searches their items.
            FillCombo(cbox_MatchType, Match.MatchTypesList());
            FillCombo(cbox_Gender, Match.GendersList());
            FillCombo(cbox_TeamType, Match.TeamTypesList());

            if (isNew)
            {
                this.Text = "Nova prazna tekma";
                // A new match starts as Friendly with gender and category unselected, so submit
                // keeps asking for them until they are picked.
                cbox_MatchType.SelectedIndex = SelectedIndexOf(cbox_MatchType, (int)Match.MatchType.Friendly);
            }
            else
            {
                this.Text = "Podatki o tekmi";
                Match m = Globals.CurrentMatch;
                txt_Home.Text = Common.CheckStr(m.Data["domaci"]);
                txt_Guest.Text = Common.CheckStr(m.Data["gosti"]);
                // Unknown values have no entry, so their combo stays empty until one is chosen.
                cbox_MatchType.SelectedIndex = SelectedIndexOf(cbox_MatchType, (int)m.Type);
                cbox_Gender.SelectedIndex = SelectedIndexOf(cbox_Gender, (int)m.Gender);
                cbox_TeamType.SelectedIndex = SelectedIndexOf(cbox_TeamType, (int)m.TeamsType);
            }
        }

        /// <summary>
        /// Items are added in the dictionary's enumeration order, which is the order the user sees
        /// in the list.
        /// </summary>
        private void FillCombo(ComboBox cbox, Dictionary<int, string> list)
        {
            foreach (KeyValuePair<int, string> e in list)
            {
                cbox.Items.Add(new Item { Key = e.Key, Text = e.Value });
            }
        }

        /// <summary>
        /// Linear search for the item whose Key equals key. It returns -1 when none matches, and -1
        /// used as SelectedIndex leaves the combo unselected. For items with keys 5, 7 and 9, key 7
        /// returns 1.
        /// </summary>
        private int SelectedIndexOf(ComboBox cbox, int key)
        {
            for (int i = 0; i < cbox.Items.Count; i++)
            {
                if (((Item)cbox.Items[i]).Key == key)
                    return i;
            }
            return -1;
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            string home = txt_Home.Text.Trim();
            string guest = txt_Guest.Text.Trim();
            if (home.Length == 0 || guest.Length == 0)
            {
                MessageBox.Show("Vpiši imeni obeh ekip!");
                return;
            }
            // Checked after the names, so a missing name is reported first. The casts below rely
            // on every combo having a selected Item.
            if (cbox_MatchType.SelectedIndex < 0 || cbox_Gender.SelectedIndex < 0 || cbox_TeamType.SelectedIndex < 0)
            {
                MessageBox.Show("Izberi tip tekme, spol in kategorijo!");
                return;
            }

            Match.MatchType matchType = (Match.MatchType)((Item)cbox_MatchType.SelectedItem).Key;
            Match.GenderType gender = (Match.GenderType)((Item)cbox_Gender.SelectedItem).Key;
            Match.TeamType teamType = (Match.TeamType)((Item)cbox_TeamType.SelectedItem).Key;

            if (isNew)
            {
                // Replaces the current match object rather than changing the one already open.
                Globals.CurrentMatch = Match.Blank(home, guest, gender, matchType, teamType);
            }
            else
            {
                Globals.CurrentMatch.SetCustomMatchData(home, guest, gender, matchType, teamType);
            }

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
            this.lbl_Home = new Label();
            this.txt_Home = new TextBox();
            this.lbl_Guest = new Label();
            this.txt_Guest = new TextBox();
            this.lbl_MatchType = new Label();
            this.cbox_MatchType = new ComboBox();
            this.lbl_Gender = new Label();
            this.cbox_Gender = new ComboBox();
            this.lbl_TeamType = new Label();
            this.cbox_TeamType = new ComboBox();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_Home
            // 
            this.lbl_Home.AutoSize = true;
            this.lbl_Home.Location = new Point(8, 12);
            this.lbl_Home.Name = "lbl_Home";
            this.lbl_Home.Text = "Domači:";
            // 
            // txt_Home
            // 
            this.txt_Home.Location = new Point(96, 8);
            this.txt_Home.Name = "txt_Home";
            this.txt_Home.Size = new Size(232, 20);
            this.txt_Home.TabIndex = 0;
            // 
            // lbl_Guest
            // 
            this.lbl_Guest.AutoSize = true;
            this.lbl_Guest.Location = new Point(8, 40);
            this.lbl_Guest.Name = "lbl_Guest";
            this.lbl_Guest.Text = "Gosti:";
            // 
            // txt_Guest
            // 
            this.txt_Guest.Location = new Point(96, 36);
            this.txt_Guest.Name = "txt_Guest";
            this.txt_Guest.Size = new Size(232, 20);
            this.txt_Guest.TabIndex = 1;
            // 
            // lbl_MatchType
            // 
            this.lbl_MatchType.AutoSize = true;
            this.lbl_MatchType.Location = new Point(8, 68);
            this.lbl_MatchType.Name = "lbl_MatchType";
            this.lbl_MatchType.Text = "Tip:";
            // 
            // cbox_MatchType
            // 
            this.cbox_MatchType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbox_MatchType.Location = new Point(96, 64);
            this.cbox_MatchType.Name = "cbox_MatchType";
            this.cbox_MatchType.Size = new Size(232, 21);
            this.cbox_MatchType.TabIndex = 2;
            // 
            // lbl_Gender
            // 
            this.lbl_Gender.AutoSize = true;
            this.lbl_Gender.Location = new Point(8, 96);
            this.lbl_Gender.Name = "lbl_Gender";
            this.lbl_Gender.Text = "Spol:";
            // 
            // cbox_Gender
            // 
            this.cbox_Gender.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbox_Gender.Location = new Point(96, 92);
            this.cbox_Gender.Name = "cbox_Gender";
            this.cbox_Gender.Size = new Size(232, 21);
            this.cbox_Gender.TabIndex = 3;
            // 
            // lbl_TeamType
            // 
            this.lbl_TeamType.AutoSize = true;
            this.lbl_TeamType.Location = new Point(8, 124);
            this.lbl_TeamType.Name = "lbl_TeamType";
            this.lbl_TeamType.Text = "Kategorija:";
            // 
            // cbox_TeamType
            // 
            this.cbox_TeamType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbox_TeamType.Location = new Point(96, 120);
            this.cbox_TeamType.Name = "cbox_TeamType";
            this.cbox_TeamType.Size = new Size(232, 21);
            this.cbox_TeamType.TabIndex = 4;
            // 
            // btn_Submit
            // 
            this.btn_Submit.Location = new Point(248, 156);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 5;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 156);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 6;
            this.btn_Cancel.Text = "Prekliči";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // NewMatch
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(336, 196);
            this.Controls.Add(this.lbl_Home);
            this.Controls.Add(this.txt_Home);
            this.Controls.Add(this.lbl_Guest);
            this.Controls.Add(this.txt_Guest);
            this.Controls.Add(this.lbl_MatchType);
            this.Controls.Add(this.cbox_MatchType);
            this.Controls.Add(this.lbl_Gender);
            this.Controls.Add(this.cbox_Gender);
            this.Controls.Add(this.lbl_TeamType);
            this.Controls.Add(this.cbox_TeamType);
            this.Controls.Add(this.btn_Submit);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewMatch";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
