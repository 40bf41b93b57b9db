/*
 * Dialog that shows an official's event with the official's name and the event's short
 * description, and lets the user change when it happened in minutes and seconds. On confirm it
 * writes the new time back to the event only if the time changed.
 */
namespace SELVIVEX.Dialogs.Events
{
    using SELVIVEX.Classes;
    using SELVIVEX.Classes.Events;
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class OfficialEvent : Form
    {
        private SELVIVEX.Classes.Events.OfficialEvent Event;
        private IContainer components;
        private Label lbl_Event;
        private Label label3;
        private Button btn_Submit;
        private Label label2;
        private NumericUpDown num_Second;
        private Label label1;
        private Label lbl_TimeText;
        private NumericUpDown num_Minute;
        private Label lbl_Official;
        private Label lbl_OfficialText;
        private Button btn_Cancel;

        /// <summary>
        /// The cast throws if evt is not an official event; the minute and second boxes are filled
        /// from the event's stored seconds through Time.
        /// </summary>
        public OfficialEvent(iEvent evt)
        {
            this.Event = (SELVIVEX.Classes.Events.OfficialEvent) evt;
            this.InitializeComponent();
            Time time = new Time(this.Event.Seconds);
            this.num_Minute.Value = time.Minutes;
            this.num_Second.Value = time.Seconds;
            this.lbl_Official.Text = this.Event.Official.Name;
            this.lbl_Event.Text = this.Event.ShortDescription;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // For an event whose Id is 0, the global clock is moved to whole minutes only, so 12
            // min 30 s sets it to 720 seconds.
            if (this.Event.Id == 0)
            {
                Globals.Time.SetSeconds(Common.CheckNum(this.num_Minute.Value) * 60);
            }
            int seconds = Common.CheckNum((decimal) ((60M * this.num_Minute.Value) + this.num_Second.Value), 0);
            // Skips Update when the time is unchanged; in both cases the form closes, and the
            // button's DialogResult of OK becomes the dialog's result.
            if (seconds != this.Event.Seconds)
            {
                this.Event.Seconds = seconds;
                this.Event.Update();
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OfficialEvent));
            this.lbl_Event = new Label();
            this.label3 = new Label();
            this.btn_Submit = new Button();
            this.label2 = new Label();
            this.num_Second = new NumericUpDown();
            this.label1 = new Label();
            this.lbl_TimeText = new Label();
            this.num_Minute = new NumericUpDown();
            this.lbl_Official = new Label();
            this.lbl_OfficialText = new Label();
            this.btn_Cancel = new Button();
            this.num_Second.BeginInit();
            this.num_Minute.BeginInit();
            base.SuspendLayout();
            this.lbl_Event.AutoSize = true;
            this.lbl_Event.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Event.Location = new Point(0x48, 0x20);
            this.lbl_Event.Name = "lbl_Event";
            this.lbl_Event.Size = new Size(0x3a, 13);
            this.lbl_Event.TabIndex = 0x1b;
            this.lbl_Event.Text = "Dogodek";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 0x20);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x36, 13);
            this.label3.TabIndex = 0x1a;
            this.label3.Text = "Dogodek:";
            this.btn_Submit.DialogResult = DialogResult.OK;
            this.btn_Submit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.btn_Submit.Image = (Image) resources.GetObject("btn_Submit.Image");
            this.btn_Submit.Location = new Point(0x100, 0x58);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 0x20);
            this.btn_Submit.TabIndex = 0x19;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0xd8, 0x40);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x18, 13);
            this.label2.TabIndex = 0x18;
            this.label2.Text = "sec";
            this.num_Second.Location = new Point(160, 0x38);
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new Size(0x30, 20);
            this.num_Second.TabIndex = 0x17;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x80, 0x40);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x17, 13);
            this.label1.TabIndex = 0x16;
            this.label1.Text = "min";
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new Point(8, 0x38);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Size = new Size(0x1c, 13);
            this.lbl_TimeText.TabIndex = 0x15;
            this.lbl_TimeText.Text = "Čas:";
            this.num_Minute.Location = new Point(0x48, 0x38);
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new Size(0x30, 20);
            this.num_Minute.TabIndex = 20;
            this.lbl_Official.AutoSize = true;
            this.lbl_Official.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Official.Location = new Point(0x48, 8);
            this.lbl_Official.Name = "lbl_Official";
            this.lbl_Official.Size = new Size(0x2b, 13);
            this.lbl_Official.TabIndex = 0x13;
            this.lbl_Official.Text = "Oseba";
            this.lbl_OfficialText.AutoSize = true;
            this.lbl_OfficialText.Location = new Point(8, 8);
            this.lbl_OfficialText.Name = "lbl_OfficialText";
            this.lbl_OfficialText.Size = new Size(0x29, 13);
            this.lbl_OfficialText.TabIndex = 0x12;
            this.lbl_OfficialText.Text = "Oseba:";
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Image = (Image) resources.GetObject("btn_Cancel.Image");
            this.btn_Cancel.Location = new Point(8, 0x58);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 0x20);
            this.btn_Cancel.TabIndex = 0x1c;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            base.AcceptButton = this.btn_Submit;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(0x158, 0x80);
            base.Controls.Add(this.btn_Cancel);
            base.Controls.Add(this.lbl_Event);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.btn_Submit);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.num_Second);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.lbl_TimeText);
            base.Controls.Add(this.num_Minute);
            base.Controls.Add(this.lbl_Official);
            base.Controls.Add(this.lbl_OfficialText);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "OfficialEvent";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Statistik - Oseba";
            this.num_Second.EndInit();
            this.num_Minute.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
