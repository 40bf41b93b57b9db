using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ValtaVik.CrmMessageTemplate {
    
    /// <summary>
    /// Client proxy of the CRM message template service (services/CRM/messageTemplate.asmx), as
    /// its callers use it: Message.ProcessNewMessage and Mailbox.SendEmail set Url and call
    /// GenerateHtml, which fills a template with a message body on the site that serves it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name="messageTemplateSoap", Namespace="http://tempuri.org/")]
    public partial class messageTemplate : SoapHttpClientProtocol {
        
        public messageTemplate() {
            this.Url = global::ValtaVik.Properties.Settings.Default.ValtaVik_CrmMessageTemplate_messageTemplate;
        }
        
        [SoapDocumentMethod("http://tempuri.org/GenerateHtml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GenerateHtml(string templateFile, string templateContent, int messageId, string body, bool autoReply, int siteId, int languageId) {
            object[] results = this.Invoke("GenerateHtml", new object[] {
                        templateFile,
                        templateContent,
                        messageId,
                        body,
                        autoReply,
                        siteId,
                        languageId});
            return ((string)(results[0]));
        }
    }
    
    // Named by the first commit's GenerateHtmlCompletedEventHandler (MessageTemplate.cs); nothing raises it.
    public class GenerateHtmlCompletedEventArgs {
    }
}
