/*
 * A borderless, steel-blue start-up window, centred on screen and kept out of the taskbar, with
 * three white labels: title, version and a fixed loading text. The constructor fills in the title
 * and version after InitializeComponent, which is the call that creates those labels. The version
 * is not read from an attribute: it comes from the assembly's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SELVIVEX
{
    /// <summary>
    /// Start-up window shown while the main window or the statistics window is built. It shows the
    /// program title and version from the assembly attributes.
    /// </summary>
    public class frmSplash : Form
    {
        private IContainer components = null;
        private Label lbl_Title;
        private Label lbl_Version;
        private Label lbl_Loading;

        public frmSplash()
        {
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            object[] titles = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            string title = titles.Length > 0 ? ((AssemblyTitleAttribute)titles[0]).Title : "";
            // When the title attribute is missing or empty, the assembly's simple name is shown
            // instead.
            lbl_Title.Text = title.Length > 0 ? title : assembly.GetName().Name;
            lbl_Version.Text = "Verzija " + assembly.GetName().Version.ToString();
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
            this.lbl_Title = new Label();
            this.lbl_Version = new Label();
            this.lbl_Loading = new Label();
            this.SuspendLayout();
            // 
            // lbl_Title
            // 
            this.lbl_Title.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Title.ForeColor = Color.White;
            this.lbl_Title.Location = new Point(16, 40);
            this.lbl_Title.Name = "lbl_Title";
            this.lbl_Title.Size = new Size(368, 40);
            this.lbl_Title.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_Version
            // 
            this.lbl_Version.ForeColor = Color.White;
            this.lbl_Version.Location = new Point(16, 88);
            this.lbl_Version.Name = "lbl_Version";
            this.lbl_Version.Size = new Size(368, 20);
            this.lbl_Version.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_Loading
            // 
            this.lbl_Loading.ForeColor = Color.White;
            this.lbl_Loading.Location = new Point(16, 144);
            this.lbl_Loading.Name = "lbl_Loading";
            this.lbl_Loading.Size = new Size(368, 20);
            this.lbl_Loading.Text = "Nalagam ...";
            this.lbl_Loading.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // frmSplash
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.SteelBlue;
            this.ClientSize = new Size(400, 200);
            this.ControlBox = false;
            this.Controls.Add(this.lbl_Title);
            this.Controls.Add(this.lbl_Version);
            this.Controls.Add(this.lbl_Loading);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            this.ResumeLayout(false);
        }
    }
}
