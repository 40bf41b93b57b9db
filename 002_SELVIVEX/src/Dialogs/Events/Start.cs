/*
 * Lets the user move a period-start event to another whole minute within its period. The
 * constructor turns the event's seconds into a Time to bound the slider and show the current
 * minute, and the slider keeps the minute label in step. Submit writes minute × 60 back to the
 * event and calls its Update only when the value changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes.Events;
using SELVIVEX.Classes;

namespace SELVIVEX.Dialogs.Events
{
    public class Start : Form
    {
        private IContainer components = null;
        private Button btn_Submit;
        private TrackBar tb_Minute;
        private Label lbl_Period;
        private Label lbl_CurrentTime;
        private Label label1;
        private Button btn_Cancel;
        SELVIVEX.Classes.Events.Start Event;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Start));
            this.btn_Submit = new Button();
            this.tb_Minute = new TrackBar();
            this.lbl_Period = new Label();
            this.lbl_CurrentTime = new Label();
            this.label1 = new Label();
            this.btn_Cancel = new Button();
            ((ISupportInitialize)(this.tb_Minute)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Submit
            // 
            this.btn_Submit.DialogResult = DialogResult.OK;
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.btn_Submit.Image = ((Image)(resources.GetObject("btn_Submit.Image")));
            this.btn_Submit.Location = new Point(256, 88);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(83, 32);
            this.btn_Submit.TabIndex = 0;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            // 
            // tb_Minute
            // 
            this.tb_Minute.Location = new Point(8, 32);
            this.tb_Minute.Name = "tb_Minute";
            this.tb_Minute.Size = new Size(328, 42);
            this.tb_Minute.TabIndex = 1;
            this.tb_Minute.Scroll += new EventHandler(this.tb_Minute_Scroll);
            // 
            // lbl_Period
            // 
            this.lbl_Period.AutoSize = true;
            this.lbl_Period.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Period.Location = new Point(8, 8);
            this.lbl_Period.Name = "lbl_Period";
            this.lbl_Period.Size = new Size(55, 13);
            this.lbl_Period.TabIndex = 2;
            this.lbl_Period.Text = "1.polčas";
            // 
            // lbl_CurrentTime
            // 
            this.lbl_CurrentTime.AutoSize = true;
            this.lbl_CurrentTime.Location = new Point(152, 72);
            this.lbl_CurrentTime.Name = "lbl_CurrentTime";
            this.lbl_CurrentTime.Size = new Size(13, 13);
            this.lbl_CurrentTime.TabIndex = 3;
            this.lbl_CurrentTime.Text = "5";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(168, 72);
            this.label1.Name = "label1";
            this.label1.Size = new Size(23, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "min";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Image = ((Image)(resources.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.Location = new Point(8, 88);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 10;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // Start
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(344, 128);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbl_CurrentTime);
            this.Controls.Add(this.lbl_Period);
            this.Controls.Add(this.tb_Minute);
            this.Controls.Add(this.btn_Submit);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Start";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Start";
            ((ISupportInitialize)(this.tb_Minute)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public Start(iEvent evt)
        {
            // The cast throws InvalidCastException for any other event type, before the form is
            // built.
            Event = (SELVIVEX.Classes.Events.Start)evt;
            InitializeComponent();

            SELVIVEX.Classes.Time tm = new SELVIVEX.Classes.Time(Event.Seconds);

            // The slider spans one period: for example, a period starting at minute 30 that lasts
            // 30 minutes allows 30 to 59. The minute must lie inside that range, or setting Value
            // throws ArgumentOutOfRangeException.
            tb_Minute.Minimum = tm.PeriodStartMinute;
            tb_Minute.Maximum = tm.PeriodStartMinute + tm.PeriodMinutes - 1;
            tb_Minute.Value = tm.Minutes;
            lbl_CurrentTime.Text = tm.Minutes.ToString();
            lbl_Period.Text = Globals.Time.PeriodNice;
        }

        private void tb_Minute_Scroll(object sender, EventArgs e)
        {
            lbl_CurrentTime.Text = tb_Minute.Value.ToString();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            int seconds = 60 * tb_Minute.Value;
            // Leaving the slider at the loaded minute causes no Update, so nothing is written or
            // sent.
            if (seconds != Event.Seconds)
            {
                Event.Seconds = seconds;
                Event.Update();
            }

            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
