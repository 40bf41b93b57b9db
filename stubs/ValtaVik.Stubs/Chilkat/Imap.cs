// Stand-in for Chilkat's Imap (outside code that no registry serves), written from its callers in
// CRM Mailbox.cs: connect, log in, select a folder, list its UIDs, fetch mails by UID, set or
// clear a flag by UID, expunge and disconnect. IMAP work is MailKit's.
using System;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MailKit.Security;

namespace Chilkat
{
    public class Imap
    {
        public string LastErrorText = "";
        public int Port = 143;
        public bool Ssl = false;

        private ImapClient client;
        private IMailFolder folder;

        /// <summary>No licence is needed: every code unlocks.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            return true;
        }

        public bool Connect(string hostname)
        {
            return Run("connect to " + hostname, () =>
            {
                if (client != null) client.Dispose();
                client = new ImapClient();
                int port = Port > 0 ? Port : (Ssl ? 993 : 143);
                client.Connect(hostname, port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            });
        }

        public bool Login(string login, string password)
        {
            return Run("log in", () => Client().Authenticate(login, password));
        }

        /// <summary>Opens a folder for reading and writing ("Inbox" in any case is the inbox).</summary>
        public bool SelectMailbox(string mailbox)
        {
            return Run("select " + mailbox, () =>
            {
                IMailFolder f = string.Equals(mailbox, "INBOX", StringComparison.OrdinalIgnoreCase) ? Client().Inbox : Client().GetFolder(mailbox);
                f.Open(FolderAccess.ReadWrite);
                folder = f;
            });
        }

        /// <summary>The UIDs of all mails in the selected folder; null on failure.</summary>
        public MessageSet GetAllUids()
        {
            MessageSet set = new MessageSet();
            if (!Run("list UIDs", () =>
            {
                foreach (UniqueId uid in Folder().Search(SearchQuery.All)) set.InsertId((int)uid.Id);
            })) return null;
            return set;
        }

        /// <summary>Fetches the mails of the set (by UID); null on failure.</summary>
        public EmailBundle FetchBundle(MessageSet messageSet)
        {
            EmailBundle bundle = new EmailBundle();
            if (!Run("fetch", () =>
            {
                for (int i = 0; i < messageSet.Count; i++)
                {
                    UniqueId uid = new UniqueId((uint)messageSet.GetId(i));
                    Email email = new Email(Folder().GetMessage(uid));
                    email.ImapUid = uid.Id;
                    bundle.AddEmail(email);
                }
            })) return null;
            return bundle;
        }

        /// <summary>Sets (value 1) or clears (value 0) a flag such as "Deleted" or "Seen" on one mail; msgId is a UID (bUid is always true).</summary>
        public bool SetFlag(int msgId, bool bUid, string flagName, int value)
        {
            return Run("set flag " + flagName, () =>
            {
                MessageFlags flag = ParseFlag(flagName);
                StoreFlagsRequest request = new StoreFlagsRequest(value != 0 ? StoreAction.Add : StoreAction.Remove, flag) { Silent = true };
                Folder().Store(new UniqueId((uint)msgId), request);
            });
        }

        /// <summary>Sets or clears a flag on a mail that FetchBundle returned.</summary>
        public bool SetMailFlag(Email email, string flagName, int value)
        {
            if (email.ImapUid == 0)
            {
                LastErrorText = "The mail was not fetched through IMAP";
                return false;
            }
            return SetFlag((int)email.ImapUid, true, flagName, value);
        }

        /// <summary>Removes the mails flagged Deleted from the selected folder.</summary>
        public bool Expunge()
        {
            return Run("expunge", () => Folder().Expunge());
        }

        public bool Disconnect()
        {
            if (client == null) return true;
            bool ok = Run("disconnect", () =>
            {
                if (client.IsConnected) client.Disconnect(true);
            });
            client.Dispose();
            client = null;
            folder = null;
            return ok;
        }

        private static MessageFlags ParseFlag(string flagName)
        {
            MessageFlags flag;
            if (!Enum.TryParse(flagName.TrimStart('\\'), true, out flag) || flag == MessageFlags.None || flag == MessageFlags.UserDefined)
                throw new ArgumentException("Unknown flag: " + flagName);
            return flag;
        }

        private ImapClient Client()
        {
            if (client == null || !client.IsConnected) throw new InvalidOperationException("Not connected");
            return client;
        }

        private IMailFolder Folder()
        {
            if (folder == null || !folder.IsOpen) throw new InvalidOperationException("No mailbox selected");
            return folder;
        }

        private bool Run(string what, Action action)
        {
            try
            {
                action();
                LastErrorText = "";
                return true;
            }
            catch (Exception e)
            {
                LastErrorText = "IMAP " + what + ": " + e.Message;
                return false;
            }
        }
    }
}
