/*
 * Runs Imagelib's variation pipeline on a photo in the test directory and checks the resulting
 * bitmaps by size and sampled pixel colours. ProcessQuery takes a "variation/relative path" query
 * and writes the result under imagelib/ with the same relative path. GenerateImageVariation does
 * the same between two explicit files. ExecuteVariationCalls applies a variation's Method
 * elements, in order, to an already loaded bitmap and returns the new one. Bad parameters throw,
 * while an unknown variation or method gives null with a message in the ref error string.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using Tests.Content;
using ValtaVik;
using Xunit;

namespace Tests.Images
{
	public class ImagelibTests : ImagesInRequest
	{
		public ImagelibTests(SiteFixture site) : base(site) { }

		[Fact]
		public void ProcessQuery_MakesTheVariationUnderImagelib()
		{
			string error = "";
			Assert.True(new Imagelib().ProcessQuery("thumb/imagetests/photo.png", ref error), error);
			// Pixels is given the expected width and height and samples written as x,y=rrggbb;
			// thumb keeps the photo's 2:1 ratio at 100x50.
			using (Bitmap b = Load(Web("imagelib/thumb/imagetests/photo.png")))
				Pixels(b, 100, 50, "1,1=ffffff", "25,25=ff0000", "75,25=00ff00");
		}

		// The example's other variations: crop and pad; the watermark, also saved as JPEG; GIF.
		[Theory]
		[InlineData("square/imagetests/photo.png", 100, 100, "5,5=ffffff", "25,50=ff0000", "75,50=00ff00")]
		[InlineData("marked/imagetests/photo.png", 200, 100, "190,94=0000ff", "150,50=00ff00", "50,50=ff0000")]
		[InlineData("marked/imagetests/photo.jpg", 200, 100, "190,94=0000ff", "170,50=00ff00", "50,50=ff0000")]
		[InlineData("thumb/imagetests/photo.gif", 100, 50, "1,1=ffffff", "25,25=ff0000", "75,25=00ff00")]
		public void ProcessQuery_ExampleVariations(string query, int width, int height, params string[] pixels)
		{
			string error = "";
			Assert.True(new Imagelib().ProcessQuery(query, ref error), error);
			using (Bitmap b = Load(Web("imagelib/" + query)))
				Pixels(b, width, height, pixels);
		}

		/// <summary>
		/// Each refused query must leave no file behind. A query stepping out with .. and a query
		/// with no folder level are refused by their shape alone.
		/// </summary>
		[Theory]
		[InlineData("nosuch/imagetests/photo.png", "Variation 'nosuch' not found in ")]
		[InlineData("thumb/../../photo.png", "Invalid path (thumb/../../photo.png).")]
		[InlineData("thumb/imagetests/missing.png", "Unable to load ")]
		[InlineData("photo.png", "Path (photo.png) is invalid. Needs to be atleast 1 level deep.")]
		public void ProcessQuery_Refuses(string query, string message)
		{
			string error = "";
			Assert.False(new Imagelib().ProcessQuery(query, ref error));
			Assert.StartsWith(message, error);
			Assert.False(File.Exists(Web("imagelib/" + query)));
		}

		[Fact]
		public void GenerateImageVariation_BetweenTwoFiles()
		{
			// The output goes to an out/ subfolder of the test directory instead of under
			// imagelib/.
			string error = "", output = Path.Combine(Dir, "out/square.png");
			Assert.True(new Imagelib().GenerateImageVariation(Path.Combine(Dir, "photo.png"), output, "square", ref error), error);
			using (Bitmap b = Load(output))
				Pixels(b, 100, 100, "5,5=ffffff", "25,50=ff0000", "75,50=00ff00");
		}

		/// <summary>
		/// Wraps the Methods XML in a Variation named test. {dir} becomes the test directory so a
		/// Method can name a file there, as Overlay9 does with frame.png.
		/// </summary>
		private Imagelib.Variation Variation(string methods)
		{
			return new Imagelib.Variation("test", false, "<Methods>" + methods.Replace("{dir}", Dir) + "</Methods>", new Imagelib.VariationOptions(), "~/imagelib/variations.xml");
		}

		/// <summary>
		/// photo.png is 400x200, since padding 10 on every side gives 420x220. It has a white
		/// border around a red left half and a green right half, and RemoveExcessBorder trims that
		/// border to 360x160. fit with enlarge scales it to 800x400 inside 800x800. ratio 1x1 crops
		/// a 200x200 square from the right. Pad to 500x300 without a colour leaves the added area
		/// transparent.
		/// </summary>
		[Theory]
		[InlineData("<Method call='Resize' width='800' height='800' method='fit' enlarge='true' />", 800, 400, "100,200=ff0000", "600,200=00ff00")]
		[InlineData("<Method call='Resize' width='100' height='150' method='crop' align='left' />", 100, 150, "5,75=ffffff", "60,75=ff0000")]
		[InlineData("<Method call='Resize' width='1' height='1' method='ratio' align='right' />", 200, 200, "100,100=00ff00", "195,100=ffffff", "100,5=ffffff")]
		[InlineData("<Method call='RemoveExcessBorder' />", 360, 160, "0,0=ff0000", "359,159=00ff00")]
		[InlineData("<Method call='Pad' top='10' right='10' bottom='10' left='10' color='#0000ff' />", 420, 220, "0,0=0000ff", "15,15=ffffff", "100,100=ff0000")]
		[InlineData("<Method call='Pad' width='500' height='300' halign='left' valign='bottom' />", 500, 300, "450,50=clear", "100,200=ff0000")]
		[InlineData("<Method call='RoundCorners' radius='30' color='#0000ff' />", 400, 200, "0,0=0000ff", "399,199=0000ff", "30,30=ff0000", "10,100=ffffff")]
		[InlineData("<Method call='RoundCorners' radius='30' color='#0000ff' corners='tl' />", 400, 200, "0,0=0000ff", "399,0=ffffff")]
		[InlineData("<Method call='Overlay' file='~/imagelib/watermark.png' posx='10' posy='10' />", 400, 200, "15,15=0000ff", "40,30=ff0000")]
		[InlineData("<Method call='Overlay' file='~/imagelib/watermark.png' posx='center' posy='middle' />", 400, 200, "190,96=0000ff", "180,100=ff0000")]
		[InlineData("<Method call='Overlay9' file='{dir}/frame.png' sliceleft='10' slicetop='10' sliceright='10' slicebottom='10' />", 400, 200,
			"5,5=0000ff", "395,195=0000ff", "200,5=ffff00", "5,100=ffff00", "100,100=ff0000", "300,100=00ff00")]
		public void ExecuteVariationCalls_Methods(string methods, int width, int height, params string[] pixels)
		{
			Imagelib il = new Imagelib();
			string error = "";
			// LoadImage reads the source before the Methods run on it; error must still be empty
			// afterwards.
			using (Bitmap b = il.ExecuteVariationCalls(il.LoadImage(Path.Combine(Dir, "photo.png")), Variation(methods), ref error))
				Pixels(b, width, height, pixels);
			Assert.Equal("", error);
		}

		/// <summary>
		/// Each bad parameter makes ExecuteVariationCalls throw, and its message only has to
		/// contain the expected text.
		/// </summary>
		[Theory]
		[InlineData("<Method call='Resize' height='10' method='fit' />", "Imagelib.Resize(): width parameter missing.")]
		[InlineData("<Method call='Resize' width='10' height='10' method='stretch' />", "Imagelib.Resize(): method parameter can only be 'fit', 'crop' or 'ratio'")]
		[InlineData("<Method call='Resize' width='10' height='10' method='crop' align='top' />", "Imagelib.Resize(): align parameter can only be 'left', 'center' or 'right'")]
		[InlineData("<Method call='Pad' top='1' color='nocolor' />", "Imagelib.Pad: color (nocolor) is invalid!")]
		[InlineData("<Method call='RemoveExcessBorder' tolerance='-1' />", "RemoveExcessBorder: tolerance needs to be >= 0")]
		[InlineData("<Method width='10' />", "Method needs attribute call to be specified.")]
		public void ExecuteVariationCalls_RefusesBadParameters(string methods, string message)
		{
			Imagelib il = new Imagelib();
			string error = "";
			Assert.Contains(message, Assert.ThrowsAny<System.Exception>(() => il.ExecuteVariationCalls(il.LoadImage(Path.Combine(Dir, "photo.png")), Variation(methods), ref error)).Message);
		}

		[Fact]
		public void ExecuteVariationCalls_UnknownMethod()
		{
			Imagelib il = new Imagelib();
			string error = "";
			// Sharpen is not a built-in method, so with no callback the call returns null and
			// reports the name.
			Imagelib.Variation v = Variation("<Method call='Sharpen' />");
			Assert.Null(il.ExecuteVariationCalls(il.LoadImage(Path.Combine(Dir, "photo.png")), v, ref error));
			Assert.Equal("Variation method call 'Sharpen' not found.", error);
			// A callback that declines without a message gets the same one; one that does the work goes on.
			il.CustomVariationMethodCall = (ref Bitmap image, string call, Hashtable parameters, ref string e) => false;
			Assert.Null(il.ExecuteVariationCalls(il.LoadImage(Path.Combine(Dir, "photo.png")), v, ref error));
			Assert.Equal("Variation method call 'Sharpen' not found.", error);
			// A callback that returns true after swapping in a new 7x5 bitmap makes that bitmap
			// the result.
			il.CustomVariationMethodCall = (ref Bitmap image, string call, Hashtable parameters, ref string e) => { image = new Bitmap(7, 5); return true; };
			using (Bitmap b = il.ExecuteVariationCalls(il.LoadImage(Path.Combine(Dir, "photo.png")), v, ref error))
				Assert.Equal(new Size(7, 5), b.Size);
			// The string overload looks the variation up by name, and fails when variations.xml
			// has no such name.
			Assert.Null(il.ExecuteVariationCalls(il.LoadImage(Path.Combine(Dir, "photo.png")), "nosuch", ref error));
			Assert.Equal("Variation 'nosuch' not found in variations.xml", error);
		}
	}
}
