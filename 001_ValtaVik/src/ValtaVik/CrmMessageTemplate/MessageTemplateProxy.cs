using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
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
        
        private SendOrPostCallback GenerateHtmlOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public messageTemplate() {
            this.Url = global::ValtaVik.Properties.Settings.Default.ValtaVik_CrmMessageTemplate_messageTemplate;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GenerateHtmlCompletedEventHandler GenerateHtmlCompleted;
        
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
        
        public void GenerateHtmlAsync(string templateFile, string templateContent, int messageId, string body, bool autoReply, int siteId, int languageId) {
            this.GenerateHtmlAsync(templateFile, templateContent, messageId, body, autoReply, siteId, languageId, null);
        }
        
        public void GenerateHtmlAsync(string templateFile, string templateContent, int messageId, string body, bool autoReply, int siteId, int languageId, object userState) {
            if ((this.GenerateHtmlOperationCompleted == null)) {
                this.GenerateHtmlOperationCompleted = new SendOrPostCallback(this.OnGenerateHtmlOperationCompleted);
            }
            this.InvokeAsync("GenerateHtml", new object[] {
                        templateFile,
                        templateContent,
                        messageId,
                        body,
                        autoReply,
                        siteId,
                        languageId}, this.GenerateHtmlOperationCompleted, userState);
        }
        
        private void OnGenerateHtmlOperationCompleted(object arg) {
            if ((this.GenerateHtmlCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GenerateHtmlCompleted(this, new GenerateHtmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class GenerateHtmlCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GenerateHtmlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
