/*
 * Shows the help file Resources/help.mht from the application folder in a browser control that
 * fills the form. The browser's own context menu is turned off and replaced by a custom menu whose
 * items open page setup, print the page or close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SELVIVEX.Classes;

namespace SELVIVEX.Dialogs
{
    public class Documentation : Form
    {
        private IContainer components = null;

        internal WebBrowser webBrowser1;
        private PageSetupDialog pageSetupDialog1;
        private PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem cmdPrintSetup;
        private ToolStripMenuItem cmdPrint;
        private ToolStripMenuItem cmdClose;

        public Documentation()
        {
            this.InitializeComponent();

            // The navigation has to come after InitializeComponent, because webBrowser1 does not
            // exist until that call creates it.
            this.webBrowser1.Navigate(Path.Combine(Globals.AppPath, "Resources/help.mht"));
        }

        private void cmdPrintSetup_Click(object sender, EventArgs e)
        {
            this.webBrowser1.ShowPageSetupDialog();
        }

        private void cmdPrint_Click(object sender, EventArgs e)
        {
            // The browser control prints the page it currently shows.
            this.webBrowser1.Print();
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // The context menu was created with this.components as its container, so it is
            // disposed here together with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Documentation));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmdPrintSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdClose = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.ContextMenuStrip = this.contextMenuStrip1;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(792, 572);
            this.webBrowser1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdPrintSetup,
            this.cmdPrint,
            this.cmdClose});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(174, 70);
            // 
            // cmdPrintSetup
            // 
            this.cmdPrintSetup.Name = "cmdPrintSetup";
            this.cmdPrintSetup.Size = new System.Drawing.Size(173, 22);
            this.cmdPrintSetup.Text = "Natavitev tiskanja...";
            this.cmdPrintSetup.Click += new System.EventHandler(this.cmdPrintSetup_Click);
            // 
            // cmdPrint
            // 
            this.cmdPrint.Name = "cmdPrint";
            this.cmdPrint.Size = new System.Drawing.Size(173, 22);
            this.cmdPrint.Text = "Tiskaj";
            this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(173, 22);
            this.cmdClose.Text = "Zapri";
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // Documentation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 572);
            this.Controls.Add(this.webBrowser1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Documentation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pomoč";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
