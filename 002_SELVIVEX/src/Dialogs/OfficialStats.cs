/*
 * Lets the operator pick one sanction for a team official of the current match, with a minute and
 * second, and writes it through the official object. The constructor uses the match's official
 * when the id matches, and otherwise loads the official from the match database. It then fills the
 * labels and spinners from the shared clock and disables the sanctions already recorded. On
 * confirm the spinners become seconds from the start, which go to the matching Add method; cancel
 * writes nothing.
 */
namespace SELVIVEX.Dialogs
{
    using SELVIVEX.Classes;
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Records a warning, a suspension or a disqualification for one team official at the time set
    /// in the spinners. The official is the one held in the match's list, so the officials grid
    /// shows the new sanction after a rebind.
    /// </summary>
    public class OfficialStats : Form
    {
        /// <summary>
        /// Target of the sanction; it comes from the current match, or from the database when the
        /// match holds a different official for that role and side.
        /// </summary>
        private Official Official;
        private IContainer components = null;
        private Label lbl_Role;
        private Label lbl_Name;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label label1;
        private NumericUpDown num_Second;
        private Label label2;
        private GroupBox groupBox1;
        private RadioButton rb_Opomin;
        private RadioButton rb_Izkljucitev;
        private RadioButton rb_Diskvalifikacija;
        private Button btn_Submit;
        private Button btn_Cancel;

        public OfficialStats(int idOfficial, Official.Type type, Match.TeamSide side)
        {
            this.InitializeComponent();
            this.Official = Globals.CurrentMatch.GetOfficial(type, side);
            // A null or a different id means the match's slot is empty or holds someone else, so
            // the official is read from the current match's database, which is closed right after
            // loading.
            if (this.Official == null || this.Official.Id != idOfficial)
            {
                Sqlite db = new Sqlite(DbParams.CurrentMatch());
                this.Official = Official.Load(idOfficial, type, side, Globals.CurrentMatch.Id, db);
                db.Close();
            }
            this.lbl_Role.Text = this.Official.Role;
            this.lbl_Name.Text = this.Official.Name;
            // The spinner stops at 90 and setting Value above Maximum throws, so a later clock is
            // shown as 90.
            this.num_Minute.Value = Math.Min(this.num_Minute.Maximum, Globals.Time.Minutes);
            this.num_Second.Value = Globals.Time.Seconds;
            // An official keeps one warning and one disqualification (Events.MakeUniqOfficialEvent),
            // so each is offered only while none is recorded.
            this.rb_Opomin.Enabled = this.Official.Reminder == -1;
            this.rb_Diskvalifikacija.Enabled = this.Official.Disqualification == -1;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // With no sanction chosen, DialogResult None keeps the form open and nothing is
            // recorded.
            if (!this.rb_Opomin.Checked && !this.rb_Izkljucitev.Checked && !this.rb_Diskvalifikacija.Checked)
            {
                MessageBox.Show("Označi vrsto dogodka!");
                base.DialogResult = DialogResult.None;
                return;
            }
            Globals.Time.SetSeconds(60 * Common.CheckNum(this.num_Minute.Value));
            // Seconds from the start: 12 min 30 s gives 60 * 12 + 30 = 750.
            int t = 60 * Common.CheckNum(this.num_Minute.Value) + Common.CheckNum(this.num_Second.Value);
            if (this.rb_Opomin.Checked)
            {
                this.Official.AddReminder(t);
            }
            else if (this.rb_Izkljucitev.Checked)
            {
                this.Official.AddSuspension(t);
            }
            else
            {
                this.Official.AddDisqualification(t);
            }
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
            this.lbl_Role = new Label();
            this.lbl_Name = new Label();
            this.lbl_TimeText = new Label();
            this.num_Minute = new NumericUpDown();
            this.label1 = new Label();
            this.num_Second = new NumericUpDown();
            this.label2 = new Label();
            this.groupBox1 = new GroupBox();
            this.rb_Opomin = new RadioButton();
            this.rb_Izkljucitev = new RadioButton();
            this.rb_Diskvalifikacija = new RadioButton();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.num_Minute.BeginInit();
            this.num_Second.BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.lbl_Role.AutoSize = true;
            this.lbl_Role.Location = new Point(8, 8);
            this.lbl_Role.Name = "lbl_Role";
            this.lbl_Role.Text = "Vloga";
            this.lbl_Name.AutoSize = true;
            this.lbl_Name.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Name.Location = new Point(8, 28);
            this.lbl_Name.Name = "lbl_Name";
            this.lbl_Name.Text = "Oseba";
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new Point(8, 60);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Text = "Čas:";
            this.num_Minute.Location = new Point(72, 56);
            this.num_Minute.Maximum = 90;
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new Size(48, 20);
            this.num_Minute.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(124, 60);
            this.label1.Name = "label1";
            this.label1.Text = "min";
            this.num_Second.Location = new Point(160, 56);
            this.num_Second.Maximum = 59;
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new Size(48, 20);
            this.num_Second.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(212, 60);
            this.label2.Name = "label2";
            this.label2.Text = "sec";
            this.groupBox1.Controls.Add(this.rb_Opomin);
            this.groupBox1.Controls.Add(this.rb_Izkljucitev);
            this.groupBox1.Controls.Add(this.rb_Diskvalifikacija);
            this.groupBox1.Location = new Point(8, 84);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(328, 48);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dogodek";
            this.rb_Opomin.Location = new Point(8, 20);
            this.rb_Opomin.Size = new Size(80, 20);
            this.rb_Opomin.Name = "rb_Opomin";
            this.rb_Opomin.Text = "Opomin";
            this.rb_Izkljucitev.Location = new Point(96, 20);
            this.rb_Izkljucitev.Size = new Size(96, 20);
            this.rb_Izkljucitev.Name = "rb_Izkljucitev";
            this.rb_Izkljucitev.Text = "Izključitev";
            this.rb_Diskvalifikacija.Location = new Point(196, 20);
            this.rb_Diskvalifikacija.Size = new Size(124, 20);
            this.rb_Diskvalifikacija.Name = "rb_Diskvalifikacija";
            this.rb_Diskvalifikacija.Text = "Diskvalifikacija";
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Location = new Point(256, 144);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 3;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 144);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 4;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            base.AcceptButton = this.btn_Submit;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(344, 184);
            base.Controls.Add(this.lbl_Role);
            base.Controls.Add(this.lbl_Name);
            base.Controls.Add(this.lbl_TimeText);
            base.Controls.Add(this.num_Minute);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.num_Second);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "OfficialStats";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Uradna oseba";
            this.num_Minute.EndInit();
            this.num_Second.EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
