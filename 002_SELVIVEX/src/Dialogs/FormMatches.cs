/*
 * Dialog that lists stored matches in a grid and lets the user open or delete one. LoadMatches
 * refreshes the grid when the dialog is built and after each deletion. Opening loads the selected
 * match, rebuilds the global clock and period from its events, makes it the current match and
 * closes with OK; double-clicking a data row does the same. Deleting refuses the open match, asks
 * for confirmation, and drops the row only once the match folder is gone.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SELVIVEX.Classes;
using ValtaVik;

namespace SELVIVEX.Dialogs
{
    /// <summary>
    /// The list of matches in Main.db3 ("Moje tekme"). Opening one makes it the current match
    /// (Globals.CurrentMatch); deleting one moves its folder to the trash path and drops its row.
    /// </summary>
    public class FormMatches : Form
    {
        private IContainer components = null;
        private DataGridView dgv_Matches;
        private DataGridViewTextBoxColumn col_Id;
        private DataGridViewTextBoxColumn col_Date;
        private DataGridViewTextBoxColumn col_Home;
        private DataGridViewTextBoxColumn col_Guest;
        private DataGridViewTextBoxColumn col_Place;
        private DataGridViewTextBoxColumn col_Status;
        private Button btn_Open;
        private Button btn_Delete;
        private Button btn_Cancel;

        public FormMatches()
        {
            InitializeComponent();
            LoadMatches();
        }

        /// <summary>
        /// Drops the rows whose match folder is gone, then lists the rest.
        /// </summary>
        private void LoadMatches()
        {
            Match.QuickCheck();
            DataTable dt = Match.LoadExisting();
            dgv_Matches.DataSource = dt;
            // A null or empty table disables Open and Delete. Both handlers still return early on
            // a 0 id.
            btn_Open.Enabled = btn_Delete.Enabled = dt != null && dt.Rows.Count > 0;
        }

        /// <summary>
        /// Id of the selected row, 0 when no row is selected.
        /// </summary>
        private int SelectedMatchId()
        {
            if (dgv_Matches.CurrentRow == null)
                return 0;
            // The Id comes from the hidden-in-plain-sight col_Id cell, which is bound to the
            // table's "id" column.
            return Common.CheckNum(dgv_Matches.CurrentRow.Cells[col_Id.Index].Value, 0);
        }

        private void btn_Open_Click(object sender, EventArgs e)
        {
            int idMatch = SelectedMatchId();
            if (idMatch == 0)
                return;

            // If Load returns null, an error is shown and the dialog stays open with the current
            // match unchanged.
            Match m = Match.Load(idMatch);
            if (m == null)
            {
                MessageBox.Show("Tekme ni mogoče odpreti.", "Napaka");
                return;
            }
            // Clock and period from the match's own events, as Tekma > Obnovi sets them.
            Time.PeriodName lastPeriod = m.FindLastPeriod();
            Globals.Time = new Time(lastPeriod);
            m.SetPeriod(lastPeriod);
            // The match becomes current only after the clock and period have been set from it.
            Globals.CurrentMatch = m;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void dgv_Matches_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, so double-clicking a column header opens nothing.
            if (e.RowIndex < 0)
                return;
            btn_Open_Click(sender, e);
        }

        private void btn_Delete_Click(object sender, EventArgs e)
        {
            int idMatch = SelectedMatchId();
            if (idMatch == 0)
                return;

            // The open match stays on screen, so its files must stay where they are.
            if (Globals.CurrentMatch != null && Globals.CurrentMatch.Id == idMatch)
            {
                MessageBox.Show("Odprte tekme ni mogoče zbrisati.", "Opozorilo");
                return;
            }

            DataGridViewRow row = dgv_Matches.CurrentRow;
            // The confirmation names the match as "Home : Guest" from the selected row's cells.
            string name = Common.CheckStr(row.Cells[col_Home.Index].Value) + " : " + Common.CheckStr(row.Cells[col_Guest.Index].Value);
            if (MessageBox.Show("Ali res želite zbrisati tekmo " + name + "?", "Brisanje tekme", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // A folder that cannot be moved keeps its row; a row without a folder is dropped.
            if (!Match.Delete(idMatch) && Directory.Exists(Globals.MatchesPath + idMatch))
            {
                MessageBox.Show("Tekme ni mogoče premakniti v koš.", "Napaka");
                return;
            }
            // Outcomes of the check above: if Delete fails and the folder still exists, the row
            // stays. If Delete fails but no folder exists, the row is still removed. In both
            // removal cases the list is then reloaded.
            Match.Remove(idMatch);
            LoadMatches();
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
        /// Builds a read-only text column bound to a DataTable column by its property name.
        /// </summary>
        private static DataGridViewTextBoxColumn Column(string name, string property, string header, int width)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = name;
            col.DataPropertyName = property;
            col.HeaderText = header;
            col.Width = width;
            col.ReadOnly = true;
            return col;
        }

        private void InitializeComponent()
        {
            this.dgv_Matches = new DataGridView();
            this.col_Id = Column("col_Id", "id", "Id", 70);
            this.col_Date = Column("col_Date", "dt", "Datum", 110);
            this.col_Home = Column("col_Home", "domaci", "Domači", 150);
            this.col_Guest = Column("col_Guest", "gosti", "Gosti", 150);
            this.col_Place = Column("col_Place", "lokacija", "Lokacija", 120);
            this.col_Status = Column("col_Status", "statusDescr", "Stanje", 110);
            this.btn_Open = new Button();
            this.btn_Delete = new Button();
            this.btn_Cancel = new Button();
            ((ISupportInitialize)(this.dgv_Matches)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_Matches
            // 
            this.dgv_Matches.AllowUserToAddRows = false;
            this.dgv_Matches.AllowUserToDeleteRows = false;
            this.dgv_Matches.AutoGenerateColumns = false;
            this.dgv_Matches.Columns.AddRange(new DataGridViewColumn[] { this.col_Id, this.col_Date, this.col_Home, this.col_Guest, this.col_Place, this.col_Status });
            this.dgv_Matches.Location = new Point(8, 8);
            this.dgv_Matches.MultiSelect = false;
            this.dgv_Matches.Name = "dgv_Matches";
            this.dgv_Matches.ReadOnly = true;
            this.dgv_Matches.RowHeadersVisible = false;
            this.dgv_Matches.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Matches.Size = new Size(720, 280);
            this.dgv_Matches.TabIndex = 0;
            this.dgv_Matches.CellDoubleClick += new DataGridViewCellEventHandler(this.dgv_Matches_CellDoubleClick);
            // 
            // btn_Open
            // 
            this.btn_Open.Location = new Point(648, 296);
            this.btn_Open.Name = "btn_Open";
            this.btn_Open.Size = new Size(80, 32);
            this.btn_Open.TabIndex = 1;
            this.btn_Open.Text = "Odpri";
            this.btn_Open.UseVisualStyleBackColor = true;
            this.btn_Open.Click += new EventHandler(this.btn_Open_Click);
            // 
            // btn_Delete
            // 
            this.btn_Delete.Location = new Point(560, 296);
            this.btn_Delete.Name = "btn_Delete";
            this.btn_Delete.Size = new Size(80, 32);
            this.btn_Delete.TabIndex = 2;
            this.btn_Delete.Text = "Zbriši";
            this.btn_Delete.UseVisualStyleBackColor = true;
            this.btn_Delete.Click += new EventHandler(this.btn_Delete_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(8, 296);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // FormMatches
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(736, 336);
            this.Controls.Add(this.dgv_Matches);
            this.Controls.Add(this.btn_Open);
            this.Controls.Add(this.btn_Delete);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMatches";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Moje tekme";
            ((ISupportInitialize)(this.dgv_Matches)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
