/*
 * A Windows Forms window for recording a handball-style match, holding the fields for its
 * controls: mode choice, per-side timeout links, period buttons, result labels, grids for players,
 * officials and events, official pickers, menus and two timers. A few public flags sit alongside
 * them. On load it first requires a successful activation, showing the activation dialog when
 * needed and closing the window if the status is still not ActivatedOk afterwards. It then checks
 * whether the main SQLite database exists, creates it when it does not, and reports any failure in
 * a message box. Dispose releases the component container before the base form cleanup.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Data.SQLite;
using System.Management;
using SELVIVEX.Classes;


namespace SELVIVEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Container for the form's components. Dispose releases it only when it is not null.
        /// </summary>
        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem datotekaToolStripMenuItem;
        private ToolStripMenuItem izhodToolStripMenuItem;
        private ToolStripMenuItem tekmeToolStripMenuItem;
        private ToolStripMenuItem cakajoceTekmeToolStripMenuItem;
        private Panel pnl_Main;
        /// <summary>
        /// Groups the two radio buttons that choose between match mode and edit mode.
        /// </summary>
        private GroupBox gb_Mode;
        private RadioButton rb_ModeMatch;
        private RadioButton rb_ModeEdit;
        /// <summary>
        /// Holds eight timeout link labels, four for side A and four for side B. Each is paired
        /// with one of the lbl_Timeout labels declared further down, which use the same A11 to B22
        /// suffixes.
        /// </summary>
        private GroupBox gb_MostveniTimeout;
        private Label label2;
        private Label label1;
        private LinkLabel ll_Timeout_B22;
        private LinkLabel ll_Timeout_B21;
        private LinkLabel ll_Timeout_B12;
        private LinkLabel ll_Timeout_B11;
        private LinkLabel ll_Timeout_A22;
        private LinkLabel ll_Timeout_A21;
        private LinkLabel ll_Timeout_A12;
        private LinkLabel ll_Timeout_A11;
        private GroupBox groupBox2;
        private Label lbl_MostvoBIme;
        private Label lbl_MostvoAIme;
        private Label lbl_TimeoutB22;
        private Label lbl_TimeoutB21;
        private Label lbl_TimeoutB12;
        private Label lbl_TimeoutB11;
        private Label lbl_TimeoutA22;
        private Label lbl_TimeoutA21;
        private Label lbl_TimeoutA12;
        private Label lbl_TimeoutA11;
        private Label lbl_Time;
        private GroupBox gb_Time;
        private Button btn_Time;
        private Label lbl_Period;
        private Button btn_7metrovke;
        private Button btn_2podaljsek;
        private Button btn_1podaljsek;
        private Button btn_2polcas;
        private Button btn_1polcas;
        private GroupBox gb_Result;
        private Label lbl_Result7MetrovkeText;
        private Label lbl_Result7Metrovke;
        private Label lbl_ResultPodaljsek2Text;
        private Label lbl_ResultPodaljsek2;
        private Label lbl_ResultPodaljsek1Text;
        private Label lbl_ResultPodaljsek1;
        private Label lbl_ResultPolcasText;
        private Label lbl_ResultPolcas;
        private Label lbl_ResultEnd;
        private Label lbl_IgranoVText;
        private LinkLabel ll_IgranoV;
        private DateTimePicker dt_Datum;
        private Label label3;
        private DataGridView dgv_PlayersHome;
        private DataGridView dgv_PlayersGuest;
        private DataGridView dgv_Events;
        private Label lbl_7MetersGuests;
        private Label lbl_7MetersHome;
        private Label label5;
        private Label label4;
        private Label label7;
        private Label label6;
        private ComboBox cbox_Sodnik2;
        private ComboBox cbox_Sodnik1;
        private DataGridView dgv_OfficialsHome;
        private DataGridView dgv_OfficialsGuest;
        private Label lbl_Goals;
        private Label label11;
        private ComboBox cbox_Casomerilec;
        private ComboBox cbox_Delegat;
        private Label label8;
        private Label label9;
        private Button btn_NewGuestPlayer;
        private Button btn_NewHomePlayer;
        private Button btn_SodnikNov;
        private Button btn_Sodnik2New;
        private Button btn_CasomerilecNew;
        private Button btn_DelegatNew;
        private LinkLabel ll_Notice;
        private Label lbl_Notice;
        /// <summary>
        /// Context menu offering change and delete entries for the events grid.
        /// </summary>
        private ContextMenuStrip cms_Events;
        private ToolStripMenuItem mnu_Change;
        private ToolStripMenuItem mnu_Delete;
        private ToolStripMenuItem tekmaToolStripMenuItem;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem zakljuciToolStripMenuItem;
        private ToolStripMenuItem vrniVUporaboToolStripMenuItem;
        private ToolStripMenuItem podpisiToolStripMenuItem;
        private ToolStripMenuItem infostatToolStripMenuItem;
        private Button btn_ZdravnikNew;
        private ComboBox cbox_Zapisnikar;
        private Label label10;
        private NumericUpDown num_Viewers;
        private Label label12;
        private ToolStripMenuItem novaPraznaTekmaToolStripMenuItem;
        private Label label13;
        private Label label14;
        private Label label15;
        private LinkLabel ll_Place;
        private Label label16;
        private LinkLabel ll_TeamType;
        private LinkLabel ll_Gender;
        private LinkLabel ll_MatchType;
        private ToolStripMenuItem pdfToolStripMenuItem;
        private ToolStripMenuItem uradniZapisnikToolStripMenuItem;
        private ToolStripMenuItem statistikaToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem oProgramuToolStripMenuItem;
        private ToolStripMenuItem dokumentacijaToolStripMenuItem;
        private LinkLabel ll_StatisticsPeer;
        private Label label17;
        private ToolStripMenuItem statistikToolStripMenuItem;
        private ToolStripMenuItem podatkiZaStatistikaToolStripMenuItem;
        private ToolStripMenuItem podatkiOStatistikuToolStripMenuItem;
        private TrackBar tb_Minute;
        private Button btn_TimeMinus;
        private Button btn_TimePlus;
        private Button button2;
        /// <summary>
        /// Column objects for the data grids. Several keep generic designer names, so the column's
        /// header, not the field name, shows what it holds.
        /// </summary>
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn Tip2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private DataGridViewTextBoxColumn id_oseba;
        private DataGridViewTextBoxColumn Tip;
        private DataGridViewTextBoxColumn Vloga2;
        private DataGridViewTextBoxColumn Ime;
        private DataGridViewTextBoxColumn Opomini;
        private DataGridViewTextBoxColumn Izkljucitev;
        private DataGridViewTextBoxColumn Diskvalifikacija;
        private SplitContainer splitContainer1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem closeMatchMenuItem;
        private Label label19;
        private Label label18;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn Vloga1;
        private DataGridViewTextBoxColumn Aktiven1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        /// <summary>
        /// Two separate WinForms timers that raise their ticks on the UI thread. The one named for
        /// live stats sits next to the checkbox that enables live stats.
        /// </summary>
        private System.Windows.Forms.Timer timer_LiveStats;
        private CheckBox cb_LiveStatsEnable;
        private System.Windows.Forms.Timer timer1;
        private DataGridViewTextBoxColumn id;
        private DataGridViewTextBoxColumn DressNb;
        private DataGridViewTextBoxColumn LicenseNbs;
        private DataGridViewTextBoxColumn Name1;
        private DataGridViewTextBoxColumn Vloga;
        private DataGridViewTextBoxColumn Aktiven;
        private DataGridViewTextBoxColumn opomin;
        private DataGridViewTextBoxColumn izkljucitve;
        private DataGridViewTextBoxColumn diskvalifikacije;
        private DataGridViewTextBoxColumn zadetki;
        private DataGridViewTextBoxColumn skupaj;
        private Button button1;
        private ToolStripMenuItem importMatchToolStripMenuItem;
        private DataGridViewTextBoxColumn Id2;
        private DataGridViewTextBoxColumn Minute;
        private DataGridViewTextBoxColumn Dogodek;
        private DataGridViewTextBoxColumn CanEdit;
        private DataGridViewTextBoxColumn HasData;
        private ToolStripMenuItem avtorizacijeToolStripMenuItem;
        private ToolStripMenuItem deaktivirajAplikacijoToolStripMenuItem;
        private Label lblAvtoriziralB;
        private Label lblAvtoriziralA;
        private Label label21;
        private Label label20;
        private Label label22;
        private Label lbl_Recorder;
        private TextBox txt_Doctor;
        private Label label23;

        /// <summary>
        /// Public state flags that all start false. Because they are plain public fields, other
        /// classes can read and change them without any notification to the form.
        /// </summary>
        public bool IsRunningState = false;
        public bool LiveStatsIsSending = false;
        public bool LiveStatsChecked = false;
        public bool isInfostatMatch = false;

        /// <summary>
        /// Load handler that runs once before the form is first shown. It gates the program on
        /// activation, then prepares the main database.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Declared outside the if so the dialog is created only when activation is actually
            // missing.
            FormActivate ff;

            // Status is read from the shared Globals.Activation object, so the activation dialog
            // is skipped whenever an earlier step has already left it at ActivatedOk.
            if (Classes.Globals.Activation.Status != Activation.ActivationStatus.ActivatedOk)
            {
                ff = new FormActivate();
                // ShowDialog blocks until the activation window closes. The status check that
                // follows therefore sees whatever that window left in Globals.Activation.
                ff.ShowDialog();
                if (Classes.Globals.Activation.Status != Activation.ActivationStatus.ActivatedOk)
                {
                    // The Slovenian message tells the user that activation is required before the
                    // program can be used and that it will not work until activated.
                    MessageBox.Show("Predno lahko začnete uporabljati ta program je nujna njegova aktivacija.\nDokler program ni aktiviran, vam ne bo deloval.", "Aktivacija neuspešna", MessageBoxButtons.OK);
                    Close();
                }

            }
            
            // The try covers both the Sqlite construction and the creation call, so an exception
            // from either one is caught and reported instead of escaping the load handler.
            try
            {
                Sqlite dbt = new Sqlite(DbParams.MainDb());
                // When DbExists returns false, CreateDb is called with the same DbParams.MainDb()
                // value used for the check. If the database already exists, nothing is changed.
                if (!dbt.DbExists()) {Sqlite.CreateDb(DbParams.MainDb());}
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended only when one exists, which avoids a
                // null dereference. After the message box the form stays open, because the catch
                // neither rethrows nor closes it.
                MessageBox.Show("Napaka pri kreiranje baze!\n"+ex.Message+"\n"+ (ex.InnerException == null ? "" : ex.InnerException.Message), "Napaka");

            }
            
        
        }

        /// <summary>
        /// Standard dispose pattern. disposing is true when called through Dispose() and false from
        /// a finalizer, and only in the first case are the managed components released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {components.Dispose();}
            // Runs whether or not disposing is true, so the base Form always releases its own
            // resources.
            base.Dispose(disposing);
        }
    }

    
}
