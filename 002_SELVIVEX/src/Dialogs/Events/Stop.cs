/*
 * Lets the user change the match minute stored on a stop event. The constructor finds the period
 * that holds the event, limits the track bar to that period's minutes and selects the event's
 * minute. Scrolling shows the value in a label, and submit writes the chosen minute back as
 * seconds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SELVIVEX.Classes;
using System.ComponentModel;
using SELVIVEX.Classes.Events;

namespace SELVIVEX.Dialogs.Events {
    public class Stop : Form {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Stop));
            this.btn_Submit = new System.Windows.Forms.Button();
            this.tb_Minute = new System.Windows.Forms.TrackBar();
            this.lbl_Period = new System.Windows.Forms.Label();
            this.lbl_CurrentMinute = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tb_Minute)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Submit
            // 
            this.btn_Submit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Submit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_Submit.Image = ((System.Drawing.Image)(resources.GetObject("btn_Submit.Image")));
            this.btn_Submit.Location = new System.Drawing.Point(256, 88);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new System.Drawing.Size(80, 32);
            this.btn_Submit.TabIndex = 0;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new System.EventHandler(this.btn_Submit_Click);
            // 
            // tb_Minute
            // 
            this.tb_Minute.LargeChange = 1;
            this.tb_Minute.Location = new System.Drawing.Point(8, 32);
            this.tb_Minute.Name = "tb_Minute";
            this.tb_Minute.Size = new System.Drawing.Size(328, 42);
            this.tb_Minute.TabIndex = 1;
            this.tb_Minute.Scroll += new System.EventHandler(this.tb_Minute_Scroll);
            // 
            // lbl_Period
            // 
            this.lbl_Period.AutoSize = true;
            this.lbl_Period.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Period.Location = new System.Drawing.Point(8, 8);
            this.lbl_Period.Name = "lbl_Period";
            this.lbl_Period.Size = new System.Drawing.Size(55, 13);
            this.lbl_Period.TabIndex = 2;
            this.lbl_Period.Text = "1.polčas";
            // 
            // lbl_CurrentMinute
            // 
            this.lbl_CurrentMinute.AutoSize = true;
            this.lbl_CurrentMinute.Location = new System.Drawing.Point(152, 72);
            this.lbl_CurrentMinute.Name = "lbl_CurrentMinute";
            this.lbl_CurrentMinute.Size = new System.Drawing.Size(13, 13);
            this.lbl_CurrentMinute.TabIndex = 3;
            this.lbl_CurrentMinute.Text = "5";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(168, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "min";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.Location = new System.Drawing.Point(8, 88);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 32);
            this.btn_Cancel.TabIndex = 10;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // Stop
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(344, 128);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbl_CurrentMinute);
            this.Controls.Add(this.lbl_Period);
            this.Controls.Add(this.tb_Minute);
            this.Controls.Add(this.btn_Submit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Stop";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stop";
            ((System.ComponentModel.ISupportInitialize)(this.tb_Minute)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button btn_Submit;
        private TrackBar tb_Minute;
        private Label lbl_Period;
        private Label lbl_CurrentMinute;
        private Label label3;
        private Button btn_Cancel;

        private SELVIVEX.Classes.Events.Stop Event;

        public Stop(SELVIVEX.Classes.Events.iEvent evt)
        {
            Event = (SELVIVEX.Classes.Events.Stop)evt;
            InitializeComponent();

            // Going back one second keeps a stop at a period's last second inside that period.
            // With the first half starting at 0 and lasting 1800 s, second 1800 counts as second
            // half but 1799 as first half; SetSeconds then restores the exact second.
            int posS = Event.Seconds > 0 ? Event.Seconds - 1 : Event.Seconds;
            Time time = new Time(posS);
            time.SetSeconds(Event.Seconds);

            // The range covers the period's minutes (the first half gives 1 to 30), and a minute
            // below the minimum is raised to it.
            tb_Minute.Minimum = time.PeriodStartMinute + 1;
            tb_Minute.Maximum = time.PeriodStartMinute + time.PeriodMinutes;
            tb_Minute.Value = time.Minutes >= tb_Minute.Minimum ? time.Minutes : tb_Minute.Minimum;
            lbl_CurrentMinute.Text = time.Minutes.ToString();

            // preberi ali gre za še prvi " 1.polčas" ali " 2.polčas" ...
            lbl_Period.Text = Globals.Time.PeriodNice;
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // posodobi seconds v objektu Event
            int sec = 60 * tb_Minute.Value;
            // Minute 25 becomes second 1500; the database update runs only when this differs from
            // the stored value.
            if (sec != Event.Seconds)
            {
                Event.Seconds = sec;

                // posodobi Event bazo tabela=Event
                Event.Update();
            }
            Close();
        }

        private void tb_Minute_Scroll(object sender, EventArgs e)
        {
            lbl_CurrentMinute.Text = tb_Minute.Value.ToString();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
