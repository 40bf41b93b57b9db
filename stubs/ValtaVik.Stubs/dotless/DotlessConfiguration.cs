// Stand-in for dotless's configuration (outside code that no registry serves), written from its
// only caller, ValtaVik's WebPage.Render: GetDefault() and the flags it sets. LessWeb.Parse reads
// them and hands the LESS to the npm package less. It ignores CacheEnabled, Debug,
// DisableVariableRedefines, HandleWebCompression, ImportAllFilesAsLess, InlineCssFiles and
// KeepFirstSpecialComment (WebPage keeps each bundle in SkCache itself).
using System;

namespace dotless.Core.configuration
{
    public class DotlessConfiguration
    {
        public static DotlessConfiguration GetDefault()
        {
            return new DotlessConfiguration();
        }

        public bool CacheEnabled { get; set; } = true;
        public bool Debug { get; set; }
        /// <summary>When false, the request's query string values are LESS variables (Web only).</summary>
        public bool DisableParameters { get; set; } = true;
        /// <summary>When false, url() in an imported file is rewritten relative to the input.</summary>
        public bool DisableUrlRewriting { get; set; }
        public bool DisableVariableRedefines { get; set; } = true;
        public bool HandleWebCompression { get; set; }
        public bool ImportAllFilesAsLess { get; set; }
        public bool InlineCssFiles { get; set; }
        public bool KeepFirstSpecialComment { get; set; }
        public bool MinifyOutput { get; set; }
        /// <summary>Runs within the current HTTP request (HttpContext.Current).</summary>
        public bool Web { get; set; }
        /// <summary>With Web: "~/" in an import is the application root and a relative import is
        /// looked for in the request's folder, then the root.</summary>
        public bool MapPathsToWeb { get; set; }
    }
}
