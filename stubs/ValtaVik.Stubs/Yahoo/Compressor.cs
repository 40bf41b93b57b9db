// Stand-in for Yahoo's YUI compressor (outside code that no registry serves), written from its
// only caller, ValtaVik's WebPage.Render: CssCompressor and JavaScriptCompressor with the members
// it calls. The work is handed on to NuGet's NUglify. Compress throws when the source has errors
// (the caller then keeps the uncompressed text).
using System;
using System.Linq;
using NUglify;
using NUglify.JavaScript;

namespace Yahoo.Yui.Compressor
{
    public enum CompressionType { Standard }

    internal static class Result
    {
        public static string Code(UglifyResult result)
        {
            if (result.HasErrors)
                throw new InvalidOperationException(string.Join("; ", result.Errors.Where(e => e.IsError).Select(e => e.ToString())));
            return result.Code ?? "";
        }
    }

    public class CssCompressor
    {
        public string Compress(string source)
        {
            return Result.Code(Uglify.Css(source ?? ""));
        }
    }

    public class JavaScriptCompressor
    {
        public CompressionType CompressionType { get; set; } = CompressionType.Standard;
        /// <summary>Renames local identifiers.</summary>
        public bool ObfuscateJavascript { get; set; } = true;
        /// <summary>Ends the output with a semicolon.</summary>
        public bool PreserveAllSemicolons { get; set; } = false;
        /// <summary>When false, locals in scopes that call eval keep their names.</summary>
        public bool IgnoreEval { get; set; } = false;
        /// <summary>Leaves the code as written: only whitespace and comments go.</summary>
        public bool DisableOptimizations { get; set; } = false;

        public string Compress(string source)
        {
            CodeSettings settings = new CodeSettings();
            settings.MinifyCode = !DisableOptimizations;
            settings.LocalRenaming = ObfuscateJavascript && !DisableOptimizations ? LocalRenaming.CrunchAll : LocalRenaming.KeepAll;
            settings.EvalTreatment = IgnoreEval ? EvalTreatment.Ignore : EvalTreatment.MakeImmediateSafe;
            settings.TermSemicolons = PreserveAllSemicolons;
            return Result.Code(Uglify.Js(source ?? "", settings));
        }
    }
}
