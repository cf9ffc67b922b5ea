using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Class is used to hold messaging info and notifications data
    /// </summary>
    [Serializable]
    public class MessageEventData
    {
        /// <summary>
        /// Gets or sets the message event id.
        /// </summary>
        /// <value>
        /// The message event id.
        /// </value>
        public int MessageEventId { get; set; }

        /// <summary>
        /// Gets or sets the messaging template hist id.
        /// </summary>
        /// <value>
        /// The messaging template hist id.
        /// </value>
        public int MessagingTemplateHistId { get; set; }

        /// <summary>
        /// Gets or sets the messaging template alias hist id.
        /// </summary>
        /// <value>
        /// The messaging template alias hist id.
        /// </value>
        public int MessagingTemplateAliasHistId { get; set; }

        /// <summary>
        /// Gets or sets the message event time stamp.
        /// </summary>
        /// <value>
        /// The message event time stamp.
        /// </value>
        public DateTimeOffset MessageEventTimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the message subject.
        /// </summary>
        /// <value>
        /// The message subject.
        /// </value>
        public string MessageSubject { get; set; }

        /// <summary>
        /// Gets or sets the message body.
        /// </summary>
        /// <value>
        /// The message body.
        /// </value>
        public string MessageBody { get; set; }

        /// <summary>
        /// Gets or sets the user first name.
        /// </summary>
        /// <value>
        /// The user first name.
        /// </value>
        public string UserFirstName { get; set; }

        /// <summary>
        /// Gets or sets the user last name.
        /// </summary>
        /// <value>
        /// The user last name.
        /// </value>
        public string UserLastName { get; set; }
    }
}
