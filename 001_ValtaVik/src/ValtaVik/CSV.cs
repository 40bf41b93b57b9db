/*
 * Converts tab-delimited text into a DataTable whose columns all hold strings. It works around the
 * comma-based LumenWorks CsvReader: commas and double quotes are first swapped for placeholder
 * tokens, tabs become commas, and the placeholders are restored in each parsed field.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LumenWorks.Framework.IO.Csv;
using System.Data.OleDb;
using System.Security.Cryptography;

namespace ValtaVik
{
    public class CSV
    {
        public DataTable ReadTabDelimited(string text)
        {
            // Example: "a,b\tc" becomes "aVALTAVIK_COMMAb,c" and parses to the two fields "a,b" and
            // "c".
            text = text.Replace(",", "VALTAVIK_COMMA");
            // Quotes become plain text, so the CSV reader never treats them as field quoting; a
            // quote in the input comes back unchanged in the field. A null text throws on the
            // first Replace.
            text = text.Replace("\"", "VALTAVIK_QUOTE");
            text = text.Replace('\t', ',');
            using (CsvReader csv = new CsvReader(new StringReader(text), false))
            {
                csv.SupportsMultiline = true;
                csv.SkipEmptyLines = true;
                csv.ParseError += ParseError;

                // This stays null when no record is read, so empty input or input with only blank
                // lines returns null rather than an empty table.
                DataTable returnVal = null;

                while (csv.ReadNextRecord())
                {
                    if (returnVal == null) returnVal = new DataTable();

                    DataRow dr = returnVal.NewRow();

                    // Columns grow to the widest row seen so far. If the first row has 2 fields
                    // (column0, column1) and a later row has 3, column2 is added and the earlier
                    // rows hold DBNull there.
                    if (csv.FieldCount > returnVal.Columns.Count)
                    {
                        while (returnVal.Columns.Count < csv.FieldCount)
                            returnVal.Columns.Add("column" + returnVal.Columns.Count, typeof(string));
                    }
                    for (int i = 0; i < csv.FieldCount; i++)
                    {
                        string value = csv[i] ?? "";
                        value = value.Replace("VALTAVIK_COMMA", ",");
                        value = value.Replace("VALTAVIK_QUOTE", "\"");
                        dr[i] = value;
                    }
                    returnVal.Rows.Add(dr);
                }
                return returnVal;
            }
        }
        /// <summary>
        /// A malformed line is skipped and parsing goes on, instead of the reader throwing.
        /// </summary>
        private void ParseError(object sender, ParseErrorEventArgs e) { e.Action = ParseErrorAction.AdvanceToNextLine; }
    }
}
