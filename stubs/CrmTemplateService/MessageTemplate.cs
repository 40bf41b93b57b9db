// Stand-in for the CRM message template service (services/CRM/messageTemplate.asmx, which can't
// be had), written from its callers: Message.ProcessNewMessage and Mailbox.SendEmail call
// GenerateHtml through the client proxy ValtaVik.CrmMessageTemplate.messageTemplate (SOAP 1.1,
// namespace http://tempuri.org/). It fills the template file of the site (templateFile, a site
// path) with the template content and the message body: ##CONTENT## in the file becomes
// templateContent, then ##BODY## becomes the body. With no body given and a message id, the body
// is the message's form fields (a web-form message) or else its own HTML or text.
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Services;
using ValtaVik.CRM;

namespace CrmTemplateService
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(Name = "messageTemplateSoap", ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class MessageTemplate : WebService
	{
		[WebMethod]
		public string GenerateHtml(string templateFile, string templateContent, int messageId, string body, bool autoReply, int siteId, int languageId)
		{
			string html = "##CONTENT##";
			if (!string.IsNullOrEmpty(templateFile))
			{
				string path = Server.MapPath(templateFile);
				if (!File.Exists(path)) throw new FileNotFoundException("Template file not found: " + templateFile);
				html = File.ReadAllText(path);
			}
			if (string.IsNullOrEmpty(body) && messageId > 0) body = MessageBody(messageId);

			html = html.Replace("##CONTENT##", templateContent ?? "");
			return html.Replace("##BODY##", body ?? "");
		}

		private static string MessageBody(int messageId)
		{
			Message message = Messages.Load(messageId, true);
			if (message == null) throw new ArgumentException("No message " + messageId);
			if (message.FormFields == null || message.FormFields.Count == 0)
				return message.BodyHtml != "" ? message.BodyHtml : HttpUtility.HtmlEncode(message.BodyText).Replace("\n", "<br />");

			StringBuilder table = new StringBuilder("<table>");
			foreach (MessageFormField field in message.FormFields)
			{
				string label = string.IsNullOrEmpty(field.Description) ? field.Name : field.Description;
				table.Append("<tr><th>" + HttpUtility.HtmlEncode(label) + "</th><td>" + HttpUtility.HtmlEncode(field.Value) + "</td></tr>");
			}
			return table.Append("</table>").ToString();
		}
	}
}
