/*
 * Loads the current match's place and hall into two text boxes. On confirm it writes both back in
 * a single SetPlace call and closes with OK; cancel closes with Cancel and saves nothing.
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
    /// Dialog for the place (lokacija) and the hall (dvorana) of the current match. Both are saved
    /// through Match.SetPlace, which writes Tekma and the match row in Main.db3.
    /// </summary>
    public class Location : Form
    {
        private IContainer components = null;
        private Label lbl_Place;
        private TextBox txt_Place;
        private Label lbl_Hall;
        private TextBox txt_Hall;
        private Button btn_Submit;
        private Button btn_Cancel;

        public Location()
        {
            InitializeComponent();
            txt_Place.Text = Common.CheckStr(Globals.CurrentMatch.Data["lokacija"]);
            txt_Hall.Text = Common.CheckStr(Globals.CurrentMatch.Data["dvorana"]);
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // Both values are trimmed and passed even when unchanged, and an emptied box is passed
            // as an empty string.
            Globals.CurrentMatch.SetPlace(txt_Place.Text.Trim(), txt_Hall.Text.Trim());
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Closing without calling SetPlace discards any edits made in the boxes.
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
            this.lbl_Place = new Label();
            this.txt_Place = new TextBox();
            this.lbl_Hall = new Label();
            this.txt_Hall = new TextBox();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_Place
            // 
            this.lbl_Place.AutoSize = true;
            this.lbl_Place.Location = new Point(8, 12);
            this.lbl_Place.Name = "lbl_Place";
            this.lbl_Place.Text = "Lokacija:";
            // 
            // txt_Place
            // 
            this.txt_Place.Location = new Point(80, 8);
            this.txt_Place.Name = "txt_Place";
            this.txt_Place.Size = new Size(248, 20);
            this.txt_Place.TabIndex = 0;
            // 
            // lbl_Hall
            // 
            this.lbl_Hall.AutoSize = true;
            this.lbl_Hall.Location = new Point(8, 40);
            this.lbl_Hall.Name = "lbl_Hall";
            this.lbl_Hall.Text = "Dvorana:";
            // 
            // txt_Hall
            // 
            this.txt_Hall.Location = new Point(80, 36);
            this.txt_Hall.Name = "txt_Hall";
            this.txt_Hall.Size = new Size(248, 20);
            this.txt_Hall.TabIndex = 1;
            // 
            // btn_Submit
            // 
            this.btn_Submit.Location = new Point(248, 68);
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
            this.btn_Cancel.Location = new Point(8, 68);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Prekliči";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // Location
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(336, 108);
            this.Controls.Add(this.lbl_Place);
            this.Controls.Add(this.txt_Place);
            this.Controls.Add(this.lbl_Hall);
            this.Controls.Add(this.txt_Hall);
            this.Controls.Add(this.btn_Submit);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Location";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Lokacija, dvorana";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
