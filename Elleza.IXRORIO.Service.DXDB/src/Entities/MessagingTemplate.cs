/*
 * Maps the MessagingTemplate table with messagingTemplateId as key, giving value equality, a
 * matching hash and a shallow copy.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("MessagingTemplate")]
    public class MessagingTemplate : ICloneable
    {
        [Key]
        public int messagingTemplateId { set; get; }
        public string messagingTemplateName { set; get; }
        public string messageSubject { set; get; }
        public string messageBody { set; get; }
        /// <summary>
        /// Not part of Equals or GetHashCode, so two templates that differ only in this alias
        /// compare equal and hash alike.
        /// </summary>
        public string messagingTemplateAliasName { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as MessagingTemplate;

            if (item == null)
            {
                return false;
            }

            // Strings compare by content with ==, so null subjects or bodies match only each
            // other.
            return (item.messagingTemplateId == this.messagingTemplateId
                    && item.messagingTemplateName == this.messagingTemplateName
                    && item.messageSubject == this.messageSubject
                    && item.messageBody == this.messageBody);
        }

        public override int GetHashCode()
        {
            // A null name, subject or body hashes as 0.
            return messagingTemplateId.GetHashCode() ^
                   (messagingTemplateName?.GetHashCode() ?? 0) ^
                   (messageSubject?.GetHashCode() ?? 0) ^
                   (messageBody?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// All properties are an int and immutable strings, so the copy shares nothing that can
        /// change.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
