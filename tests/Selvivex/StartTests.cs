using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SELVIVEX.Classes;
using Xunit;

namespace Tests.Selvivex
{
	/// <summary>
	/// The program started as a real process (mono SELVIVEX.exe) on the test's display, with its
	/// own home and temp folders; its windows are found and clicked with xdotool.
	/// </summary>
	[Collection("Selvivex")]
	public class StartTests : IDisposable
	{
		readonly string home = Path.Combine(Path.GetTempPath(), "start_" + Guid.NewGuid().ToString("N"));
		Process app;

		public void Dispose()
		{
			if (app != null && !app.HasExited)
				app.Kill();
			Console.WriteLine(app.StandardError.ReadToEnd() + app.StandardOutput.ReadToEnd());
		}

		static string Xdo(string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process p = Process.Start(psi)) {
				string o = p.StandardOutput.ReadToEnd();
				p.WaitForExit(5000);
				return o.Trim();
			}
		}

		/// <summary>The first shown window whose name is exactly name; waits up to 30 s.</summary>
		static string Window(string name)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			string id = "";
			while (id.Length == 0 && DateTime.Now < end) {
				Thread.Sleep(50);
				id = Xdo("search --onlyvisible --name \"^" + name + "$\"").Split('\n')[0];
			}
			Assert.True(id.Length > 0, "no window " + name + " " + Xdo("search --name ."));
			return id;
		}

		static void Click(string name)
		{
			Xdo("mousemove --window " + Window(name) + " 5 5 click 1");
		}

		void Start(string args)
		{
			Directory.CreateDirectory(Path.Combine(home, "tmp"));
			string exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "..", "002_SELVIVEX", "bin", "Debug", "net48", "SELVIVEX.exe");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			psi.EnvironmentVariables["HOME"] = home;
			psi.EnvironmentVariables["TMPDIR"] = Path.Combine(home, "tmp");
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			psi.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
			app = Process.Start(psi);
		}

		[Fact]
		public void MainApp_AsksForActivation_AndEndsWhenCancelled()
		{
			Start("");
			Window("Nalagam ...");
			Window("Aktivacija programa");
			Click("Prekli.*"); // Prekliči
			Window("Aktivacija neuspe.*");
			Click("OK");
			Assert.True(app.WaitForExit(20000));

			Sqlite db = new Sqlite(new DbParams(Path.Combine(home, ".config", "SELVIVEX", "Matches", "Main.db3"), null));
			Assert.Equal("Tekme", db.ExecuteScalar("SELECT name FROM sqlite_master WHERE name='Tekme'"));
			db.Close();
		}

		[Fact]
		public void StatisticsApp_OpensItsWindow()
		{
			Start("statistik");
			Window("ZalvoLix - Statistik, .*");
			Assert.False(app.HasExited);
		}
	}
}
