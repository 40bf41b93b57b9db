/*
 * Entry point. It hooks handlers that mail an error report and then exit, stops if
 * SingleInstance.SingleApplication.Run returns false, and shows a splash screen. It then runs
 * FormStatistics when the first argument is "statistik", or Form1 otherwise; "__debug" sets
 * Globals.isDebug. Globals.zapisnikarStatistik records which of the two programs is running, and
 * the error report includes it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Net.Mail;
using SELVIVEX.Classes;

namespace SELVIVEX
{
    internal static class Program
    {
        /// <summary>
        /// Static form references so that other classes, such as CommMainApp through form1, can
        /// reach the open forms.
        /// </summary>
        public static FormStatistics formStatistics = null;
        public static Form1 form1 = null;
        public static Form frmDocumentation;

        static string moduleName = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
        static string processName = System.IO.Path.GetFileNameWithoutExtension(moduleName);

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            SendMail("ThreadException:" + e.Exception.ToString());
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            SendMail("UnhandledException:" + (e.ExceptionObject as Exception).ToString());
        }

        /// <summary>
        /// Builds a report with the assembly version, the program label, the local time, the
        /// current match id, the attendee's name, surname and licence number, and the exception
        /// text. It sends the report by SMTP on port 587 with SSL and exits whether or not the send
        /// worked. With no current match, building the report throws, so control goes straight to
        /// the fallback message box.
        /// </summary>
        private static void SendMail(string exceptionStr)
        {
            try
            {
                // The surname is added in parentheses only when it is non-empty, and the licence
                // number only when it parses as a number greater than 0.
                string body = "Ver:" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\n\nProgram:"+ Globals.zapisnikarStatistik + "\n\nDate:" + DateTime.Now.ToString() +
                    "\n\nMatch:" + Globals.CurrentMatch.Id + "\n\nAttendee:" + ValtaVik.Common.CheckStr(Globals.CurrentMatch.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).Name).ToUpper() +
                    (ValtaVik.Common.CheckStr(Globals.CurrentMatch.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).NameSurname).Length > 0 ? " (" + ValtaVik.Common.CheckStr(Globals.CurrentMatch.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).NameSurname).ToUpper() + ")" : string.Empty) +
                    (ValtaVik.Common.CheckNum(Globals.CurrentMatch.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).LicenseNb) > 0 ? " " + ValtaVik.Common.CheckStr(Globals.CurrentMatch.GetOfficial(Official.Type.Attendee, Match.TeamSide.None).LicenseNb) : string.Empty)
                    + "\n\n" + exceptionStr;
                MailMessage mail = new MailMessage();
                SmtpClient SmtpServer = new SmtpClient();

                mail.From = new MailAddress("error.reports@mailer.example");
                mail.To.Add(new MailAddress("support@vendor.example"));
                mail.Subject = "DalvotiaInfoData Error";
                mail.Body = body;

                SmtpServer.Port = 587;
                SmtpServer.Host = "smtp.gmail.com";
                SmtpServer.EnableSsl = true;
                SmtpServer.UseDefaultCredentials = false;
                SmtpServer.Credentials = new System.Net.NetworkCredential("error.reports@mailer.example", "SMTP_PASSWORD_PLACEHOLDER");
                SmtpServer.DeliveryMethod = SmtpDeliveryMethod.Network;

                SmtpServer.Send(mail);
                Application.Exit();
            }
            catch (Exception ex2)
            {
                // The fallback message box shows the send failure and then the full exception
                // text, so the report can be passed on by hand.
                MessageBox.Show("Program je naletel na napako. O tem je poskušal obvestiti administratorje a žal neuspešno. Prosimo, da spodnje sporočilo posredujete na mail error.reports@mailer.example\n\n" + ex2.Message + "\n\n-----\n\n" + exceptionStr, "Napaka");
                Application.Exit();
            }
        }


        [STAThread]
        static void Main(string[] args)
        {

            // Hooked before any form is created, so failures in the splash screen or form
            // constructors are reported too.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            
            if (!SingleInstance.SingleApplication.Run())
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            frmSplash splash = new frmSplash();
            splash.Show();
            // Lets the splash screen paint before the slower construction of the main form begins.
            Application.DoEvents();


            // Both modes are tested against args[0], so "statistik" and "__debug" cannot both
            // apply; the statistics path returns before the debug check.
            if (args.Count() > 0 && args[0].Equals("statistik"))
            {
                SELVIVEX.Classes.Globals.ApplicationType = SELVIVEX.Classes.Globals.ApplicationTypeEnum.StatisticsApp;
                formStatistics = new FormStatistics();
                splash.Hide();

                SELVIVEX.Classes.Globals.zapisnikarStatistik = "Statistik";
                Application.Run(formStatistics);
                return;
            }
            if (args.Count() > 0 && args[0].Equals("__debug"))
            {
                SELVIVEX.Classes.Globals.isDebug = true;
            }

            SELVIVEX.Classes.Globals.ApplicationType = SELVIVEX.Classes.Globals.ApplicationTypeEnum.MainApp;

            form1 = new Form1();

            splash.Hide();

            SELVIVEX.Classes.Globals.zapisnikarStatistik = "Zapisnikar";
            Application.Run(form1);
        }
    }
}
