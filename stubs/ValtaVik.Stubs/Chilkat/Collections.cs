// Stand-in for Chilkat's StringArray, MessageSet and EmailBundle (outside code that no registry
// serves), written from their callers in CRM Mailbox.cs: the uidls of a POP3 mailbox, the UIDs of
// an IMAP folder, and the mails fetched from either.
using System.Collections.Generic;

namespace Chilkat
{
    public class StringArray
    {
        private readonly List<string> items = new List<string>();

        public int Count { get { return items.Count; } }

        public string GetString(int index) { return items[index]; }

        internal bool Append(string s)
        {
            items.Add(s);
            return true;
        }

        /// <summary>Removes every entry equal to s.</summary>
        public void Remove(string s) { items.RemoveAll(x => x == s); }
    }

    public class MessageSet
    {
        private readonly List<int> ids = new List<int>();

        public int Count { get { return ids.Count; } }

        public int GetId(int index) { return ids[index]; }

        internal void InsertId(int id)
        {
            if (!ids.Contains(id)) ids.Add(id);
        }

        public void RemoveId(int id) { ids.Remove(id); }
    }

    public class EmailBundle
    {
        private readonly List<Email> emails = new List<Email>();

        public int MessageCount { get { return emails.Count; } }

        public Email GetEmail(int index) { return emails[index]; }

        internal bool AddEmail(Email email)
        {
            emails.Add(email);
            return true;
        }
    }
}
