/*
 * Checks Imagelib's bitmap operations on the source images the ImagesInRequest base writes under
 * Dir. Each step feeds the next: resize, crop, pad, overlay, then save and reload as JPEG and PNG,
 * then convert to a transparent GIF. Colours are checked with Pixels' tolerance.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Tests.Content;
using ValtaVik;
using Xunit;

namespace Tests.Images
{
	public class BitmapTests : ImagesInRequest
	{
		public BitmapTests(SiteFixture site) : base(site) { }

		[Fact]
		public void Bitmaps_ResizeCropPadOverlayTextAndSave()
		{
			Imagelib il = new Imagelib();
			Bitmap small = il.ResizeFit(il.LoadImage(Path.Combine(Dir, "photo.png")), 100, 100, false);
			Bitmap cut = il.Crop(small, new Rectangle(25, 0, 50, 50));
			// Cut x 1 and 48 lie at small x 26 and 73, in the red and green halves.
			Pixels(cut, 50, 50, "1,25=ff0000", "48,25=00ff00");
			// The rectangle reaches past small's right edge, so pixel 15 (small x 100) comes out
			// transparent.
			Pixels(il.CropTransparent(small, new Rectangle(85, 10, 20, 10)), 20, 10, "5,5=00ff00", "15,5=clear");
			Bitmap padded = il.PadBy(cut, 5, 5, 5, 5, Color.White);
			Bitmap text = il.GenerateText("Hi", new Font(FontFamily.GenericSansSerif, 20), Color.Black, Color.White, RotateFlipType.RotateNoneFlipNone);
			int dark = 0;
			for (int x = 0; x < text.Width; x++)
				for (int y = 0; y < text.Height; y++)
					if (text.GetPixel(x, y).A > 200 && text.GetPixel(x, y).R < 80) dark++;
			// More than 20 opaque dark pixels show the text was actually drawn.
			Assert.True(text.Width > 20 && text.Height > 20 && dark > 20, text.Size + " " + dark);
			Bitmap marked = il.Overlay(padded, il.LoadImage(Web("imagelib/watermark.png")), 30, 5);
			// Padding of 5 makes 60x60; 40,10 is blue, a colour the padded crop lacks, so it comes
			// from the overlay.
			Pixels(marked, 60, 60, "2,2=ffffff", "10,40=ff0000", "50,40=00ff00", "40,10=0000ff");

			string jpg = Path.Combine(Dir, "out/work.jpg"), png = Path.Combine(Dir, "out/work.png");
			Directory.CreateDirectory(Path.GetDirectoryName(jpg));
			il.SaveJpeg(marked, jpg, 90);
			il.SavePng(marked, png);
			foreach (string f in new[] { jpg, png })
				using (Bitmap b = Load(f))
					Pixels(b, 60, 60, "2,2=ffffff", "10,40=ff0000", "50,40=00ff00", "40,10=0000ff");
			// The written PNG holds no gamma chunk.
			Assert.DoesNotContain("gAMA", Encoding.ASCII.GetString(File.ReadAllBytes(png)));

			using (Bitmap gif = il.MakeTransparentGif(marked, Color.White))
			{
				Assert.Equal(ImageFormat.Gif.Guid, gif.RawFormat.Guid);
				// White turns transparent; red and blue stay opaque.
				Pixels(gif, 60, 60, "2,2=clear", "10,40=ff0000", "40,10=0000ff");
			}
		}

		[Fact]
		public void Bitmaps_RefuseWhatIsNoImage()
		{
			Imagelib il = new Imagelib();
			string error = "";
			File.WriteAllText(Path.Combine(Dir, "notes.png"), "no image");
			// A file that is no image gives null and sets error instead of throwing.
			Assert.Null(il.LoadImage(Path.Combine(Dir, "notes.png"), ref error));
			Assert.NotEqual("", error);
			error = "";
			Assert.Null(il.LoadImage(Path.Combine(Dir, "none.png"), ref error));
			Assert.NotEqual("", error);
			// A zero width gives null.
			Assert.Null(il.ResizeImage(il.LoadImage(Path.Combine(Dir, "photo.png")), 0, 10));
			Assert.Null(il.ResizeFit(null, 10, 10, true));
		}
	}
}
