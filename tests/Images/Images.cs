using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Tests.Content;
using ValtaVik;
using Xunit;

namespace Tests.Images
{
	// Inside a request of the example site (the Content fixture), with source images made here
	// under FilesRoot/imagetests: photo.png, .jpg and .gif (400x200: a white frame of 20, red on the
	// left half, green on the right) and frame.png (30x30: blue corners, yellow edges, a clear
	// centre). The variations made under ~/imagelib/<folder>/imagetests are removed afterwards.
	public abstract class ImagesInRequest : InRequest, IDisposable
	{
		protected readonly string Dir;

		protected ImagesInRequest(SiteFixture site) : base(site)
		{
			// Mono's SimpleWorkerRequest maps paths only when made from the application's own paths.
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("Default.aspx", "", new StringWriter()));
			Core.Server = HttpContext.Current.Server;
			Dir = Path.Combine(site.FilesRoot, "imagetests");
			Directory.CreateDirectory(Dir);
			using (Bitmap b = new Bitmap(400, 200))
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				g.FillRectangle(Brushes.Red, 20, 20, 180, 160);
				g.FillRectangle(new SolidBrush(Color.FromArgb(0, 255, 0)), 200, 20, 180, 160);
				b.Save(Path.Combine(Dir, "photo.png"), ImageFormat.Png);
				b.Save(Path.Combine(Dir, "photo.jpg"), ImageFormat.Jpeg);
				b.Save(Path.Combine(Dir, "photo.gif"), ImageFormat.Gif);
			}
			using (Bitmap f = new Bitmap(30, 30))
			using (Graphics g = Graphics.FromImage(f))
			{
				g.Clear(Color.Yellow);
				foreach (Point p in new[] { new Point(0, 0), new Point(20, 0), new Point(0, 20), new Point(20, 20) })
					g.FillRectangle(Brushes.Blue, p.X, p.Y, 10, 10);
				for (int x = 10; x < 20; x++)
					for (int y = 10; y < 20; y++) f.SetPixel(x, y, Color.Transparent);
				f.Save(Path.Combine(Dir, "frame.png"), ImageFormat.Png);
			}
		}

		// The site whose application folder the first fixture of the run set (the example or a copy).
		protected string Web(string path) { return Path.Combine(HttpRuntime.AppDomainAppPath, path); }

		public void Dispose()
		{
			foreach (string d in Directory.GetDirectories(Web("imagelib")))
				if (Directory.Exists(Path.Combine(d, "imagetests"))) Directory.Delete(d, true);
		}

		// Checks "x,y=rrggbb" (or "x,y=clear" for a transparent pixel) within a tolerance.
		protected static void Pixels(Bitmap b, int width, int height, params string[] checks)
		{
			Assert.Equal(width + "x" + height, b.Width + "x" + b.Height);
			foreach (string c in checks)
			{
				string[] p = c.Split(',', '=');
				Color a = b.GetPixel(int.Parse(p[0]), int.Parse(p[1]));
				if (p[2] == "clear") { Assert.True(a.A < 20, c + ": " + a); continue; }
				Color e = ColorTranslator.FromHtml("#" + p[2]);
				Assert.True(a.A > 235 && Math.Abs(a.R - e.R) < 40 && Math.Abs(a.G - e.G) < 40 && Math.Abs(a.B - e.B) < 40, c + ": " + a);
			}
		}

		protected static Bitmap Load(string file)
		{
			using (FileStream s = File.OpenRead(file)) return new Bitmap(new Bitmap(s));
		}
	}
}
