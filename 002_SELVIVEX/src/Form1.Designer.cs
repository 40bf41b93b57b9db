namespace SELVIVEX
{
    using ValtaVik;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.datotekaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.izhodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tekmeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cakajoceTekmeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.novaPraznaTekmaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tekmaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zakljuciToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vrniVUporaboToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.podpisiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.avtorizacijeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infostatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pdfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uradniZapisnikToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statistikaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeMatchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statistikToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.podatkiZaStatistikaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.podatkiOStatistikuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dokumentacijaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oProgramuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importMatchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deaktivirajAplikacijoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnl_Main = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txt_Doctor = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.lbl_Recorder = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.lblAvtoriziralB = new System.Windows.Forms.Label();
            this.lblAvtoriziralA = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.cb_LiveStatsEnable = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.lbl_Notice = new System.Windows.Forms.Label();
            this.ll_Notice = new System.Windows.Forms.LinkLabel();
            this.button2 = new System.Windows.Forms.Button();
            this.cbox_Delegat = new System.Windows.Forms.ComboBox();
            this.gb_Mode = new System.Windows.Forms.GroupBox();
            this.rb_ModeMatch = new System.Windows.Forms.RadioButton();
            this.rb_ModeEdit = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lbl_MostvoAIme = new System.Windows.Forms.Label();
            this.cbox_Sodnik2 = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbl_MostvoBIme = new System.Windows.Forms.Label();
            this.gb_Time = new System.Windows.Forms.GroupBox();
            this.tb_Minute = new System.Windows.Forms.TrackBar();
            this.btn_7metrovke = new System.Windows.Forms.Button();
            this.btn_2podaljsek = new System.Windows.Forms.Button();
            this.btn_1podaljsek = new System.Windows.Forms.Button();
            this.btn_2polcas = new System.Windows.Forms.Button();
            this.btn_1polcas = new System.Windows.Forms.Button();
            this.btn_Time = new System.Windows.Forms.Button();
            this.ll_MatchType = new System.Windows.Forms.LinkLabel();
            this.cbox_Casomerilec = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.dgv_PlayersHome = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DressNb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LicenseNbs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Name1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vloga = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Aktiven = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.opomin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.izkljucitve = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diskvalifikacije = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zadetki = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.skupaj = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btn_CasomerilecNew = new System.Windows.Forms.Button();
            this.ll_Gender = new System.Windows.Forms.LinkLabel();
            this.btn_NewGuestPlayer = new System.Windows.Forms.Button();
            this.dgv_PlayersGuest = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vloga1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Aktiven1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btn_Sodnik2New = new System.Windows.Forms.Button();
            this.gb_Result = new System.Windows.Forms.GroupBox();
            this.lbl_Result7MetrovkeText = new System.Windows.Forms.Label();
            this.lbl_Result7Metrovke = new System.Windows.Forms.Label();
            this.lbl_ResultPodaljsek2Text = new System.Windows.Forms.Label();
            this.lbl_ResultPodaljsek2 = new System.Windows.Forms.Label();
            this.lbl_ResultPodaljsek1Text = new System.Windows.Forms.Label();
            this.lbl_ResultPodaljsek1 = new System.Windows.Forms.Label();
            this.lbl_ResultPolcasText = new System.Windows.Forms.Label();
            this.lbl_ResultPolcas = new System.Windows.Forms.Label();
            this.lbl_ResultEnd = new System.Windows.Forms.Label();
            this.cbox_Sodnik1 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.num_Viewers = new System.Windows.Forms.NumericUpDown();
            this.ll_TeamType = new System.Windows.Forms.LinkLabel();
            this.btn_TimeMinus = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btn_NewHomePlayer = new System.Windows.Forms.Button();
            this.cbox_Zapisnikar = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.lbl_Period = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.gb_MostveniTimeout = new System.Windows.Forms.GroupBox();
            this.lbl_TimeoutB22 = new System.Windows.Forms.Label();
            this.lbl_TimeoutB21 = new System.Windows.Forms.Label();
            this.lbl_TimeoutB12 = new System.Windows.Forms.Label();
            this.lbl_TimeoutB11 = new System.Windows.Forms.Label();
            this.lbl_TimeoutA22 = new System.Windows.Forms.Label();
            this.lbl_TimeoutA21 = new System.Windows.Forms.Label();
            this.lbl_TimeoutA12 = new System.Windows.Forms.Label();
            this.lbl_TimeoutA11 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ll_Timeout_B22 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_B21 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_B12 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_B11 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_A22 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_A21 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_A12 = new System.Windows.Forms.LinkLabel();
            this.ll_Timeout_A11 = new System.Windows.Forms.LinkLabel();
            this.lbl_7MetersHome = new System.Windows.Forms.Label();
            this.lbl_Goals = new System.Windows.Forms.Label();
            this.btn_ZdravnikNew = new System.Windows.Forms.Button();
            this.btn_TimePlus = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.btn_SodnikNov = new System.Windows.Forms.Button();
            this.lbl_7MetersGuests = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lbl_Time = new System.Windows.Forms.Label();
            this.btn_DelegatNew = new System.Windows.Forms.Button();
            this.dgv_OfficialsHome = new System.Windows.Forms.DataGridView();
            this.id_oseba = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vloga2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Opomini = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Izkljucitev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Diskvalifikacija = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ll_Place = new System.Windows.Forms.LinkLabel();
            this.label16 = new System.Windows.Forms.Label();
            this.dt_Datum = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.lbl_IgranoVText = new System.Windows.Forms.Label();
            this.ll_IgranoV = new System.Windows.Forms.LinkLabel();
            this.ll_StatisticsPeer = new System.Windows.Forms.LinkLabel();
            this.dgv_OfficialsGuest = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tip2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgv_Events = new System.Windows.Forms.DataGridView();
            this.Id2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Minute = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Dogodek = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CanEdit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HasData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms_Events = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_Change = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.timer_LiveStats = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.pnl_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gb_Mode.SuspendLayout();
            this.gb_Time.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_Minute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PlayersHome)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PlayersGuest)).BeginInit();
            this.gb_Result.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Viewers)).BeginInit();
            this.gb_MostveniTimeout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfficialsHome)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfficialsGuest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Events)).BeginInit();
            this.cms_Events.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.datotekaToolStripMenuItem,
            this.tekmeToolStripMenuItem,
            this.tekmaToolStripMenuItem,
            this.statistikToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1192, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Click += new System.EventHandler(this.menuStrip1_Click);
            // 
            // datotekaToolStripMenuItem
            // 
            this.datotekaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.izhodToolStripMenuItem});
            this.datotekaToolStripMenuItem.Name = "datotekaToolStripMenuItem";
            this.datotekaToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.datotekaToolStripMenuItem.Text = "Datoteka";
            // 
            // izhodToolStripMenuItem
            // 
            this.izhodToolStripMenuItem.Name = "izhodToolStripMenuItem";
            this.izhodToolStripMenuItem.Size = new System.Drawing.Size(101, 22);
            this.izhodToolStripMenuItem.Text = "Izhod";
            this.izhodToolStripMenuItem.Click += new System.EventHandler(this.izhodToolStripMenuItem_Click);
            // 
            // tekmeToolStripMenuItem
            // 
            this.tekmeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cakajoceTekmeToolStripMenuItem,
            this.novaPraznaTekmaToolStripMenuItem});
            this.tekmeToolStripMenuItem.Name = "tekmeToolStripMenuItem";
            this.tekmeToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.tekmeToolStripMenuItem.Text = "Tekme";
            // 
            // cakajoceTekmeToolStripMenuItem
            // 
            this.cakajoceTekmeToolStripMenuItem.Name = "cakajoceTekmeToolStripMenuItem";
            this.cakajoceTekmeToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.cakajoceTekmeToolStripMenuItem.Text = "Moje tekme";
            this.cakajoceTekmeToolStripMenuItem.Click += new System.EventHandler(this.cakajoceTekmeToolStripMenuItem_Click);
            // 
            // novaPraznaTekmaToolStripMenuItem
            // 
            this.novaPraznaTekmaToolStripMenuItem.Name = "novaPraznaTekmaToolStripMenuItem";
            this.novaPraznaTekmaToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.novaPraznaTekmaToolStripMenuItem.Text = "Nova prazna tekma";
            this.novaPraznaTekmaToolStripMenuItem.Click += new System.EventHandler(this.novaPraznaTekmaToolStripMenuItem_Click);
            // 
            // tekmaToolStripMenuItem
            // 
            this.tekmaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zakljuciToolStripMenuItem,
            this.vrniVUporaboToolStripMenuItem,
            this.podpisiToolStripMenuItem,
            this.avtorizacijeToolStripMenuItem,
            this.infostatToolStripMenuItem,
            this.pdfToolStripMenuItem,
            this.toolStripSeparator1,
            this.closeMatchMenuItem,
            this.refreshToolStripMenuItem});
            this.tekmaToolStripMenuItem.Enabled = false;
            this.tekmaToolStripMenuItem.Name = "tekmaToolStripMenuItem";
            this.tekmaToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.tekmaToolStripMenuItem.Text = "Tekma";
            // 
            // zakljuciToolStripMenuItem
            // 
            this.zakljuciToolStripMenuItem.Name = "zakljuciToolStripMenuItem";
            this.zakljuciToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.zakljuciToolStripMenuItem.Text = "Zaključi";
            this.zakljuciToolStripMenuItem.Click += new System.EventHandler(this.zakljuciToolStripMenuItem_Click);
            // 
            // vrniVUporaboToolStripMenuItem
            // 
            this.vrniVUporaboToolStripMenuItem.Name = "vrniVUporaboToolStripMenuItem";
            this.vrniVUporaboToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.vrniVUporaboToolStripMenuItem.Text = "Vrni v uporabo";
            this.vrniVUporaboToolStripMenuItem.Click += new System.EventHandler(this.vrniVUporaboToolStripMenuItem_Click);
            // 
            // podpisiToolStripMenuItem
            // 
            this.podpisiToolStripMenuItem.Name = "podpisiToolStripMenuItem";
            this.podpisiToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.podpisiToolStripMenuItem.Text = "Avtorizacija";
            this.podpisiToolStripMenuItem.Click += new System.EventHandler(this.podpisiToolStripMenuItem_Click);
            // 
            // avtorizacijeToolStripMenuItem
            // 
            this.avtorizacijeToolStripMenuItem.Name = "avtorizacijeToolStripMenuItem";
            this.avtorizacijeToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.avtorizacijeToolStripMenuItem.Text = "-- Avtorizacije";
            this.avtorizacijeToolStripMenuItem.Visible = false;
            this.avtorizacijeToolStripMenuItem.Click += new System.EventHandler(this.avtorizacijeToolStripMenuItem_Click);
            // 
            // infostatToolStripMenuItem
            // 
            this.infostatToolStripMenuItem.Name = "infostatToolStripMenuItem";
            this.infostatToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.infostatToolStripMenuItem.Text = "Prenesi v Infostat";
            this.infostatToolStripMenuItem.Click += new System.EventHandler(this.infostatToolStripMenuItem_Click);
            // 
            // pdfToolStripMenuItem
            // 
            this.pdfToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uradniZapisnikToolStripMenuItem,
            this.statistikaToolStripMenuItem});
            this.pdfToolStripMenuItem.Name = "pdfToolStripMenuItem";
            this.pdfToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.pdfToolStripMenuItem.Text = "Pdf";
            // 
            // uradniZapisnikToolStripMenuItem
            // 
            this.uradniZapisnikToolStripMenuItem.Name = "uradniZapisnikToolStripMenuItem";
            this.uradniZapisnikToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.uradniZapisnikToolStripMenuItem.Text = "Uradni zapisnik";
            this.uradniZapisnikToolStripMenuItem.Click += new System.EventHandler(this.uradniZapisnikToolStripMenuItem_Click);
            // 
            // statistikaToolStripMenuItem
            // 
            this.statistikaToolStripMenuItem.Name = "statistikaToolStripMenuItem";
            this.statistikaToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.statistikaToolStripMenuItem.Text = "Statistika";
            this.statistikaToolStripMenuItem.Click += new System.EventHandler(this.statistikaToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(157, 6);
            // 
            // closeMatchMenuItem
            // 
            this.closeMatchMenuItem.Name = "closeMatchMenuItem";
            this.closeMatchMenuItem.Size = new System.Drawing.Size(160, 22);
            this.closeMatchMenuItem.Text = "Zapri tekmo";
            this.closeMatchMenuItem.Click += new System.EventHandler(this.closeMatchMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.refreshToolStripMenuItem.Text = "Obnovi";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // statistikToolStripMenuItem
            // 
            this.statistikToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.podatkiZaStatistikaToolStripMenuItem,
            this.podatkiOStatistikuToolStripMenuItem});
            this.statistikToolStripMenuItem.Name = "statistikToolStripMenuItem";
            this.statistikToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.statistikToolStripMenuItem.Text = "Statistik";
            // 
            // podatkiZaStatistikaToolStripMenuItem
            // 
            this.podatkiZaStatistikaToolStripMenuItem.Name = "podatkiZaStatistikaToolStripMenuItem";
            this.podatkiZaStatistikaToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.podatkiZaStatistikaToolStripMenuItem.Text = "Podatki za statistika";
            this.podatkiZaStatistikaToolStripMenuItem.Click += new System.EventHandler(this.podatkiZaStatistikaToolStripMenuItem_Click);
            // 
            // podatkiOStatistikuToolStripMenuItem
            // 
            this.podatkiOStatistikuToolStripMenuItem.Name = "podatkiOStatistikuToolStripMenuItem";
            this.podatkiOStatistikuToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.podatkiOStatistikuToolStripMenuItem.Text = "Podatki o statistiku";
            this.podatkiOStatistikuToolStripMenuItem.Click += new System.EventHandler(this.podatkiOStatistikuToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dokumentacijaToolStripMenuItem,
            this.oProgramuToolStripMenuItem,
            this.importMatchToolStripMenuItem,
            this.deaktivirajAplikacijoToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // dokumentacijaToolStripMenuItem
            // 
            this.dokumentacijaToolStripMenuItem.Name = "dokumentacijaToolStripMenuItem";
            this.dokumentacijaToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.dokumentacijaToolStripMenuItem.Text = "Dokumentacija";
            this.dokumentacijaToolStripMenuItem.Visible = false;
            this.dokumentacijaToolStripMenuItem.Click += new System.EventHandler(this.cmdDocumentation_Click);
            // 
            // oProgramuToolStripMenuItem
            // 
            this.oProgramuToolStripMenuItem.Name = "oProgramuToolStripMenuItem";
            this.oProgramuToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.oProgramuToolStripMenuItem.Text = "O programu";
            this.oProgramuToolStripMenuItem.Click += new System.EventHandler(this.cmdAbout_Click);
            // 
            // importMatchToolStripMenuItem
            // 
            this.importMatchToolStripMenuItem.Name = "importMatchToolStripMenuItem";
            this.importMatchToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.importMatchToolStripMenuItem.Text = "Import match";
            this.importMatchToolStripMenuItem.Visible = false;
            this.importMatchToolStripMenuItem.Click += new System.EventHandler(this.importMatchToolStripMenuItem_Click);
            // 
            // deaktivirajAplikacijoToolStripMenuItem
            // 
            this.deaktivirajAplikacijoToolStripMenuItem.Name = "deaktivirajAplikacijoToolStripMenuItem";
            this.deaktivirajAplikacijoToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.deaktivirajAplikacijoToolStripMenuItem.Text = "Deaktiviraj aplikacijo";
            this.deaktivirajAplikacijoToolStripMenuItem.Click += new System.EventHandler(this.deaktivirajAplikacijoToolStripMenuItem_Click);
            // 
            // pnl_Main
            // 
            this.pnl_Main.Controls.Add(this.splitContainer1);
            this.pnl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Main.Location = new System.Drawing.Point(0, 24);
            this.pnl_Main.Name = "pnl_Main";
            this.pnl_Main.Size = new System.Drawing.Size(1192, 700);
            this.pnl_Main.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.txt_Doctor);
            this.splitContainer1.Panel1.Controls.Add(this.label23);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_Recorder);
            this.splitContainer1.Panel1.Controls.Add(this.label22);
            this.splitContainer1.Panel1.Controls.Add(this.label21);
            this.splitContainer1.Panel1.Controls.Add(this.label20);
            this.splitContainer1.Panel1.Controls.Add(this.lblAvtoriziralB);
            this.splitContainer1.Panel1.Controls.Add(this.lblAvtoriziralA);
            this.splitContainer1.Panel1.Controls.Add(this.button1);
            this.splitContainer1.Panel1.Controls.Add(this.cb_LiveStatsEnable);
            this.splitContainer1.Panel1.Controls.Add(this.label19);
            this.splitContainer1.Panel1.Controls.Add(this.label18);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_Notice);
            this.splitContainer1.Panel1.Controls.Add(this.ll_Notice);
            this.splitContainer1.Panel1.Controls.Add(this.button2);
            this.splitContainer1.Panel1.Controls.Add(this.cbox_Delegat);
            this.splitContainer1.Panel1.Controls.Add(this.gb_Mode);
            this.splitContainer1.Panel1.Controls.Add(this.label7);
            this.splitContainer1.Panel1.Controls.Add(this.label15);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_MostvoAIme);
            this.splitContainer1.Panel1.Controls.Add(this.cbox_Sodnik2);
            this.splitContainer1.Panel1.Controls.Add(this.label14);
            this.splitContainer1.Panel1.Controls.Add(this.label8);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_MostvoBIme);
            this.splitContainer1.Panel1.Controls.Add(this.gb_Time);
            this.splitContainer1.Panel1.Controls.Add(this.ll_MatchType);
            this.splitContainer1.Panel1.Controls.Add(this.cbox_Casomerilec);
            this.splitContainer1.Panel1.Controls.Add(this.label13);
            this.splitContainer1.Panel1.Controls.Add(this.label6);
            this.splitContainer1.Panel1.Controls.Add(this.dgv_PlayersHome);
            this.splitContainer1.Panel1.Controls.Add(this.btn_CasomerilecNew);
            this.splitContainer1.Panel1.Controls.Add(this.ll_Gender);
            this.splitContainer1.Panel1.Controls.Add(this.btn_NewGuestPlayer);
            this.splitContainer1.Panel1.Controls.Add(this.dgv_PlayersGuest);
            this.splitContainer1.Panel1.Controls.Add(this.btn_Sodnik2New);
            this.splitContainer1.Panel1.Controls.Add(this.gb_Result);
            this.splitContainer1.Panel1.Controls.Add(this.cbox_Sodnik1);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            this.splitContainer1.Panel1.Controls.Add(this.num_Viewers);
            this.splitContainer1.Panel1.Controls.Add(this.ll_TeamType);
            this.splitContainer1.Panel1.Controls.Add(this.btn_TimeMinus);
            this.splitContainer1.Panel1.Controls.Add(this.label5);
            this.splitContainer1.Panel1.Controls.Add(this.btn_NewHomePlayer);
            this.splitContainer1.Panel1.Controls.Add(this.cbox_Zapisnikar);
            this.splitContainer1.Panel1.Controls.Add(this.label12);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_Period);
            this.splitContainer1.Panel1.Controls.Add(this.label9);
            this.splitContainer1.Panel1.Controls.Add(this.label10);
            this.splitContainer1.Panel1.Controls.Add(this.gb_MostveniTimeout);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_7MetersHome);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_Goals);
            this.splitContainer1.Panel1.Controls.Add(this.btn_ZdravnikNew);
            this.splitContainer1.Panel1.Controls.Add(this.btn_TimePlus);
            this.splitContainer1.Panel1.Controls.Add(this.label17);
            this.splitContainer1.Panel1.Controls.Add(this.btn_SodnikNov);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_7MetersGuests);
            this.splitContainer1.Panel1.Controls.Add(this.label11);
            this.splitContainer1.Panel1.Controls.Add(this.lbl_Time);
            this.splitContainer1.Panel1.Controls.Add(this.btn_DelegatNew);
            this.splitContainer1.Panel1.Controls.Add(this.dgv_OfficialsHome);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.ll_StatisticsPeer);
            this.splitContainer1.Panel1.Controls.Add(this.dgv_OfficialsGuest);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgv_Events);
            this.splitContainer1.Size = new System.Drawing.Size(1192, 700);
            this.splitContainer1.SplitterDistance = 986;
            this.splitContainer1.TabIndex = 61;
            // 
            // txt_Doctor
            // 
            this.txt_Doctor.Location = new System.Drawing.Point(776, 528);
            this.txt_Doctor.Name = "txt_Doctor";
            this.txt_Doctor.Size = new System.Drawing.Size(160, 20);
            this.txt_Doctor.TabIndex = 72;
            this.txt_Doctor.Leave += new System.EventHandler(this.txt_Doctor_Leave);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(720, 528);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(49, 13);
            this.label23.TabIndex = 71;
            this.label23.Text = "Zdravnik";
            // 
            // lbl_Recorder
            // 
            this.lbl_Recorder.AutoSize = true;
            this.lbl_Recorder.Location = new System.Drawing.Point(720, 672);
            this.lbl_Recorder.Name = "lbl_Recorder";
            this.lbl_Recorder.Size = new System.Drawing.Size(73, 13);
            this.lbl_Recorder.TabIndex = 70;
            this.lbl_Recorder.Text = "Spremljevalec";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label22.Location = new System.Drawing.Point(720, 128);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(86, 13);
            this.label22.TabIndex = 69;
            this.label22.Text = "Spremljevalci:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(784, 256);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(29, 13);
            this.label21.TabIndex = 68;
            this.label21.Text = "Avt.:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(784, 144);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(29, 13);
            this.label20.TabIndex = 67;
            this.label20.Text = "Avt.:";
            // 
            // lblAvtoriziralB
            // 
            this.lblAvtoriziralB.AutoSize = true;
            this.lblAvtoriziralB.Location = new System.Drawing.Point(816, 256);
            this.lblAvtoriziralB.Name = "lblAvtoriziralB";
            this.lblAvtoriziralB.Size = new System.Drawing.Size(78, 13);
            this.lblAvtoriziralB.TabIndex = 66;
            this.lblAvtoriziralB.Text = "[ni avtorizirano]";
            // 
            // lblAvtoriziralA
            // 
            this.lblAvtoriziralA.AutoSize = true;
            this.lblAvtoriziralA.Location = new System.Drawing.Point(816, 144);
            this.lblAvtoriziralA.Name = "lblAvtoriziralA";
            this.lblAvtoriziralA.Size = new System.Drawing.Size(78, 13);
            this.lblAvtoriziralA.TabIndex = 65;
            this.lblAvtoriziralA.Text = "[ni avtorizirano]";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(856, 88);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 64;
            this.button1.Text = "Debug";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_3);
            // 
            // cb_LiveStatsEnable
            // 
            this.cb_LiveStatsEnable.AutoSize = true;
            this.cb_LiveStatsEnable.Location = new System.Drawing.Point(863, 563);
            this.cb_LiveStatsEnable.Name = "cb_LiveStatsEnable";
            this.cb_LiveStatsEnable.Size = new System.Drawing.Size(73, 17);
            this.cb_LiveStatsEnable.TabIndex = 63;
            this.cb_LiveStatsEnable.Text = "Live Stats";
            this.cb_LiveStatsEnable.UseVisualStyleBackColor = true;
            this.cb_LiveStatsEnable.CheckedChanged += new System.EventHandler(this.cb_LiveStatsEnable_CheckedChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label19.Location = new System.Drawing.Point(720, 256);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(58, 13);
            this.label19.TabIndex = 62;
            this.label19.Text = "- ekipe B";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label18.Location = new System.Drawing.Point(720, 144);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(58, 13);
            this.label18.TabIndex = 61;
            this.label18.Text = "- ekipe A";
            // 
            // lbl_Notice
            // 
            this.lbl_Notice.AutoSize = true;
            this.lbl_Notice.Location = new System.Drawing.Point(720, 587);
            this.lbl_Notice.Name = "lbl_Notice";
            this.lbl_Notice.Size = new System.Drawing.Size(47, 13);
            this.lbl_Notice.TabIndex = 41;
            this.lbl_Notice.Text = "Opombe";
            // 
            // ll_Notice
            // 
            this.ll_Notice.AutoSize = true;
            this.ll_Notice.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ll_Notice.LinkColor = System.Drawing.Color.DimGray;
            this.ll_Notice.Location = new System.Drawing.Point(720, 608);
            this.ll_Notice.MaximumSize = new System.Drawing.Size(256, 30);
            this.ll_Notice.MinimumSize = new System.Drawing.Size(256, 30);
            this.ll_Notice.Name = "ll_Notice";
            this.ll_Notice.Size = new System.Drawing.Size(256, 30);
            this.ll_Notice.TabIndex = 42;
            this.ll_Notice.TabStop = true;
            this.ll_Notice.Text = "Opombe";
            this.ll_Notice.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Notice_LinkClicked);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(856, 56);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // cbox_Delegat
            // 
            this.cbox_Delegat.DisplayMember = "ime";
            this.cbox_Delegat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Delegat.FormattingEnabled = true;
            this.cbox_Delegat.Location = new System.Drawing.Point(776, 432);
            this.cbox_Delegat.Name = "cbox_Delegat";
            this.cbox_Delegat.Size = new System.Drawing.Size(160, 21);
            this.cbox_Delegat.TabIndex = 29;
            this.cbox_Delegat.ValueMember = "id";
            this.cbox_Delegat.SelectionChangeCommitted += new System.EventHandler(this.cbox_Delegat_SelectionChangeCommitted);
            // 
            // gb_Mode
            // 
            this.gb_Mode.Controls.Add(this.rb_ModeMatch);
            this.gb_Mode.Controls.Add(this.rb_ModeEdit);
            this.gb_Mode.Location = new System.Drawing.Point(8, 8);
            this.gb_Mode.Name = "gb_Mode";
            this.gb_Mode.Size = new System.Drawing.Size(208, 49);
            this.gb_Mode.TabIndex = 2;
            this.gb_Mode.TabStop = false;
            this.gb_Mode.Text = "Način dela";
            // 
            // rb_ModeMatch
            // 
            this.rb_ModeMatch.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_ModeMatch.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_ModeMatch.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.rb_ModeMatch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.rb_ModeMatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_ModeMatch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.rb_ModeMatch.Location = new System.Drawing.Point(112, 16);
            this.rb_ModeMatch.MinimumSize = new System.Drawing.Size(80, 0);
            this.rb_ModeMatch.Name = "rb_ModeMatch";
            this.rb_ModeMatch.Size = new System.Drawing.Size(88, 25);
            this.rb_ModeMatch.TabIndex = 3;
            this.rb_ModeMatch.Text = "Spremljanje";
            this.rb_ModeMatch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_ModeMatch.UseVisualStyleBackColor = true;
            this.rb_ModeMatch.CheckedChanged += new System.EventHandler(this.rb_ModeMatch_CheckedChanged);
            // 
            // rb_ModeEdit
            // 
            this.rb_ModeEdit.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_ModeEdit.Checked = true;
            this.rb_ModeEdit.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rb_ModeEdit.FlatAppearance.CheckedBackColor = System.Drawing.Color.Yellow;
            this.rb_ModeEdit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Yellow;
            this.rb_ModeEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb_ModeEdit.Location = new System.Drawing.Point(8, 16);
            this.rb_ModeEdit.MinimumSize = new System.Drawing.Size(80, 0);
            this.rb_ModeEdit.Name = "rb_ModeEdit";
            this.rb_ModeEdit.Size = new System.Drawing.Size(88, 25);
            this.rb_ModeEdit.TabIndex = 2;
            this.rb_ModeEdit.TabStop = true;
            this.rb_ModeEdit.Text = "Urejanje";
            this.rb_ModeEdit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_ModeEdit.UseVisualStyleBackColor = true;
            this.rb_ModeEdit.CheckedChanged += new System.EventHandler(this.rb_ModeEdit_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(720, 400);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(50, 13);
            this.label7.TabIndex = 22;
            this.label7.Text = "Sodnik B";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(720, 88);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(57, 13);
            this.label15.TabIndex = 52;
            this.label15.Text = "Kategorija:";
            // 
            // lbl_MostvoAIme
            // 
            this.lbl_MostvoAIme.AutoSize = true;
            this.lbl_MostvoAIme.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_MostvoAIme.Location = new System.Drawing.Point(8, 144);
            this.lbl_MostvoAIme.Name = "lbl_MostvoAIme";
            this.lbl_MostvoAIme.Size = new System.Drawing.Size(55, 15);
            this.lbl_MostvoAIme.TabIndex = 6;
            this.lbl_MostvoAIme.Text = "Ekipa A";
            // 
            // cbox_Sodnik2
            // 
            this.cbox_Sodnik2.DisplayMember = "ime";
            this.cbox_Sodnik2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Sodnik2.FormattingEnabled = true;
            this.cbox_Sodnik2.Location = new System.Drawing.Point(776, 400);
            this.cbox_Sodnik2.Name = "cbox_Sodnik2";
            this.cbox_Sodnik2.Size = new System.Drawing.Size(160, 21);
            this.cbox_Sodnik2.TabIndex = 24;
            this.cbox_Sodnik2.ValueMember = "id";
            this.cbox_Sodnik2.SelectionChangeCommitted += new System.EventHandler(this.cbox_Sodnik2_SelectionChangeCommitted);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(720, 72);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(31, 13);
            this.label14.TabIndex = 50;
            this.label14.Text = "Spol:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(720, 464);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 13);
            this.label8.TabIndex = 28;
            this.label8.Text = "Časomeri.";
            // 
            // lbl_MostvoBIme
            // 
            this.lbl_MostvoBIme.AutoSize = true;
            this.lbl_MostvoBIme.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_MostvoBIme.Location = new System.Drawing.Point(368, 144);
            this.lbl_MostvoBIme.Name = "lbl_MostvoBIme";
            this.lbl_MostvoBIme.Size = new System.Drawing.Size(56, 15);
            this.lbl_MostvoBIme.TabIndex = 8;
            this.lbl_MostvoBIme.Text = "Ekipa B";
            // 
            // gb_Time
            // 
            this.gb_Time.Controls.Add(this.tb_Minute);
            this.gb_Time.Controls.Add(this.btn_7metrovke);
            this.gb_Time.Controls.Add(this.btn_2podaljsek);
            this.gb_Time.Controls.Add(this.btn_1podaljsek);
            this.gb_Time.Controls.Add(this.btn_2polcas);
            this.gb_Time.Controls.Add(this.btn_1polcas);
            this.gb_Time.Controls.Add(this.btn_Time);
            this.gb_Time.Location = new System.Drawing.Point(8, 600);
            this.gb_Time.Name = "gb_Time";
            this.gb_Time.Size = new System.Drawing.Size(704, 88);
            this.gb_Time.TabIndex = 10;
            this.gb_Time.TabStop = false;
            this.gb_Time.Text = "Perioda/čas";
            // 
            // tb_Minute
            // 
            this.tb_Minute.AutoSize = false;
            this.tb_Minute.Enabled = false;
            this.tb_Minute.LargeChange = 1;
            this.tb_Minute.Location = new System.Drawing.Point(3, 40);
            this.tb_Minute.Name = "tb_Minute";
            this.tb_Minute.Size = new System.Drawing.Size(693, 40);
            this.tb_Minute.TabIndex = 21;
            this.tb_Minute.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tb_Minute.Scroll += new System.EventHandler(this.tb_Minute_Scroll);
            // 
            // btn_7metrovke
            // 
            this.btn_7metrovke.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_7metrovke.Location = new System.Drawing.Point(360, 16);
            this.btn_7metrovke.Name = "btn_7metrovke";
            this.btn_7metrovke.Size = new System.Drawing.Size(103, 24);
            this.btn_7metrovke.TabIndex = 6;
            this.btn_7metrovke.Text = "Sedemmetrovke";
            this.btn_7metrovke.UseVisualStyleBackColor = true;
            this.btn_7metrovke.Click += new System.EventHandler(this.btn_7metrovke_Click);
            // 
            // btn_2podaljsek
            // 
            this.btn_2podaljsek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_2podaljsek.Location = new System.Drawing.Point(272, 16);
            this.btn_2podaljsek.Name = "btn_2podaljsek";
            this.btn_2podaljsek.Size = new System.Drawing.Size(80, 24);
            this.btn_2podaljsek.TabIndex = 5;
            this.btn_2podaljsek.Text = "2.podaljšek";
            this.btn_2podaljsek.UseVisualStyleBackColor = true;
            this.btn_2podaljsek.Click += new System.EventHandler(this.btn_2podaljsek_Click);
            // 
            // btn_1podaljsek
            // 
            this.btn_1podaljsek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_1podaljsek.Location = new System.Drawing.Point(184, 16);
            this.btn_1podaljsek.Name = "btn_1podaljsek";
            this.btn_1podaljsek.Size = new System.Drawing.Size(80, 24);
            this.btn_1podaljsek.TabIndex = 4;
            this.btn_1podaljsek.Text = "1.podaljšek";
            this.btn_1podaljsek.UseVisualStyleBackColor = true;
            this.btn_1podaljsek.Click += new System.EventHandler(this.btn_1podaljsek_Click);
            // 
            // btn_2polcas
            // 
            this.btn_2polcas.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_2polcas.Location = new System.Drawing.Point(96, 16);
            this.btn_2polcas.Name = "btn_2polcas";
            this.btn_2polcas.Size = new System.Drawing.Size(80, 24);
            this.btn_2polcas.TabIndex = 3;
            this.btn_2polcas.Text = "2.polčas";
            this.btn_2polcas.UseVisualStyleBackColor = true;
            this.btn_2polcas.Click += new System.EventHandler(this.btn_2polcas_Click);
            // 
            // btn_1polcas
            // 
            this.btn_1polcas.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_1polcas.Location = new System.Drawing.Point(8, 16);
            this.btn_1polcas.Name = "btn_1polcas";
            this.btn_1polcas.Size = new System.Drawing.Size(80, 24);
            this.btn_1polcas.TabIndex = 2;
            this.btn_1polcas.Text = "1.polčas";
            this.btn_1polcas.UseVisualStyleBackColor = true;
            this.btn_1polcas.Click += new System.EventHandler(this.btn_1polcas_Click);
            // 
            // btn_Time
            // 
            this.btn_Time.BackColor = System.Drawing.Color.Yellow;
            this.btn_Time.Enabled = false;
            this.btn_Time.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Time.ForeColor = System.Drawing.Color.Black;
            this.btn_Time.Location = new System.Drawing.Point(616, 16);
            this.btn_Time.Name = "btn_Time";
            this.btn_Time.Size = new System.Drawing.Size(80, 24);
            this.btn_Time.TabIndex = 0;
            this.btn_Time.Text = "Začetek";
            this.btn_Time.UseVisualStyleBackColor = false;
            this.btn_Time.Click += new System.EventHandler(this.btn_Time_Click);
            // 
            // ll_MatchType
            // 
            this.ll_MatchType.AutoSize = true;
            this.ll_MatchType.LinkColor = System.Drawing.Color.DimGray;
            this.ll_MatchType.Location = new System.Drawing.Point(776, 56);
            this.ll_MatchType.Name = "ll_MatchType";
            this.ll_MatchType.Size = new System.Drawing.Size(55, 13);
            this.ll_MatchType.TabIndex = 54;
            this.ll_MatchType.TabStop = true;
            this.ll_MatchType.Text = "linkLabel1";
            this.ll_MatchType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_MatchType_LinkClicked);
            // 
            // cbox_Casomerilec
            // 
            this.cbox_Casomerilec.DisplayMember = "ime";
            this.cbox_Casomerilec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Casomerilec.FormattingEnabled = true;
            this.cbox_Casomerilec.Location = new System.Drawing.Point(776, 464);
            this.cbox_Casomerilec.Name = "cbox_Casomerilec";
            this.cbox_Casomerilec.Size = new System.Drawing.Size(160, 21);
            this.cbox_Casomerilec.TabIndex = 30;
            this.cbox_Casomerilec.ValueMember = "id";
            this.cbox_Casomerilec.SelectionChangeCommitted += new System.EventHandler(this.cbox_Casomerilec_SelectionChangeCommitted);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(720, 56);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(25, 13);
            this.label13.TabIndex = 48;
            this.label13.Text = "Tip:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(720, 371);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 13);
            this.label6.TabIndex = 21;
            this.label6.Text = "Sodnik A";
            // 
            // dgv_PlayersHome
            // 
            this.dgv_PlayersHome.AllowUserToAddRows = false;
            this.dgv_PlayersHome.AllowUserToDeleteRows = false;
            this.dgv_PlayersHome.AllowUserToResizeRows = false;
            this.dgv_PlayersHome.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_PlayersHome.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_PlayersHome.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.DressNb,
            this.LicenseNbs,
            this.Name1,
            this.Vloga,
            this.Aktiven,
            this.opomin,
            this.izkljucitve,
            this.diskvalifikacije,
            this.zadetki,
            this.skupaj});
            this.dgv_PlayersHome.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_PlayersHome.Location = new System.Drawing.Point(8, 168);
            this.dgv_PlayersHome.MultiSelect = false;
            this.dgv_PlayersHome.Name = "dgv_PlayersHome";
            this.dgv_PlayersHome.RowHeadersVisible = false;
            this.dgv_PlayersHome.RowTemplate.Height = 20;
            this.dgv_PlayersHome.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_PlayersHome.Size = new System.Drawing.Size(344, 344);
            this.dgv_PlayersHome.TabIndex = 14;
            this.dgv_PlayersHome.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_PlayersHome_CellContentClick);
            this.dgv_PlayersHome.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dgv_PlayersHome_RowPrePaint);
            this.dgv_PlayersHome.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_PlayersHome_KeyDown);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.FillWeight = 50F;
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.Visible = false;
            // 
            // DressNb
            // 
            this.DressNb.DataPropertyName = "DressNb";
            this.DressNb.FillWeight = 48.50536F;
            this.DressNb.HeaderText = "Št.";
            this.DressNb.Name = "DressNb";
            // 
            // LicenseNbs
            // 
            this.LicenseNbs.DataPropertyName = "LicenseNb";
            this.LicenseNbs.FillWeight = 48.50536F;
            this.LicenseNbs.HeaderText = "Licenca";
            this.LicenseNbs.Name = "LicenseNbs";
            // 
            // Name1
            // 
            this.Name1.DataPropertyName = "Name";
            this.Name1.FillWeight = 194.0214F;
            this.Name1.HeaderText = "Ime";
            this.Name1.Name = "Name1";
            // 
            // Vloga
            // 
            this.Vloga.DataPropertyName = "Role";
            this.Vloga.FillWeight = 97.01072F;
            this.Vloga.HeaderText = "Vloga";
            this.Vloga.Name = "Vloga";
            // 
            // Aktiven
            // 
            this.Aktiven.DataPropertyName = "IsActiveAsNum";
            this.Aktiven.FillWeight = 97.01072F;
            this.Aktiven.HeaderText = "Aktiven";
            this.Aktiven.Name = "Aktiven";
            // 
            // opomin
            // 
            this.opomin.DataPropertyName = "RemindersAll";
            this.opomin.FillWeight = 60F;
            this.opomin.HeaderText = "Opomin";
            this.opomin.Name = "opomin";
            // 
            // izkljucitve
            // 
            this.izkljucitve.DataPropertyName = "SuspensionsAll";
            this.izkljucitve.FillWeight = 97.01072F;
            this.izkljucitve.HeaderText = "Izključitve";
            this.izkljucitve.Name = "izkljucitve";
            // 
            // diskvalifikacije
            // 
            this.diskvalifikacije.DataPropertyName = "DisqualificationsAll";
            this.diskvalifikacije.FillWeight = 60F;
            this.diskvalifikacije.HeaderText = "Diskvalifikacije";
            this.diskvalifikacije.Name = "diskvalifikacije";
            // 
            // zadetki
            // 
            this.zadetki.DataPropertyName = "GoalsAll";
            this.zadetki.FillWeight = 160F;
            this.zadetki.HeaderText = "Zadetki";
            this.zadetki.Name = "zadetki";
            // 
            // skupaj
            // 
            this.skupaj.DataPropertyName = "GoalsNb";
            this.skupaj.FillWeight = 60F;
            this.skupaj.HeaderText = "Skupaj";
            this.skupaj.Name = "skupaj";
            // 
            // btn_CasomerilecNew
            // 
            this.btn_CasomerilecNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_CasomerilecNew.Location = new System.Drawing.Point(944, 464);
            this.btn_CasomerilecNew.Name = "btn_CasomerilecNew";
            this.btn_CasomerilecNew.Size = new System.Drawing.Size(32, 20);
            this.btn_CasomerilecNew.TabIndex = 39;
            this.btn_CasomerilecNew.Text = "...";
            this.btn_CasomerilecNew.UseVisualStyleBackColor = true;
            this.btn_CasomerilecNew.Click += new System.EventHandler(this.btn_CasomerilecNew_Click);
            // 
            // ll_Gender
            // 
            this.ll_Gender.AutoSize = true;
            this.ll_Gender.LinkColor = System.Drawing.Color.DimGray;
            this.ll_Gender.Location = new System.Drawing.Point(776, 72);
            this.ll_Gender.Name = "ll_Gender";
            this.ll_Gender.Size = new System.Drawing.Size(55, 13);
            this.ll_Gender.TabIndex = 55;
            this.ll_Gender.TabStop = true;
            this.ll_Gender.Text = "linkLabel1";
            this.ll_Gender.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_MatchType_LinkClicked);
            // 
            // btn_NewGuestPlayer
            // 
            this.btn_NewGuestPlayer.Location = new System.Drawing.Point(656, 144);
            this.btn_NewGuestPlayer.Name = "btn_NewGuestPlayer";
            this.btn_NewGuestPlayer.Size = new System.Drawing.Size(56, 24);
            this.btn_NewGuestPlayer.TabIndex = 36;
            this.btn_NewGuestPlayer.Text = "Nov";
            this.btn_NewGuestPlayer.UseVisualStyleBackColor = true;
            this.btn_NewGuestPlayer.Click += new System.EventHandler(this.button1_Click);
            // 
            // dgv_PlayersGuest
            // 
            this.dgv_PlayersGuest.AllowUserToAddRows = false;
            this.dgv_PlayersGuest.AllowUserToDeleteRows = false;
            this.dgv_PlayersGuest.AllowUserToResizeRows = false;
            this.dgv_PlayersGuest.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_PlayersGuest.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_PlayersGuest.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn4,
            this.Vloga1,
            this.Aktiven1,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9});
            this.dgv_PlayersGuest.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_PlayersGuest.Location = new System.Drawing.Point(368, 168);
            this.dgv_PlayersGuest.Name = "dgv_PlayersGuest";
            this.dgv_PlayersGuest.RowHeadersVisible = false;
            this.dgv_PlayersGuest.RowTemplate.Height = 20;
            this.dgv_PlayersGuest.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_PlayersGuest.Size = new System.Drawing.Size(344, 344);
            this.dgv_PlayersGuest.TabIndex = 15;
            this.dgv_PlayersGuest.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_PlayersGuest_CellContentClick);
            this.dgv_PlayersGuest.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dgv_PlayersGuest_RowPrePaint);
            this.dgv_PlayersGuest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_PlayersGuest_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "id";
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            this.dataGridViewTextBoxColumn1.HeaderText = "id";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "DressNb";
            this.dataGridViewTextBoxColumn3.FillWeight = 50F;
            this.dataGridViewTextBoxColumn3.HeaderText = "Št.";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "LicenseNb";
            this.dataGridViewTextBoxColumn2.FillWeight = 50F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Licenca";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn4.FillWeight = 200F;
            this.dataGridViewTextBoxColumn4.HeaderText = "Ime";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // Vloga1
            // 
            this.Vloga1.DataPropertyName = "Role";
            this.Vloga1.HeaderText = "Vloga";
            this.Vloga1.Name = "Vloga1";
            // 
            // Aktiven1
            // 
            this.Aktiven1.DataPropertyName = "IsActiveAsNum";
            this.Aktiven1.HeaderText = "Aktiven";
            this.Aktiven1.Name = "Aktiven1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "RemindersAll";
            this.dataGridViewTextBoxColumn5.FillWeight = 60F;
            this.dataGridViewTextBoxColumn5.HeaderText = "Opomin";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "SuspensionsAll";
            this.dataGridViewTextBoxColumn6.HeaderText = "Izključitve";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "DisqualificationsAll";
            this.dataGridViewTextBoxColumn7.FillWeight = 60F;
            this.dataGridViewTextBoxColumn7.HeaderText = "Diskvalifikacije";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "GoalsAll";
            this.dataGridViewTextBoxColumn8.FillWeight = 160F;
            this.dataGridViewTextBoxColumn8.HeaderText = "Zadetki";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "GoalsNb";
            this.dataGridViewTextBoxColumn9.FillWeight = 60F;
            this.dataGridViewTextBoxColumn9.HeaderText = "Skupaj";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            // 
            // btn_Sodnik2New
            // 
            this.btn_Sodnik2New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_Sodnik2New.Location = new System.Drawing.Point(944, 400);
            this.btn_Sodnik2New.Name = "btn_Sodnik2New";
            this.btn_Sodnik2New.Size = new System.Drawing.Size(32, 20);
            this.btn_Sodnik2New.TabIndex = 40;
            this.btn_Sodnik2New.Text = "...";
            this.btn_Sodnik2New.UseVisualStyleBackColor = true;
            this.btn_Sodnik2New.Click += new System.EventHandler(this.btn_SodnikNov2_Click);
            // 
            // gb_Result
            // 
            this.gb_Result.Controls.Add(this.lbl_Result7MetrovkeText);
            this.gb_Result.Controls.Add(this.lbl_Result7Metrovke);
            this.gb_Result.Controls.Add(this.lbl_ResultPodaljsek2Text);
            this.gb_Result.Controls.Add(this.lbl_ResultPodaljsek2);
            this.gb_Result.Controls.Add(this.lbl_ResultPodaljsek1Text);
            this.gb_Result.Controls.Add(this.lbl_ResultPodaljsek1);
            this.gb_Result.Controls.Add(this.lbl_ResultPolcasText);
            this.gb_Result.Controls.Add(this.lbl_ResultPolcas);
            this.gb_Result.Controls.Add(this.lbl_ResultEnd);
            this.gb_Result.Location = new System.Drawing.Point(8, 96);
            this.gb_Result.Name = "gb_Result";
            this.gb_Result.Size = new System.Drawing.Size(704, 42);
            this.gb_Result.TabIndex = 13;
            this.gb_Result.TabStop = false;
            this.gb_Result.Text = "Rezultat";
            // 
            // lbl_Result7MetrovkeText
            // 
            this.lbl_Result7MetrovkeText.AutoSize = true;
            this.lbl_Result7MetrovkeText.Location = new System.Drawing.Point(376, 16);
            this.lbl_Result7MetrovkeText.Name = "lbl_Result7MetrovkeText";
            this.lbl_Result7MetrovkeText.Size = new System.Drawing.Size(87, 13);
            this.lbl_Result7MetrovkeText.TabIndex = 8;
            this.lbl_Result7MetrovkeText.Text = "Sedemmetrovke:";
            this.lbl_Result7MetrovkeText.Visible = false;
            // 
            // lbl_Result7Metrovke
            // 
            this.lbl_Result7Metrovke.AutoSize = true;
            this.lbl_Result7Metrovke.Location = new System.Drawing.Point(464, 16);
            this.lbl_Result7Metrovke.Name = "lbl_Result7Metrovke";
            this.lbl_Result7Metrovke.Size = new System.Drawing.Size(22, 13);
            this.lbl_Result7Metrovke.TabIndex = 7;
            this.lbl_Result7Metrovke.Text = "0:0";
            this.lbl_Result7Metrovke.Visible = false;
            // 
            // lbl_ResultPodaljsek2Text
            // 
            this.lbl_ResultPodaljsek2Text.AutoSize = true;
            this.lbl_ResultPodaljsek2Text.Location = new System.Drawing.Point(272, 16);
            this.lbl_ResultPodaljsek2Text.Name = "lbl_ResultPodaljsek2Text";
            this.lbl_ResultPodaljsek2Text.Size = new System.Drawing.Size(64, 13);
            this.lbl_ResultPodaljsek2Text.TabIndex = 6;
            this.lbl_ResultPodaljsek2Text.Text = "2.podaljšek:";
            this.lbl_ResultPodaljsek2Text.Visible = false;
            // 
            // lbl_ResultPodaljsek2
            // 
            this.lbl_ResultPodaljsek2.AutoSize = true;
            this.lbl_ResultPodaljsek2.Location = new System.Drawing.Point(336, 16);
            this.lbl_ResultPodaljsek2.Name = "lbl_ResultPodaljsek2";
            this.lbl_ResultPodaljsek2.Size = new System.Drawing.Size(22, 13);
            this.lbl_ResultPodaljsek2.TabIndex = 5;
            this.lbl_ResultPodaljsek2.Text = "0:0";
            this.lbl_ResultPodaljsek2.Visible = false;
            // 
            // lbl_ResultPodaljsek1Text
            // 
            this.lbl_ResultPodaljsek1Text.AutoSize = true;
            this.lbl_ResultPodaljsek1Text.Location = new System.Drawing.Point(168, 16);
            this.lbl_ResultPodaljsek1Text.Name = "lbl_ResultPodaljsek1Text";
            this.lbl_ResultPodaljsek1Text.Size = new System.Drawing.Size(64, 13);
            this.lbl_ResultPodaljsek1Text.TabIndex = 4;
            this.lbl_ResultPodaljsek1Text.Text = "1.podaljšek:";
            this.lbl_ResultPodaljsek1Text.Visible = false;
            // 
            // lbl_ResultPodaljsek1
            // 
            this.lbl_ResultPodaljsek1.AutoSize = true;
            this.lbl_ResultPodaljsek1.Location = new System.Drawing.Point(232, 16);
            this.lbl_ResultPodaljsek1.Name = "lbl_ResultPodaljsek1";
            this.lbl_ResultPodaljsek1.Size = new System.Drawing.Size(22, 13);
            this.lbl_ResultPodaljsek1.TabIndex = 3;
            this.lbl_ResultPodaljsek1.Text = "0:0";
            this.lbl_ResultPodaljsek1.Visible = false;
            // 
            // lbl_ResultPolcasText
            // 
            this.lbl_ResultPolcasText.AutoSize = true;
            this.lbl_ResultPolcasText.Location = new System.Drawing.Point(80, 16);
            this.lbl_ResultPolcasText.Name = "lbl_ResultPolcasText";
            this.lbl_ResultPolcasText.Size = new System.Drawing.Size(42, 13);
            this.lbl_ResultPolcasText.TabIndex = 2;
            this.lbl_ResultPolcasText.Text = "Polčas:";
            this.lbl_ResultPolcasText.Visible = false;
            // 
            // lbl_ResultPolcas
            // 
            this.lbl_ResultPolcas.AutoSize = true;
            this.lbl_ResultPolcas.Location = new System.Drawing.Point(128, 16);
            this.lbl_ResultPolcas.Name = "lbl_ResultPolcas";
            this.lbl_ResultPolcas.Size = new System.Drawing.Size(22, 13);
            this.lbl_ResultPolcas.TabIndex = 1;
            this.lbl_ResultPolcas.Text = "0:0";
            this.lbl_ResultPolcas.Visible = false;
            // 
            // lbl_ResultEnd
            // 
            this.lbl_ResultEnd.AutoSize = true;
            this.lbl_ResultEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_ResultEnd.Location = new System.Drawing.Point(8, 16);
            this.lbl_ResultEnd.Name = "lbl_ResultEnd";
            this.lbl_ResultEnd.Size = new System.Drawing.Size(54, 20);
            this.lbl_ResultEnd.TabIndex = 0;
            this.lbl_ResultEnd.Text = "10:20";
            // 
            // cbox_Sodnik1
            // 
            this.cbox_Sodnik1.DisplayMember = "ime";
            this.cbox_Sodnik1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Sodnik1.FormattingEnabled = true;
            this.cbox_Sodnik1.Location = new System.Drawing.Point(776, 368);
            this.cbox_Sodnik1.Name = "cbox_Sodnik1";
            this.cbox_Sodnik1.Size = new System.Drawing.Size(160, 21);
            this.cbox_Sodnik1.TabIndex = 23;
            this.cbox_Sodnik1.ValueMember = "id";
            this.cbox_Sodnik1.SelectionChangeCommitted += new System.EventHandler(this.cbox_Sodnik1_SelectionChangeCommitted);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 520);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "7m, moštvo A:";
            // 
            // num_Viewers
            // 
            this.num_Viewers.Location = new System.Drawing.Point(784, 560);
            this.num_Viewers.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.num_Viewers.Name = "num_Viewers";
            this.num_Viewers.Size = new System.Drawing.Size(62, 20);
            this.num_Viewers.TabIndex = 47;
            this.num_Viewers.ValueChanged += new System.EventHandler(this.num_Viewers_ValueChanged);
            // 
            // ll_TeamType
            // 
            this.ll_TeamType.AutoSize = true;
            this.ll_TeamType.LinkColor = System.Drawing.Color.DimGray;
            this.ll_TeamType.Location = new System.Drawing.Point(776, 88);
            this.ll_TeamType.Name = "ll_TeamType";
            this.ll_TeamType.Size = new System.Drawing.Size(55, 13);
            this.ll_TeamType.TabIndex = 56;
            this.ll_TeamType.TabStop = true;
            this.ll_TeamType.Text = "linkLabel1";
            this.ll_TeamType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_MatchType_LinkClicked);
            // 
            // btn_TimeMinus
            // 
            this.btn_TimeMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_TimeMinus.Location = new System.Drawing.Point(720, 16);
            this.btn_TimeMinus.Name = "btn_TimeMinus";
            this.btn_TimeMinus.Size = new System.Drawing.Size(40, 32);
            this.btn_TimeMinus.TabIndex = 60;
            this.btn_TimeMinus.Text = "<";
            this.btn_TimeMinus.UseVisualStyleBackColor = true;
            this.btn_TimeMinus.Click += new System.EventHandler(this.button1_Click_2);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 536);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "7m, moštvo B:";
            // 
            // btn_NewHomePlayer
            // 
            this.btn_NewHomePlayer.Location = new System.Drawing.Point(296, 144);
            this.btn_NewHomePlayer.Name = "btn_NewHomePlayer";
            this.btn_NewHomePlayer.Size = new System.Drawing.Size(56, 24);
            this.btn_NewHomePlayer.TabIndex = 35;
            this.btn_NewHomePlayer.Text = "Nov";
            this.btn_NewHomePlayer.UseVisualStyleBackColor = true;
            this.btn_NewHomePlayer.Click += new System.EventHandler(this.btn_NewHomePLayer_Click);
            // 
            // cbox_Zapisnikar
            // 
            this.cbox_Zapisnikar.DisplayMember = "ime";
            this.cbox_Zapisnikar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Zapisnikar.FormattingEnabled = true;
            this.cbox_Zapisnikar.Location = new System.Drawing.Point(776, 496);
            this.cbox_Zapisnikar.Name = "cbox_Zapisnikar";
            this.cbox_Zapisnikar.Size = new System.Drawing.Size(160, 21);
            this.cbox_Zapisnikar.TabIndex = 44;
            this.cbox_Zapisnikar.ValueMember = "id";
            this.cbox_Zapisnikar.SelectionChangeCommitted += new System.EventHandler(this.cbox_Zapisnikar_SelectionChangeCommitted);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(720, 560);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(55, 13);
            this.label12.TabIndex = 46;
            this.label12.Text = "Gledalcev";
            // 
            // lbl_Period
            // 
            this.lbl_Period.AutoSize = true;
            this.lbl_Period.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Period.Location = new System.Drawing.Point(8, 64);
            this.lbl_Period.Name = "lbl_Period";
            this.lbl_Period.Size = new System.Drawing.Size(84, 24);
            this.lbl_Period.TabIndex = 12;
            this.lbl_Period.Text = "[perioda]";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(720, 432);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(44, 13);
            this.label9.TabIndex = 27;
            this.label9.Text = "Delegat";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(720, 496);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 13);
            this.label10.TabIndex = 43;
            this.label10.Text = "Zapisnikar";
            // 
            // gb_MostveniTimeout
            // 
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutB22);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutB21);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutB12);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutB11);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutA22);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutA21);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutA12);
            this.gb_MostveniTimeout.Controls.Add(this.lbl_TimeoutA11);
            this.gb_MostveniTimeout.Controls.Add(this.label2);
            this.gb_MostveniTimeout.Controls.Add(this.label1);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_B22);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_B21);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_B12);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_B11);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_A22);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_A21);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_A12);
            this.gb_MostveniTimeout.Controls.Add(this.ll_Timeout_A11);
            this.gb_MostveniTimeout.Location = new System.Drawing.Point(224, 8);
            this.gb_MostveniTimeout.Name = "gb_MostveniTimeout";
            this.gb_MostveniTimeout.Size = new System.Drawing.Size(288, 86);
            this.gb_MostveniTimeout.TabIndex = 3;
            this.gb_MostveniTimeout.TabStop = false;
            this.gb_MostveniTimeout.Text = "Moštveni time-out";
            // 
            // lbl_TimeoutB22
            // 
            this.lbl_TimeoutB22.AutoSize = true;
            this.lbl_TimeoutB22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutB22.Location = new System.Drawing.Point(224, 64);
            this.lbl_TimeoutB22.Name = "lbl_TimeoutB22";
            this.lbl_TimeoutB22.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutB22.TabIndex = 17;
            this.lbl_TimeoutB22.Text = "-";
            // 
            // lbl_TimeoutB21
            // 
            this.lbl_TimeoutB21.AutoSize = true;
            this.lbl_TimeoutB21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutB21.Location = new System.Drawing.Point(224, 48);
            this.lbl_TimeoutB21.Name = "lbl_TimeoutB21";
            this.lbl_TimeoutB21.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutB21.TabIndex = 16;
            this.lbl_TimeoutB21.Text = "-";
            // 
            // lbl_TimeoutB12
            // 
            this.lbl_TimeoutB12.AutoSize = true;
            this.lbl_TimeoutB12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutB12.Location = new System.Drawing.Point(224, 32);
            this.lbl_TimeoutB12.Name = "lbl_TimeoutB12";
            this.lbl_TimeoutB12.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutB12.TabIndex = 15;
            this.lbl_TimeoutB12.Text = "-";
            // 
            // lbl_TimeoutB11
            // 
            this.lbl_TimeoutB11.AutoSize = true;
            this.lbl_TimeoutB11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutB11.Location = new System.Drawing.Point(224, 16);
            this.lbl_TimeoutB11.Name = "lbl_TimeoutB11";
            this.lbl_TimeoutB11.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutB11.TabIndex = 14;
            this.lbl_TimeoutB11.Text = "-";
            // 
            // lbl_TimeoutA22
            // 
            this.lbl_TimeoutA22.AutoSize = true;
            this.lbl_TimeoutA22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutA22.Location = new System.Drawing.Point(88, 64);
            this.lbl_TimeoutA22.Name = "lbl_TimeoutA22";
            this.lbl_TimeoutA22.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutA22.TabIndex = 13;
            this.lbl_TimeoutA22.Text = "-";
            // 
            // lbl_TimeoutA21
            // 
            this.lbl_TimeoutA21.AutoSize = true;
            this.lbl_TimeoutA21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutA21.Location = new System.Drawing.Point(88, 48);
            this.lbl_TimeoutA21.Name = "lbl_TimeoutA21";
            this.lbl_TimeoutA21.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutA21.TabIndex = 12;
            this.lbl_TimeoutA21.Text = "-";
            // 
            // lbl_TimeoutA12
            // 
            this.lbl_TimeoutA12.AutoSize = true;
            this.lbl_TimeoutA12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutA12.Location = new System.Drawing.Point(88, 32);
            this.lbl_TimeoutA12.Name = "lbl_TimeoutA12";
            this.lbl_TimeoutA12.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutA12.TabIndex = 11;
            this.lbl_TimeoutA12.Text = "-";
            // 
            // lbl_TimeoutA11
            // 
            this.lbl_TimeoutA11.AutoSize = true;
            this.lbl_TimeoutA11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_TimeoutA11.Location = new System.Drawing.Point(88, 16);
            this.lbl_TimeoutA11.Name = "lbl_TimeoutA11";
            this.lbl_TimeoutA11.Size = new System.Drawing.Size(11, 13);
            this.lbl_TimeoutA11.TabIndex = 10;
            this.lbl_TimeoutA11.Text = "-";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.Location = new System.Drawing.Point(144, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "B";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "A";
            // 
            // ll_Timeout_B22
            // 
            this.ll_Timeout_B22.AutoSize = true;
            this.ll_Timeout_B22.Location = new System.Drawing.Point(168, 64);
            this.ll_Timeout_B22.Name = "ll_Timeout_B22";
            this.ll_Timeout_B22.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_B22.TabIndex = 7;
            this.ll_Timeout_B22.TabStop = true;
            this.ll_Timeout_B22.Text = "2.polčas";
            this.ll_Timeout_B22.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_B21
            // 
            this.ll_Timeout_B21.AutoSize = true;
            this.ll_Timeout_B21.Location = new System.Drawing.Point(168, 48);
            this.ll_Timeout_B21.Name = "ll_Timeout_B21";
            this.ll_Timeout_B21.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_B21.TabIndex = 6;
            this.ll_Timeout_B21.TabStop = true;
            this.ll_Timeout_B21.Text = "2.polčas";
            this.ll_Timeout_B21.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_B12
            // 
            this.ll_Timeout_B12.AutoSize = true;
            this.ll_Timeout_B12.Location = new System.Drawing.Point(168, 32);
            this.ll_Timeout_B12.Name = "ll_Timeout_B12";
            this.ll_Timeout_B12.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_B12.TabIndex = 5;
            this.ll_Timeout_B12.TabStop = true;
            this.ll_Timeout_B12.Text = "1.polčas";
            this.ll_Timeout_B12.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_B11
            // 
            this.ll_Timeout_B11.AutoSize = true;
            this.ll_Timeout_B11.Location = new System.Drawing.Point(168, 16);
            this.ll_Timeout_B11.Name = "ll_Timeout_B11";
            this.ll_Timeout_B11.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_B11.TabIndex = 4;
            this.ll_Timeout_B11.TabStop = true;
            this.ll_Timeout_B11.Text = "1.polčas";
            this.ll_Timeout_B11.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_A22
            // 
            this.ll_Timeout_A22.AutoSize = true;
            this.ll_Timeout_A22.Location = new System.Drawing.Point(32, 64);
            this.ll_Timeout_A22.Name = "ll_Timeout_A22";
            this.ll_Timeout_A22.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_A22.TabIndex = 3;
            this.ll_Timeout_A22.TabStop = true;
            this.ll_Timeout_A22.Text = "2.polčas";
            this.ll_Timeout_A22.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_A21
            // 
            this.ll_Timeout_A21.AutoSize = true;
            this.ll_Timeout_A21.Location = new System.Drawing.Point(32, 48);
            this.ll_Timeout_A21.Name = "ll_Timeout_A21";
            this.ll_Timeout_A21.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_A21.TabIndex = 2;
            this.ll_Timeout_A21.TabStop = true;
            this.ll_Timeout_A21.Text = "2.polčas";
            this.ll_Timeout_A21.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_A12
            // 
            this.ll_Timeout_A12.AutoSize = true;
            this.ll_Timeout_A12.Location = new System.Drawing.Point(32, 32);
            this.ll_Timeout_A12.Name = "ll_Timeout_A12";
            this.ll_Timeout_A12.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_A12.TabIndex = 1;
            this.ll_Timeout_A12.TabStop = true;
            this.ll_Timeout_A12.Text = "1.polčas";
            this.ll_Timeout_A12.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // ll_Timeout_A11
            // 
            this.ll_Timeout_A11.AutoSize = true;
            this.ll_Timeout_A11.Location = new System.Drawing.Point(32, 16);
            this.ll_Timeout_A11.Name = "ll_Timeout_A11";
            this.ll_Timeout_A11.Size = new System.Drawing.Size(47, 13);
            this.ll_Timeout_A11.TabIndex = 0;
            this.ll_Timeout_A11.TabStop = true;
            this.ll_Timeout_A11.Text = "1.polčas";
            this.ll_Timeout_A11.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_Timeout_A11_LinkClicked);
            // 
            // lbl_7MetersHome
            // 
            this.lbl_7MetersHome.AutoSize = true;
            this.lbl_7MetersHome.Location = new System.Drawing.Point(88, 520);
            this.lbl_7MetersHome.MaximumSize = new System.Drawing.Size(624, 0);
            this.lbl_7MetersHome.Name = "lbl_7MetersHome";
            this.lbl_7MetersHome.Size = new System.Drawing.Size(59, 13);
            this.lbl_7MetersHome.TabIndex = 19;
            this.lbl_7MetersHome.Text = "11/2, 12/4";
            // 
            // lbl_Goals
            // 
            this.lbl_Goals.AutoSize = true;
            this.lbl_Goals.Location = new System.Drawing.Point(40, 552);
            this.lbl_Goals.MaximumSize = new System.Drawing.Size(675, 60);
            this.lbl_Goals.Name = "lbl_Goals";
            this.lbl_Goals.Size = new System.Drawing.Size(82, 13);
            this.lbl_Goals.TabIndex = 34;
            this.lbl_Goals.Text = "(1:0), (2:0), (2:1)";
            // 
            // btn_ZdravnikNew
            // 
            this.btn_ZdravnikNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_ZdravnikNew.Location = new System.Drawing.Point(944, 496);
            this.btn_ZdravnikNew.Name = "btn_ZdravnikNew";
            this.btn_ZdravnikNew.Size = new System.Drawing.Size(32, 20);
            this.btn_ZdravnikNew.TabIndex = 45;
            this.btn_ZdravnikNew.Text = "...";
            this.btn_ZdravnikNew.UseVisualStyleBackColor = true;
            this.btn_ZdravnikNew.Click += new System.EventHandler(this.btn_RecorderNew_Click);
            // 
            // btn_TimePlus
            // 
            this.btn_TimePlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_TimePlus.Location = new System.Drawing.Point(824, 16);
            this.btn_TimePlus.Name = "btn_TimePlus";
            this.btn_TimePlus.Size = new System.Drawing.Size(40, 32);
            this.btn_TimePlus.TabIndex = 59;
            this.btn_TimePlus.Text = ">";
            this.btn_TimePlus.UseVisualStyleBackColor = true;
            this.btn_TimePlus.Click += new System.EventHandler(this.btn_TimePlus_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(720, 104);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(47, 13);
            this.label17.TabIndex = 57;
            this.label17.Text = "Statistik:";
            // 
            // btn_SodnikNov
            // 
            this.btn_SodnikNov.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_SodnikNov.Location = new System.Drawing.Point(944, 368);
            this.btn_SodnikNov.Name = "btn_SodnikNov";
            this.btn_SodnikNov.Size = new System.Drawing.Size(32, 20);
            this.btn_SodnikNov.TabIndex = 37;
            this.btn_SodnikNov.Text = "...";
            this.btn_SodnikNov.UseVisualStyleBackColor = true;
            this.btn_SodnikNov.Click += new System.EventHandler(this.btn_SodnikNov_Click);
            // 
            // lbl_7MetersGuests
            // 
            this.lbl_7MetersGuests.AutoSize = true;
            this.lbl_7MetersGuests.Location = new System.Drawing.Point(88, 536);
            this.lbl_7MetersGuests.MaximumSize = new System.Drawing.Size(624, 0);
            this.lbl_7MetersGuests.Name = "lbl_7MetersGuests";
            this.lbl_7MetersGuests.Size = new System.Drawing.Size(59, 13);
            this.lbl_7MetersGuests.TabIndex = 20;
            this.lbl_7MetersGuests.Text = "11/2, 12/4";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 552);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(28, 13);
            this.label11.TabIndex = 33;
            this.label11.Text = "Goli:";
            // 
            // lbl_Time
            // 
            this.lbl_Time.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_Time.ForeColor = System.Drawing.Color.DarkRed;
            this.lbl_Time.Location = new System.Drawing.Point(760, 16);
            this.lbl_Time.Name = "lbl_Time";
            this.lbl_Time.Size = new System.Drawing.Size(64, 32);
            this.lbl_Time.TabIndex = 11;
            this.lbl_Time.Text = "00:00";
            this.lbl_Time.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl_Time.Click += new System.EventHandler(this.pb_Time_Click);
            // 
            // btn_DelegatNew
            // 
            this.btn_DelegatNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btn_DelegatNew.Location = new System.Drawing.Point(944, 432);
            this.btn_DelegatNew.Name = "btn_DelegatNew";
            this.btn_DelegatNew.Size = new System.Drawing.Size(32, 20);
            this.btn_DelegatNew.TabIndex = 38;
            this.btn_DelegatNew.Text = "...";
            this.btn_DelegatNew.UseVisualStyleBackColor = true;
            this.btn_DelegatNew.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // dgv_OfficialsHome
            // 
            this.dgv_OfficialsHome.AllowUserToAddRows = false;
            this.dgv_OfficialsHome.AllowUserToDeleteRows = false;
            this.dgv_OfficialsHome.AllowUserToResizeRows = false;
            this.dgv_OfficialsHome.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_OfficialsHome.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_OfficialsHome.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id_oseba,
            this.Tip,
            this.Vloga2,
            this.Ime,
            this.Opomini,
            this.Izkljucitev,
            this.Diskvalifikacija});
            this.dgv_OfficialsHome.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_OfficialsHome.Location = new System.Drawing.Point(720, 160);
            this.dgv_OfficialsHome.MultiSelect = false;
            this.dgv_OfficialsHome.Name = "dgv_OfficialsHome";
            this.dgv_OfficialsHome.RowHeadersVisible = false;
            this.dgv_OfficialsHome.RowTemplate.Height = 16;
            this.dgv_OfficialsHome.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_OfficialsHome.Size = new System.Drawing.Size(256, 88);
            this.dgv_OfficialsHome.TabIndex = 25;
            this.dgv_OfficialsHome.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_OfficialsHome_CellContentClick);
            // 
            // id_oseba
            // 
            this.id_oseba.DataPropertyName = "Id";
            this.id_oseba.HeaderText = "Id";
            this.id_oseba.Name = "id_oseba";
            this.id_oseba.Visible = false;
            // 
            // Tip
            // 
            this.Tip.DataPropertyName = "OfficialTypeInt";
            this.Tip.HeaderText = "Tip";
            this.Tip.Name = "Tip";
            this.Tip.Visible = false;
            // 
            // Vloga2
            // 
            this.Vloga2.DataPropertyName = "Role";
            this.Vloga2.HeaderText = "Vloga";
            this.Vloga2.Name = "Vloga2";
            // 
            // Ime
            // 
            this.Ime.DataPropertyName = "Name";
            this.Ime.FillWeight = 200F;
            this.Ime.HeaderText = "Ime";
            this.Ime.Name = "Ime";
            // 
            // Opomini
            // 
            this.Opomini.DataPropertyName = "RemindersAll";
            this.Opomini.HeaderText = "Opomini";
            this.Opomini.Name = "Opomini";
            // 
            // Izkljucitev
            // 
            this.Izkljucitev.DataPropertyName = "SuspensionsAll";
            this.Izkljucitev.HeaderText = "Izključitev";
            this.Izkljucitev.Name = "Izkljucitev";
            // 
            // Diskvalifikacija
            // 
            this.Diskvalifikacija.DataPropertyName = "DisqualificationsAll";
            this.Diskvalifikacija.HeaderText = "Diskvalifikacija";
            this.Diskvalifikacija.Name = "Diskvalifikacija";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ll_Place);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.dt_Datum);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.lbl_IgranoVText);
            this.groupBox2.Controls.Add(this.ll_IgranoV);
            this.groupBox2.Location = new System.Drawing.Point(520, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(192, 85);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Lokacija, datum";
            // 
            // ll_Place
            // 
            this.ll_Place.AutoSize = true;
            this.ll_Place.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ll_Place.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ll_Place.Location = new System.Drawing.Point(64, 32);
            this.ll_Place.MaximumSize = new System.Drawing.Size(130, 14);
            this.ll_Place.Name = "ll_Place";
            this.ll_Place.Size = new System.Drawing.Size(48, 13);
            this.ll_Place.TabIndex = 21;
            this.ll_Place.TabStop = true;
            this.ll_Place.Text = "Dvorana";
            this.ll_Place.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_IgranoV_LinkClicked);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 32);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(51, 13);
            this.label16.TabIndex = 20;
            this.label16.Text = "Dvorana:";
            // 
            // dt_Datum
            // 
            this.dt_Datum.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dt_Datum.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt_Datum.Location = new System.Drawing.Point(64, 56);
            this.dt_Datum.Name = "dt_Datum";
            this.dt_Datum.Size = new System.Drawing.Size(120, 20);
            this.dt_Datum.TabIndex = 19;
            this.dt_Datum.ValueChanged += new System.EventHandler(this.dt_Datum_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Datum:";
            // 
            // lbl_IgranoVText
            // 
            this.lbl_IgranoVText.AutoSize = true;
            this.lbl_IgranoVText.Location = new System.Drawing.Point(8, 16);
            this.lbl_IgranoVText.Name = "lbl_IgranoVText";
            this.lbl_IgranoVText.Size = new System.Drawing.Size(50, 13);
            this.lbl_IgranoVText.TabIndex = 14;
            this.lbl_IgranoVText.Text = "Lokacija:";
            // 
            // ll_IgranoV
            // 
            this.ll_IgranoV.AutoSize = true;
            this.ll_IgranoV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ll_IgranoV.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ll_IgranoV.Location = new System.Drawing.Point(64, 16);
            this.ll_IgranoV.MaximumSize = new System.Drawing.Size(130, 14);
            this.ll_IgranoV.Name = "ll_IgranoV";
            this.ll_IgranoV.Size = new System.Drawing.Size(47, 13);
            this.ll_IgranoV.TabIndex = 16;
            this.ll_IgranoV.TabStop = true;
            this.ll_IgranoV.Text = "Lokacija";
            this.ll_IgranoV.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_IgranoV_LinkClicked);
            // 
            // ll_StatisticsPeer
            // 
            this.ll_StatisticsPeer.AutoSize = true;
            this.ll_StatisticsPeer.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ll_StatisticsPeer.Location = new System.Drawing.Point(776, 104);
            this.ll_StatisticsPeer.Name = "ll_StatisticsPeer";
            this.ll_StatisticsPeer.Size = new System.Drawing.Size(61, 13);
            this.ll_StatisticsPeer.TabIndex = 58;
            this.ll_StatisticsPeer.TabStop = true;
            this.ll_StatisticsPeer.Text = "Ni prijavljen";
            this.ll_StatisticsPeer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // dgv_OfficialsGuest
            // 
            this.dgv_OfficialsGuest.AllowUserToAddRows = false;
            this.dgv_OfficialsGuest.AllowUserToDeleteRows = false;
            this.dgv_OfficialsGuest.AllowUserToResizeRows = false;
            this.dgv_OfficialsGuest.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_OfficialsGuest.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_OfficialsGuest.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn10,
            this.Tip2,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn14,
            this.dataGridViewTextBoxColumn15});
            this.dgv_OfficialsGuest.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_OfficialsGuest.Location = new System.Drawing.Point(720, 272);
            this.dgv_OfficialsGuest.MultiSelect = false;
            this.dgv_OfficialsGuest.Name = "dgv_OfficialsGuest";
            this.dgv_OfficialsGuest.RowHeadersVisible = false;
            this.dgv_OfficialsGuest.RowTemplate.Height = 16;
            this.dgv_OfficialsGuest.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_OfficialsGuest.Size = new System.Drawing.Size(256, 88);
            this.dgv_OfficialsGuest.TabIndex = 26;
            this.dgv_OfficialsGuest.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_OfficialsGuest_CellContentClick);
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn10.HeaderText = "Id";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Visible = false;
            // 
            // Tip2
            // 
            this.Tip2.DataPropertyName = "OfficialTypeInt";
            this.Tip2.HeaderText = "Tip";
            this.Tip2.Name = "Tip2";
            this.Tip2.Visible = false;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.DataPropertyName = "Role";
            this.dataGridViewTextBoxColumn11.HeaderText = "Vloga";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn12.FillWeight = 200F;
            this.dataGridViewTextBoxColumn12.HeaderText = "Ime";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            // 
            // dataGridViewTextBoxColumn13
            // 
            this.dataGridViewTextBoxColumn13.DataPropertyName = "RemindersAll";
            this.dataGridViewTextBoxColumn13.HeaderText = "Opomini";
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.DataPropertyName = "SuspensionsAll";
            this.dataGridViewTextBoxColumn14.HeaderText = "Izključitev";
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            // 
            // dataGridViewTextBoxColumn15
            // 
            this.dataGridViewTextBoxColumn15.DataPropertyName = "DisqualificationsAll";
            this.dataGridViewTextBoxColumn15.HeaderText = "Diskvalifikacija";
            this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            // 
            // dgv_Events
            // 
            this.dgv_Events.AllowUserToAddRows = false;
            this.dgv_Events.AllowUserToDeleteRows = false;
            this.dgv_Events.AllowUserToResizeRows = false;
            this.dgv_Events.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_Events.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Events.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id2,
            this.Minute,
            this.Dogodek,
            this.CanEdit,
            this.HasData});
            this.dgv_Events.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Events.Location = new System.Drawing.Point(0, 0);
            this.dgv_Events.MultiSelect = false;
            this.dgv_Events.Name = "dgv_Events";
            this.dgv_Events.RowHeadersVisible = false;
            this.dgv_Events.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Events.Size = new System.Drawing.Size(198, 696);
            this.dgv_Events.TabIndex = 0;
            this.dgv_Events.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Events_CellContentClick);
            this.dgv_Events.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Events_CellDoubleClick);
            this.dgv_Events.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.dgv_Events_RowContextMenuStripNeeded);
            this.dgv_Events.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dgv_Events_RowPrePaint);
            // 
            // Id2
            // 
            this.Id2.DataPropertyName = "Id";
            this.Id2.HeaderText = "Id";
            this.Id2.Name = "Id2";
            this.Id2.Visible = false;
            // 
            // Minute
            // 
            this.Minute.DataPropertyName = "Minute";
            this.Minute.FillWeight = 60.6045F;
            this.Minute.HeaderText = "Minuta";
            this.Minute.Name = "Minute";
            // 
            // Dogodek
            // 
            this.Dogodek.DataPropertyName = "Description";
            this.Dogodek.FillWeight = 237.8727F;
            this.Dogodek.HeaderText = "Dogodek";
            this.Dogodek.Name = "Dogodek";
            // 
            // CanEdit
            // 
            this.CanEdit.DataPropertyName = "CanStatisticEdit";
            this.CanEdit.HeaderText = "CanEdit";
            this.CanEdit.Name = "CanEdit";
            this.CanEdit.Visible = false;
            // 
            // HasData
            // 
            this.HasData.DataPropertyName = "HasStatisticData";
            this.HasData.HeaderText = "HasData";
            this.HasData.Name = "HasData";
            this.HasData.Visible = false;
            // 
            // cms_Events
            // 
            this.cms_Events.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_Change,
            this.mnu_Delete});
            this.cms_Events.Name = "cms_Events";
            this.cms_Events.Size = new System.Drawing.Size(119, 48);
            // 
            // mnu_Change
            // 
            this.mnu_Change.Name = "mnu_Change";
            this.mnu_Change.Size = new System.Drawing.Size(118, 22);
            this.mnu_Change.Text = "Spremeni";
            this.mnu_Change.Click += new System.EventHandler(this.mnu_Change_Click);
            // 
            // mnu_Delete
            // 
            this.mnu_Delete.Name = "mnu_Delete";
            this.mnu_Delete.Size = new System.Drawing.Size(118, 22);
            this.mnu_Delete.Text = "Zbriši";
            this.mnu_Delete.Click += new System.EventHandler(this.mnu_Delete_Click);
            // 
            // timer_LiveStats
            // 
            this.timer_LiveStats.Interval = 5000;
            this.timer_LiveStats.Tick += new System.EventHandler(this.timer_LiveStats_Tick);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1192, 724);
            this.Controls.Add(this.pnl_Main);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "InfoData";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pnl_Main.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.gb_Mode.ResumeLayout(false);
            this.gb_Time.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tb_Minute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PlayersHome)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PlayersGuest)).EndInit();
            this.gb_Result.ResumeLayout(false);
            this.gb_Result.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Viewers)).EndInit();
            this.gb_MostveniTimeout.ResumeLayout(false);
            this.gb_MostveniTimeout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfficialsHome)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfficialsGuest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Events)).EndInit();
            this.cms_Events.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
