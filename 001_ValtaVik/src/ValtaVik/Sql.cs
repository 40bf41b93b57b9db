/*
 * Runs SQL text over one reusable SqlConnection. LoadQuery opens the connection when needed,
 * executes a reader and copies every row into a DataTable. ExecuteQuery builds on LoadQuery and
 * can append a SCOPE_IDENTITY select to fill LastId. Server info messages collect in Output
 * through the InfoMessage handler, and Error and ErrorId keep details of the last failed command.
 * Each call closes the connection by default; passing closeConnectionAfter false keeps it open for
 * the next call, and Close must then be called.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Text;

namespace ValtaVik {
	public class Sql  {
        private string sqlConnectionString = "";

        public Sql() {
            // default constructor : reads the connectionString from the "ConnectionString" setting
            sqlConnectionString = Common.GetSetting("ConnectionString");
		}

        public Sql(string connectionString) {
            // contructor (second option) : uses the given connectionString
            sqlConnectionString = connectionString;
        }

        /// <summary>
        /// A new value is used only when InitializeConnection next opens a connection; an open
        /// connection keeps its old string.
        /// </summary>
        protected string SqlConnectionString {
            get {
                return sqlConnectionString;
            }
            set {
                sqlConnectionString = value;
            }
        }

        /// <summary>
        /// Created by InitializeConnection on the first query and reused by later calls while it
        /// stays open.
        /// </summary>
        private SqlConnection sqlConnection;

        /// <summary>
        /// Replaces any earlier connection object and attaches CatchOutput before any command runs
        /// on it.
        /// </summary>
        private void InitializeConnection() {
            sqlConnection = new SqlConnection(sqlConnectionString);
            sqlConnection.Open();
            sqlConnection.InfoMessage += new SqlInfoMessageEventHandler(CatchOutput);
            output = "";
        }

        /// <summary>
        /// Does nothing when no connection was ever made or when it is already closed.
        /// </summary>
        public void Close() {
            if (sqlConnection != null)
                if (sqlConnection.State == System.Data.ConnectionState.Open)
                    sqlConnection.Close();
        }

        public bool Silent {
            get {
                return silent;
            }
            set {
                silent = value;
            }
        }

        /// <summary>
        /// Reset at the start of every LoadQuery, so it holds only the messages of the latest
        /// query.
        /// </summary>
        private string output;
        public string Output {
            get {
                return output;
            }
        }

        private string error = "";
        public string Error {
            get {
                return error;
            }
        }

        /// <summary>
        /// Set only when a SqlException occurs, to the Number of the first error in its collection;
        /// a later successful query leaves it unchanged.
        /// </summary>
        private int errorId = 0;
        public int ErrorId {
            get {
                return errorId;
            }
        }

        /// <summary>
        /// ExecuteQuery sets this to -1 whenever a query fails or returns more than one row.
        /// </summary>
        private int lastId = -1;
        public int LastId {
            get {
                return lastId;
            }
        }

        private bool silent = false;

        public System.Data.DataTable LoadQuery(string query) {
            return LoadQuery(query, true);
		}

        // Vraca DataTable s svim zapisima. 
        // Vraca null kad nema zapisa ili kad je bio sql error
        public System.Data.DataTable LoadQuery(string query, bool closeConnectionAfter) {
            output = "";

            // Columns are added from the reader schema only while the first row is read; the flag
            // is then cleared.
            bool alloc = true;
            System.Data.DataTable myTable = new System.Data.DataTable() ;

            // Reopens when there is no connection yet or an earlier call closed it.
            if (sqlConnection == null)
                InitializeConnection();
            else if (sqlConnection.State != System.Data.ConnectionState.Open)
                InitializeConnection();

            System.Data.SqlClient.SqlDataReader sqlReader;
            System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand(query, sqlConnection);

            // CommandTimeout is in seconds, so the default of 30 lets a command run for half a
            // minute.
            sqlCmd.CommandTimeout = Timeout;

            StringBuilder errors = new StringBuilder();
            
            try
            {
                sqlReader = sqlCmd.ExecuteReader();
            }
            catch (SqlException sqlErr)
            {
                errorId = 0;
				
                for (int i = 0; i < sqlErr.Errors.Count; i++)
{
                    errors.Append(
                        "Query: " + query + "<br>" +
                        "Index #" + i + "<br>" +
                        "Message: " + sqlErr.Errors[i].Message + "<br>" +
                        "LineNumber: " + sqlErr.Errors[i].LineNumber + "<br>" +
                        "Source: " + sqlErr.Errors[i].Source + "<br>" +
                        "Procedure: " + sqlErr.Errors[i].Procedure + "<br>");
                    // Every loop pass stores the number of error zero, so ErrorId reflects the
                    // first error even when several are reported.
                    errorId = sqlErr.Errors[0].Number;
}
                error = errors.ToString();

                if (closeConnectionAfter) Close();

                // A missing setting counts as throwing, so exceptions are the default; only a
                // value that Common.VerifyTrue rejects makes the method return null with Error
                // filled.
                if (Common.GetSetting("SqlThrowExceptionOnError") == "" || Common.VerifyTrue(Common.GetSetting("SqlThrowExceptionOnError")))
                    throw new Exception(error);
                else
                    return null;
            }

            alloc = true;

            try {
                // A reader with no rows never enters this loop, so the table gets no columns and
                // the method returns null.
                while (sqlReader.Read()) {
                    System.Data.DataRow newRow;
                    newRow = myTable.NewRow();

                    for (int i = 0; i <= sqlReader.FieldCount - 1; i++) {
                        if (alloc == true) {
                            myTable.Columns.Add(sqlReader.GetName(i), sqlReader.GetFieldType(i));
						}

                        // Each supported type is copied with its typed getter, and SQL NULL
                        // becomes DBNull.Value.
                        switch (sqlReader.GetFieldType(i).ToString()) {
                            case "System.Int32":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetInt32(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.Int64":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetInt64(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.Int16":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetInt16(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.String":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetString(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.DateTime":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetDateTime(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.Boolean":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetBoolean(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.Decimal":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetDecimal(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.Double":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetDouble(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            case "System.Guid":
                                if (!sqlReader.IsDBNull(i))
                                    newRow[i] = sqlReader.GetGuid(i);
                                else
                                    newRow[i] = System.DBNull.Value;
                                break;
                            default:
                                // Columns of other CLR types, such as System.Byte[] from binary
                                // columns or System.Single, end the read here.
                                throw new Exception("LoadSqlQry(): Unsupported field type: " + sqlReader.GetFieldType(i).ToString() + "! Please update your sql class!");
                        }

					}

                    myTable.Rows.Add(newRow);
                    alloc = false;
				}

            } catch (Exception e) {
                sqlReader.Close();
                if (closeConnectionAfter) Close();
                // Closes the reader first, then throws a plain Exception that carries only the
                // original message.
                throw new Exception( e.Message );
			}

            sqlReader.Close();

            if (closeConnectionAfter) Close();

            // An empty result and a suppressed error both give null, so callers must check Error
            // to tell them apart.
            if (myTable.Rows.Count < 1)
                return null;
			
            return myTable;
        }

        /// <summary>
        /// Joins messages with newlines: two PRINT lines "a" and "b" leave "a\nb".
        /// </summary>
        private void CatchOutput(object sender, SqlInfoMessageEventArgs e) {
            if (output != "")
                output += "\n";
            output += e.Message;
        }

        public int Timeout = 30;

        /// <summary>
        /// Closes the connection afterwards and asks for the identity of the last inserted row.
        /// </summary>
        public bool ExecuteQuery(string query) {
            return ExecuteQuery(query, true, true);
		}

        public bool ExecuteQuery(string query, bool closeConnectionAfter) {
            return ExecuteQuery(query, closeConnectionAfter, true);
		}

        public bool ExecuteQuery(string query, bool closeConnectionAfter, bool returnId) {
            if (returnId) {
                // For "INSERT INTO t(x) VALUES(1)" the command becomes "INSERT INTO t(x)
                // VALUES(1);SELECT CAST(COALESCE(SCOPE_IDENTITY(), 0) as INT) as lastId". COALESCE
                // gives 0 when no identity was generated.
                if (!query.Trim().EndsWith(";")) query += ";";
                query += "SELECT CAST(COALESCE(SCOPE_IDENTITY(), 0) as INT) as lastId";
            }

            // Cleared so the check below sees only an error from this call.
            error = "";
            System.Data.DataTable dt = LoadQuery(query, closeConnectionAfter);

            // Runs only when errors are suppressed, because otherwise LoadQuery throws instead of
            // returning null.
            if (dt == null && error != "") {
                lastId = -1;
                return false;
            }

            // When dt is null without an error, as with returnId false and no rows, lastId keeps
            // its value from the previous call.
            if (dt != null) {
                // Exactly one row is read as the identity; LoadQuery copies only the first result
                // set, so this works when the statement before the SELECT returns no rows of its
                // own.
                if (dt.Rows.Count == 1)
                    lastId = (int)dt.Rows[0]["lastId"];
                else
                    lastId = -1;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty string for a null table; otherwise the first row holds bold column
        /// names and each data row follows.
        /// </summary>
        public string WriteDataTable(System.Data.DataTable table) {
            string toret = "";

            if (table != null) {
                toret = "<table border=1 cellpadding=0 cellspacing=0>\n";
                toret += "<tr>\n";

                for (int i = 0; i <= table.Columns.Count - 1; i++)
                    toret += "<td><b>" + table.Columns[i] + "</b>&nbsp;</td>\n";

                toret += "</tr>\n";

                for (int j = 0; j <= table.Rows.Count - 1; j++) {
                    toret += "<tr>\n";

                    for (int i = 0; i <= table.Columns.Count - 1; i++)
                        if (table.Rows[j][i] != System.DBNull.Value)
                            toret += "<td>" + table.Rows[j][i] + "&nbsp;</td>\n";
                        else
                            toret += "<td>NULL</td>\n";

                    toret += "</tr>\n";
                }

                toret += "</table>\n";
            }

            return toret;
        }

		
}

}
