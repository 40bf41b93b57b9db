/*
 * String codes that mark the kind of a mailbox.
 */
namespace CRM {
	public static class MailboxTypes {
		public const string Folder = "F";
		public const string IMAP = "I";
		public const string POP3 = "P";
		public const string Virtual = "V";
	}
}
