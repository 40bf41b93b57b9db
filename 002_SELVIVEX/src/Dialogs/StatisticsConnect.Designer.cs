using System;
using System.Windows.Forms;
using SELVIVEX.Classes;

namespace SELVIVEX.Dialogs
{
    public class StatisticsConnect : Form
    {
        public StatisticsConnect()
        {
            InitializeComponent();
            tb_Name.Text = Globals.LocalName.Length > 0 ? SELVIVEX.Classes.Globals.LocalName : "Statistik";
            tb_PeerIP.Text = Globals.PeerIP.Length > 0 ? SELVIVEX.Classes.Globals.PeerIP : "192.168.1.1";
        }

        private void btn_Connect_Click(object sender, EventArgs e)
        {
            if(tb_Name.Text.Length < 3)
            {
                MessageBox.Show("Vpišite svoje ime!");
                this.DialogResult = DialogResult.None;
                return;
            }
            if(tb_PeerIP.Text.Length < 3)
            {
                MessageBox.Show("Vpišite IP zapisnikarja.\n\nIP zapisnikarja se vidi v aplikaciji zapisnikarja,\nko klikne v meniju na opcijo 'Podatki za statistika.'");
                this.DialogResult = DialogResult.None;
                return;
            }
            SELVIVEX.Classes.Globals.LocalName = tb_Name.Text;
            SELVIVEX.Classes.Globals.PeerIP = tb_PeerIP.Text;
            // Set here, not on the button: Mono closes the dialog after a refusal too.
            this.DialogResult = DialogResult.OK;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsConnect));
            this.label1 = new System.Windows.Forms.Label();
            this.tb_Name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_PeerIP = new System.Windows.Forms.TextBox();
            this.btn_Submit = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Ime statistika:";
            // 
            // tb_Name
            // 
            this.tb_Name.Location = new System.Drawing.Point(88, 8);
            this.tb_Name.Name = "tb_Name";
            this.tb_Name.Size = new System.Drawing.Size(248, 20);
            this.tb_Name.TabIndex = 1;
            this.tb_Name.Text = "Statistik";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Zapisnikarjev IP naslov:";
            // 
            // tb_PeerIP
            // 
            this.tb_PeerIP.Location = new System.Drawing.Point(136, 40);
            this.tb_PeerIP.Name = "tb_PeerIP";
            this.tb_PeerIP.Size = new System.Drawing.Size(200, 20);
            this.tb_PeerIP.TabIndex = 3;
            this.tb_PeerIP.Text = "192.168.1.1";
            // 
            // btn_Submit
            // 
            this.btn_Submit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_Submit.Image = ((System.Drawing.Image)(resources.GetObject("btn_Submit.Image")));
            this.btn_Submit.Location = new System.Drawing.Point(256, 72);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new System.Drawing.Size(80, 32);
            this.btn_Submit.TabIndex = 4;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new System.EventHandler(this.btn_Connect_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.Location = new System.Drawing.Point(8, 72);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 32);
            this.btn_Cancel.TabIndex = 10;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // StatisticsConnect
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(344, 112);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Submit);
            this.Controls.Add(this.tb_PeerIP);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tb_Name);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatisticsConnect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Statistik - Priklop";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
 
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_Name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_PeerIP;
        private System.Windows.Forms.Button btn_Submit;
        private System.Windows.Forms.Button btn_Cancel;

    }
}
