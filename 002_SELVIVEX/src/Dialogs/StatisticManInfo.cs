/*
 * Shows the statistician currently connected to the match: name, address and connection time. When
 * no statistician is connected it shows a notice and dashes instead. All values are read once in
 * the constructor, so the dialog doesn't follow a connection change while it is open.
 */
namespace SELVIVEX.Dialogs
{
    using SELVIVEX.Classes;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows who is connected as the statistician (Globals.Statistic): name, address and the time
    /// of the connection.
    /// </summary>
    public class StatisticManInfo : Form
    {
        private IContainer components = null;
        private Label lbl_NameText;
        private Label lbl_Name;
        private Label lbl_IPText;
        private Label lbl_IP;
        private Label lbl_ConnectedText;
        private Label lbl_Connected;
        private Button btn_Cancel;

        public StatisticManInfo()
        {
            this.InitializeComponent();
            StatisticMan statistic = Globals.Statistic;
            // Null means no statistician is connected; the labels get placeholders and the rest is
            // skipped.
            if (statistic == null)
            {
                this.lbl_Name.Text = "Statistik ni priključen.";
                this.lbl_IP.Text = "-";
                this.lbl_Connected.Text = "-";
                return;
            }
            this.lbl_Name.Text = statistic.Name;
            this.lbl_IP.Text = statistic.IP;
            // Day and month without leading zeros, then a 24-hour clock with seconds.
            this.lbl_Connected.Text = statistic.DtConnected.ToString("d.M.yyyy HH:mm:ss");
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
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
            this.lbl_NameText = new Label();
            this.lbl_Name = new Label();
            this.lbl_IPText = new Label();
            this.lbl_IP = new Label();
            this.lbl_ConnectedText = new Label();
            this.lbl_Connected = new Label();
            this.btn_Cancel = new Button();
            base.SuspendLayout();
            this.lbl_NameText.AutoSize = true;
            this.lbl_NameText.Location = new Point(8, 8);
            this.lbl_NameText.Name = "lbl_NameText";
            this.lbl_NameText.Text = "Statistik:";
            this.lbl_Name.AutoSize = true;
            this.lbl_Name.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.lbl_Name.Location = new Point(96, 8);
            this.lbl_Name.Name = "lbl_Name";
            this.lbl_Name.Text = "-";
            this.lbl_IPText.AutoSize = true;
            this.lbl_IPText.Location = new Point(8, 32);
            this.lbl_IPText.Name = "lbl_IPText";
            this.lbl_IPText.Text = "IP naslov:";
            this.lbl_IP.AutoSize = true;
            this.lbl_IP.Location = new Point(96, 32);
            this.lbl_IP.Name = "lbl_IP";
            this.lbl_IP.Text = "-";
            this.lbl_ConnectedText.AutoSize = true;
            this.lbl_ConnectedText.Location = new Point(8, 56);
            this.lbl_ConnectedText.Name = "lbl_ConnectedText";
            this.lbl_ConnectedText.Text = "Povezan ob:";
            this.lbl_Connected.AutoSize = true;
            this.lbl_Connected.Location = new Point(96, 56);
            this.lbl_Connected.Name = "lbl_Connected";
            this.lbl_Connected.Text = "-";
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(256, 80);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 0;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            base.AcceptButton = this.btn_Cancel;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btn_Cancel;
            base.ClientSize = new Size(344, 120);
            base.Controls.Add(this.lbl_NameText);
            base.Controls.Add(this.lbl_Name);
            base.Controls.Add(this.lbl_IPText);
            base.Controls.Add(this.lbl_IP);
            base.Controls.Add(this.lbl_ConnectedText);
            base.Controls.Add(this.lbl_Connected);
            base.Controls.Add(this.btn_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "StatisticManInfo";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Podatki o statistiku";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
