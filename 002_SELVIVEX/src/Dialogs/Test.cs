/*
 * Gives three buttons that compute statistics for the home side of Globals.CurrentMatch. The first
 * calls the team-level Stats_ methods, the second reads every statistic property of the first
 * active home player, and the third reads the goalkeeper statistics of the first home goalkeeper.
 * Each handler keeps the results only in local variables and never shows them. splitContainer1 is
 * placed on the form but has no handlers or content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SELVIVEX.Dialogs
{
    public class Test : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button button1;
        private Button button2;
        private Button button3;
        private SplitContainer splitContainer1;

        public Test()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call needs a loaded match: if Globals.CurrentMatch is null, the first call throws a
        /// NullReferenceException before any statistic is computed.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SELVIVEX.Classes.Globals.CurrentMatch.Stats_Attacks(SELVIVEX.Classes.Match.TeamSide.Home);
            SELVIVEX.Classes.Globals.CurrentMatch.Stats_DistributionGoals(SELVIVEX.Classes.Match.TeamSide.Home);
            SELVIVEX.Classes.Globals.CurrentMatch.Stats_DistributionShots(SELVIVEX.Classes.Match.TeamSide.Home);
            SELVIVEX.Classes.Globals.CurrentMatch.Stats_GK_DistributionSaves(SELVIVEX.Classes.Match.TeamSide.Home);
            SELVIVEX.Classes.Globals.CurrentMatch.Stats_GK_DistributionShots(SELVIVEX.Classes.Match.TeamSide.Home);
            SELVIVEX.Classes.Globals.CurrentMatch.Stats_Total(SELVIVEX.Classes.Match.TeamSide.Home);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Indexing [0] throws if no home player is active. Every property below is read only
            // to evaluate its getter, and the values are dropped when the method returns.
            SELVIVEX.Classes.Player look = SELVIVEX.Classes.Globals.CurrentMatch.HomePlayersActive[0];
            var z1 = look.Stats_DistributionShots;
            var z2 = look.Stats_DistributionGoals;
            var z3 = look.Stats_Nb6mGoals;
            var z4 = look.Stats_Nb6mShots;
            var z5 = look.Stats_Nb7mGoals;
            var z6 = look.Stats_Nb7mShots;
            var z7 = look.Stats_Nb9mGoals;
            var z8 = look.Stats_Nb9mShots;
            var z9 = look.Stats_NbAssists;
            var z10 = look.Stats_NbBTGoals;
            var z11 = look.Stats_NbBTShots;
            var z12 = look.Stats_NbCaused7m;
            var z13 = look.Stats_NbFBGoals;
            var z14 = look.Stats_NbFBShots;
            var z15 = look.Stats_NbGet7m;
            var z16 = look.Stats_NbGoals;
            var z17 = look.Stats_NbShots;
            var z18 = look.Stats_NbBallsPlus;
            var z19 = look.Stats_NbBallsMinus;
            var z20 = look.Stats_NbWingGoals;
            var z21 = look.Stats_NbWingShots;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // The goalkeeper comes from GetGoalKeepers with Home and false, and indexing [0]
            // throws when that result is empty. The sixteen GK properties are read in save/shot
            // pairs per shot type and then discarded.
            SELVIVEX.Classes.Player look = SELVIVEX.Classes.Globals.CurrentMatch.GetGoalKeepers(SELVIVEX.Classes.Match.TeamSide.Home, false)[0];

            var z1 = look.Stats_GK_DistributionSaves;
            var z2 = look.Stats_GK_DistributionShots;
            var z3 = look.Stats_GK_NbSaves;
            var z4 = look.Stats_GK_NbShots;
            var z5 = look.Stats_GK_Nb6mSaves;
            var z6 = look.Stats_GK_Nb6mShots;
            var z7 = look.Stats_GK_Nb7mSaves;
            var z8 = look.Stats_GK_Nb7mShots;
            var z9 = look.Stats_GK_Nb9mSaves;
            var z10 = look.Stats_GK_Nb9mShots;
            var z11 = look.Stats_GK_NbBTSaves;
            var z12 = look.Stats_GK_NbBTShots;
            var z13 = look.Stats_GK_NbFBSaves;
            var z14 = look.Stats_GK_NbFBShots;
            var z15 = look.Stats_GK_NbWingSaves;
            var z16 = look.Stats_GK_NbWingShots;
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base Form
        /// release its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the three Click handlers; the Test form must be built through this method for the
        /// buttons to respond.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(53, 21);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(191, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Home players statistics (total)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(53, 72);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(191, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Home player 1 statistics";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(53, 124);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(191, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = "Home goalkeeper 1 statistics";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Location = new System.Drawing.Point(272, 448);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Size = new System.Drawing.Size(150, 100);
            this.splitContainer1.TabIndex = 3;
            // 
            // Test
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(711, 649);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "Test";
            this.Text = "Test";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
