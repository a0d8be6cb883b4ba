/*
 * Serializable holder that pairs the registration fields with the archive ID, valid date and
 * state, all as public strings.
 */
using System;

namespace CalmeVik.GBMMS.Common
{
    [Serializable]
    public sealed class UserPK
    {
        public string User;
        public string Drugstore;
        public string Address;
        public string MailCode;
        public string Phone;
        public string Code;
        public string IdentityNo;
        public string ArchivesID;
        public string ValidDate;
        public string State;
    }
}
