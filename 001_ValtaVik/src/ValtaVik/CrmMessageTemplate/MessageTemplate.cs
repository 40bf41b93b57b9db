using System.Web.Services;

namespace ValtaVik.CrmMessageTemplate {
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GenerateHtmlCompletedEventHandler(object sender, GenerateHtmlCompletedEventArgs e);
}
