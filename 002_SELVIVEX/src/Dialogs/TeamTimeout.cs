/*
 * Records or corrects the time of one team time-out slot in the current match's event list. The
 * constructor finds any event of the slot's type already present. It shows that event's time, or
 * the shared clock when the slot is free. Confirm either adds a new Timeout of that type or
 * updates the existing event's seconds.
 */
namespace SELVIVEX.Dialogs
{
    using SELVIVEX.Classes;
    using SELVIVEX.Classes.Events;
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog for one team time-out slot (TimeoutA11..TimeoutB22). A slot not yet taken gets a new
    /// Timeout event at the time entered; a taken slot has its time corrected.
    /// </summary>
    public class TeamTimeout : Form
    {
        private aEvent.Type TimeoutType;
        /// <summary>
        /// Null while the slot is free; whether it is set decides between adding and updating.
        /// </summary>
        private iEvent Event;
        private IContainer components = null;
        private Label lbl_TeamText;
        private Label lbl_Team;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label label1;
        private NumericUpDown num_Second;
        private Label label2;
        private Button btn_Submit;
        private Button btn_Cancel;

        public TeamTimeout(aEvent.Type type, string team)
        {
            this.TimeoutType = type;
            this.InitializeComponent();
            this.lbl_Team.Text = team;
            this.Event = Globals.CurrentMatch.Events.FindByType(type);
            Time time = this.Event == null ? Globals.Time : new Time(this.Event.Seconds);
            // Clamped to the spinner's maximum of 90 so a later time doesn't throw.
            this.num_Minute.Value = Math.Min(this.num_Minute.Maximum, time.Minutes);
            this.num_Second.Value = time.Seconds;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // Seconds from the start: 45 min 10 s gives 60 * 45 + 10 = 2710.
            int seconds = Common.CheckNum((60M * this.num_Minute.Value) + this.num_Second.Value, 0);
            if (this.Event == null)
            {
                Globals.CurrentMatch.Events.Add(new Timeout(this.TimeoutType, seconds));
            }
            else if (seconds != this.Event.Seconds)
            {
                // Only a changed time is written, so confirming an unchanged time leaves the
                // stored event untouched.
                this.Event.Seconds = seconds;
                this.Event.Update();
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
            this.lbl_TeamText = new Label();
            this.lbl_Team = new Label();
            this.lbl_TimeText = new Label();
            this.num_Minute = new NumericUpDown();
            this.label1 = new Label();
            this.num_Second = new NumericUpDown();
            this.label2 = new Label();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.num_Minute.BeginInit();
            this.num_Second.BeginInit();
            base.SuspendLayout();
            this.lbl_TeamText.AutoSize = true;
            this.lbl_TeamText.Location = new Point(8, 8);
            this.lbl_TeamText.Name = "lbl_TeamText";
            this.lbl_TeamText.Text = "Ekipa:";
            this.lbl_Team.AutoSize = true;
            this.lbl_Team.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Team.Location = new Point(72, 8);
            this.lbl_Team.Name = "lbl_Team";
            this.lbl_Team.Text = "Ekipa";
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new Point(8, 40);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Text = "Čas:";
            this.num_Minute.Location = new Point(72, 36);
            this.num_Minute.Maximum = 90;
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new Size(48, 20);
            this.num_Minute.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(124, 40);
            this.label1.Name = "label1";
            this.label1.Text = "min";
            this.num_Second.Location = new Point(160, 36);
            this.num_Second.Maximum = 59;
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new Size(48, 20);
            this.num_Second.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(212, 40);
            this.label2.Name = "label2";
            this.label2.Text = "sec";
            this.btn_Submit.DialogResult = DialogResult.OK;
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Location = new Point(256, 72);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 2;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 72);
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
            base.ClientSize = new Size(344, 112);
            base.Controls.Add(this.lbl_TeamText);
            base.Controls.Add(this.lbl_Team);
            base.Controls.Add(this.lbl_TimeText);
            base.Controls.Add(this.num_Minute);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.num_Second);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "TeamTimeout";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Ekipni time-out";
            this.num_Minute.EndInit();
            this.num_Second.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
