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
			if (app != null && !app.HasExited) {
				app.Kill();
				app.WaitForExit(10000);
			}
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

		/// <summary>
		/// The first window whose name is exactly name, shown unless onlyVisible is false; waits
		/// up to 30 s.
		/// </summary>
		static string Window(string name, bool onlyVisible = true)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			string id = "";
			while (id.Length == 0 && DateTime.Now < end) {
				Thread.Sleep(50);
				id = Xdo("search " + (onlyVisible ? "--onlyvisible " : "") + "--name \"^" + name + "$\"").Split('\n')[0];
			}
			Assert.True(id.Length > 0, "no window " + name);
			return id;
		}

		static void Click(string name)
		{
			Xdo("mousemove --window " + Window(name) + " 5 5 click 1");
		}

		static int FreePort()
		{
			System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>
		/// Starts a copy of the program (the exe copied, as Mono reads the config beside a link's
		/// target; the rest linked) whose config gives free ports and appVer.
		/// </summary>
		void Start(string args, string appVer = "")
		{
			string bin = Path.Combine(home, "bin");
			Directory.CreateDirectory(bin);
			Directory.CreateDirectory(Path.Combine(home, "tmp"));
			string from = Path.Combine(Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "..", "002_SELVIVEX", "bin", "Debug", "net48");
			File.Copy(Path.Combine(from, "SELVIVEX.exe"), Path.Combine(bin, "SELVIVEX.exe"));
			foreach (string f in Directory.GetFileSystemEntries(from))
				if (!f.EndsWith(".exe.config") && !f.EndsWith(".exe"))
					Assert.Equal(0, Run("ln", "-s \"" + f + "\" \"" + Path.Combine(bin, Path.GetFileName(f)) + "\""));
			File.WriteAllText(Path.Combine(bin, "SELVIVEX.exe.config"), File.ReadAllText(Path.Combine(from, "SELVIVEX.exe.config"))
				.Replace("key=\"appVer\" value=\"\"", "key=\"appVer\" value=\"" + appVer + "\"")
				.Replace("value=\"9050\"", "value=\"" + FreePort() + "\"").Replace("value=\"9051\"", "value=\"" + FreePort() + "\""));

			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "SELVIVEX.exe") + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = false };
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
			Window("Nalagam ...", false); // the splash, shown for under a second, is hidden but kept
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

		/// <summary>
		/// With appVer pointing at a listener on this machine that answers a newer version, the
		/// message shows beside the activation window.
		/// </summary>
		[Fact]
		public void MainApp_WithANewerVersionOnline_SaysSo()
		{
			System.Net.Sockets.TcpListener http = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			http.Start();
			int port = ((System.Net.IPEndPoint)http.LocalEndpoint).Port;
			http.BeginAcceptTcpClient(r =>
			{
				using (System.Net.Sockets.TcpClient c = http.EndAcceptTcpClient(r)) {
					System.Net.Sockets.NetworkStream ns = c.GetStream();
					ns.Read(new byte[4096], 0, 4096);
					byte[] b = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 8\r\nConnection: close\r\n\r\n99.0.0.0");
					ns.Write(b, 0, b.Length);
				}
			}, null);
			try {
				Start("", "http://127.0.0.1:" + port + "/ver");
				Window("Informacija");
				Window("Aktivacija programa");
			} finally {
				http.Stop();
			}
		}

		static int Run(string file, string args)
		{
			using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false })) {
				p.WaitForExit(10000);
				return p.ExitCode;
			}
		}
	}
}
