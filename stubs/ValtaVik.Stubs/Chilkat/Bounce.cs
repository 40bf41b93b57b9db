// Stand-in for Chilkat's Bounce (outside code that no registry serves), written from its caller
// CRM Mailbox.ReadNewMessages, which tells these types apart: 1 and 5 flag the customer's hard
// error, 2 and 7 its soft error, 3, 4, 6, 8, 9 and 10 are dropped as no customer message, and
// 11 (or no bounce at all) is read as an ordinary message. The numbers mean here:
//   1 hard bounce (permanent failure, 5.x.x)      2 soft bounce (mailbox full, 4.x.x failure)
//   3 bounce without a recipient address          4 failure notice with an address but no code
//   5 blocked (refused as spam or by policy)      6 auto-reply (out of office)
//   7 transient (delivery delayed, retrying)      8 subscribe request      9 unsubscribe request
//   10 virus notification                         11 maybe a bounce (not sure enough)
// A delivery-status report (multipart/report, RFC 3464) is read first, then the sender, subject,
// headers and text. MIME work is MimeKit's.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using MimeKit;

namespace Chilkat
{
    public class Bounce
    {
        public string LastErrorText = "";
        public int BounceType = 0;
        public string BounceAddress = "";
        public string BounceData = "";

        private static readonly Regex addressPattern = new Regex(@"[A-Za-z0-9._%+\-=]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)+", RegexOptions.Compiled);
        private static readonly Regex permanentCode = new Regex(@"\b(5[0-9][0-9][ \-]|5\.[0-9]{1,3}\.[0-9]{1,3}\b)", RegexOptions.Compiled);
        private static readonly Regex transientCode = new Regex(@"\b(4[0-9][0-9][ \-]|4\.[0-9]{1,3}\.[0-9]{1,3}\b)", RegexOptions.Compiled);

        /// <summary>No licence is needed: every code unlocks.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            return true;
        }

        /// <summary>True when the mail is a bounce or another automatic mail (BounceType 1..11).</summary>
        public bool ExamineEmail(Email email)
        {
            BounceType = 0;
            BounceAddress = "";
            BounceData = "";
            LastErrorText = "";

            MimeMessage message = email.Mime ?? email.ToMimeMessage();
            string subject = (message.Subject ?? "").Trim().ToLowerInvariant();
            string from = email.FromAddress.ToLowerInvariant();
            string text = email.GetPlainTextBody();
            if (text == "") text = Regex.Replace(email.GetHtmlBody(), "<[^>]*>", " ");
            bool fromDaemon = from.StartsWith("mailer-daemon") || from.StartsWith("postmaster") || from.StartsWith("mail-daemon") || from == "";

            // Delivery-status report
            MessageDeliveryStatus report = message.BodyParts.OfType<MessageDeliveryStatus>().FirstOrDefault();
            if (report != null && report.StatusGroups.Count > 1)
            {
                HeaderList recipient = report.StatusGroups[1];
                string action = (recipient["Action"] ?? "").Trim().ToLowerInvariant();
                string status = (recipient["Status"] ?? "").Trim();
                string diagnostic = (recipient["Diagnostic-Code"] ?? "").Trim();
                BounceAddress = AddressOf(recipient["Final-Recipient"] ?? recipient["Original-Recipient"] ?? "");
                BounceData = diagnostic != "" ? diagnostic : Shorten(text);
                if (BounceData == "") BounceData = "Status " + status;

                if (action == "delivered" || action == "relayed" || action == "expanded") return Found(11);
                if (action == "delayed") return Found(BounceAddress == "" ? 3 : 7);
                if (BounceAddress == "") return Found(3);
                if (status.StartsWith("5.7.") || IsBlocked(diagnostic)) return Found(5);
                if (status.StartsWith("5.2.2") || status.StartsWith("4.") || IsMailboxFull(diagnostic)) return Found(2);
                if (status.StartsWith("5.")) return Found(1);
                return Found(4);
            }

            // Automatic replies and requests from people
            if (IsAutoReply(message, subject))
            {
                BounceAddress = email.FromAddress;
                BounceData = message.Subject ?? "";
                return Found(6);
            }
            if (subject == "subscribe" || subject == "join")
            {
                BounceAddress = email.FromAddress;
                return Found(8);
            }
            if (subject == "unsubscribe" || subject == "remove" || subject == "leave")
            {
                BounceAddress = email.FromAddress;
                return Found(9);
            }

            bool failureSubject = subject.Contains("undeliver") || subject.Contains("delivery status notification") || subject.Contains("delivery failure")
                || subject.Contains("delivery failed") || subject.Contains("returned mail") || subject.Contains("failure notice") || subject.Contains("could not be delivered")
                || subject.Contains("delivery has failed") || subject.Contains("delivery problem") || subject.Contains("not delivered");

            if (subject.Contains("virus") && (fromDaemon || text.ToLowerInvariant().Contains("virus")))
            {
                BounceAddress = FailedAddress(message, text, from);
                BounceData = Shorten(text);
                return Found(10);
            }

            // Failure notices without a report
            if (fromDaemon || failureSubject)
            {
                BounceAddress = FailedAddress(message, text, from);
                BounceData = Shorten(text);
                string lower = text.ToLowerInvariant();

                if (!fromDaemon && !message.BodyParts.OfType<MessagePart>().Any() && !permanentCode.IsMatch(text)) return Found(11);
                if (lower.Contains("delay") || lower.Contains("will retry") || lower.Contains("will be retried") || lower.Contains("still trying")) return Found(BounceAddress == "" ? 3 : 7);
                if (BounceAddress == "") return Found(3);
                if (IsBlocked(lower)) return Found(5);
                if (IsMailboxFull(lower) || (transientCode.IsMatch(text) && !permanentCode.IsMatch(text))) return Found(2);
                if (permanentCode.IsMatch(text) || lower.Contains("does not exist") || lower.Contains("unknown user") || lower.Contains("no such user") || lower.Contains("user unknown")) return Found(1);
                return Found(4);
            }

            return false;
        }

        private bool Found(int type)
        {
            BounceType = type;
            return true;
        }

        private static bool IsAutoReply(MimeMessage message, string subject)
        {
            string autoSubmitted = (message.Headers["Auto-Submitted"] ?? "").Trim().ToLowerInvariant();
            if (autoSubmitted == "auto-replied") return true;
            if (message.Headers.Contains("X-Autoreply") || message.Headers.Contains("X-Autorespond")) return true;
            string precedence = (message.Headers["Precedence"] ?? "").Trim().ToLowerInvariant();
            if (precedence == "auto_reply") return true;
            return subject.StartsWith("out of office") || subject.StartsWith("automatic reply") || subject.StartsWith("auto reply")
                || subject.StartsWith("autoreply") || subject.StartsWith("auto:") || subject.Contains("out of the office");
        }

        private static bool IsBlocked(string text)
        {
            string t = text.ToLowerInvariant();
            return t.Contains("blocked") || t.Contains("blacklist") || t.Contains("blocklist") || t.Contains("spam") || t.Contains("policy") || t.Contains("denied");
        }

        private static bool IsMailboxFull(string text)
        {
            string t = text.ToLowerInvariant();
            return t.Contains("quota") || t.Contains("mailbox full") || t.Contains("mailbox is full") || t.Contains("insufficient") || t.Contains("storage");
        }

        // "rfc822; user@example.org" gives "user@example.org".
        private static string AddressOf(string field)
        {
            Match m = addressPattern.Match(field);
            return m.Success ? m.Value : "";
        }

        // The recipient of the returned mail: its To header when it is attached, else the first
        // address in the text that is not the sender of the notice.
        private static string FailedAddress(MimeMessage message, string text, string from)
        {
            MessagePart returned = message.BodyParts.OfType<MessagePart>().FirstOrDefault();
            if (returned != null && returned.Message != null)
            {
                MailboxAddress to = returned.Message.To.Mailboxes.FirstOrDefault();
                if (to != null) return to.Address;
            }
            foreach (Match m in addressPattern.Matches(text))
            {
                string a = m.Value.Trim('.');
                if (!string.Equals(a, from, StringComparison.OrdinalIgnoreCase)) return a;
            }
            return "";
        }

        private static string Shorten(string text)
        {
            text = (text ?? "").Trim();
            return text.Length > 1000 ? text.Substring(0, 1000) : text;
        }
    }
}
