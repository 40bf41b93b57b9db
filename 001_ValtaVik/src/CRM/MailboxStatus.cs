/*
 * Holds one status of a mailbox and applies the rule list stored with it to a message. RunRules
 * parses Rules as one level of XML tags and walks them in order. Only a "move_to" tag whose
 * content names a mailbox that loads makes it act. It then either describes the move or moves the
 * message's thread there, and returns that text. If no rule acts, it returns an empty string.
 */
using System.Collections.Generic;

namespace CRM {
    public class MailboxStatus {
        public int Id;
        public int MailboxId;
        public string Name;
        public bool AllowAll;
        public string Rules;

        public MailboxStatus(int id, int mailboxId, string name, bool allowAll, string rules) {
            this.Id=id;
            this.MailboxId=mailboxId;
            this.Name=name;
            this.AllowAll=allowAll;
            this.Rules=rules;
        }

        /// <summary>
        /// Tries to execute action for MailboxStatus. On action taken, returns its description ... else an empty string is returned. 
        /// </summary>
        /// <param name="showDescriptionsOnly">If true, the function will mimic the behavior, but the tasks will not be executed.</param>
        public string RunRules(int messageId, int userId, bool showDescriptionsOnly) {
            ValtaVik.Xml tempXml=new ValtaVik.Xml();
            // A null parse result is treated the same as an empty rule list.
            List<ValtaVik.XmlRecord> breakdown=tempXml.BreakXml1Level(ValtaVik.Common.CheckStr(this.Rules));
            if (breakdown!=null) {
                for (int i=0; i<breakdown.Count; i++) {
                    // Any tag other than "move_to" falls through, and the loop goes on to the next
                    // record.
                    switch (breakdown[i].Tag) {
                        case "move_to": {
                                int moveToMailboxId=ValtaVik.Common.CheckNum(breakdown[i].Content);
                                Mailbox moveToMailbox=Mailboxes.Load(moveToMailboxId);
                                // If the target mailbox id does not load, this rule is skipped and
                                // later rules still get their turn.
                                if (moveToMailbox!=null) {
                                    // Both branches return at once, so the first "move_to" rule
                                    // that acts is the only one applied.
                                    if (showDescriptionsOnly)
                                        return "Message will be moved to '"+Mailboxes.MenuPathAsString(moveToMailboxId)+"'";
                                    else {
                                        // The move is applied to the thread message id looked up
                                        // for messageId, not to messageId directly.
                                        int threadMessageId=ValtaVik.CRM.Messages.GetThreadMessageId(messageId);
                                        ValtaVik.CRM.Messages.Move(threadMessageId, moveToMailboxId, userId);
                                        return "Message moved to '"+Mailboxes.MenuPathAsString(moveToMailboxId)+"'";
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            return "";
        }
    }
}
