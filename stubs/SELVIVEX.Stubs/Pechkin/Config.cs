// A stand-in for Pechkin's GlobalConfig and ObjectConfig, written from their caller
// (ReportSave.GeneratePdf): the document and page settings, each setter returning the config so
// the calls chain. They become options of Debian's wkhtmltopdf, which does the conversion.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;

namespace Pechkin
{
    /// <summary>
    /// Settings of the whole PDF: margins, title, copies, images, compression, outline, DPI,
    /// orientation and paper size.
    /// </summary>
    public class GlobalConfig
    {
        private Margins margins;
        private string title;
        private int copies = -1;
        private int imageQuality = -1;
        private int maxImageDpi = -1;
        private int outputDpi = -1;
        private bool? lossless;
        private bool? outline;
        private bool landscape;
        private PaperKind paper = PaperKind.A4;

        /// <summary>
        /// Margins as System.Drawing.Printing keeps them, in hundredths of an inch (left, right,
        /// top, bottom).
        /// </summary>
        public GlobalConfig SetMargins(Margins value) { this.margins = value; return this; }

        public GlobalConfig SetDocumentTitle(string value) { this.title = value; return this; }

        public GlobalConfig SetCopyCount(int value) { this.copies = value; return this; }

        /// <summary>JPEG quality of the images, 1 to 100.</summary>
        public GlobalConfig SetImageQuality(int value) { this.imageQuality = value; return this; }

        public GlobalConfig SetLosslessCompression(bool value) { this.lossless = value; return this; }

        public GlobalConfig SetMaxImageDpi(int value) { this.maxImageDpi = value; return this; }

        public GlobalConfig SetOutlineGeneration(bool value) { this.outline = value; return this; }

        public GlobalConfig SetOutputDpi(int value) { this.outputDpi = value; return this; }

        /// <summary>True for landscape, false for portrait.</summary>
        public GlobalConfig SetPaperOrientation(bool landscape) { this.landscape = landscape; return this; }

        public GlobalConfig SetPaperSize(PaperKind value) { this.paper = value; return this; }

        /// <summary>The settings as wkhtmltopdf options.</summary>
        internal IList<string> ToArguments()
        {
            List<string> a = new List<string>();
            if (this.margins != null)
            {
                a.Add("--margin-left"); a.Add(Millimetres(this.margins.Left));
                a.Add("--margin-right"); a.Add(Millimetres(this.margins.Right));
                a.Add("--margin-top"); a.Add(Millimetres(this.margins.Top));
                a.Add("--margin-bottom"); a.Add(Millimetres(this.margins.Bottom));
            }
            if (!String.IsNullOrEmpty(this.title)) { a.Add("--title"); a.Add(this.title); }
            if (this.copies > 0) { a.Add("--copies"); a.Add(this.copies.ToString(CultureInfo.InvariantCulture)); }
            if (this.imageQuality > 0) { a.Add("--image-quality"); a.Add(this.imageQuality.ToString(CultureInfo.InvariantCulture)); }
            if (this.maxImageDpi > 0) { a.Add("--image-dpi"); a.Add(this.maxImageDpi.ToString(CultureInfo.InvariantCulture)); }
            if (this.outputDpi > 0) { a.Add("--dpi"); a.Add(this.outputDpi.ToString(CultureInfo.InvariantCulture)); }
            if (this.lossless == false) { a.Add("--no-pdf-compression"); }
            if (this.outline.HasValue) { a.Add(this.outline.Value ? "--outline" : "--no-outline"); }
            a.Add("--orientation"); a.Add(this.landscape ? "Landscape" : "Portrait");
            a.Add("--page-size"); a.Add(this.paper.ToString());
            return a;
        }

        private static string Millimetres(int hundredthsOfInch)
        {
            return (hundredthsOfInch * 0.254).ToString("0.##", CultureInfo.InvariantCulture) + "mm";
        }
    }

    /// <summary>
    /// Settings of one converted page: links, text encoding, images and background.
    /// </summary>
    public class ObjectConfig
    {
        private bool? externalLinks;
        private Encoding fallbackEncoding = Encoding.UTF8;
        private bool loadImages = true;
        private bool printBackground = true;

        public ObjectConfig SetCreateExternalLinks(bool value) { this.externalLinks = value; return this; }

        /// <summary>The encoding of a page that names none; the HTML is handed over in it.</summary>
        public ObjectConfig SetFallbackEncoding(Encoding value) { this.fallbackEncoding = value ?? Encoding.UTF8; return this; }

        public ObjectConfig SetLoadImages(bool value) { this.loadImages = value; return this; }

        public ObjectConfig SetPrintBackground(bool value) { this.printBackground = value; return this; }

        internal Encoding Encoding { get { return this.fallbackEncoding; } }

        /// <summary>The settings as wkhtmltopdf page options.</summary>
        internal IList<string> ToArguments()
        {
            List<string> a = new List<string>();
            if (this.externalLinks.HasValue) { a.Add(this.externalLinks.Value ? "--enable-external-links" : "--disable-external-links"); }
            a.Add("--encoding"); a.Add(this.fallbackEncoding.WebName);
            a.Add(this.loadImages ? "--images" : "--no-images");
            a.Add(this.printBackground ? "--background" : "--no-background");
            // The page's images are local files (under the program's folder), as an in-process
            // converter reads them.
            a.Add("--enable-local-file-access");
            return a;
        }
    }
}
