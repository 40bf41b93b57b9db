/*
 * Shows the current period and its time range from Globals.Time and lets the user pick a minute
 * and second within that period. On confirm it writes the total seconds back to Globals.Time;
 * cancelling leaves the clock as it was.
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
    /// Dialog that moves the match clock (Globals.Time) to a chosen minute and second. The time is
    /// set through Time.SetSeconds, so it stays inside the chosen period.
    /// </summary>
    public class TimeJump : Form
    {
        private IContainer components = null;
        private Label lbl_Period;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label lbl_Colon;
        private NumericUpDown num_Second;
        private Label lbl_Range;
        private Button btn_Submit;
        private Button btn_Cancel;

        public TimeJump()
        {
            // The controls exist only after InitializeComponent, so the lines below that fill them
            // must run after it.
            InitializeComponent();

            Time time = Globals.Time;
            lbl_Period.Text = time.PeriodNice.Length > 0 ? time.PeriodNice : "Perioda ni izbrana";
            // The minute box allows the period's whole range, from its start to its end minute.
            num_Minute.Minimum = time.PeriodStartMinute;
            num_Minute.Maximum = time.PeriodStartMinute + time.PeriodMinutes;
            // NumericUpDown throws on a Value outside Minimum..Maximum, so the current minute is
            // clamped first: with a period starting at minute 30, a clock at minute 12 shows 30.
            num_Minute.Value = Math.Min(Math.Max(time.Minutes, num_Minute.Minimum), num_Minute.Maximum);
            num_Second.Value = time.Seconds;
            lbl_Range.Text = Time.MMSS(time.PeriodStartSecond) + " - " + Time.MMSS(time.PeriodStartSecond + time.PeriodSeconds);
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // Minutes and seconds are folded into one count, so 12 and 30 give 60*12+30 = 750.
            int seconds = Common.CheckNum((60 * num_Minute.Value) + num_Second.Value);
            Globals.Time.SetSeconds(seconds);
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
            this.lbl_Period = new Label();
            this.lbl_TimeText = new Label();
            this.num_Minute = new NumericUpDown();
            this.lbl_Colon = new Label();
            this.num_Second = new NumericUpDown();
            this.lbl_Range = new Label();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            ((ISupportInitialize)(this.num_Minute)).BeginInit();
            ((ISupportInitialize)(this.num_Second)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Period
            // 
            this.lbl_Period.AutoSize = true;
            this.lbl_Period.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Period.Location = new Point(8, 8);
            this.lbl_Period.Name = "lbl_Period";
            this.lbl_Period.Text = "1.polčas";
            // 
            // lbl_TimeText
            // 
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new Point(8, 40);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Text = "Čas (min:sek):";
            // 
            // num_Minute
            // 
            this.num_Minute.Location = new Point(96, 36);
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new Size(56, 20);
            this.num_Minute.TabIndex = 0;
            // 
            // lbl_Colon
            // 
            this.lbl_Colon.AutoSize = true;
            this.lbl_Colon.Location = new Point(156, 40);
            this.lbl_Colon.Name = "lbl_Colon";
            this.lbl_Colon.Text = ":";
            // 
            // num_Second
            // 
            this.num_Second.Location = new Point(168, 36);
            this.num_Second.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new Size(56, 20);
            this.num_Second.TabIndex = 1;
            // 
            // lbl_Range
            // 
            this.lbl_Range.AutoSize = true;
            this.lbl_Range.Location = new Point(232, 40);
            this.lbl_Range.Name = "lbl_Range";
            this.lbl_Range.Text = "00:00 - 30:00";
            // 
            // btn_Submit
            // 
            this.btn_Submit.Location = new Point(232, 72);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 2;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 72);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // TimeJump
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(320, 112);
            this.Controls.Add(this.lbl_Period);
            this.Controls.Add(this.lbl_TimeText);
            this.Controls.Add(this.num_Minute);
            this.Controls.Add(this.lbl_Colon);
            this.Controls.Add(this.num_Second);
            this.Controls.Add(this.lbl_Range);
            this.Controls.Add(this.btn_Submit);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeJump";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Skok na čas";
            ((ISupportInitialize)(this.num_Minute)).EndInit();
            ((ISupportInitialize)(this.num_Second)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
