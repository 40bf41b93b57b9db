using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using ValtaVik;

namespace SELVIVEX.Classes
{
    /// <summary>
    /// State shared by the whole program: folders, the open match, the clock, the statistics peer
    /// and the activation.
    /// </summary>
    internal static class Globals
    {
        public enum ApplicationTypeEnum { MainApp, StatisticsApp }

        /// <summary>
        /// The program's folder, ending with a separator.
        /// </summary>
        public static string AppPath = WithSeparator(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// The per-user writable folder (under the user's application data), ending with a
        /// separator.
        /// </summary>
        public static string AppRWPath = WithSeparator(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Name));

        public static string MatchesPath = AppRWPath + "Matches" + Path.DirectorySeparatorChar;
        public static string TrashPath = AppRWPath + "Trash" + Path.DirectorySeparatorChar;

        /// <summary>
        /// The online service's address (appSettings "apiUrl"), without a trailing "/".
        /// </summary>
        public static string ApiUrl = Common.CheckStr(ConfigurationManager.AppSettings["apiUrl"]).TrimEnd('/');

        public static int MainAppServerPort = Common.CheckNum(ConfigurationManager.AppSettings["mainAppPort"], 9050);
        public static int StatisticsAppServerPort = Common.CheckNum(ConfigurationManager.AppSettings["statisticsAppPort"], 9051);

        public static ApplicationTypeEnum ApplicationType = ApplicationTypeEnum.MainApp;
        public static bool isDebug = false;
        public static string zapisnikarStatistik = "";

        public static Activation Activation = new Activation();

        public static Match CurrentMatch = null;
        public static Time Time = new Time(Time.PeriodName.Unknown);

        /// <summary>
        /// The statistician connected to the main app; null when none is.
        /// </summary>
        public static StatisticMan Statistic = null;
        public static bool PeerConnected = false;

        /// <summary>
        /// The statistics app's own name and the main app's address it connects to (appSettings
        /// "peerIP" gives the first value).
        /// </summary>
        public static string LocalName = "";
        public static string PeerIP = Common.CheckStr(ConfigurationManager.AppSettings["peerIP"]);

        /// <summary>
        /// The main app's clock as the statistics app last received it.
        /// </summary>
        public static string TimeMaster = "";
        public static string PeriodNiceStat = "";
        public static int SecondsMaster = 0;

        private static string WithSeparator(string path)
        {
            if (path.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
            {
                path += Path.DirectorySeparatorChar;
            }
            return path;
        }

        /// <summary>
        /// Creates the writable folder with its Resources and Matches folders. False when that
        /// fails.
        /// </summary>
        public static bool CreateAppRWDir()
        {
            try
            {
                Directory.CreateDirectory(AppRWPath);
                Directory.CreateDirectory(AppRWPath + "Resources");
                Directory.CreateDirectory(MatchesPath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The body of a GET request as text; "" when the request fails.
        /// </summary>
        public static string GetResponseText(string url)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = Encoding.UTF8;
                    return wc.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The index of the row whose "id" equals id in a combo box bound to a DataTable; -1 when
        /// no row has it.
        /// </summary>
        public static int IndexInComboBox(ComboBox cb, int id)
        {
            DataTable dt = cb.DataSource as DataTable;
            if (dt == null)
            {
                return -1;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (Common.CheckNum(dt.Rows[i]["id"], 0) == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Selects the player with this Id in a combo box bound to a list of players; nothing is
        /// selected when the list has no such player.
        /// </summary>
        public static void SetSelectedIndexInListPlayers(ref ComboBox cb, int id)
        {
            List<Player> players = cb.DataSource as List<Player>;
            int index = -1;
            if (players != null)
            {
                index = players.FindIndex(p => p.Id == id);
            }
            cb.SelectedIndex = index;
        }

        /// <summary>
        /// The first length characters of s (all of it when shorter); "" for null.
        /// </summary>
        public static string Left(string s, int length)
        {
            if (s == null)
            {
                return "";
            }
            return s.Length <= length ? s : s.Substring(0, length);
        }
    }
}
