using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace SELVIVEX.Classes
{
    /// <summary>
    /// One connection to a match or main database file (System.Data.SQLite). The connection opens
    /// on first use and stays open until Close.
    /// </summary>
    public class Sqlite
    {
        private readonly DbParams dbParams;
        private SQLiteConnection connection;

        public Sqlite(DbParams dbParams)
        {
            this.dbParams = dbParams;
        }

        /// <summary>
        /// The paths are built with "\" by the callers; on other systems it is turned into the
        /// local separator, because the native library opens the name as given.
        /// </summary>
        private string FilePath
        {
            get { return dbParams.File.Replace('\\', Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// Creates the file (and its folder) and runs every init script in one transaction.
        /// </summary>
        public static void CreateDb(DbParams dbParams)
        {
            Sqlite db = new Sqlite(dbParams);
            string dir = Path.GetDirectoryName(db.FilePath);
            if (dir.Length > 0 && Directory.Exists(dir) == false)
            {
                Directory.CreateDirectory(dir);
            }

            try
            {
                db.ExecuteNonQuery("begin");
                foreach (string script in dbParams.InitScripts)
                {
                    db.ExecuteNonQuery(script);
                }
                db.ExecuteNonQuery("end");
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// The form SQLite's date functions read (strftime('%s', dt) and the like).
        /// </summary>
        public static string DateTimeToSqlite(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the file exists and holds at least one table.
        /// </summary>
        public bool DbExists()
        {
            if (File.Exists(FilePath) == false)
            {
                return false;
            }
            return ExecuteScalar("SELECT name FROM sqlite_master WHERE type='table' LIMIT 1") != null;
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        private SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    SQLiteConnectionStringBuilder csb = new SQLiteConnectionStringBuilder();
                    csb.DataSource = FilePath;
                    connection = new SQLiteConnection(csb.ConnectionString);
                    connection.Open();
                }
                return connection;
            }
        }

        private SQLiteCommand Command(string query, SQLiteParameter[] parameters)
        {
            SQLiteCommand cmd = new SQLiteCommand(query, Connection);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }

        public int ExecuteNonQuery(string query, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand cmd = Command(query, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of the first row as text; null when there is no row or the value is
        /// NULL.
        /// </summary>
        public string ExecuteScalar(string query, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand cmd = Command(query, parameters))
            {
                object o = cmd.ExecuteScalar();
                if (o == null || o is DBNull)
                {
                    return null;
                }
                return Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public DataTable GetDataTable(string query, params SQLiteParameter[] parameters)
        {
            // Columns are of type object: SQLite keeps any value in any column, so a typed column
            // could refuse a row. Callers read the values through Common.CheckNum/CheckStr.
            DataTable dt = new DataTable();
            using (SQLiteCommand cmd = Command(query, parameters))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    // A repeated name (e.g. "zdravnik" twice in Match.LoadData) keeps its first
                    // column; the later one gets a suffix, as DataTable.Load does.
                    dt.Columns.Add(dt.Columns.Contains(name) ? name + i : name, typeof(object));
                }
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    dt.Rows.Add(values);
                }
            }
            return dt;
        }
    }
}
