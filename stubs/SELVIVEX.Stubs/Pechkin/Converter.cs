// A stand-in for Pechkin's Factory and IPechkin converter, written from their caller
// (ReportSave.GeneratePdf and its On* handlers): Convert hands the HTML to Debian's wkhtmltopdf
// (run headless, Qt's offscreen platform) and returns the PDF, raising Begin, PhaseChanged,
// ProgressChanged, Warning, Error and Finished from what wkhtmltopdf reports as it works.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Pechkin
{
    public delegate void BeginEventHandler(IPechkin converter, int expectedPhaseCount);
    public delegate void ErrorTextEventHandler(IPechkin converter, string errorText);
    public delegate void WarningEventHandler(IPechkin converter, string warningText);
    public delegate void PhaseChangedEventHandler(IPechkin converter, int phaseNumber, string phaseDescription);
    public delegate void ProgressEventHandler(IPechkin converter, int progress, string progressDescription);
    public delegate void FinishEventHandler(IPechkin converter, bool success);

    public interface IPechkin
    {
        event BeginEventHandler Begin;
        event ErrorTextEventHandler Error;
        event WarningEventHandler Warning;
        event PhaseChangedEventHandler PhaseChanged;
        event ProgressEventHandler ProgressChanged;
        event FinishEventHandler Finished;

        /// <summary>Converts the HTML page to a PDF and returns its bytes (blocks until done).</summary>
        byte[] Convert(ObjectConfig doc, string html);
    }

    public static class Factory
    {
        /// <summary>One conversion at a time in this process (the others wait).</summary>
        public static bool UseSynchronization { get; set; }

        /// <summary>wkhtmltopdf is started from PATH at every conversion.</summary>
        public static bool UseDynamicLoading { get; set; }

        /// <summary>
        /// Neither flag is read in this stub. Create always returns the process-based converter,
        /// and Convert always takes the shared Gate lock. Pechkin's own Factory decides from these
        /// flags how the converter is loaded and synchronized.
        /// </summary>
        public static IPechkin Create(GlobalConfig config)
        {
            return new Converter(config);
        }
    }

    internal class Converter : IPechkin
    {
        // "Loading page (1/2)", "[=====>   ] 50%", "Warning: ...", "Error: ...".
        private static readonly Regex PhaseLine = new Regex(@"^\s*(.*\S)\s*\((\d+)/(\d+)\)\s*$");
        private static readonly Regex ProgressLine = new Regex(@"^\s*\[[=> ]*\]\s*(\d+)%");
        // Notes that this build of wkhtmltopdf ignores an option; they say nothing of the page.
        private static readonly Regex IgnoredSwitch = new Regex(@"The switch [^,]+, is not support using unpatched qt, and will be ignored\.");

        private const string Program = "wkhtmltopdf";
        private static readonly object Gate = new object();

        private readonly GlobalConfig config;
        private string phaseDescription = String.Empty;
        private bool begun;

        public event BeginEventHandler Begin;
        public event ErrorTextEventHandler Error;
        public event WarningEventHandler Warning;
        public event PhaseChangedEventHandler PhaseChanged;
        public event ProgressEventHandler ProgressChanged;
        public event FinishEventHandler Finished;

        internal Converter(GlobalConfig config)
        {
            this.config = config;
        }

        public byte[] Convert(ObjectConfig doc, string html)
        {
            lock (Gate)
            {
                return this.Run(doc, html ?? String.Empty);
            }
        }

        private byte[] Run(ObjectConfig doc, string html)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pechkin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string input = Path.Combine(dir, "page.html");
            string output = Path.Combine(dir, "page.pdf");
            this.begun = false;
            try
            {
                File.WriteAllText(input, html, doc.Encoding);

                List<string> args = new List<string>(this.config.ToArguments());
                args.AddRange(doc.ToArguments());
                args.Add(input);
                args.Add(output);

                // Pechkin runs the wkhtmltox library inside the process. This stub starts the
                // wkhtmltopdf program for every call and passes the page through a temporary file.
                // Because of that, an uninstalled program surfaces here as a Win32Exception rather
                // than as a library load failure.
                ProcessStartInfo psi = new ProcessStartInfo(Program, Quote(args));
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                // Headless: Qt draws offscreen, so no X display is needed.
                if (String.IsNullOrEmpty(Environment.GetEnvironmentVariable("QT_QPA_PLATFORM")))
                {
                    psi.EnvironmentVariables["QT_QPA_PLATFORM"] = "offscreen";
                }

                int exitCode;
                using (Process p = Process.Start(psi))
                {
                    p.StandardOutput.ReadToEndAsync();
                    StringBuilder line = new StringBuilder();
                    int c;
                    while ((c = p.StandardError.Read()) >= 0)
                    {
                        if (c == '\r' || c == '\n')
                        {
                            this.OnLine(line.ToString());
                            line.Length = 0;
                        }
                        else
                        {
                            line.Append((char)c);
                        }
                    }
                    this.OnLine(line.ToString());
                    p.WaitForExit();
                    exitCode = p.ExitCode;
                }

                byte[] pdf = File.Exists(output) ? File.ReadAllBytes(output) : new byte[0];
                bool success = exitCode == 0 && pdf.Length > 0;
                if (this.Finished != null) this.Finished(this, success);
                if (pdf.Length == 0)
                {
                    throw new InvalidOperationException("wkhtmltopdf made no PDF (exit code " + exitCode + ").");
                }
                return pdf;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // The program is not installed.
                if (this.Error != null) this.Error(this, Program + ": " + e.Message);
                if (this.Finished != null) this.Finished(this, false);
                throw;
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>Turns one line of wkhtmltopdf's report into the converter's events.</summary>
        private void OnLine(string text)
        {
            text = IgnoredSwitch.Replace(text, String.Empty).Trim();
            if (text.Length == 0)
            {
                return;
            }
            Match m = PhaseLine.Match(text);
            if (m.Success && !text.StartsWith("[", StringComparison.Ordinal))
            {
                if (!this.begun)
                {
                    this.begun = true;
                    if (this.Begin != null) this.Begin(this, int.Parse(m.Groups[3].Value));
                }
                this.phaseDescription = m.Groups[1].Value;
                if (this.PhaseChanged != null) this.PhaseChanged(this, int.Parse(m.Groups[2].Value), this.phaseDescription);
                return;
            }
            m = ProgressLine.Match(text);
            if (m.Success)
            {
                if (this.ProgressChanged != null) this.ProgressChanged(this, int.Parse(m.Groups[1].Value), this.phaseDescription);
                return;
            }
            if (text.StartsWith("Warning:", StringComparison.Ordinal))
            {
                if (this.Warning != null) this.Warning(this, text.Substring(8).Trim());
                return;
            }
            if (text.StartsWith("Error:", StringComparison.Ordinal))
            {
                if (this.Error != null) this.Error(this, text.Substring(6).Trim());
            }
        }

        /// <summary>One command line from the arguments, each quoted where it needs it.</summary>
        private static string Quote(IList<string> args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string a in args)
            {
                if (sb.Length > 0) sb.Append(' ');
                if (a.Length > 0 && a.IndexOfAny(new[] { ' ', '\t', '"', '\'' }) < 0)
                {
                    sb.Append(a);
                }
                else
                {
                    sb.Append('"').Append(a.Replace("\"", "\\\"")).Append('"');
                }
            }
            return sb.ToString();
        }
    }
}
