using System;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// A messaging template sent as an event; EventType identifies it as such.
    /// </summary>
    public class MessagingTemplate : ADxEvent
    {
        public int MessagingTemplateId { get; set; }

        public string MessagingTemplateName { get; set; }

        public string MessageSubject { get; set; }

        public string MessageBody { get; set; }

        /// <summary>
        /// Template type and status are small numeric codes held in a byte.
        /// </summary>
        public byte MessagingTemplateType { get; set; }

        public string MessagingTemplateAliasName { get; set; }

        public byte StatusId { get; set; }

        public MessagingTemplateTarget Target { get; set; }

        /// <summary>
        /// Fixed tag for this subtype; it is not serialized to XML.
        /// </summary>
        public override DxEventType EventType
        {
            get
            {
                return DxEventType.MessagingTemplate;
            }
        }
    }

    /// <summary>
    /// Class to map between a Messaging Message Template and Settings
    /// </summary>
    public class MessagingTemplate_Setting
    {
        /// <summary>
        /// Messaging Template Primary Key.
        /// </summary>
        public int messagingTemplateId { get; set; }

        /// <summary>
        /// Messaging Setting Primary Key.
        /// </summary>
        public int settingId { get; set; }

        /// <summary>
        /// last time stamp that was triggered
        /// </summary>
        public DateTimeOffset? triggerTimeStamp { get; set; }
    }
}
