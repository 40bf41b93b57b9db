// Stand-in for dotless's LessWeb (outside code that no registry serves), written from its only
// caller, ValtaVik's WebPage.Render: Parse(less, config) compiles LESS text to CSS. The work is
// handed to the npm package less, run by node: the folder node_modules/less is looked for above
// the application's folder, then beside this file (npm install --prefix stubs/ValtaVik.Stubs/dotless less).
// A missing import throws FileNotFoundException (FileName: the import); other errors FormatException.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using dotless.Core.configuration;

namespace dotless.Core
{
    public static class LessWeb
    {
        // Reads the LESS from stdin; argv: file name, include paths ('|'), rewriteUrls, compress,
        // then name=value global variables. Writes the CSS.
        // Math is always evaluated, as in the LESS 1.x that dotless compiles.
        private const string Driver = "var less=require('less'),a=process.argv.slice(1),o={filename:a[0],paths:a[1]?a[1].split('|'):[],rewriteUrls:a[2],compress:a[3]==='1',math:'always',globalVars:{}};"
            + "a.slice(4).forEach(function(p){var i=p.indexOf('=');o.globalVars[p.substring(0,i)]=p.substring(i+1);});"
            + "var s='';process.stdin.setEncoding('utf8');process.stdin.on('data',function(d){s+=d;});process.stdin.on('end',function(){less.render(s,o).then("
            + "function(r){process.stdout.write(r.css);},"
            + "function(e){process.stderr.write((e.type||'')+'\\0'+(e.message||String(e))+'\\0'+(e.filename||''));process.exit(1);});});";

        private static readonly Regex Import = new Regex("(?<head>@import\\s*)(?<opts>\\([^)]*\\)\\s*)?(?<url>url\\(\\s*)?(?<q>[\"'])(?<path>[^\"']*)\\k<q>");
        private static readonly Regex Name = new Regex("^[A-Za-z][A-Za-z0-9_-]*$");
        private static readonly Regex Value = new Regex("^[A-Za-z0-9_#.%-]+$");

        public static string Parse(string less, DotlessConfiguration config)
        {
            HttpContext context = config.Web ? HttpContext.Current : null;
            string root = Environment.CurrentDirectory;
            string dir = root;
            if (context != null && config.MapPathsToWeb) {
                root = context.Server.MapPath("~/");
                dir = Path.GetDirectoryName(context.Request.PhysicalPath);
            }
            root = root.Replace('\\', '/').TrimEnd('/') + "/";

            less = Import.Replace(less ?? "", m => {
                string path = m.Groups["path"].Value;
                if (path.StartsWith("~/")) path = root + path.Substring(2);
                return m.Groups["head"].Value + m.Groups["opts"].Value + m.Groups["url"].Value + m.Groups["q"].Value + path + m.Groups["q"].Value;
            });

            List<string> args = new List<string>();
            args.Add(Path.Combine(dir, "input.less"));
            args.Add(root);
            args.Add(config.DisableUrlRewriting ? "off" : "all");
            args.Add(config.MinifyOutput ? "1" : "0");
            if (context != null && !config.DisableParameters) {
                foreach (string key in context.Request.QueryString.AllKeys) {
                    string value = context.Request.QueryString[key];
                    if (key != null && value != null && Name.IsMatch(key) && Value.IsMatch(value)) args.Add(key + "=" + value);
                }
            }
            return Compile(less, args, dir);
        }

        private static string Compile(string less, List<string> args, string dir)
        {
            ProcessStartInfo info = new ProcessStartInfo("node", "-e " + Quote(Driver) + " " + string.Join(" ", args.Select(Quote)));
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            info.StandardErrorEncoding = Encoding.UTF8;
            info.WorkingDirectory = Directory.Exists(dir) ? dir : Environment.CurrentDirectory;
            info.EnvironmentVariables["NODE_PATH"] = NodeModules();

            string output, error;
            using (Process node = Process.Start(info)) {
                Task<string> stderr = node.StandardError.ReadToEndAsync();
                Task<string> stdout = node.StandardOutput.ReadToEndAsync();
                byte[] input = new UTF8Encoding(false).GetBytes(less);
                node.StandardInput.BaseStream.Write(input, 0, input.Length);
                node.StandardInput.Close();
                // dotless compiles in-process with no time limit; here a node run longer than 60
                // seconds is killed and the call throws TimeoutException instead of returning CSS.
                if (!node.WaitForExit(60000)) {
                    node.Kill();
                    throw new TimeoutException("less did not finish within 60 seconds");
                }
                output = stdout.Result;
                error = stderr.Result;
                if (node.ExitCode != 0) {
                    string[] parts = error.Split('\0');
                    if (parts.Length < 3) throw new FormatException("less failed: " + error);
                    Match missing = Regex.Match(parts[1], "'([^']*)' wasn't found");
                    if (parts[0] == "File" && missing.Success) throw new FileNotFoundException(parts[1], missing.Groups[1].Value);
                    throw new FormatException(parts[0] + ": " + parts[1] + " (" + parts[2] + ")");
                }
            }
            return output;
        }

        // Mono splits the arguments as a POSIX shell does within double quotes.
        private static string Quote(string arg)
        {
            return "\"" + Regex.Replace(arg, "([\"\\\\$`])", "\\$1") + "\"";
        }

        private static string NodeModules()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent) {
                string modules = Path.Combine(d.FullName, "node_modules");
                if (Directory.Exists(Path.Combine(modules, "less"))) return modules;
            }
            string beside = Path.Combine(SourceFolder(), "node_modules");
            if (Directory.Exists(Path.Combine(beside, "less"))) return beside;
            throw new FileNotFoundException("The npm package less is not installed: npm install --prefix " + SourceFolder() + " less", Path.Combine(beside, "less"));
        }

        private static string SourceFolder([CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(file);
        }
    }
}
