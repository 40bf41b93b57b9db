// Stand-in for LumenWorks' CSV reader (outside code that no registry serves), written from
// ValtaVik's CSV.cs, its only caller: comma-separated records, double-quoted fields with ""
// escapes, optional multi-line fields, empty lines skipped. The first record sets the field count; a
// record with another count, or with a broken quoted field, is malformed and raises ParseError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public enum ParseErrorAction { RaiseEvent, AdvanceToNextLine, ThrowException }

    public class ParseErrorEventArgs : EventArgs
    {
        public ParseErrorEventArgs(Exception error, ParseErrorAction action) { Error = error; Action = action; }
        public Exception Error { get; private set; }
        public ParseErrorAction Action { get; set; }
    }

    public class MalformedCsvException : Exception
    {
        public MalformedCsvException(string message) : base(message) { }
    }

    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private List<string> fields = new List<string>();
        private int recordFieldCount = -1;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            // hasHeaders is ignored here, so ReadNextRecord returns the first record as data;
            // LumenWorks, given true, reads that record as the header row and returns only the
            // records after it.
            this.reader = reader;
        }

        /// <summary>
        /// Both flags start false in this stub, while LumenWorks defaults SupportsMultiline and
        /// SkipEmptyLines to true.
        /// </summary>
        public bool SupportsMultiline { get; set; }
        public bool SkipEmptyLines { get; set; }
        public event EventHandler<ParseErrorEventArgs> ParseError;

        public int FieldCount { get { return fields.Count; } }
        public string this[int field] { get { return fields[field]; } }

        public bool ReadNextRecord()
        {
            while (true)
            {
                string line = reader.ReadLine();
                if (line == null) return false;
                if (line.Length == 0 && SkipEmptyLines) continue;
                try
                {
                    List<string> parsed = Parse(line);
                    if (recordFieldCount >= 0 && parsed.Count != recordFieldCount)
                        throw new MalformedCsvException("Record has " + parsed.Count + " fields, expected " + recordFieldCount + ".");
                    recordFieldCount = parsed.Count;
                    fields = parsed;
                    return true;
                }
                catch (MalformedCsvException ex)
                {
                    var args = new ParseErrorEventArgs(ex, ParseErrorAction.ThrowException);
                    if (ParseError != null) ParseError(this, args);
                    if (args.Action != ParseErrorAction.AdvanceToNextLine) throw;
                }
            }
        }

        private List<string> Parse(string line)
        {
            var result = new List<string>();
            var field = new StringBuilder();
            int i = 0;
            while (true)
            {
                field.Length = 0;
                if (i < line.Length && line[i] == '"')
                {
                    i++;
                    while (true)
                    {
                        if (i >= line.Length)
                        {
                            string next = SupportsMultiline ? reader.ReadLine() : null;
                            if (next == null) throw new MalformedCsvException("Unterminated quoted field.");
                            field.Append('\n');
                            line = next;
                            i = 0;
                            continue;
                        }
                        if (line[i] == '"')
                        {
                            if (i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i += 2; continue; }
                            i++;
                            break;
                        }
                        field.Append(line[i++]);
                    }
                    if (i < line.Length && line[i] != ',') throw new MalformedCsvException("Text after a quoted field.");
                }
                else
                {
                    while (i < line.Length && line[i] != ',') field.Append(line[i++]);
                }
                result.Add(field.ToString());
                if (i >= line.Length) return result;
                i++; // the comma
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
