// Stand-in for dotless's configuration (outside code that no registry serves), written from its
// only caller, ValtaVik's WebPage.Render: GetDefault() and the flags it sets. LessWeb.Parse reads
// them and hands the LESS to the npm package less.
using System;

namespace dotless.Core.configuration
{
    public class DotlessConfiguration
    {
        public static DotlessConfiguration GetDefault()
        {
            return new DotlessConfiguration();
        }

        /// <summary>Reuses the CSS of an input whose text, settings and imported files are unchanged.</summary>
        public bool CacheEnabled { get; set; } = true;
        /// <summary>Writes the source line of each rule into the CSS as a comment.</summary>
        public bool Debug { get; set; }
        /// <summary>When false, the request's query string values are LESS variables (Web only).</summary>
        public bool DisableParameters { get; set; } = true;
        /// <summary>When false, url() in an imported file is rewritten relative to the input.</summary>
        public bool DisableUrlRewriting { get; set; }
        /// <summary>less takes a variable's last definition in scope; false is not supported.</summary>
        public bool DisableVariableRedefines { get; set; } = true;
        /// <summary>Compression of an HTTP response: no effect on Parse.</summary>
        public bool HandleWebCompression { get; set; }
        /// <summary>An imported .css file is read as LESS.</summary>
        public bool ImportAllFilesAsLess { get; set; }
        /// <summary>An imported .css file is copied in as it is (not with ImportAllFilesAsLess).</summary>
        public bool InlineCssFiles { get; set; }
        /// <summary>true is not supported.</summary>
        public bool KeepFirstSpecialComment { get; set; }
        public bool MinifyOutput { get; set; }
        /// <summary>Runs within the current HTTP request (HttpContext.Current).</summary>
        public bool Web { get; set; }
        /// <summary>With Web: "~/" in an import is the application root and a relative import is
        /// looked for in the request's folder, then the root.</summary>
        public bool MapPathsToWeb { get; set; }
    }
}
