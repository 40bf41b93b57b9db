namespace SELVIVEX.Dialogs.Events
{
    partial class PlayerEvent7m
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerEvent7m));
            this.cbox_GoalKeeper = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_BlockedShot = new System.Windows.Forms.RadioButton();
            this.rb_Post = new System.Windows.Forms.RadioButton();
            this.rb_MIssed = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Bottom_Right = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Bottom_Center = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Bottom_Left = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Middle_Right = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Center = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Middle_Left = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Top_Right = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Top_Center = new System.Windows.Forms.RadioButton();
            this.rb_Goal_Top_Left = new System.Windows.Forms.RadioButton();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Submit = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.lbl_Event = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.num_Second = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_TimeText = new System.Windows.Forms.Label();
            this.num_Minute = new System.Windows.Forms.NumericUpDown();
            this.lbl_Player = new System.Windows.Forms.Label();
            this.lbl_PlayerText = new System.Windows.Forms.Label();
            this.cb_Successful = new System.Windows.Forms.CheckBox();
            this.lbl_Diskvalificiran = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Second)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Minute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // cbox_GoalKeeper
            // 
            this.cbox_GoalKeeper.DisplayMember = "Name";
            this.cbox_GoalKeeper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_GoalKeeper.FormattingEnabled = true;
            this.cbox_GoalKeeper.Location = new System.Drawing.Point(72, 88);
            this.cbox_GoalKeeper.Name = "cbox_GoalKeeper";
            this.cbox_GoalKeeper.Size = new System.Drawing.Size(264, 21);
            this.cbox_GoalKeeper.TabIndex = 53;
            this.cbox_GoalKeeper.ValueMember = "Id";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_BlockedShot);
            this.groupBox2.Controls.Add(this.rb_Post);
            this.groupBox2.Controls.Add(this.rb_MIssed);
            this.groupBox2.Controls.Add(this.rb_Goal_Bottom_Right);
            this.groupBox2.Controls.Add(this.rb_Goal_Bottom_Center);
            this.groupBox2.Controls.Add(this.rb_Goal_Bottom_Left);
            this.groupBox2.Controls.Add(this.rb_Goal_Middle_Right);
            this.groupBox2.Controls.Add(this.rb_Goal_Center);
            this.groupBox2.Controls.Add(this.rb_Goal_Middle_Left);
            this.groupBox2.Controls.Add(this.rb_Goal_Top_Right);
            this.groupBox2.Controls.Add(this.rb_Goal_Top_Center);
            this.groupBox2.Controls.Add(this.rb_Goal_Top_Left);
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.Location = new System.Drawing.Point(8, 144);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 152);
            this.groupBox2.TabIndex = 51;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Pozicija strela";
            // 
            // rb_BlockedShot
            // 
            this.rb_BlockedShot.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_BlockedShot.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_BlockedShot.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_BlockedShot.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_BlockedShot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_BlockedShot.Location = new System.Drawing.Point(216, 80);
            this.rb_BlockedShot.Name = "rb_BlockedShot";
            this.rb_BlockedShot.Size = new System.Drawing.Size(96, 25);
            this.rb_BlockedShot.TabIndex = 19;
            this.rb_BlockedShot.TabStop = true;
            this.rb_BlockedShot.Text = "Blokiran strel";
            this.rb_BlockedShot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_BlockedShot.UseVisualStyleBackColor = true;
            this.rb_BlockedShot.Visible = false;
            // 
            // rb_Post
            // 
            this.rb_Post.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Post.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Post.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Post.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Post.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Post.Location = new System.Drawing.Point(192, 24);
            this.rb_Post.Name = "rb_Post";
            this.rb_Post.Size = new System.Drawing.Size(80, 25);
            this.rb_Post.TabIndex = 10;
            this.rb_Post.TabStop = true;
            this.rb_Post.Text = "Okvir vrat";
            this.rb_Post.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Post.UseVisualStyleBackColor = true;
            // 
            // rb_MIssed
            // 
            this.rb_MIssed.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_MIssed.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_MIssed.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_MIssed.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_MIssed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_MIssed.Location = new System.Drawing.Point(232, 112);
            this.rb_MIssed.Name = "rb_MIssed";
            this.rb_MIssed.Size = new System.Drawing.Size(80, 25);
            this.rb_MIssed.TabIndex = 9;
            this.rb_MIssed.TabStop = true;
            this.rb_MIssed.Text = "Zgrešen strel";
            this.rb_MIssed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_MIssed.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Bottom_Right
            // 
            this.rb_Goal_Bottom_Right.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Bottom_Right.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Bottom_Right.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Bottom_Right.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Bottom_Right.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Bottom_Right.Location = new System.Drawing.Point(144, 104);
            this.rb_Goal_Bottom_Right.Name = "rb_Goal_Bottom_Right";
            this.rb_Goal_Bottom_Right.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Bottom_Right.TabIndex = 8;
            this.rb_Goal_Bottom_Right.TabStop = true;
            this.rb_Goal_Bottom_Right.Text = "DS";
            this.rb_Goal_Bottom_Right.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Bottom_Right.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Bottom_Center
            // 
            this.rb_Goal_Bottom_Center.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Bottom_Center.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Bottom_Center.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Bottom_Center.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Bottom_Center.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Bottom_Center.Location = new System.Drawing.Point(88, 104);
            this.rb_Goal_Bottom_Center.Name = "rb_Goal_Bottom_Center";
            this.rb_Goal_Bottom_Center.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Bottom_Center.TabIndex = 7;
            this.rb_Goal_Bottom_Center.TabStop = true;
            this.rb_Goal_Bottom_Center.Text = "CS";
            this.rb_Goal_Bottom_Center.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Bottom_Center.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Bottom_Left
            // 
            this.rb_Goal_Bottom_Left.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Bottom_Left.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Bottom_Left.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Bottom_Left.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Bottom_Left.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Bottom_Left.Location = new System.Drawing.Point(32, 104);
            this.rb_Goal_Bottom_Left.Name = "rb_Goal_Bottom_Left";
            this.rb_Goal_Bottom_Left.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Bottom_Left.TabIndex = 6;
            this.rb_Goal_Bottom_Left.TabStop = true;
            this.rb_Goal_Bottom_Left.Text = "LS";
            this.rb_Goal_Bottom_Left.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Bottom_Left.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Middle_Right
            // 
            this.rb_Goal_Middle_Right.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Middle_Right.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Middle_Right.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Middle_Right.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Middle_Right.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Middle_Right.Location = new System.Drawing.Point(144, 72);
            this.rb_Goal_Middle_Right.Name = "rb_Goal_Middle_Right";
            this.rb_Goal_Middle_Right.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Middle_Right.TabIndex = 5;
            this.rb_Goal_Middle_Right.TabStop = true;
            this.rb_Goal_Middle_Right.Text = "DC";
            this.rb_Goal_Middle_Right.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Middle_Right.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Center
            // 
            this.rb_Goal_Center.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Center.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Center.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Center.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Center.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Center.Location = new System.Drawing.Point(88, 72);
            this.rb_Goal_Center.Name = "rb_Goal_Center";
            this.rb_Goal_Center.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Center.TabIndex = 4;
            this.rb_Goal_Center.TabStop = true;
            this.rb_Goal_Center.Text = "C";
            this.rb_Goal_Center.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Center.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Middle_Left
            // 
            this.rb_Goal_Middle_Left.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Middle_Left.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Middle_Left.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Middle_Left.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Middle_Left.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Middle_Left.Location = new System.Drawing.Point(32, 72);
            this.rb_Goal_Middle_Left.Name = "rb_Goal_Middle_Left";
            this.rb_Goal_Middle_Left.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Middle_Left.TabIndex = 3;
            this.rb_Goal_Middle_Left.TabStop = true;
            this.rb_Goal_Middle_Left.Text = "LC";
            this.rb_Goal_Middle_Left.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Middle_Left.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Top_Right
            // 
            this.rb_Goal_Top_Right.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Top_Right.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Top_Right.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Top_Right.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Top_Right.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Top_Right.Location = new System.Drawing.Point(144, 40);
            this.rb_Goal_Top_Right.Name = "rb_Goal_Top_Right";
            this.rb_Goal_Top_Right.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Top_Right.TabIndex = 2;
            this.rb_Goal_Top_Right.TabStop = true;
            this.rb_Goal_Top_Right.Text = "DZ";
            this.rb_Goal_Top_Right.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Top_Right.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Top_Center
            // 
            this.rb_Goal_Top_Center.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Top_Center.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Top_Center.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Top_Center.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Top_Center.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Top_Center.Location = new System.Drawing.Point(88, 40);
            this.rb_Goal_Top_Center.Name = "rb_Goal_Top_Center";
            this.rb_Goal_Top_Center.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Top_Center.TabIndex = 1;
            this.rb_Goal_Top_Center.TabStop = true;
            this.rb_Goal_Top_Center.Text = "CZ";
            this.rb_Goal_Top_Center.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Top_Center.UseVisualStyleBackColor = true;
            // 
            // rb_Goal_Top_Left
            // 
            this.rb_Goal_Top_Left.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_Goal_Top_Left.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_Goal_Top_Left.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Top_Left.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_Goal_Top_Left.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_Goal_Top_Left.Location = new System.Drawing.Point(32, 40);
            this.rb_Goal_Top_Left.Name = "rb_Goal_Top_Left";
            this.rb_Goal_Top_Left.Size = new System.Drawing.Size(40, 25);
            this.rb_Goal_Top_Left.TabIndex = 0;
            this.rb_Goal_Top_Left.TabStop = true;
            this.rb_Goal_Top_Left.Text = "LZ";
            this.rb_Goal_Top_Left.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_Goal_Top_Left.UseVisualStyleBackColor = true;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.Location = new System.Drawing.Point(8, 304);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 32);
            this.btn_Cancel.TabIndex = 55;
            this.btn_Cancel.Text = "Zapri";
            this.btn_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Submit
            // 
            this.btn_Submit.Image = ((System.Drawing.Image)(resources.GetObject("btn_Submit.Image")));
            this.btn_Submit.Location = new System.Drawing.Point(256, 304);
            this.btn_Submit.Name = "btn_Submit";
            this.btn_Submit.Size = new System.Drawing.Size(80, 32);
            this.btn_Submit.TabIndex = 43;
            this.btn_Submit.Text = "Potrdi";
            this.btn_Submit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Submit.UseVisualStyleBackColor = true;
            this.btn_Submit.Click += new System.EventHandler(this.btn_Submit_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 88);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 13);
            this.label7.TabIndex = 49;
            this.label7.Text = "Vratar";
            // 
            // lbl_Event
            // 
            this.lbl_Event.AutoSize = true;
            this.lbl_Event.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Event.Location = new System.Drawing.Point(72, 32);
            this.lbl_Event.Name = "lbl_Event";
            this.lbl_Event.Size = new System.Drawing.Size(58, 13);
            this.lbl_Event.TabIndex = 45;
            this.lbl_Event.Text = "Dogodek";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 44;
            this.label3.Text = "Dogodek";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(216, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 13);
            this.label2.TabIndex = 42;
            this.label2.Text = "sec";
            // 
            // num_Second
            // 
            this.num_Second.Location = new System.Drawing.Point(160, 56);
            this.num_Second.Name = "num_Second";
            this.num_Second.Size = new System.Drawing.Size(48, 20);
            this.num_Second.TabIndex = 41;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(128, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 13);
            this.label1.TabIndex = 40;
            this.label1.Text = "min";
            // 
            // lbl_TimeText
            // 
            this.lbl_TimeText.AutoSize = true;
            this.lbl_TimeText.Location = new System.Drawing.Point(8, 56);
            this.lbl_TimeText.Name = "lbl_TimeText";
            this.lbl_TimeText.Size = new System.Drawing.Size(25, 13);
            this.lbl_TimeText.TabIndex = 39;
            this.lbl_TimeText.Text = "Čas";
            // 
            // num_Minute
            // 
            this.num_Minute.Location = new System.Drawing.Point(72, 56);
            this.num_Minute.Name = "num_Minute";
            this.num_Minute.Size = new System.Drawing.Size(48, 20);
            this.num_Minute.TabIndex = 38;
            // 
            // lbl_Player
            // 
            this.lbl_Player.AutoSize = true;
            this.lbl_Player.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Player.Location = new System.Drawing.Point(72, 8);
            this.lbl_Player.Name = "lbl_Player";
            this.lbl_Player.Size = new System.Drawing.Size(46, 13);
            this.lbl_Player.TabIndex = 37;
            this.lbl_Player.Text = "Igralec";
            // 
            // lbl_PlayerText
            // 
            this.lbl_PlayerText.AutoSize = true;
            this.lbl_PlayerText.Location = new System.Drawing.Point(8, 8);
            this.lbl_PlayerText.Name = "lbl_PlayerText";
            this.lbl_PlayerText.Size = new System.Drawing.Size(39, 13);
            this.lbl_PlayerText.TabIndex = 36;
            this.lbl_PlayerText.Text = "Igralec";
            // 
            // cb_Successful
            // 
            this.cb_Successful.Location = new System.Drawing.Point(72, 120);
            this.cb_Successful.Name = "cb_Successful";
            this.cb_Successful.Size = new System.Drawing.Size(60, 17);
            this.cb_Successful.TabIndex = 54;
            this.cb_Successful.Text = "Zadeta";
            this.cb_Successful.UseVisualStyleBackColor = true;
            this.cb_Successful.CheckedChanged += new System.EventHandler(this.cb_Successful_CheckedChanged);
            // 
            // lbl_Diskvalificiran
            // 
            this.lbl_Diskvalificiran.AutoSize = true;
            this.lbl_Diskvalificiran.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lbl_Diskvalificiran.Location = new System.Drawing.Point(264, 8);
            this.lbl_Diskvalificiran.Name = "lbl_Diskvalificiran";
            this.lbl_Diskvalificiran.Size = new System.Drawing.Size(72, 13);
            this.lbl_Diskvalificiran.TabIndex = 81;
            this.lbl_Diskvalificiran.Text = "Diskvalificiran";
            this.lbl_Diskvalificiran.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(184, 112);
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // 
            // PlayerEvent7m
            // 
            this.AcceptButton = this.btn_Submit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(344, 344);
            this.Controls.Add(this.lbl_Diskvalificiran);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.cb_Successful);
            this.Controls.Add(this.cbox_GoalKeeper);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btn_Submit);
            this.Controls.Add(this.lbl_Event);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.num_Second);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbl_TimeText);
            this.Controls.Add(this.num_Minute);
            this.Controls.Add(this.lbl_Player);
            this.Controls.Add(this.lbl_PlayerText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayerEvent7m";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Statistik - 7m";
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.num_Second)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Minute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbox_GoalKeeper;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rb_Goal_Bottom_Right;
        private System.Windows.Forms.RadioButton rb_Goal_Bottom_Center;
        private System.Windows.Forms.RadioButton rb_Goal_Bottom_Left;
        private System.Windows.Forms.RadioButton rb_Goal_Middle_Right;
        private System.Windows.Forms.RadioButton rb_Goal_Center;
        private System.Windows.Forms.RadioButton rb_Goal_Middle_Left;
        private System.Windows.Forms.RadioButton rb_Goal_Top_Right;
        private System.Windows.Forms.RadioButton rb_Goal_Top_Center;
        private System.Windows.Forms.RadioButton rb_Goal_Top_Left;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lbl_Event;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn_Submit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown num_Second;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl_TimeText;
        private System.Windows.Forms.NumericUpDown num_Minute;
        private System.Windows.Forms.Label lbl_Player;
        private System.Windows.Forms.Label lbl_PlayerText;
        private System.Windows.Forms.CheckBox cb_Successful;
        private System.Windows.Forms.RadioButton rb_Post;
        private System.Windows.Forms.RadioButton rb_MIssed;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label lbl_Diskvalificiran;
        private System.Windows.Forms.RadioButton rb_BlockedShot;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
