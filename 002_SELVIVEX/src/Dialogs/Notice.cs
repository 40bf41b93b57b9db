/*
 * Loads the current match's notice into a multiline box. On confirm it saves the trimmed text with
 * SetNotice and closes with OK.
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
    /// Dialog for the notice (opomba) of the current match, saved through Match.SetNotice.
    /// </summary>
    public class Notice : Form
    {
        private IContainer components = null;
        private Label lbl_Notice;
        private TextBox txt_Notice;
        private Button btn_Submit;
        private Button btn_Cancel;

        public Notice()
        {
            InitializeComponent();
            txt_Notice.Text = Common.CheckStr(Globals.CurrentMatch.Data["opomba"]);
        }

        private void btn_Submit_Click(object sender, EventArgs e)
        {
            // Trim also removes leading and trailing blank lines, so a notice made only of
            // whitespace is saved as an empty string.
            Globals.CurrentMatch.SetNotice(txt_Notice.Text.Trim());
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

        /// <summary>
        /// With AcceptsReturn on the multiline box, Enter starts a new line, and no AcceptButton is
        /// set, so only the Potrdi button confirms.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_Notice = new Label();
            this.txt_Notice = new TextBox();
            this.btn_Submit = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_Notice
            // 
            this.lbl_Notice.AutoSize = true;
            this.lbl_Notice.Location = new Point(8, 8);
            this.lbl_Notice.Name = "lbl_Notice";
            this.lbl_Notice.Text = "Opombe k tekmi:";
            // 
            // txt_Notice
            // 
            this.txt_Notice.AcceptsReturn = true;
            this.txt_Notice.Location = new Point(8, 28);
            this.txt_Notice.Multiline = true;
            this.txt_Notice.Name = "txt_Notice";
            this.txt_Notice.ScrollBars = ScrollBars.Vertical;
            this.txt_Notice.Size = new Size(384, 128);
            this.txt_Notice.TabIndex = 0;
            // 
            // btn_Submit
            // 
            this.btn_Submit.Location = new Point(312, 164);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new Size(80, 32);
            this.btn_Submit.TabIndex = 1;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new EventHandler(this.btn_Submit_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 164);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Prekliči";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // Notice
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(400, 204);
            this.Controls.Add(this.lbl_Notice);
            this.Controls.Add(this.txt_Notice);
            this.Controls.Add(this.btn_Submit);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Notice";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Opombe";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
