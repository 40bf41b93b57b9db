// Stand-in for Chilkat's MailMan (outside code that no registry serves), written from its callers
// in CRM Mailbox.cs: reads a POP3 mailbox by uidl (list, fetch, delete, end of session commits
// the deletions) and sends MIME bytes over SMTP, keeping one connection until it is closed.
// POP3, SMTP and MIME work is MailKit's and MimeKit's.
using System;
using System.Collections.Generic;
using System.IO;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace Chilkat
{
    public class MailMan
    {
        public string LastErrorText = "";

        public string MailHost = "";
        public int MailPort = 110;
        public string PopUsername = "";
        public string PopPassword = "";
        public bool PopSsl = false;

        public string SmtpHost = "";
        public int SmtpPort = 25;

        private Pop3Client pop;
        private IList<string> serverUidls;
        private SmtpClient smtp;

        /// <summary>No licence is needed: every code unlocks.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            return true;
        }

        #region POP3
        /// <summary>The uidls of all mails in the mailbox; null (and LastErrorText) on failure.</summary>
        public StringArray GetUidls()
        {
            try
            {
                OpenPop();
                StringArray result = new StringArray();
                foreach (string uidl in serverUidls) result.Append(uidl);
                return result;
            }
            catch (Exception e)
            {
                return PopFailed<StringArray>(e);
            }
        }

        /// <summary>Fetches the mails with the given uidls (unknown uidls are left out); null on failure.</summary>
        public EmailBundle FetchMultiple(StringArray uidls)
        {
            try
            {
                OpenPop();
                EmailBundle bundle = new EmailBundle();
                for (int i = 0; i < uidls.Count; i++)
                {
                    int index = serverUidls.IndexOf(uidls.GetString(i));
                    if (index < 0) continue;
                    Email email = new Email(pop.GetMessage(index));
                    email.Uidl = uidls.GetString(i);
                    bundle.AddEmail(email);
                }
                return bundle;
            }
            catch (Exception e)
            {
                return PopFailed<EmailBundle>(e);
            }
        }

        /// <summary>Marks a mail for deletion; Pop3EndSession deletes it.</summary>
        public bool DeleteByUidl(string uidl)
        {
            try
            {
                OpenPop();
                int index = serverUidls.IndexOf(uidl);
                if (index < 0)
                {
                    LastErrorText = "No mail with uidl " + uidl + " on " + MailHost;
                    return false;
                }
                pop.DeleteMessage(index);
                return true;
            }
            catch (Exception e)
            {
                PopFailed<object>(e);
                return false;
            }
        }

        /// <summary>Ends the POP3 session (QUIT), which deletes the mails marked for deletion.</summary>
        public bool Pop3EndSession()
        {
            if (pop == null) return true;
            try
            {
                if (pop.IsConnected) pop.Disconnect(true);
                return true;
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                return false;
            }
            finally
            {
                pop.Dispose();
                pop = null;
                serverUidls = null;
            }
        }

        private void OpenPop()
        {
            if (pop != null && pop.IsConnected) return;
            pop = new Pop3Client();
            int port = MailPort > 0 ? MailPort : (PopSsl ? 995 : 110);
            pop.Connect(MailHost, port, PopSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            pop.Authenticate(PopUsername, PopPassword);
            serverUidls = pop.GetMessageUids();
        }

        private T PopFailed<T>(Exception e) where T : class
        {
            LastErrorText = "POP3 " + MailHost + ": " + e.Message;
            if (pop != null)
            {
                pop.Dispose();
                pop = null;
            }
            return null;
        }
        #endregion

        #region SMTP
        /// <summary>The MIME bytes of a mail as it is sent (7-bit, CRLF line ends, no Bcc header).</summary>
        public byte[] RenderToMimeBytes(Email email)
        {
            MimeMessage message = email.ToMimeMessage();
            message.Prepare(EncodingConstraint.SevenBit);
            using (MemoryStream stream = new MemoryStream())
            {
                message.WriteTo(MimeFormat(), stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Sends the MIME bytes unchanged from the envelope sender to the comma-separated
        /// recipients through SmtpHost:SmtpPort; false (and LastErrorText) on failure.
        /// </summary>
        public bool SendMimeBytes(string fromAddr, string recipients, byte[] mimeBytes)
        {
            if (mimeBytes == null)
            {
                LastErrorText = "No MIME bytes to send";
                return false;
            }
            try
            {
                MimeMessage message;
                using (MemoryStream stream = new MemoryStream(mimeBytes)) message = MimeMessage.Load(stream);

                List<MailboxAddress> to = new List<MailboxAddress>(InternetAddressList.Parse(recipients).Mailboxes);
                if (to.Count == 0)
                {
                    LastErrorText = "No recipients";
                    return false;
                }

                if (smtp == null || !smtp.IsConnected)
                {
                    if (smtp != null) smtp.Dispose();
                    smtp = new SmtpClient();
                    smtp.Connect(SmtpHost, SmtpPort > 0 ? SmtpPort : 25, SecureSocketOptions.None);
                }
                smtp.Send(MimeFormat(), message, MailboxAddress.Parse(fromAddr), to);
                return true;
            }
            catch (Exception e)
            {
                LastErrorText = "SMTP " + SmtpHost + ":" + SmtpPort + ": " + e.Message;
                return false;
            }
        }

        public bool CloseSmtpConnection()
        {
            if (smtp == null) return true;
            try
            {
                if (smtp.IsConnected) smtp.Disconnect(true);
                return true;
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                return false;
            }
            finally
            {
                smtp.Dispose();
                smtp = null;
            }
        }

        private static FormatOptions MimeFormat()
        {
            FormatOptions options = FormatOptions.Default.Clone();
            options.NewLineFormat = NewLineFormat.Dos;
            return options;
        }
        #endregion
    }
}
