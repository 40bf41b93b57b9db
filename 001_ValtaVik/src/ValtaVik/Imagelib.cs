/*
 * Turns a request path of the form variation/relative/path into a processed image file.
 * ProcessQuery splits the path and looks up the named Variation among those that Initialize parsed
 * from the variations XML, or took from the cache. It then builds source and destination paths
 * under fixed roots and, if the variation has one, fetches a missing external source through a
 * delegate supplied by the host. Finally it runs the variation's method chain and saves the result
 * in the format picked by the variation's extension map. Built-in calls (resize, pad, border trim,
 * rounded corners, overlays) run in ExecuteVariationCalls, and any other name goes to
 * CustomVariationMethodCall. Most operations return a new Bitmap, so callers reassign their
 * working image after each step, while Overlay and RoundCorners draw onto the bitmap they receive.
 * Lower-level helpers lock bitmap memory for pixel scans, convert between pixel and percent
 * positions, and rewrite PNG and GIF byte streams in memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;

namespace ValtaVik
{
	/// <summary>
	/// Image processing and generation of configured image variations.
	/// </summary>
	public class Imagelib
	{
		/// <summary>
		/// Resolves app-relative paths through the current request's server object, so Initialize
		/// and every error message that names the definition file need a live HttpContext.
		/// </summary>
		private string MapPath(string path) { return HttpContext.Current.Server.MapPath(path); }

        /// <summary>
        /// Hooks set by the host after construction. CustomVariationMethodCall receives method
        /// names the switch in ExecuteVariationCalls does not know. CustomVariationMethodParamsCall
        /// handles the single method of a paramsInFolder variation. CustomVariationExternalCall
        /// turns an external source into a download URL. When a hook is null, the path that needs
        /// it stops with an error message instead of calling it.
        /// </summary>
        public Imagelib.VariationMethodCallCallback CustomVariationMethodCall;
        public Imagelib.VariationMethodParamsCallCallback CustomVariationMethodParamsCall;
        public Imagelib.VariationExternalCallCallback CustomVariationExternalCall;

        /// <summary>
        /// App-relative location of the definition file. The string constructor replaces it before
        /// Initialize runs, and its mapped form is part of the cache key, so different files are
        /// cached separately.
        /// </summary>
        private string variationsXmlFile = "~/imagelib/variations.xml";

        public string VariationsXmlFile
        {
            get { return variationsXmlFile; }
        }

        /// <summary>
        /// One &lt;Variation&gt; entry of the definition file. Folder is the first path segment
        /// that FindVariation matches, and Methods keeps the order of the &lt;Methods&gt; children,
        /// which is the order ExecuteVariationCalls applies them.
        /// </summary>
        public class Variation
        {

            private VariationExternal external;

            private bool paramsInFolder;
            private string MapPath(string path) { return HttpContext.Current.Server.MapPath(path); }


            private VariationOptions options = new VariationOptions();

            private List<VariationMethod> methods = new List<VariationMethod>();

            private string folder = "";

            /// <summary>
            /// Parses the inner XML of one variation. Options come from its own &lt;Options&gt; tag
            /// when present; otherwise the field is pointed at the defaultOptions object itself.
            /// Every variation without its own tag therefore shares the single default instance
            /// that Initialize built.
            /// </summary>
            public Variation(string folder, bool paramsInFolder, string variationXml, VariationOptions defaultOptions, string variationsXmlFile)
            {
                Xml variationDoc = new Xml(variationXml);

                this.folder = folder;
                this.paramsInFolder = paramsInFolder;

                if (variationDoc.GetTagValue("Options") != null)
                    options.Load(variationDoc.GetTagValue("Options"), variationsXmlFile);
                else
                    options = defaultOptions;
                
                // The <External> attributes are read into a table. enabled defaults to true, and
                // source and storage must both be non-empty when it is on, otherwise the
                // constructor throws. With enabled="false" the external field stays null, so
                // ProcessQuery treats the variation as a local one.
                Hashtable externalAttributes = new Hashtable();
                if (variationDoc.GetTagValue("External", ref externalAttributes) != null)
                {
                    bool externalEnabled = true;
                    string externalSource = "";
                    string externalStorage = "";
                    if (externalAttributes["enabled"] != null) externalEnabled = Common.VerifyTrue((string)externalAttributes["enabled"]);
                    if (externalAttributes["source"] != null) externalSource = (string)externalAttributes["source"];
                    if (externalAttributes["storage"] != null) externalStorage = (string)externalAttributes["storage"];
                    if (externalEnabled && (externalSource == "" || externalStorage == "")) throw new Exception(MapPath(variationsXmlFile) + ": If external is enabled, source and storage attributes need to be set!");

                    if (externalEnabled) this.external = new VariationExternal(externalEnabled, externalSource, externalStorage, externalAttributes);
                }
                
                
                // Each direct child of <Methods> becomes a VariationMethod that carries its full
                // attribute table, including the call attribute itself. A child without call
                // throws, and the message includes the whole variation XML so the bad entry can be
                // found.
                List<XmlRecord> methodList = variationDoc.BreakXml1Level(variationDoc.GetTagValue("Methods"));

                for (int a = 0; a <= methodList.Count - 1; a++)
                {
                    Hashtable methodAttributes = methodList[a].Attributes;

                    if (methodAttributes["call"] != null)
                        methods.Add(new VariationMethod((string)methodAttributes["call"], methodAttributes));
                    else
                        throw new Exception(MapPath(variationsXmlFile) + ": Method needs attribute call to be specified. (" + variationXml + ")");
                }
            }

            public string Folder
            {
                get { return folder; }
            }

            public bool ParamsInFolder
            {
                get { return paramsInFolder; }
            }

            public List<VariationMethod> Methods
            {
                get { return methods; }
            }

            public VariationOptions Options
            {
                get { return options; }
            }

            public VariationExternal External
            {
                get { return external; }
            }
        }

        /// <summary>
        /// Pairs a method name with the raw attribute table of its XML element. The values are
        /// strings; each handler parses the ones it needs and ignores the rest.
        /// </summary>
        public class VariationMethod
        {
            private Hashtable methodParams;
            private string call = "";
            public VariationMethod(string call, Hashtable methodParams)
            {
                this.call = call;
                this.methodParams = methodParams;
            }

            public string Call
            {
                get { return call; }
            }

            public Hashtable Params
            {
                get { return methodParams; }
            }
        }

        /// <summary>
        /// Holds the output settings only. A variation either loads its own instance or shares the
        /// default one, so changing a shared instance affects every variation that uses it.
        /// </summary>
        public class VariationOptions
        {

            private VOOutput output = new VOOutput();

            public VariationOptions()
            {
            }

            public VOOutput Output
            {
                get { return output; }
            }

            /// <summary>
            /// Reads the &lt;output&gt; child and hands it to VOOutput.Load. Entries are appended
            /// to the existing output object rather than replacing it.
            /// </summary>
            public void Load(string optionsXml, string variationxXmlFile)
            {
                Xml optionsDoc = new Xml(optionsXml);
                
                string outputXml = optionsDoc.GetTagValue("output");
                output.Load(outputXml, variationxXmlFile);
            }
        }
        /// <summary>
        /// Output settings: the JPEG quality and an ordered list of extension mappings.
        /// TargetExtension searches that list to pick the saved format.
        /// </summary>
        public class VOOutput
        {
            private string MapPath(string path) { return HttpContext.Current.Server.MapPath(path); }


            private List<VOOExtensionMap> extensionMaps = new List<VOOExtensionMap>();
            /// <summary>
            /// Stays 95 unless Load reads a JpegQuality value above 0, so a missing, zero or
            /// negative setting keeps the default.
            /// </summary>
            private int jpegQuality = 95;

            public VOOutput()
            {
            }

            public int JpegQuality
            {
                get { return jpegQuality; }
            }

            /// <summary>
            /// Maps an input extension to an output extension. Example, with maps [bmp→png,
            /// jpg→jpg, *→*]: "BMP" gives "png" through the case-insensitive match, and "gif"
            /// reaches no specific entry, so it gets the catch-all; because that catch-all's To is
            /// "*", it returns "gif" unchanged. With no maps loaded at all the result is "", and
            /// ImageFormatFromExt turns that into PNG.
            /// </summary>
            public string TargetExtension(string inputExtension)
            {
                inputExtension = inputExtension.Replace(".", "");

                string defaultExtension = "";

				// A specific match returns at once, while a "*" entry only records the fallback
				// and the loop goes on. Load appends the "*" entry last, so the fallback is used
				// only after every specific entry has been tried.
				for(int a=0; a <= extensionMaps.Count - 1; a++)
				{
					if(extensionMaps[a].From == "*")
						defaultExtension = (extensionMaps[a].To == "*") ? inputExtension : extensionMaps[a].To;
					else if(extensionMaps[a].From.ToLower() == inputExtension.ToLower())
						return extensionMaps[a].To;

				}

                return defaultExtension;
            }

            /// <summary>
            /// Parses &lt;JpegQuality&gt; and &lt;ExtensionMap&gt;. Every rule violation throws
            /// with the mapped file path and the map XML in the message, so a bad configuration
            /// fails while the variations load, not when an image is requested.
            /// </summary>
            public void Load(string outputXml, string variationsXmlFile)
            {
                Xml optionsDoc = new Xml(outputXml);

                // CheckNum runs twice on the same text: once to test that the value is positive,
                // once to store it.
                if (Common.CheckNum(optionsDoc.GetTagValue("JpegQuality"), 0) > 0)
                    jpegQuality = Common.CheckNum(optionsDoc.GetTagValue("JpegQuality"), 0);

                Hashtable extensionMapAttributes = new Hashtable();
                // The default attribute of <ExtensionMap> becomes the catch-all target. Without it
                // the target is "*", which keeps the input extension.
                string extensionMap = optionsDoc.GetTagValue("ExtensionMap", ref extensionMapAttributes);
                string extensionMapDefault = "*";
                if (extensionMapAttributes["default"] != null)
                    extensionMapDefault = (string)extensionMapAttributes["default"];
                List<XmlRecord> extensionMaps = optionsDoc.BreakXml1Level(extensionMap);

                if (extensionMaps != null)
                {
                    for (int a = 0; a <= extensionMaps.Count - 1; a++)
                    {
                        string from = "";
                        string to = "";
                        if (extensionMaps[a].Attributes["from"] != null) from = (string)extensionMaps[a].Attributes["from"];
                        if (extensionMaps[a].Attributes["to"] != null) to = (string)extensionMaps[a].Attributes["to"];

                        // Surrounding spaces and every dot are removed, so from=" .JPG" becomes
                        // "JPG"; a value that is empty afterwards is rejected just below.
                        from = from.Trim().Replace(".", "");
                        to = to.Trim().Replace(".", "");

                        if (from == "") throw new Exception(MapPath(variationsXmlFile) + ": extension map 'from' value can't be empty. (" + extensionMap + ")");
                        if (to == "") throw new Exception(MapPath(variationsXmlFile) + ": extension map 'to' value can't be empty. (" + extensionMap + ")");

                        string[] fromArr = from.Split(',');
                        string[] toArr = to.Split(',');


                        // A comma list in from may only map to "*". Each listed extension then
                        // maps to itself, which pins those types to their own format ahead of the
                        // catch-all.
                        if (fromArr.GetLength(0) > 1)
                            if (to != "*") throw new Exception(MapPath(variationsXmlFile) + ": Multiple from value can only map to *. (" + extensionMap + ")");

                        // A from value of "*" is refused here because the catch-all entry is added
                        // by this method from the default attribute.
                        if (from == "*")
                            throw new Exception(MapPath(variationsXmlFile) + ": extension map 'from' value can't map from *. Use <ExtensionMap default=\"ext\"> (" + extensionMap + ")");

                        if (toArr.GetLength(0) > 1)
                            throw new Exception(MapPath(variationsXmlFile) + ": extension map 'to' values can't include multiple values. (" + extensionMap + ")");

                        // Example: from="jpg,jpeg" to="*" adds jpg→jpg and jpeg→jpeg. from="bmp"
                        // to="png" adds bmp→png, and from="gif" to="*" adds gif→gif.
                        if (fromArr.GetLength(0) > 1)
                        {
                            for (int b = 0; b <= fromArr.GetLength(0) - 1; b++)
                                this.extensionMaps.Add(new VOOExtensionMap(fromArr[b], fromArr[b]));
                        }
                        else
                        {
                            if (toArr[0] != "*")
                                this.extensionMaps.Add(new VOOExtensionMap(fromArr[0], toArr[0]));
                            else
                                this.extensionMaps.Add(new VOOExtensionMap(fromArr[0], fromArr[0]));
                        }
                    }
                }

                // Appended after every specific entry, so TargetExtension reaches it last. "*" can
                // only end up as a To value on this catch-all entry.
                this.extensionMaps.Add(new VOOExtensionMap("*", extensionMapDefault));
            }
        }

        /// <summary>
        /// A plain from/to pair. From is compared case-insensitively in TargetExtension, and To is
        /// returned exactly as stored.
        /// </summary>
        public class VOOExtensionMap
        {
            private string from = "";
            private string to = "";

            public VOOExtensionMap(string from, string to)
            {
                this.from = from;
                this.to = to;
            }
            public string From
            {
                get { return from; }
                set { from = value; }
            }
            public string To
            {
                get { return to; }
                set { to = value; }
            }
        }

        /// <summary>
        /// External source settings. Storage is the local folder where downloaded files are kept
        /// (ProcessQuery replaces "~/" in it with the files root). Source and the full attribute
        /// table of the &lt;External&gt; tag are handed unchanged to CustomVariationExternalCall.
        /// </summary>
        public class VariationExternal
        {
            private bool enabled = true;
            private string source = "";
            private string storage = "";

            private Hashtable parameters;

            public VariationExternal(bool enabled, string source, string storage, Hashtable parameters)
            {
                this.enabled = enabled;
                this.source = source;
                this.storage = storage;

                this.parameters = parameters;
            }

            public bool Enabled
            {
                get { return enabled; }
            }

            public string Source
            {
                get { return source; }
            }

            public string Storage
            {
                get { return storage; }
            }
            public Hashtable Parameters
            {
                get { return parameters; }
            }
        }


        /// <summary>
        /// Pixel access through raw pointers. LockBitmap must run before GetPixel, SetPixel or
        /// PixelAt, and UnlockBitmap afterwards; pBase is only valid between those two calls. Each
        /// instance works on its own copy of the bitmap it was given.
        /// </summary>
        public unsafe class UnsafeBitmap
		{
			private Bitmap bitmap;
			private int width;
			private BitmapData bitmapData = null;
			private byte* pBase = null;
			
			public UnsafeBitmap(Bitmap bitmap)
			{
                // Bitmap(Image) makes a new bitmap, so locking and writing here never touch the
                // caller's image.
                this.bitmap = new Bitmap(bitmap);
			}

			public UnsafeBitmap(int width, int height)
			{
				this.bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			}


			public void Dispose()
			{
				bitmap.Dispose();
			}

			public Bitmap Bitmap
			{
				get
				{
					return (bitmap);
				}
			}


			/// <summary>
			/// Size of the bitmap in pixel units, truncated to whole pixels.
			/// </summary>
			private Point PixelSize
			{
				get
				{
					GraphicsUnit unit = GraphicsUnit.Pixel;
					RectangleF bounds = bitmap.GetBounds(ref unit);
			
					return new Point((int)bounds.Width, (int)bounds.Height);
				}
			}

			/// <summary>
			/// Locks the whole bitmap for reading and writing. It also computes the row length in
			/// bytes used by PixelAt, rounded up to a multiple of 4. Example: 3 pixels × 3 bytes =
			/// 9, so the row length becomes 4 × (9/4 + 1) = 12.
			/// </summary>
			public void LockBitmap()
			{
				GraphicsUnit unit = GraphicsUnit.Pixel;
				RectangleF boundsF = bitmap.GetBounds(ref unit);
				Rectangle bounds = new Rectangle((int)boundsF.X,
					(int)boundsF.Y,
					(int)boundsF.Width,
					(int)boundsF.Height);
			
				// Figure out the number of bytes in a row
				// This is rounded up to be a multiple of 4
				// bytes, since a scan line in an image must always be a multiple of 4 bytes
				// in length. 
				width = (int)boundsF.Width * sizeof(PixelData);
				if (width % 4 != 0)
				{
					width = 4 * (width / 4 + 1);
				}

        
				// The bitmap is locked as 24bpp whatever its stored format, so the locked memory
				// is 3-byte BGR pixels that match the PixelData layout. Any alpha is not visible
				// through this view.
				bitmapData =
					bitmap.LockBits(bounds, ImageLockMode.ReadWrite,
					PixelFormat.Format24bppRgb);
			
				pBase = (byte*)bitmapData.Scan0.ToPointer();
			}
			
			/// <summary>
			/// Builds an opaque Color from the 24bpp data; the source alpha never reaches
			/// ColorMatch callers.
			/// </summary>
			public System.Drawing.Color GetPixel(int x, int y)
			{
				PixelData pixel = *PixelAt(x,y);
				return System.Drawing.Color.FromArgb(pixel.R, pixel.G, pixel.B);
			}
			
			public void SetPixel(int x, int y, PixelData colour)
			{
				PixelData* pixel = PixelAt(x,y);
				*pixel = colour;
			}


			public void UnlockBitmap()
			{
				bitmap.UnlockBits(bitmapData);
				bitmapData = null;
				pBase = null;
			}

			/// <summary>
			/// Address arithmetic: base + y × row length + x × 3. Example with a row length of 12:
			/// pixel (2,1) is at byte 12 + 6 = 18. Coordinates must lie inside the locked bounds;
			/// nothing here checks them.
			/// </summary>
			public PixelData* PixelAt(int x, int y)
			{
                return (PixelData*)(pBase + y * width + x * sizeof(PixelData));
			}
		}


		/// <summary>
		/// The field order B, G, R matches the byte order of 24bpp pixels in memory, so reordering
		/// the fields would swap channels in every read and write.
		/// </summary>
		public struct PixelData
		{
			public byte B;
			public byte G;
			public byte R;
		}

		public enum AbsOrRelativeDimensionType : int
		{
			Pixel = 0,
			Percent = 1
		}

		/// <summary>
		/// A position or size kept either as pixels or as a percentage of Total. The other form is
		/// computed on demand and cached until any setter runs. Without a positive Total the other
		/// form reads as 0.
		/// </summary>
		public class AbsOrRelativeDimension
		{
			private int px = 0;
			private decimal per = 0;
			private AbsOrRelativeDimensionType baseType = AbsOrRelativeDimensionType.Pixel;
			private int total = 0;

			private bool pxCalculated = false;
			private bool perCalculated = false;

			public AbsOrRelativeDimension(string value)
			{
				ImportString(value);
			}

			public AbsOrRelativeDimension(string value, int total)
			{
				ImportString(value);
				this.total = total;
			}

			/// <summary>
			/// The int overload stores pixels and the decimal overload stores percents. Overlay
			/// relies on this by passing a decimal to get a percentage offset.
			/// </summary>
			public AbsOrRelativeDimension(int valuePx, int total)
			{
				this.Pixels = valuePx;
				this.total = total;
			}

			public AbsOrRelativeDimension(decimal valuePer, int total)
			{
				this.Percents = valuePer;
				this.total = total;
			}

			/// <summary>
			/// The keywords map to 0, 50 or 100 percent and are matched case-sensitively, so "Left"
			/// falls through to the pixel branch. A trailing "%" gives a percent value, and a lone
			/// "%" gives 0. Anything else is parsed as pixels by CheckNum.
			/// </summary>
			private void ImportString(string value)
			{
				if(value == "left" || value == "top")
					this.Percents = 0;
				else if(value == "center" || value == "middle")
					this.Percents = 50;
				else if(value == "right" || value == "bottom")
					this.Percents = 100;
				else if(value.EndsWith("%"))
				{
					if(value.Length > 1)
						this.Percents = Common.CheckNumDecimal(value.Substring(0, value.Length -1));
					else
						this.Percents = 0;
				}
				else
				{
					this.Pixels = Common.CheckNum(value);
				}
				// The setters above already clear both flags; this repeats that after the keyword
				// branches so no stale conversion survives an import.
				pxCalculated = false;
				perCalculated = false;
			}

			public AbsOrRelativeDimensionType BaseType
			{
				get { return baseType; }
			}

			/// <summary>
			/// A pixel base is returned directly. A percent base is converted once and cached.
			/// Example: "25%" with Total 400 gives Math.Round(400 × 25 / 100) = 100.
			/// </summary>
			public int Pixels
			{
				get
				{
					if(baseType == AbsOrRelativeDimensionType.Pixel)
					{
						return px;
					}
					else
					{
						if(pxCalculated)
							return px;
						else if(total > 0)
						{
							// Math.Round on a decimal rounds halves to the even neighbour by
							// default, so 12.5 becomes 12 and 13.5 becomes 14.
							px = (int) Math.Round(total * per / 100);
							pxCalculated = true;
							return px;
						}
						else
						{
							//relative number can't be converted without sum total specified
							return 0;
						}
					}
				}
				// Setting pixels makes pixels the base type and drops both cached conversions.
				set
				{
					px = value;
					baseType = AbsOrRelativeDimensionType.Pixel;

					pxCalculated = false;
					perCalculated = false;
				}
			}

			/// <summary>
			/// The reverse conversion. Example: 50 px with Total 200 gives 100 × 50 / 200 = 25
			/// percent, cached until a setter runs.
			/// </summary>
			public decimal Percents
			{
				get
				{
					if(baseType == AbsOrRelativeDimensionType.Percent)
					{
						return per;
					}
					else
					{
						if(perCalculated)
							return per;
						else if(total > 0)
						{
							per = 100 * (decimal)px/(decimal)total;
							perCalculated = true;
							return per;
						}
						else
						{
							//absolute number can't be converted without sum total specified
							return 0;
						}
					}
				}
				set
				{
					per = value; 
					baseType = AbsOrRelativeDimensionType.Percent;

					pxCalculated = false;
					perCalculated = false;
				}
			}

			/// <summary>
			/// Changing the total invalidates both cached conversions, so the next read is computed
			/// against the new total.
			/// </summary>
			public int Total
			{
				get { return total; }
				set 
				{ 
					total = value; 
					
					pxCalculated = false;
					perCalculated = false;
				}
			}
		}


        #region "ProcessFile/Query"

        /// <summary>
        /// Convenience overload that throws away the resolved variation name and paths and returns
        /// only success plus the error text.
        /// </summary>
        public bool ProcessQuery(string query, ref string error)
        {
            string variation = "";
            string relativeSource = "";
            string sourceFilename = "";
            string destFilename = "";

            return ProcessQuery(query, ref variation, ref relativeSource, ref sourceFilename, ref destFilename, ref error);
        }

        /// <summary>
        /// Returns true after writing the processed file, or false with error set. Example:
        /// "thumb/a/b.jpg" selects variation "thumb", reads FilesRoot/a/b.jpg and writes
        /// ~/imagelib/thumb/a/b.jpg, so a web server can later serve the written file at the same
        /// path.
        /// </summary>
        public bool ProcessQuery(string query, ref string variation, ref string relativeSource, ref string sourceFilename, ref string destFilename, ref string error)
        {

			string queryF = query;
            // Splitting on '/' needs at least two segments, one for the variation and one for the
            // file; a query with no slash goes to the final error branch.
            string[] fileNameArr = queryF.Split('/');
            if (fileNameArr.GetLength(0) > 1)
            {
                variation = fileNameArr[0];

                relativeSource = "";
				// Rejoins the remaining segments with '/', so "a/b.jpg" keeps its subfolder
				// structure below both roots.
				for(int a=1; a <= fileNameArr.GetLength(0) - 1; a++)
					relativeSource = relativeSource + (relativeSource != "" ? "/" : "") + fileNameArr[a];

                Variation var = FindVariation(variation);
                if (var != null)
                {
                    // An external variation reads from its storage folder, with a leading "~/"
                    // replaced by the files root. Other variations read from the files root
                    // itself.
                    if (var.External != null)
                        sourceFilename = Filelib.FixFolderName((var.External.Storage.Replace("~/", Filelib.FilesRoot()) + "/" + relativeSource));
                    else
                        sourceFilename = Filelib.FixFolderName((Filelib.FilesRoot() + "/" + relativeSource));

                    // MapPath throws for some malformed paths; in that case the method returns
                    // false and error keeps whatever the caller passed in.
                    try
                    {
                        destFilename = Filelib.FixFolderName(HttpContext.Current.Server.MapPath("~/imagelib/" + variation + "/" + relativeSource));
                    }
                    catch
                    {
                        return false;
                    }

                    // With paramsInFolder the second segment holds handler parameters rather than
                    // part of the file path. Example: "v/p1/a/b.jpg" reads a/b.jpg, passes "p1" to
                    // the handler, and writes to ~/imagelib/v/p1/a/b.jpg, so each parameter value
                    // gets its own output folder.
                    if (var.ParamsInFolder)
                    {
                        if (fileNameArr.GetLength(0) > 2)
                        {
                            relativeSource = "";
                            for (int a = 2; a <= fileNameArr.GetLength(0) - 1; a++)
                                relativeSource = relativeSource + (relativeSource != "" ? "/" : "") + fileNameArr[a];

                            if (var.External != null)
                                sourceFilename = Filelib.FixFolderName((var.External.Storage.Replace("~/", Filelib.FilesRoot()) + "/" + relativeSource));
                            else
                                sourceFilename = Filelib.FixFolderName((Filelib.FilesRoot() + "/" + relativeSource));

                            destFilename = Filelib.FixFolderName(HttpContext.Current.Server.MapPath("~/imagelib/" + variation + "/" + fileNameArr[1] + "/" + relativeSource));
                        }
                        else
                        {
                            error = "Invalid path (" + query + "). If paramsInFolder is used, path needs to be at least 2 levels deep.";
                            return false;
                        }
                    }


                    // Both paths are checked after they are fully built. A query such as
                    // "thumb/../../x.jpg" resolves outside the roots and is refused before
                    // anything is read, downloaded or written.
                    string sourceRoot = (var.External != null) ? var.External.Storage.Replace("~/", Filelib.FilesRoot()) : Filelib.FilesRoot();
                    if (!IsPathInsideFolder(sourceFilename, sourceRoot + "/") || !IsPathInsideFolder(destFilename, HttpContext.Current.Server.MapPath("~/imagelib/")))
                    {
                        error = "Invalid path (" + query + ").";
                        return false;
                    }

                    // An external source is fetched only when the local file is missing. The
                    // downloaded file is kept at sourceFilename, so later requests find it with
                    // File.Exists and skip the download.
                    if (var.External != null)
                    {
                        if (!System.IO.File.Exists(sourceFilename))
                        {

                            FileInfo f1 = new FileInfo(sourceFilename);

                            if (CustomVariationExternalCall != null)
                            {

                                string extSrc = "";

                                // The host callback maps the source, its parameters and the
                                // relative path to a URL. Returning false stops the request with
                                // the error text the callback set.
                                if (!CustomVariationExternalCall(var.External.Source, var.External.Parameters, relativeSource, ref extSrc, ref error))
                                    return false;


                                // The storage subfolder is created before the download because
                                // DownloadFile writes to the full path it is given.
                                if (!Common.CreateFullPath(f1.Directory.FullName, ref error))
                                    return false;

                                WebClient wc = new WebClient();
                                try
                                {
                                    wc.DownloadFile(extSrc, sourceFilename);
                                }
                                catch (Exception ex)
                                {
                                    // Any download failure becomes a false result; the message
                                    // includes the URL and the exception text.
                                    error = "Failed to download the file from " + extSrc + " (" + ex.Message + ");";
                                    return false;
                                }


                            }
                            else
                            {
                                error = "If External is used, CustomVariationExternalCall needs to be specified.";
                                return false;
                            }
                        }
                    }


                    // LoadImage returns null and fills error on failure, which leads to the
                    // "Unable to load" branch below.
                    Bitmap srcBmp = LoadImage(sourceFilename, ref error);

                    if (srcBmp != null)
                    {
                        // PrepareImage redraws the source onto a fresh bitmap over the
                        // SafeTransparent fill, so every handler starts from the same kind of
                        // canvas.
                        System.Drawing.Bitmap imager = PrepareImage(srcBmp);

                        // A paramsInFolder variation runs only its first method, through
                        // CustomVariationMethodParamsCall with the folder segment as an extra
                        // argument. Any further methods are not run on this path.
                        if (var.ParamsInFolder)
                        {
                            if (CustomVariationMethodParamsCall != null)
                            {
                                if (!CustomVariationMethodParamsCall(ref imager, var.Methods[0].Call, var.Methods[0].Params, fileNameArr[1], ref error))
                                {
                                    if (error == "")
                                        error = "Variation method call '" + var.Methods[0].Call + "' not found.";
                                    return false;
                                }
                            }
                            else
                            {
                                error = "If paramsInFolder is used, CustomVariationMethodParamsCall needs to be specified.";
                                return false;
                            }
                        }
                        else
                        {

                            // The normal path runs the whole method chain in the configured order.
                            imager = ExecuteVariationCalls(imager, var, ref error);
                        }


                        FileInfo f = new FileInfo(destFilename);
                        // The output folder tree is created first; on failure the error from
                        // CreateFullPath is wrapped with the folder name.
                        if (Common.CreateFullPath(f.DirectoryName, ref error) == false)
                        {
                            error = "Failed to create " + f.Directory + " (" + error + ")";
                            return false;
                        }
                        else
                        {
                            try
                            {
                                // The format comes from mapping the destination's extension, but
                                // the file keeps the name that was requested. Example: with a
                                // bmp→png map, "a.bmp" is written as PNG data under the name
                                // a.bmp.
                                ImageFormat format = ImageFormatFromExt(var.Options.Output.TargetExtension(new FileInfo(destFilename).Extension));


                                // PadBy with zero padding goes through Crop, which fills the
                                // canvas with white before drawing. Pixels with alpha below 255
                                // are therefore blended onto white instead of being left to the
                                // encoder.
                                if (format == System.Drawing.Imaging.ImageFormat.Bmp || format == System.Drawing.Imaging.ImageFormat.Gif || format == System.Drawing.Imaging.ImageFormat.Jpeg || format == System.Drawing.Imaging.ImageFormat.Tiff)
                                {
                                    //when destination format doesn't support transparency, pad by nothing to add white background
                                    imager = PadBy(imager, 0, 0, 0, 0, Color.White);
                                }

                                if (format == System.Drawing.Imaging.ImageFormat.Jpeg)
                                {
                                    SaveJpeg(imager, destFilename, var.Options.Output.JpegQuality);
                                }
                                else if (format == System.Drawing.Imaging.ImageFormat.Png)
                                {
                                    //PNG is saved without its gAMA chunk
                                    SavePng(imager, destFilename);
                                }
                                else
                                {
                                    // Formats without their own save helper are written through a
                                    // FileStream, like the two helpers above.
                                    using (FileStream stream = new FileStream(destFilename, FileMode.Create)) imager.Save(stream, format);
                                }

                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                return false;
                            }
                            finally
                            {
                                srcBmp.Dispose();
                            }
                        }

                        return true;
                    }
                    else
                    {
                        error = "Unable to load " + sourceFilename + " (" + error + ")";
                        return false;
                    }
                }
                else
                {
                    error = "Variation '" + variation + "' not found in " + MapPath(variationsXmlFile);
                    return false;
                }
            }
            else
            {
                error = "Path (" + query + ") is invalid. Needs to be atleast 1 level deep.";
                return false;
            }
        }

        /// <summary>
        /// Clamps quality to 0–100 before building the encoder parameter, so a setting of 120 is
        /// saved at 100.
        /// </summary>
        public void SaveJpeg(Bitmap image, string filename, int quality)
        {
            if (quality < 0) quality = 0;
            if (quality > 100) quality = 100;


            // GetEncoderInfo finds the installed encoder by MIME type and returns null if none
            // matches.
            ImageCodecInfo jpgEncoder = GetEncoderInfo("image/jpeg");

            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, quality);
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            myEncoderParameters.Param[0] = myEncoderParameter;

            // Through a FileStream: libgdiplus opens a file name itself, so a backslash path (as
            // FixFolderName makes) would not be mapped by MONO_IOMAP.
            using (FileStream stream = new FileStream(filename, FileMode.Create)) image.Save(stream, jpgEncoder, myEncoderParameters);

        }

        /// <summary>
        /// Both paths are made absolute, which removes ".." segments, and compared as strings
        /// without regard to case. A separator is added to the folder first so a sibling like
        /// "/files2/x" does not count as inside "/files". Any exception from path parsing gives
        /// false.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            try
            {
                string root = Path.GetFullPath(folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Linear search over the installed GDI+ encoders; the first one with an exactly equal MIME
        /// type wins.
        /// </summary>
        private ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; ++i)
            {
                if (encoders[i].MimeType == mimeType)
                    return encoders[i];
            }

            return null;
        }
        /// <summary>
        /// Encodes to memory and searches for a four-byte marker. When found, 16 bytes starting two
        /// bytes before the marker are removed by shifting the rest of the buffer left, and only
        /// the shortened length is written. When the marker is absent the encoded bytes are written
        /// unchanged.
        /// </summary>
        public void SavePng(Bitmap image, string filename)
        {

            MemoryStream tmpms = new MemoryStream();
            image.Save(tmpms, ImageFormat.Png);

            byte[] pngdata = tmpms.ToArray();
            int offset = -1;
            int len = pngdata.Length;
            // The loop stops 16 bytes before the end, which keeps the four-byte comparison inside
            // the buffer.
            for (int ii = 0; ii < len - 16; ii++)
            {
                if (pngdata[ii] == 0x67 && pngdata[ii + 1] == 0x41 && pngdata[ii + 2] == 0x4D && pngdata[ii + 3] == 0x41)
                {
                    offset = ii - 2;
                    break;
                }
            }

            if (offset != -1 && offset + 16 <= len)
            {
                Array.Copy(pngdata, offset + 16, pngdata, offset, len - offset - 16);
                len -= 16;
            }
            FileStream str = new FileStream(filename, FileMode.Create);
            str.Write(pngdata, 0, len);
            str.Close();
        }


        #endregion



        #region "Variation object"


		/// <summary>
		/// Linear, case-insensitive search on Folder; the first match wins and null means not
		/// found. Callers treat null as an unknown variation.
		/// </summary>
		public Variation FindVariation(string var)
		{
            if (variations != null)
            {
            for(int a=0; a <= variations.Count - 1; a++)
            if (variations[a].Folder.ToLower() == var.ToLower()) return variations[a];
            }
            return null;
		}

        /// <summary>
        /// Starts empty. On a cache hit Initialize replaces it with the cached list, which is then
        /// the same list object shared by every Imagelib built for that definition file.
        /// </summary>
        private List<Variation> variations = new List<Variation>();

        /// <summary>
        /// Loads the variations once per definition file. On a cache miss it parses the file,
        /// builds every Variation and stores the list with a dependency tied to that file. On a hit
        /// it reuses the stored list. A missing file leaves the list empty, so every lookup returns
        /// null.
        /// </summary>
        private void Initialize()
        {

            object variationsO = variations;
            Cache.CacheDependencyFile cacheDependency = new Cache.CacheDependencyFile(MapPath(variationsXmlFile));
            if (!Cache.ObjectCached("ImagelibVariations:" + MapPath(variationsXmlFile), cacheDependency, ref variationsO))
            {
                //get xml
                if (File.Exists(MapPath(variationsXmlFile)))
                {
                    string variationsXml = File.ReadAllText(MapPath(variationsXmlFile));
                    Xml variationsDoc = new Xml(variationsXml);

                    VariationOptions variationOptions = new VariationOptions();
                    // The default options come from Imagelib/Default/Options and are passed to
                    // every Variation. Those without their own <Options> keep a reference to this
                    // one object.
                    variationOptions.Load(variationsDoc.GetTagValue("Imagelib/Default/Options"), variationsXmlFile);

                    List<XmlRecord> variationList = variationsDoc.GetTagValues(variationsDoc.GetTagValue("Imagelib/Variations"), "Variation");

                    for (int a = 0; a <= variationList.Count - 1; a++)
                    {
                        bool paramsInFolder = false;
                        // The attribute name must be the lowercase "paramsinfolder"; when it is
                        // absent the flag stays false.
                        if (variationList[a].Attributes["paramsinfolder"] != null) paramsInFolder = Common.VerifyTrue((string)variationList[a].Attributes["paramsinfolder"]);

                        // A variation without a folder attribute aborts the whole load. The number
                        // in the message counts variations from 1.
                        if (variationList[a].Attributes["folder"] != null)
                            variations.Add(new Variation((string)variationList[a].Attributes["folder"], paramsInFolder, variationList[a].Content, variationOptions, MapPath(variationsXmlFile)));
                        else
                            throw new Exception(MapPath(variationsXmlFile) + ": Variation folder can't be empty! (variation " + (a + 1) + ")");
                    }

                    // The stored list is the same object this instance keeps in its field.
                    Cache.SaveObject("ImagelibVariations:" + MapPath(variationsXmlFile), variations, cacheDependency);

                }
            }
            else
                variations = (List<Variation>)variationsO;
           
        }

        /// <summary>
        /// Uses the given definition path instead of the default. The path must be set before
        /// Initialize, because Initialize reads it for both the cache key and the file.
        /// </summary>
        public Imagelib(string variationsXmlFile)
        {
            this.variationsXmlFile = variationsXmlFile;
            this.Initialize();
        }
        public Imagelib()
        {
            this.Initialize();
        }

        #endregion

        #region "Generate variations"

		/// <summary>
		/// Picks a GDI+ format from an extension, ignoring case and dots. Anything unlisted,
		/// including "", "tif" and "jpe", falls back to PNG.
		/// </summary>
		private ImageFormat ImageFormatFromExt(string ext)
		{
			ext = ext.ToLower();
			ext = ext.Replace(".", "");

			if (ext == "jpg" || ext == "jpeg")
				return ImageFormat.Jpeg;
			else if (ext == "bmp")
				return ImageFormat.Bmp;
			else if (ext == "png")
				return ImageFormat.Png;
			else if (ext == "gif")
				return ImageFormat.Gif;
			else if (ext == "tiff")
				return ImageFormat.Tiff;
			else
				return ImageFormat.Png;
		}

		/// <summary>
		/// Throws for an unknown variation name; the overload below skips that check and drops the
		/// error text.
		/// </summary>
		public bool GenerateImageVariation(string input, string output, string variation, ref string error)
		{
			Variation var = FindVariation(variation);

			if (var == null)
				throw new Exception("Variation " + variation + " not found.");
	
			return GenerateImageVariation(input, output, var, ref error);
		}
		public bool GenerateImageVariation(string input, string output, string variation) 
		{
			string error = "";

			Variation var = FindVariation(variation);

			return GenerateImageVariation(input, output, var, ref error);			
		}

		/// <summary>
		/// File-to-file variant of the pipeline: load, prepare, run the method chain, then save.
		/// Unlike ProcessQuery it uses Bitmap.Save with a path, with no white flattening and no
		/// JPEG quality setting.
		/// </summary>
		public bool GenerateImageVariation(string input, string output, Variation variation, ref string error) 
		{
			Bitmap srcBmp =LoadImage(input, ref error);
			if(srcBmp != null)
			{
				Bitmap processedImage = PrepareImage(srcBmp);

				processedImage = ExecuteVariationCalls(processedImage, variation, ref error);

				// ExecuteVariationCalls returns null when a method fails, and error already holds
				// the reason.
				if(processedImage == null) return false;
				
				FileInfo f = new FileInfo(output);
				if(Common.CreateFullPath(f.DirectoryName, ref error) == false)
				{
					error = "Failed to create " + f.Directory + " (" + error + ")";
					return false;
				}
				else
				{
					try
					{
						// The saved format follows the variation's extension map, applied to the
						// output file's own extension.
						processedImage.Save(output, ImageFormatFromExt(variation.Options.Output.TargetExtension(new FileInfo(output).Extension)));
					}
					catch(Exception ex)
					{
						error = ex.Message;
						return false;
					}
					finally
					{
						srcBmp.Dispose();
					}
					return true;
				}
			}
			else
			{
				error = "Unable to load " + input + " (" + error + ")";
				return false;
			}
		}

		/// <summary>
		/// Copies the image onto a new bitmap of the same size, using the default 32bpp ARGB format
		/// of the Bitmap(int, int) constructor. Indexed images therefore come out as full-colour
		/// pixels with alpha.
		/// </summary>
		private Bitmap PrepareImage(Bitmap image)
		{
			PixelFormat pixelFormat = image.PixelFormat;
			if(image.PixelFormat == PixelFormat.Format1bppIndexed 
				|| image.PixelFormat == PixelFormat.Format4bppIndexed 
				|| image.PixelFormat == PixelFormat.Format8bppIndexed)
				pixelFormat = PixelFormat.Format24bppRgb;    

			Bitmap newImage = new Bitmap(image.Width, image.Height);
			Graphics g = Graphics.FromImage(newImage);
			// The canvas is filled with SafeTransparent before the source is drawn, so areas the
			// source leaves transparent hold white RGB with zero alpha.
			g.FillRectangle(new SolidBrush(SafeTransparent), new Rectangle(0, 0, image.Width, image.Height));
			g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));

			// The input bitmap is disposed here, so callers must use only the returned image
			// afterwards.
			image.Dispose();
			g.Dispose();

            return newImage;
		}

		/// <summary>
		/// Looks up the variation by name. If it is unknown, it sets an error naming variations.xml
		/// and returns null.
		/// </summary>
		public Bitmap ExecuteVariationCalls(Bitmap image, string variation, ref string error)
		{
			Variation var = FindVariation(variation);

			if(var != null)
				return ExecuteVariationCalls(image, var, ref error);
			else
			{
				error = "Variation '" + variation + "' not found in variations.xml";
				return null;
			}
		}

		/// <summary>
		/// Contract for the hooks: return true on success; on false, set error, or leave it empty
		/// to get a generic "not found" message. The image is passed by ref, so a handler may
		/// replace it with a new bitmap.
		/// </summary>
		public  delegate bool VariationMethodCallCallback(ref Bitmap image, string call, Hashtable parameters, ref string error);

        public delegate bool VariationMethodParamsCallCallback(ref Bitmap image, string call, Hashtable parameters, string folderParameters, ref string error);
        /// <summary>
        /// Given the External source, its attributes and the relative file path, the hook writes
        /// the download URL into url.
        /// </summary>
        public delegate bool VariationExternalCallCallback(string source, Hashtable parameters, string filename, ref string url, ref string error);

		/// <summary>
		/// Applies each configured method in order, and each step works on the result of the
		/// previous one. Names are matched case-sensitively, and an unknown name falls through to
		/// the custom hook. The first failing method stops the chain with null and an error.
		/// </summary>
		public Bitmap ExecuteVariationCalls(Bitmap image, Variation var, ref string error)
		{
			// The incoming bitmap goes through PrepareImage again, which disposes it; only imager
			// is valid after this line.
			Bitmap imager = PrepareImage(image);

			for(int b=0; b <= var.Methods.Count - 1; b++)
			{
				switch(var.Methods[b].Call)
				{
					case "Resize": 
						imager = Resize(imager, var.Methods[b].Params);
						break;
					case "RemoveExcessBorder": 
						imager = RemoveExcessBorder(imager, var.Methods[b].Params);
						break;
					case "Pad": 
						imager = Pad(imager, var.Methods[b].Params);
						break;
					case "RoundCorners": 
						imager = RoundCorners(imager, var.Methods[b].Params);
						break;
                    case "Overlay":
                        imager = Overlay(imager, var.Methods[b].Params);
                        break;
					case "Overlay9": 
						image = Overlay9(imager, var.Methods[b].Params);
						break;
					default: 
						if(CustomVariationMethodCall != null)
						{
							// error is cleared before the hook runs so that a hook returning false
							// without a message gets the generic "not found" text below.
							error = "";
							if(!CustomVariationMethodCall(ref imager, var.Methods[b].Call, var.Methods[b].Params, ref error))
							{
								if(error == "")
									error = "Variation method call '" + var.Methods[b].Call + "' not found.";
								return null;
							}
						}
						else
						{
							error = "Variation method call '" + var.Methods[b].Call + "' not found.";
							return null;
						}
						break;
				}

			}
			
			return imager;
		}  

        #endregion

        #region "Resize"

        /// <summary>
        /// width, height and method are required and a missing one throws. method must be fit, crop
        /// or ratio in any case. enlarge, align and valign are optional, and their defaults centre
        /// the crop.
        /// </summary>
        private Bitmap Resize(Bitmap image, Hashtable attributes)
		{
			int width = 0;
			int height = 0;
			string method = "";
			string align = "center";
			string valign = "middle";
			bool enlarge = false;

			if(attributes["width"] != null) width = Common.CheckNum((string)attributes["width"], 0);  else throw new Exception("Imagelib.Resize(): width parameter missing.");
			if(attributes["height"] != null ) height = Common.CheckNum((string)attributes["height"], 0) ; else throw new Exception("Imagelib.Resize(): height parameter missing.");
			if(attributes["method"] != null ) method = ((string)attributes["method"]).ToLower(); else throw new Exception("Imagelib.Resize(): method parameter missing.");
			if(method != "fit" && method != "crop" && method != "ratio") throw new Exception("Imagelib.Resize(): method parameter can only be 'fit', 'crop' or 'ratio'");
			if(attributes["enlarge"] != null ) enlarge = Common.VerifyTrue((string)attributes["enlarge"]);
			if(attributes["align"] != null ) align = ((string)attributes["align"]).ToLower() ;
			if(attributes["valign"] != null ) valign = ((string)attributes["valign"]).ToLower() ;

			return Resize(image, width, height, method, align, valign, enlarge);

		}
        #endregion

        //method=fit:   fit inside the dimensions (no cutoff)
        //method=crop:  match bigger dimension (cut excess outside specified borders)
        //method=ratio: crop to the ratio of the dimensions (cutoff based on specified align/valign)
        public Bitmap Resize(Bitmap image, int width, int height, string method, string align, string valign, bool enlarge)
		{
			// align and valign are checked here as well as in the attribute overload, so direct
			// callers get the same validation.
			if(align != "left" && align != "center" && align != "right") throw new Exception("Imagelib.Resize(): align parameter can only be 'left', 'center' or 'right'");
			if(valign != "top" && valign != "middle" && valign != "bottom") throw new Exception("Imagelib.Resize(): valign parameter can only be 'top', 'middle' or 'bottom'");

			float ratio, newRatio;
			// "ratio" only crops to the target aspect ratio and does not scale. Example: 400×300
			// to 100×100 starts with a 400×400 crop, shrinks it until the height fits, giving
			// 300×300, and with centring crops at (50,0).
			if(method == "ratio")
			{
				//crop images to specified ratio

                ratio = (float)image.Width / (float)image.Height;
                newRatio = (float)width / (float)height;

                int cropX = 0;
                int cropY = 0;
                int cropWidth = 0;
                int cropHeight = 0;

                cropWidth = image.Width;
                cropHeight = (int)(image.Width / newRatio);

                // The width shrinks one pixel at a time until the height derived from the target
                // ratio fits inside the source.
                while (cropHeight > image.Height)
                {
                    cropWidth--;
                    cropHeight = (int)(cropWidth / newRatio);
                }

                if (align == "left")
                    cropX = 0;
                if (align == "center")
                    cropX = image.Width / 2 - cropWidth / 2;
                if (align == "right")
                    cropX = image.Width - cropWidth;

                if (valign == "top")
                    cropY = 0;
                if (valign == "middle")
                    cropY = image.Height / 2 - cropHeight / 2;
                if (valign == "bottom")
                    cropY = image.Height - cropHeight;


                return Crop(image, new Rectangle(cropX, cropY, cropWidth, cropHeight));



			}
			else if(method == "fit")
			{

				// ResizeFit keeps the whole image inside width×height and enlarges it only when
				// enlarge is true.
				image = ResizeFit(image, width, height, enlarge);

				return image;
			}
			else if(method == "crop")
			{
				//crop images with crop compensation (to avoid transparent borders overlapping the target dimensions)
				ratio = (float)image.Width / (float)image.Height;
				newRatio = (float)width / (float)height;

				// Scales so the image covers the target on both axes, then cuts the excess.
				// Example: 400×300 to 100×100 has ratio 1.33 > 1, so it is scaled to 133×100.
				// Centring gives cropX = 66 − 50 = 16 and cropY = 0, and the crop yields exactly
				// 100×100.
				if(ratio > newRatio)
				{
					image = ResizeImage(image, (int)(height * (float)image.Width / image.Height), height);
				}
				else if(ratio < newRatio)
				{
					image = ResizeImage(image, width, (int)(width / ratio));
				}
				else
				{
					image = ResizeImage(image, width, height);
				}

				int cropX = 0;
				int cropY = 0;

				// The offsets place the target window inside the scaled image; "right" and
				// "bottom" align the window's far edge with the image's far edge.
				if(align == "left")
					cropX = 0;
				if(align == "center")
					cropX = image.Width / 2 - width / 2;
				if(align == "right")
					cropX = image.Width - width;
				if(valign == "top")
					cropY = 0;
				if(valign == "middle")
					cropY = image.Height / 2 - height / 2;
				if(valign == "bottom")
					cropY = image.Height - height;

			
				return Crop(image, new Rectangle(cropX, cropY, width, height));
			}
			else
				return image;
		}

        /// <summary>
        /// Uses SafeTransparent for any part of the rectangle outside the source.
        /// </summary>
        public Bitmap Crop(Bitmap image, Rectangle dimensions)
        {
            return Crop(image, dimensions, SafeTransparent);
        }


        /// <summary>
        /// Copies the given source rectangle to a new bitmap of the rectangle's size. The rectangle
        /// may reach outside the source: the canvas is filled with color first, so the uncovered
        /// parts show that colour. PadBy relies on this with negative origins.
        /// </summary>
        public Bitmap Crop(Bitmap image, Rectangle dimensions, Color color)
        {
            int width = dimensions.Width;
            int height = dimensions.Height;

            PixelFormat pixelFormat = image.PixelFormat;
            if (image.PixelFormat == PixelFormat.Format1bppIndexed
                || image.PixelFormat == PixelFormat.Format4bppIndexed
                || image.PixelFormat == PixelFormat.Format8bppIndexed)
                pixelFormat = PixelFormat.Format24bppRgb;

            // Indexed formats are replaced with 24bpp because a Graphics object cannot draw onto
            // an indexed bitmap.
            Bitmap newImage = new Bitmap(width, height, pixelFormat);
            // Keeps the source resolution so the DPI survives the crop (libgdiplus leaves it 0).
            if (image.HorizontalResolution > 0 && image.VerticalResolution > 0) newImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g = Graphics.FromImage(newImage);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.FillRectangle(new SolidBrush(color), new Rectangle(0, 0, width, height));
            // The source and destination rectangles are the same size, so this is a 1:1 pixel copy
            // and the interpolation mode has no scaling to do.
            g.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(dimensions.Left, dimensions.Top, width, height), GraphicsUnit.Pixel);

            g.Dispose();

            return newImage;
        }

        #region "Pad"
        //parameters consist of 2 groups: image width and height & coordinates of position of the image inside the padded image 
        //the position is given by numeric coordinates in pixel or relative (%) or by alignment
        //if width&height is not entered, padded image will contain the original image, but with the specified coordinates
        //if all padding params are not entered, image dimension will stay the same
        //missing values are autocalculated from other values - eg. right coordinate is given, that's enough to calculate where to pad width
        private Bitmap Pad(Bitmap image, Hashtable attributes)
		{
			// Each value stays null until it is parsed, and null marks it as not given for the
			// derivation steps below.
			int? width = null;
			int? height = null;
			string halign = "";
			string valign = "";
			int? top = null;
			int? right = null;
			int? bottom = null;
			int? left = null;
			double? hAlign = null;
			double? vAlign = null;
			Color color = Imagelib.SafeTransparent;

			// A value is kept only when its parsed integer prints back to exactly the attribute
			// text. Anything else, such as "50%" or " 50", is treated as missing.
			if(attributes["width"] != null) 
			{
				width = Common.CheckNum((string)attributes["width"], 0);
				if(width.ToString() != (string)attributes["width"]) width = null;
			}
			if(attributes["height"] != null) 
			{
				height = Common.CheckNum((string)attributes["height"], 0);
				if(height.ToString() != (string)attributes["height"]) height = null;
			}
			// Both align and halign set the horizontal alignment; halign is read second, so it
			// wins when both are present.
			if(attributes["align"] != null ) if((string)attributes["align"] != "") halign = (string)attributes["align"];
			if(attributes["halign"] != null ) if((string)attributes["halign"] != "") halign = (string)attributes["halign"];
			if(attributes["valign"] != null ) if((string)attributes["valign"] != "") valign = (string)attributes["valign"];
			// Alignment words become fractions of the free space: 0, 0.5 or 1. Unknown words leave
			// the fraction null.
			switch(halign.ToLower())
			{
				case "left": hAlign = 0;break;
				case "center": hAlign = 0.5;break;
				case "right": hAlign = 1;break;
			}
			switch(valign.ToLower())
			{
				case "top": vAlign = 0;break;
				case "middle": vAlign = 0.5;break;
				case "bottom": vAlign = 1;break;
			}

			if(attributes["top"] != null ) 
			{
				top = Common.CheckNum((string)attributes["top"], 0);
				if(top.ToString() != (string)attributes["top"]) top = null;
			}
			if(attributes["right"] != null ) 
			{
				right = Common.CheckNum((string)attributes["right"], 0); 
				if(right.ToString() != (string)attributes["right"]) right = null;
			}
			if(attributes["bottom"] != null )
			{
				bottom = Common.CheckNum((string)attributes["bottom"], 0); 
				if(bottom.ToString() != (string)attributes["bottom"]) bottom = null;
			}
			if(attributes["left"] != null ) 
			{
				left = Common.CheckNum((string)attributes["left"], 0) ; 
				if(left.ToString() != (string)attributes["left"]) left = null;
			}

			// If only width is known, the image is centred horizontally.
			if(left == null && right == null && width != null && hAlign == null) 
			{
				halign = "center";
				hAlign = 0.5;
			}
			// Splits the free width by the alignment fraction, with the cast truncating. Example:
			// width 200 on a 149-pixel image, centred: free space is 51, left = (int)25.5 = 25 and
			// right = 26.
			if(left == null && right == null && width != null && hAlign != null)
			{
				left = (int)((width - image.Width) * hAlign);
				right = (width - image.Width) - left;
			}
			// One known side plus width fixes the other side. Example: width 200, image 150, right
			// 10 gives left 40. A width smaller than the image gives negative padding, which PadBy
			// turns into a crop.
			if (left == null && right != null && width != null)
			{
				left = (width - image.Width) - right;
			}
			if (left != null && right == null && width != null)
			{
				right = (width - image.Width) - left;
			}

			// The vertical sides follow the same rules as the horizontal ones, using height and
			// the valign fraction.
			if(top == null && bottom == null && height != null && vAlign == null) 
			{
				valign = "center";
				vAlign = 0.5;
			}
			if(top == null && bottom == null && height != null && vAlign != null) 
			{
				top = (int)((height - image.Height) * vAlign);
				bottom = (height - image.Height) - top;
			}
			if(top == null && bottom != null && height != null)
			{
				top = (height - image.Height) - bottom;
			}
			if(top != null && bottom == null && height != null)
			{
				bottom = (height - image.Height) - top;
			}

			// "auto" or a missing color keeps SafeTransparent. Any other text must parse as an
			// HTML colour, or the method throws.
			if(attributes["color"] != null) 
			{
				if((string)attributes["color"] != "auto")
				{
					try { color = ColorTranslator.FromHtml((string)attributes["color"]); }
					catch { throw new Exception("Imagelib.Pad: color (" + (string)attributes["color"] + ") is invalid!"); }
				}
			}

			// A null int? prints as "", so sides that are still unknown go to CheckNum as empty
			// text with a default of 0.
			return PadBy(image, 
				Common.CheckNum(top.ToString(), 0), 
				Common.CheckNum(right.ToString(), 0), 
				Common.CheckNum(bottom.ToString(), 0), 
				Common.CheckNum(left.ToString(), 0), 
				color);
		}

		//returns the image unchanged; use PadBy instead
		public Bitmap PadTo(Bitmap image, int width, int height, string hAlign, string vAlign)
		{
			return PadTo(image, width, height, hAlign, vAlign, Imagelib.SafeTransparent);
		}

		public Bitmap PadTo(Bitmap image, int width, int height, string hAlign, string vAlign, Color color)
		{
			return image;
		}

		public Bitmap PadBy(Bitmap image, int top, int right, int bottom, int left)
		{
			return PadBy(image, top, right, bottom, left, Imagelib.SafeTransparent);
		}
		/// <summary>
		/// Padding is a crop with a larger rectangle that starts outside the image. Example: 100×80
		/// padded by 10 on every side gives the rectangle (−10,−10,120,100), with the image drawn
		/// at (10,10) on a 120×100 canvas of color.
		/// </summary>
		public Bitmap PadBy(Bitmap image, int top, int right, int bottom, int left, Color color)
		{
			return Crop(image, new Rectangle(-left, -top, image.Width + left + right, image.Height + top + bottom), color);
		}


		#endregion

		#region "Remove excess border"
		
		/// <summary>
		/// Compares R, G and B separately against the tolerance and ignores alpha. Example: with
		/// tolerance 10, (250,250,250) matches white and (240,255,255) does not.
		/// </summary>
		public bool ColorMatch(Color c1, Color c2, int tolerance)
		{
			return Math.Abs(c1.R - c2.R) <= tolerance && Math.Abs(c1.G - c2.G) <= tolerance && Math.Abs(c1.B - c2.B) <= tolerance;
		}
		/// <summary>
		/// Finds the first row and column, from each edge inward, that holds a pixel not matching
		/// color, then crops to that box. Pixels are read from an opaque 24bpp copy, so transparent
		/// areas are compared by their RGB values.
		/// </summary>
		public Bitmap RemoveExcessBorder(Bitmap image, Color color, int tolerance)
		{
            UnsafeBitmap ub = new UnsafeBitmap(image);
            ub.LockBitmap();
			
			int x = 0;
			int y = 0;
			bool match = false;

			int top = 0;
			// Example: in a 100×50 image whose rows 0–4 match the colour everywhere, the scan
			// stops at row 5, so top = 5.
			for(y=0; y <= image.Height-1; y++)
			{
                top = y;
				match = true;
				for(x=0; x <= image.Width-1; x++)
					if(!ColorMatch(color, ub.GetPixel(x, y), tolerance)) {match = false;break;}
				if(!match) {break;}
			}
			// If every row matches, the whole image is border; it is returned as is and no crop
			// happens.
			if(match) {ub.UnlockBitmap(); return image;}
			int bottom = image.Height-1;
			for(y=image.Height-1; y >= 0; y--)
			{
                bottom = y;
				match = true;
				for(x=0; x <= image.Width-1; x++)
					if(!ColorMatch(color, ub.GetPixel(x, y), tolerance)) {match = false;break;}
				if(!match) {break;}
			}
			int left = 0;
			for(x=0; x <= image.Width-1; x++)
			{
                left = x;
				match = true;
				for(y=0; y <= image.Height-1; y++)
					if(!ColorMatch(color, ub.GetPixel(x, y), tolerance)) {match = false;break;}
				if(!match) {break;}
			}
			int right = image.Width-1;
			for(x=image.Width-1; x >= 0; x--)
			{
                right = x;
				match = true;
				for(y=0; y <= image.Height-1; y++)
					if(!ColorMatch(color, ub.GetPixel(x, y), tolerance)) {match = false;break;}
				if(!match) {break;}
			}

			ub.UnlockBitmap();
			
			// The scans give inclusive bounds, so +1 turns them into a width and height. Example:
			// left 3, right 96 gives width 94.
			image = Crop(image, new Rectangle(left, top, right - left + 1, bottom-top + 1));

			return image;	
	
		}
		/// <summary>
		/// Without a color parameter, or with "auto", the colour is taken from the top-left pixel.
		/// tolerance defaults to 10, and a parsed value below 0 throws.
		/// </summary>
		private Bitmap RemoveExcessBorder(Bitmap image, Hashtable parameters)
		{
			Color color = image.GetPixel(0,0);
			int tolerance = 10;
			if(parameters["color"] != null) 
			{
				if((string)parameters["color"] != "auto")
				{
					try { color = ColorTranslator.FromHtml((string)parameters["color"]); }
					catch { throw new Exception("Imagelib.RemoveExcessBorder: color (" + (string)parameters["color"] + ") is invalid!"); }
				}
			}
			if(parameters["tolerance"] != null) 
			{
				tolerance = Common.CheckNum((string)parameters["tolerance"], -1);
				if(tolerance < 0) throw new Exception("RemoveExcessBorder: tolerance needs to be >= 0");
			}

			return RemoveExcessBorder(image, color, tolerance);
		}


		#endregion

		#region "Resize"
        /// <summary>
        /// Downscales in several passes, each one at most about halving the size, then does a
        /// bicubic step if the result is still smaller than the target. Non-positive sizes, a null
        /// image or any exception give null.
        /// </summary>
        public Bitmap ResizeImage(Bitmap image, int width, int height)
        {
            if (image != null)
            {
                if (width > 0 && height > 0)
                {
                    try
                    {
                        // Example: 1000×800 to 100×80. Doubling from the target gives passes at
                        // 800×640, 400×320, 200×160 and then 100×80, so each bilinear step keeps
                        // detail that a single large reduction would lose.
                        while (image.Width > width || image.Height > height)
                        {
                            int w = width;
                            while (w < image.Width / 2)
                            {
                                w *= 2;
                            }
                            int h = height;
                            while (h < image.Height / 2)
                            {
                                h *= 2;
                            }


                            Bitmap newImage = new Bitmap(w, h);

                            Graphics g = Graphics.FromImage(newImage);
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                            g.DrawImage(image, 0, 0, w, h);
                            image = (Bitmap)newImage.Clone();

                            g.Dispose();
                        }
                        // Only reached when the target is larger than the image on an axis. The
                        // image is drawn once at exactly width×height.
                        if (image.Width < width || image.Height < height)
                        {


                            Bitmap newImage = new Bitmap(width, height);
                            Graphics g = Graphics.FromImage(newImage);
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                            g.DrawImage(image, 0, 0, width, height);

                            image = (Bitmap)newImage.Clone();

                            g.Dispose();

                        }

                        // Returns a fresh copy, so the caller's bitmap and the result are separate
                        // objects.
                        return new Bitmap(image);
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Keeps the aspect ratio. Example: 400×300 at width 200 gives a height of 150. Zero-sized
        /// input or a non-positive width gives null.
        /// </summary>
        public Bitmap ResizeFixedWidth(Bitmap image, int width)
        {
            if (image != null)
            {
                if (width > 0)
                {

                    if (image.Width > 0 && image.Height > 0)
                    {

                        float newHeight = width / ((float)image.Width / (float)image.Height);


                        return ResizeImage(image, width, (int)newHeight);

                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// The mirror of ResizeFixedWidth. Example: 400×300 at height 150 gives a width of 200.
        /// </summary>
        public Bitmap ResizeFixedHeight(Bitmap image, int height)
        {
            if (image != null)
            {
                if (height > 0)
                {

                    if (image.Width > 0 && image.Height > 0)
                    {

                        float newWidth = height * ((float)image.Width / (float)image.Height);


                        return ResizeImage(image, (int)newWidth, height);

                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Scales to fit inside width×height without cutting anything. Example: 800×600 into
        /// 200×200 has ratio 1.33 ≥ 1, so the width is fixed at 200 and the height becomes 150.
        /// </summary>
        public Bitmap ResizeFit(Bitmap image, int width, int height, bool allowEnlarge)
        {
            if (image != null)
            {
                if (width > 0 && height > 0)
                {

                    if (image.Width > 0 && image.Height > 0)
                    {

                        // Without allowEnlarge, an image that already fits is returned as an
                        // unscaled copy.
                        if (!allowEnlarge && image.Width <= width && image.Height <= height)
                            return new Bitmap(image);

                        float newWidth, newHeight;
                        newWidth = 0;
                        newHeight = 0;
                        if ((float)image.Width / (float)image.Height < (float)width / (float)height)
                        {
                            newWidth = (float)image.Width * (float)height / image.Height;
                            newHeight = height;
                        }
                        else
                        {
                            newHeight = (float)image.Height * (float)width / image.Width;
                            newWidth = width;
                        }

                        return ResizeImage(image, (int)newWidth, (int)newHeight);

                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        } 


        #endregion

        #region "Load/save/pipe filter/convert"

        public Bitmap LoadImage(string filename)
		{
			string error = "";
			return LoadImage(filename, ref error);
		}

		/// <summary>
		/// Any failure, whether a missing file, unreadable data or an unsupported format, gives
		/// null with the exception message in error.
		/// </summary>
		public Bitmap LoadImage(string filename, ref string error)
		{
			try 
			{
				Stream inputFile = File.OpenRead(filename);
				Bitmap bmp = (Bitmap)Bitmap.FromStream(inputFile);
				inputFile.Close();
				return bmp;
			}
			catch(Exception ex)
			{
				error = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// The shorter overloads pass antiAlias false, a width of 0, meaning the measured width,
		/// and an empty position where none is given.
		/// </summary>
		public Bitmap GenerateText(string text, Font font, Color foregroundColor, Color backgroundColor, RotateFlipType transformation, string position)
		{
			return GenerateText(text, font, foregroundColor, backgroundColor, transformation, false, 0, position);
		}
		public Bitmap GenerateText(string text, Font font, Color foregroundColor, Color backgroundColor, RotateFlipType transformation)
		{
			return GenerateText(text, font, foregroundColor, backgroundColor, transformation, false, 0, "");
		}
		public Bitmap GenerateText(string text, Font font, Color foregroundColor, Color backgroundColor, RotateFlipType transformation, int width)
		{
			return GenerateText(text, font, foregroundColor, backgroundColor, transformation, false, width, "");

		}
		public Bitmap GenerateText(string text, Font font, Color foregroundColor, Color backgroundColor, RotateFlipType transformation, int width, string position)
		{
			return GenerateText(text, font, foregroundColor, backgroundColor, transformation, false, width, position);
		}

		/// <summary>
		/// Measures the text on a throwaway 1×1 bitmap, creates a bitmap of that size (or of the
		/// given width), draws the text and applies the rotation or flip.
		/// </summary>
		public Bitmap GenerateText(string text, Font font, Color foregroundColor, Color backgroundColor, RotateFlipType transformation, bool antiAlias, int width, string position)
		{
			SizeF crSize = new SizeF();

			Bitmap bmp;
			Graphics g;

			SolidBrush textBrush = new SolidBrush(foregroundColor);

			int centerPos = 0;

			// An empty background colour selects a replacement that differs from the text colour:
			// the ColorTranslator value when the text is black, otherwise black.
			bool magicPink = (backgroundColor == Color.Empty);

			if(magicPink)
			{
				if(foregroundColor == Color.Black)
					backgroundColor = ColorTranslator.FromHtml("ff00ff");
				else
					backgroundColor = Color.Black;
			}

			SolidBrush backgroundBrush = new SolidBrush(backgroundColor);
    
			bmp = new Bitmap(1,1);
			g = Graphics.FromImage(bmp);
			crSize = g.MeasureString(text, font);
			centerPos = Convert.ToInt32(crSize.Width);

			// A positive width overrides only the canvas width. centerPos keeps the measured text
			// width for the centring below.
			if(width > 0) crSize.Width = width;
			
			g.Dispose();
			bmp.Dispose();

			bmp = new Bitmap((int)crSize.Width,(int)crSize.Height);
			g = Graphics.FromImage(bmp);
			
			// The canvas starts fully transparent, so only the drawn glyphs are visible.
			g.Clear(Color.Transparent);

			// Both modes smooth the glyphs; the default mode also fits them to the pixel grid.
			if(antiAlias)
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			else
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
           
			// Example: canvas width 200 and measured text 120 put the text at x = 100 − 60 = 40.
			if(position == "center")
			{
				g.DrawString(text, font, textBrush, crSize.Width / 2 - centerPos / 2, 0);				
			}
			else
				g.DrawString(text, font, textBrush, 0, 0);
 
			g.DrawImage(bmp, 0, 0, crSize.Width, crSize.Height);
			
			// RotateFlip changes the bitmap in place, so a 90-degree rotation swaps its width and
			// height.
			bmp.RotateFlip(transformation);
			g.Dispose();
      
			return bmp;
		}
        #endregion

        #region "Alpha color transparency filters"

		/// <summary>
		/// Borrows the palette of a 1×1 indexed bitmap. Up to 2 colours gives 1bpp, up to 16 gives
		/// 4bpp and more gives 8bpp, which sets how many entries the palette has.
		/// </summary>
		private ColorPalette GetColorPalette(uint nColors)
		{
			PixelFormat format = PixelFormat.Format1bppIndexed;
			if (nColors > 2)
				format = PixelFormat.Format4bppIndexed;
			if (nColors > 16)
				format = PixelFormat.Format8bppIndexed;   

			ColorPalette colorPalette;
			Bitmap transparentBitmap = new Bitmap(1, 1, format);
			colorPalette = transparentBitmap.Palette;
			transparentBitmap.Dispose();

			return colorPalette;
		}


		/// <summary>
		/// Produces an 8bpp indexed image with palette index 1 for foreground and index 0 for
		/// background, with alpha 0 on index 0 when transparent is true. Pixels are classified by
		/// exact colour comparison.
		/// </summary>
		public Bitmap Make2ColorImage(Bitmap bmp, Color foreground, Color background, bool transparent)
		{
			int width = bmp.Width;
			int height = bmp.Height;

			Bitmap dstImg = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
 
			ColorPalette colorPalette = GetColorPalette(2);
			if(transparent)
				colorPalette.Entries[0] = Color.FromArgb(0, background);
			else
				colorPalette.Entries[0] = Color.FromArgb(255, background);
			colorPalette.Entries[1] = Color.FromArgb(255, foreground);

			dstImg.Palette = colorPalette;
 
			// The source is first drawn into a 32bpp copy so that every pixel can be read with
			// GetPixel whatever the source format.
			Bitmap rgbBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
 
			Graphics graphics = Graphics.FromImage(rgbBitmap);
			graphics.PageUnit = GraphicsUnit.Pixel;
			graphics.DrawImage(bmp, 0, 0, width, height);
			graphics.Dispose();
 
			Rectangle rect = new Rectangle(0, 0, width, height);

			BitmapData bData = dstImg.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly,
				PixelFormat.Format8bppIndexed);
 
			IntPtr scan0 = bData.Scan0;
 
			unsafe
			{
				byte* pBits;
 
				// With a negative stride the rows are stored bottom-up. The pointer then starts at
				// the row with the lowest address, so stepping by the absolute stride walks
				// through memory.
				if (bData.Stride > 0)
				{
					pBits = (byte*)scan0.ToPointer();
				}
				else
				{
					pBits = ((byte*)scan0.ToPointer() + bData.Stride*(height - 1));
				}
				uint stride = (uint)Math.Abs(bData.Stride);
				for (uint row = 0; row < height; ++row)
				{   
					for(uint col = 0; col < width; ++col)
					{
						// One byte per pixel in 8bpp indexed data, so the byte offset is row ×
						// stride + col.
						byte* pPixel = pBits + row * stride + col;
 
						System.Drawing.Color clr = rgbBitmap.GetPixel((int)col, (int)row);
 
						// Only an exact RGB match with foreground gets index 1. Alpha is ignored,
						// and near colours such as antialiased edges get index 0.
						if ((clr.R == foreground.R)
							&& (clr.G == foreground.G)
							&& (clr.B == foreground.B))
						{							
							*(sbyte*)pPixel = 1;							
						} 
						else 
						{							
							*(sbyte*)pPixel = 0;							
						}
					}
				}
			}
			dstImg.UnlockBits(bData);
			rgbBitmap.Dispose();
 
			return dstImg;
		}
		/// <summary>
		/// Re-encodes the bitmap as GIF in memory and rewrites the stream. It looks up the palette
		/// index of color in the global colour table and marks that index transparent in each
		/// graphic control extension (one is added where the image has none). Returns null if the
		/// stream is not GIF or a block is truncated.
		/// </summary>
		public Bitmap MakeTransparentGif(Bitmap bitmap, Color color)
		{
			// set the values expected by the code below  
			byte R = color.R;
			byte G = color.G;
			byte B = color.B;

			// save the image into a memory stream  
			MemoryStream pMemStreamIn = new MemoryStream();
			MemoryStream pMemStreamOut = new MemoryStream();
			// GDI+ re-encodes the bitmap as GIF, and that byte stream is then copied block by
			// block into a second stream with the transparency fields changed.
			bitmap.Save(pMemStreamIn, ImageFormat.Gif);

			byte[] arrReadBuffer = new byte[256];
			byte transparentIndex = 0;
			byte GCTSize;
			int nReadBytes = 0;

			// if it's not a gif, we don't know how to process it 
			pMemStreamIn.Seek(0, SeekOrigin.Begin);
			// The first 13 bytes are the GIF signature and logical screen descriptor; they are
			// copied unchanged.
			nReadBytes = pMemStreamIn.Read(arrReadBuffer, 0, 13);
			if((arrReadBuffer[0] != 'G') ||
				(arrReadBuffer[1] != 'I') ||
				(arrReadBuffer[2] != 'F')) {  
			
				return null; 
			}

			// copy the header to the new stream  
			pMemStreamOut.Write(arrReadBuffer, 0, 13);
			int nBufferLen = 0;
			// Byte 10 of the header is the packed field. When its top bit is set, a global colour
			// table follows, with 2^(n+1) RGB entries where n is its low three bits. Example: n =
			// 7 gives 256 entries.
			GCTSize = arrReadBuffer[10];
			if((GCTSize & 0x80) > 0) 
			{
				GCTSize &= 7;
				nBufferLen = 1 << (GCTSize + 1);
			}  
			// read the Global Color Table  
			for(;nBufferLen > 0; nBufferLen--) 
			{
				// Each table entry is three bytes, R, G and B, compared against the requested
				// colour and copied unchanged.
				pMemStreamIn.Read(arrReadBuffer, 0, 3);  
				// Within 7 per channel: libgdiplus keeps 5 bits a channel (white becomes 248).
				if(Math.Abs(arrReadBuffer[0] - R) < 8 && Math.Abs(arrReadBuffer[1] - G) < 8 && Math.Abs(arrReadBuffer[2] - B) < 8) 
				{
					// nBufferLen counts down from the table size, so size - nBufferLen is the index
					// of the entry just read: the first entry gives 0 and the last gives size - 1.
					// If the colour occurs more than once, the last match wins. With no match the
					// index stays 0.
					transparentIndex = (byte)((1 << (GCTSize + 1)) - nBufferLen);
				}
				pMemStreamOut.Write(arrReadBuffer, 0, 3);
			}  
			// read the extensions  
			bool bGCEFound = false;
			// Walks the blocks that follow the colour table. Extensions start with '!', and the
			// first byte that is not an extension, normally the image descriptor ',', ends the
			// walk.
			while(true) 
			{
				// The block type byte is written after any inserted block, so the inserted block
				// lands directly in front of the image descriptor.
				pMemStreamIn.Read(arrReadBuffer, 0, 1);
				// libgdiplus writes no graphic control extension: one is put before the image.
				if(arrReadBuffer[0] == ',' && !bGCEFound) pMemStreamOut.Write(new byte[] { 0x21, 0xF9, 4, 1, 0, 0, transparentIndex, 0 }, 0, 8);
				pMemStreamOut.Write(arrReadBuffer, 0, 1);
 
				// anything but an extension ends the loop  
				if(arrReadBuffer[0] != '!')
				{
					break;    
				}
 
				// graphic control extension  
				pMemStreamIn.Read(arrReadBuffer, 0, 1); 
				pMemStreamOut.Write(arrReadBuffer, 0, 1);
				// bGCEFound marks that the current extension is a graphic control extension; this
				// decides both whether its data is patched and whether a new one is inserted.
				bGCEFound = (arrReadBuffer[0] == 0xF9);
				while(true) 
				{
					// read data block length  
					pMemStreamIn.Read(arrReadBuffer, 0, 1);
					pMemStreamOut.Write(arrReadBuffer, 0, 1);
					// A length byte of 0 ends the current extension.
					if(arrReadBuffer[0] == 0)
						break;
 
					// read the data block  
					nReadBytes = arrReadBuffer[0];  
					// A sub-block shorter than its declared length makes the method return null.
					if(pMemStreamIn.Read(arrReadBuffer, 0, nReadBytes) != nReadBytes)
						return null;
  
					// in a graphic control extension  
					// set the transparency flag and the palette index  
					if(bGCEFound) 
					{
						// In a four-byte graphic control block, bit 0 of the first byte is the
						// transparency flag and the fourth byte is the transparent colour index;
						// both are set here.
						if(nReadBytes == 4)
						{  
							// set transparent attribute and transparent pixel
							arrReadBuffer[0] |= 0x01;
							arrReadBuffer[3] = transparentIndex;
						}
					}
					pMemStreamOut.Write(arrReadBuffer, 0, nReadBytes);
				}
			}

			// read from the source until the end  
			while(nReadBytes > 0)  
			{
				// Copies the image descriptor and all remaining data one byte at a time until Read
				// reports no more bytes.
				nReadBytes = pMemStreamIn.Read(arrReadBuffer, 0, 1);
				pMemStreamOut.Write(arrReadBuffer, 0, 1);
			}

			pMemStreamIn.Close();
			pMemStreamOut.Flush();

			// Decodes the rewritten stream into a new Bitmap, with the patched palette index
			// marked transparent.
			return new Bitmap(pMemStreamOut);
		}

        /// <summary>
        /// Fully transparent white. Used as the default fill, so wherever alpha is later dropped or
        /// flattened, such as the 24bpp view of UnsafeBitmap, empty areas read as white instead of
        /// black.
        /// </summary>
        public static Color SafeTransparent = Color.FromArgb(0, 255, 255, 255);

        /// <summary>
        /// Checks an extension against the ImageExtensions setting, or against a built-in list when
        /// the setting is empty, ignoring case. Example: a setting of "jpg, .png" becomes
        /// ",jpg,png,", so ".PNG" matches while "pg" does not, thanks to the commas on both sides.
        /// </summary>
        public bool IsKnownImageExtension(string extension)
        {
            extension = extension.TrimStart('.');
            string knownExtensions = Common.GetSetting("ImageExtensions");
            if (knownExtensions == "") knownExtensions = "jpg, jpeg, gif, png, bmp";
            knownExtensions = "," + knownExtensions.Replace(" ", "").Replace(".", "") + ",";

            return knownExtensions.ToLower().Contains("," + extension.ToLower() + ",");
        }

        #endregion

        #region "Round corners"

        /// <summary>
        /// corners is a space-separated list of tl, tr, bl and br, each in either letter order.
        /// When it is empty, all four corners are rounded. radius is parsed with CheckNum, and
        /// color is an HTML colour that defaults to SafeTransparent.
        /// </summary>
        private Bitmap RoundCorners(Bitmap image, Hashtable parameters)
		{
			int radius = 0;
			Color color = Imagelib.SafeTransparent;
			bool topLeft = true;
			bool topRight = true;
			bool bottomLeft = true;
			bool bottomRight = true;

			string corners = Common.CheckStr(parameters["corners"]).Trim();

			if(corners != "")
			{
				// Spaces are added at both ends so every token, including the first and last, is
				// found as " xx ".
				corners = " " + corners.ToLower() + " ";
				topLeft = corners.IndexOf(" tl ") >= 0 || corners.IndexOf(" lt ") >= 0;
				topRight= corners.IndexOf(" tr ") >= 0 || corners.IndexOf(" rt ") >= 0;
				bottomLeft = corners.IndexOf(" bl ") >= 0 || corners.IndexOf(" lb ") >= 0;
				bottomRight = corners.IndexOf(" br ") >= 0 || corners.IndexOf(" rb ") >= 0;
			}

			radius = Common.CheckNum(parameters["radius"]);


			string sColor = Common.CheckStr(parameters["color"]).Trim();

			if(sColor != "")
				color=ColorTranslator.FromHtml(sColor);


			return RoundCorners(image, radius, color, topLeft, topRight, bottomLeft, bottomRight);
		}
		/// <summary>
		/// Changes the given bitmap in place with SetPixel and returns a clone. A radius of 0 or
		/// less returns an unchanged clone.
		/// </summary>
		private Bitmap RoundCorners(Bitmap image, int radius, Color color, bool topLeft, bool topRight, bool bottomLeft, bool bottomRight)
		{
			if(radius <= 0)
				return (Bitmap)image.Clone();

			double distance;
			int cornerX, cornerY, x, y;
			
			if(topLeft)
			{
				// The circle centre sits radius−1 pixels in from the corner. Example: radius 4 has
				// its centre at (3,3). Pixel (0,0) is sqrt(18) ≈ 4.24 away, which is ≥ 4, so it
				// gets color. Pixel (0,2) is about 3.16 away, inside the one-pixel ring, so it is
				// blended with opacity 0.16. Pixel (1,1) is about 2.83 away and stays unchanged.
				cornerX = radius -1;
				cornerY = radius -1;
				for(x =0; x < radius; x++)
				{
					for(y=0; y < radius; y++)
					{
						distance = Math.Sqrt((x-cornerX)*(x-cornerX) + (y-cornerY)*(y-cornerY));
						if(distance >= radius)
						{
							image.SetPixel(x, y, color);
						}
						else if(distance >= radius-1)
						{
							// distance % 1 is the fractional part of the distance, so the blend
							// grows smoothly towards color across the outer one-pixel ring.
							image.SetPixel(x, y, MixColors(image.GetPixel(x, y), color, distance % 1));
						}
					}
				}
			}


			if(topRight)
			{
				// For right-side corners the centre column is Width − radius, and the loop covers
				// the last radius columns of the image.
				cornerX = image.Width - radius;
				cornerY = radius -1;
				for(x = cornerX; x < image.Width; x++)
				{
					for(y=0; y < radius; y++)
					{
						distance = Math.Sqrt((x-cornerX)*(x-cornerX) + (y-cornerY)*(y-cornerY));
						if(distance >= radius)
						{
							image.SetPixel(x, y, color);
						}
						else if(distance >= radius-1)
						{
							image.SetPixel(x, y, MixColors(image.GetPixel(x, y), color, distance % 1));
						}
					}
				}
			}

			if(bottomLeft)
			{
				cornerX = radius -1;
				// For bottom corners the centre row is Height − radius, and the loop covers the
				// last radius rows.
				cornerY = image.Height - radius;
				for(x =0; x < radius; x++)
				{
					for(y=cornerY; y < image.Height; y++)
					{
						distance = Math.Sqrt((x-cornerX)*(x-cornerX) + (y-cornerY)*(y-cornerY));
						if(distance >= radius)
						{
							image.SetPixel(x, y, color);
						}
						else if(distance >= radius-1)
						{
							image.SetPixel(x, y, MixColors(image.GetPixel(x, y), color, distance % 1));
						}
					}
				}
			}
			if(bottomRight)
			{
				cornerX = image.Width - radius;
				cornerY = image.Height - radius;
				for(x = cornerX; x < image.Width; x++)
				{
					for(y=cornerY; y < image.Height; y++)
					{
						distance = Math.Sqrt((x-cornerX)*(x-cornerX) + (y-cornerY)*(y-cornerY));
						if(distance >= radius)
						{
							image.SetPixel(x, y, color);
						}
						else if(distance >= radius-1)
						{
							image.SetPixel(x, y, MixColors(image.GetPixel(x, y), color, distance % 1));
						}
					}
				}
			}

            return (Bitmap)image.Clone();
		}
        #endregion

        #region "Color mixing function"

		/// <summary>
		/// Blends two colours weighted by opacity and by each colour's own alpha, so a transparent
		/// colour adds little RGB. Example: opaque black and opaque white at 0.25 give alphaSum
		/// 510, R = round(2 × 255 × 255 × 0.25 / 510) = 64, and alpha 255.
		/// </summary>
		private Color MixColors(Color color1, Color color2, double color2Opacity)
		{
			//color2Opacity in 0-1 range, the higher opacity, the more color2 is visible over color1
			if(color2Opacity <= 0)
			{
				return color1;
			}
			else if(color2Opacity >= 1)
			{
				return color2;
			}
			else
			{
				int alphaSum = color1.A + color2.A;
				// When both alphas are 0, the divisor is set to 1 instead of 0, and all the
				// weighted RGB terms are 0 in that case anyway.
				if(alphaSum <= 0) alphaSum = 1;
				return Color.FromArgb(
					(int)Math.Round(color1.A * (1 - color2Opacity) + color2.A * color2Opacity),
					(int)Math.Round((double)2 * (color1.R * color1.A * (1 - color2Opacity) + color2.R * color2.A * color2Opacity) / alphaSum),
					(int)Math.Round((double)2 * (color1.G * color1.A * (1 - color2Opacity) + color2.G * color2.A * color2Opacity) / alphaSum),
					(int)Math.Round((double)2 * (color1.B * color1.A * (1 - color2Opacity) + color2.B * color2.A * color2Opacity) / alphaSum));
			}

		}
		#endregion

		#region "Resize without antialiasing (pixelize resizing)"

		/// <summary>
		/// Scales with nearest-neighbour sampling, so pixels are repeated or dropped and never
		/// averaged; this keeps sharp edges in stretched slices. The half pixel offset places
		/// samples at pixel centres.
		/// </summary>
		public Bitmap ResizeImageNoAntialiasing(Bitmap image, int width, int height)
		{
			Bitmap newImage = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(newImage);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
			g.DrawImage(image, 0, 0, width, height);
			
			image = (Bitmap)newImage.Clone();
			g.Dispose();
			return new Bitmap(image);
		}

		#endregion

		#region "Crop"

		/// <summary>
		/// Like Crop, but without the fill, so areas outside the source keep the new bitmap's
		/// initial contents. The source resolution is copied when it is known.
		/// </summary>
		public Bitmap CropTransparent(Bitmap image, Rectangle dimensions)
		{
			int width = dimensions.Width;
			int height = dimensions.Height;

			PixelFormat pixelFormat = image.PixelFormat;
			if(image.PixelFormat == PixelFormat.Format1bppIndexed 
				|| image.PixelFormat == PixelFormat.Format4bppIndexed 
				|| image.PixelFormat == PixelFormat.Format8bppIndexed)
				pixelFormat = PixelFormat.Format24bppRgb;    

			Bitmap newImage = new Bitmap(width, height, pixelFormat);
			if(image.HorizontalResolution > 0 && image.VerticalResolution > 0) newImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			Graphics g = Graphics.FromImage(newImage);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(dimensions.Left, dimensions.Top, width, height), GraphicsUnit.Pixel);

			g.Dispose();
			return newImage;
		}

		#endregion

		#region "overlay"

		#region "main overlay"

        /// <summary>
        /// Reads file, posx, posy, offsetx and offsety as trimmed strings. An image of zero width
        /// or height is returned as is.
        /// </summary>
        public Bitmap Overlay(System.Drawing.Bitmap image, Hashtable attributes)
        {
            if (image.Width <= 0 || image.Height <= 0)
                return image;
            else
                return Overlay(image, Common.CheckStr(attributes["file"]).Trim(), Common.CheckStr(attributes["posx"]).Trim(), Common.CheckStr(attributes["posy"]).Trim(), Common.CheckStr(attributes["offsetx"]).Trim(), Common.CheckStr(attributes["offsety"]).Trim());
        }

        /// <summary>
        /// A path that does not exist as given is treated as app-relative and mapped through the
        /// current request.
        /// </summary>
        public Bitmap Overlay(Bitmap bgImage, string fgImagePath, string posX, string posY, string offsetX, string offsetY)
		{


			if (!System.IO.File.Exists(fgImagePath))
			{
				fgImagePath = System.Web.HttpContext.Current.Server.MapPath(fgImagePath);
			}

            Bitmap fgImage;
			// A new Imagelib is created just to load the file, which also runs Initialize for the
			// default definition file.
			Imagelib il = new Imagelib();
			fgImage = il.LoadImage(fgImagePath);

			if(fgImage.Width <= 0 ||fgImage.Height <= 0) //nothing to overlay
				return bgImage;

			AbsOrRelativeDimension posX_ = new AbsOrRelativeDimension(posX, bgImage.Width);
			AbsOrRelativeDimension posY_ = new AbsOrRelativeDimension(posY, bgImage.Height);

			// A percent position with no explicit offset gets the negated percentage as its
			// offset, so the same point of the overlay sits on that point of the background.
			// Example: "center" on a 400-pixel background with a 100-pixel overlay gives 200 − 50
			// = 150, which centres it.
			AbsOrRelativeDimension offsetX_ = (posX_.BaseType == AbsOrRelativeDimensionType.Percent && offsetX == "") ? new AbsOrRelativeDimension(-posX_.Percents, bgImage.Width) : new AbsOrRelativeDimension(offsetX, bgImage.Width);
			AbsOrRelativeDimension offsetY_ = (posY_.BaseType == AbsOrRelativeDimensionType.Percent && offsetY == "") ? new AbsOrRelativeDimension(-posY_.Percents, fgImage.Height) : new AbsOrRelativeDimension(offsetY, fgImage.Height);

            return Overlay(bgImage, fgImage, posX_, posY_, offsetX_, offsetY_);
		}


		/// <summary>
		/// When position and offset are both percents, the position is taken from the background
		/// size and the offset from the overlay size. Otherwise their pixel values are added, and a
		/// percent value there is measured against the total given when it was built.
		/// </summary>
		public Bitmap Overlay(Bitmap bgImage, Bitmap fgImage, AbsOrRelativeDimension posX, AbsOrRelativeDimension posY, AbsOrRelativeDimension offsetX, AbsOrRelativeDimension offsetY)
		{
			int posx_px=0, posy_px=0;

			if(posX.BaseType == AbsOrRelativeDimensionType.Percent && offsetX.BaseType == AbsOrRelativeDimensionType.Percent)
			{
				decimal x1 = posX.Percents * bgImage.Width / 100;
				decimal x2 = offsetX.Percents * fgImage.Width / 100;
				posx_px = (int) Math.Round(x1 + x2);
			}
			else
			{
				posx_px = posX.Pixels + offsetX.Pixels;
			}
		
			if(posX.BaseType == AbsOrRelativeDimensionType.Percent && offsetX.BaseType == AbsOrRelativeDimensionType.Percent)
			{
				decimal y1 = posY.Percents * bgImage.Height / 100;
				decimal y2 = offsetY.Percents * fgImage.Height / 100;

				posy_px = (int) Math.Round(y1 + y2);
			}
			else
			{
				posy_px = posY.Pixels + offsetY.Pixels;
			}

			return Overlay(bgImage, fgImage, posx_px, posy_px);
		}

        /// <summary>
        /// Draws fgImage onto bgImage itself at its natural size and returns the same object, so
        /// the caller's background is modified.
        /// </summary>
        public Bitmap Overlay(Bitmap bgImage, Bitmap fgImage, int posX, int posY)
        {
            Graphics g = Graphics.FromImage(bgImage);
            g.DrawImage(fgImage, posX, posY);
            g.Dispose();

            return bgImage;
        }
        #endregion




		/// <summary>
		/// Reads the four slice widths and the four offsets as numbers through CheckNum, and the
		/// overlay file path as a string.
		/// </summary>
		public Bitmap Overlay9(System.Drawing.Bitmap image, Hashtable attributes)
		{
			return Overlay9(image, Common.CheckStr(attributes["file"]), Common.CheckNum(attributes["sliceleft"]), Common.CheckNum(attributes["slicetop"]), Common.CheckNum(attributes["sliceright"]), Common.CheckNum(attributes["slicebottom"]), Common.CheckNum( attributes["offsetleft"]), Common.CheckNum( attributes["offsettop"]), Common.CheckNum(attributes["offsetright"]), Common.CheckNum( attributes["offsetbottom"]));
		}

		public Bitmap Overlay9(Bitmap bgImage, string fgImagePath, int sliceLeft, int sliceTop, int sliceRight, int sliceBottom)
		{
			return Overlay9(bgImage, fgImagePath, sliceLeft, sliceTop, sliceRight, sliceBottom, 0, 0, 0, 0);
		}

		/// <summary>
		/// Nine-slice overlay. Corners are drawn at their original size, edges are stretched along
		/// one axis, and the centre is stretched to fill the rest. Example: a 30×30 overlay with
		/// slices of 10 on a 300×200 background puts corners at (0,0), (290,0), (290,190) and
		/// (0,190). The top edge becomes 280×10 at (10,0), the left edge 10×180 at (0,10), and the
		/// centre 280×180 at (10,10).
		/// </summary>
		public Bitmap Overlay9(Bitmap bgImage, string fgImagePath, int sliceLeft, int sliceTop, int sliceRight, int sliceBottom, int offsetLeft, int offsetTop, int offsetRight, int offsetBottom)
		{

			if (!System.IO.File.Exists(fgImagePath))
			{
				fgImagePath = System.Web.HttpContext.Current.Server.MapPath(fgImagePath);
			}

            Bitmap fgImage;

			Imagelib il = new Imagelib();
			fgImage = il.LoadImage(fgImagePath);

			// A corner is drawn only when both of its slice widths are positive. Offsets move the
			// corners inward from the background's edges.
			if(sliceLeft > 0 && sliceTop > 0) //<- corner space
			{
				bgImage = Overlay(bgImage, CropTransparent(fgImage, new Rectangle(0, 0, sliceLeft, sliceTop)), offsetLeft, offsetTop);
			}
			if(sliceRight > 0 && sliceTop > 0) // -> corner space
			{
				bgImage = Overlay(bgImage, CropTransparent(fgImage, new Rectangle(fgImage.Width - sliceRight, 0, sliceRight, sliceTop)), bgImage.Width - sliceRight - offsetRight, offsetTop);
			}
			if(sliceRight > 0 && sliceBottom > 0) // _| corner space
			{
				bgImage = Overlay(bgImage, CropTransparent(fgImage, new Rectangle(fgImage.Width - sliceRight, fgImage.Height - sliceBottom, sliceRight, sliceBottom)), bgImage.Width - sliceRight - offsetRight, bgImage.Height - sliceBottom - offsetBottom);
			}
			if(sliceLeft > 0 && sliceBottom > 0) // |_ corner space
			{
				bgImage = Overlay(bgImage, CropTransparent(fgImage, new Rectangle(0, fgImage.Height - sliceBottom, sliceLeft, sliceBottom)), offsetLeft, bgImage.Height - sliceBottom - offsetBottom);
			}
			// An edge is drawn when its slice width is positive and the overlay has pixels left
			// between the opposite slices. Its stretched length leaves room for both corners and
			// both offsets.
			if(sliceTop > 0 && fgImage.Width - sliceLeft - sliceRight > 0) // _ top edge
			{
				Bitmap ts = CropTransparent(fgImage, new Rectangle(sliceLeft, 0, fgImage.Width - sliceLeft - sliceRight, sliceTop));

				// check if no resize
				if(sliceLeft > 0 || sliceRight > 0 || sliceTop < fgImage.Height)
					ts = ResizeImageNoAntialiasing(ts, (bgImage.Width - sliceLeft - sliceRight - offsetLeft - offsetRight), sliceTop);
				else 
					ts = il.ResizeImage(ts, (bgImage.Width - sliceLeft - sliceRight - offsetLeft - offsetRight), sliceTop);

				bgImage = Overlay(bgImage, ts, sliceLeft + offsetLeft, offsetTop);
			}
			if(sliceBottom > 0 && fgImage.Width - sliceLeft - sliceRight > 0)
				// _ bottom edge
			{
				Bitmap bs = CropTransparent(fgImage, new Rectangle(sliceLeft, fgImage.Height - sliceBottom, fgImage.Width - sliceLeft - sliceRight, sliceBottom));

				// check if no resize
				if(sliceLeft > 0 || sliceRight > 0 || sliceBottom < fgImage.Height)
					bs = ResizeImageNoAntialiasing(bs, (bgImage.Width - sliceLeft - sliceRight - offsetLeft - offsetRight), sliceBottom);
				else 
					bs = il.ResizeImage(bs, (bgImage.Width - sliceLeft - sliceRight - offsetLeft - offsetRight), sliceBottom);

				bgImage = Overlay(bgImage, bs, sliceLeft + offsetLeft, bgImage.Height - sliceBottom - offsetBottom);
			}
			if(sliceLeft > 0 && fgImage.Height - sliceTop - sliceBottom > 0) // | left edge
			{
				Bitmap ls = CropTransparent(fgImage, new Rectangle(0, sliceTop, sliceLeft, fgImage.Height - sliceTop - sliceBottom));

				// check if no resize
				if(sliceTop > 0 || sliceBottom > 0 || sliceLeft < fgImage.Width)
					ls = ResizeImageNoAntialiasing(ls, sliceLeft, (bgImage.Height - sliceTop - sliceBottom - offsetTop - offsetBottom));
				else 
					ls = il.ResizeImage(ls, sliceLeft, (bgImage.Height - sliceTop - sliceBottom - offsetTop - offsetBottom));

				bgImage = Overlay(bgImage, ls, offsetLeft, sliceTop + offsetTop);
			}
			if(sliceRight > 0 && fgImage.Height - sliceTop - sliceBottom > 0) // | right edge
			{
				Bitmap rs = CropTransparent(fgImage, new Rectangle(fgImage.Width - sliceRight, sliceTop, sliceRight, fgImage.Height - sliceTop - sliceBottom));

				// check if no resize
				if(sliceTop > 0 || sliceBottom > 0 || sliceRight < fgImage.Width)
					rs = ResizeImageNoAntialiasing(rs, sliceRight, (bgImage.Height - sliceTop - sliceBottom - offsetTop - offsetBottom));
				else 
					rs = il.ResizeImage(rs, sliceRight, (bgImage.Height - sliceTop - sliceBottom - offsetTop - offsetBottom));

				bgImage = Overlay(bgImage, rs, bgImage.Width - sliceRight - offsetRight, sliceTop + offsetTop);
			}
			// The centre part fills the space inside all four slices and offsets. It is stretched
			// with nearest-neighbour sampling unless no slices are set at all, in which case
			// ResizeImage is used.
			if(fgImage.Width - sliceLeft - sliceRight > 0 && fgImage.Height - sliceTop - sliceBottom > 0) // center
			{
				Bitmap cs = CropTransparent(fgImage, new Rectangle(sliceLeft, sliceTop, fgImage.Width - sliceLeft - sliceRight, fgImage.Height - sliceTop - sliceBottom));

				// check if no resize
				if(sliceLeft > 0 || sliceRight > 0 || sliceTop > 0 || sliceBottom > 0)
					cs = ResizeImageNoAntialiasing(cs, (bgImage.Width - sliceLeft - sliceRight - offsetLeft - offsetRight), (bgImage.Height - sliceTop - sliceBottom - offsetTop - offsetBottom));
				else 
					cs = il.ResizeImage(cs, (bgImage.Width - sliceLeft - sliceRight - offsetLeft - offsetRight), (bgImage.Height - sliceTop - sliceBottom - offsetTop - offsetBottom));

				bgImage = Overlay(bgImage, cs, sliceLeft + offsetLeft, sliceTop + offsetTop);
			}

			return bgImage;
		}

		#endregion
	}
}
