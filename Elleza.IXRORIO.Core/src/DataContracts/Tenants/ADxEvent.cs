/*
 * Defines the abstract base for the events below, carrying notes, a client-made GUID and an
 * offset-aware timestamp. The attributes let both serializers handle each listed subclass when a
 * member is typed as ADxEvent. Each subclass names its kind by overriding EventType, and XML
 * carries the timestamp only as a formatted string that is parsed back on read.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    // Each subclass is listed twice, with KnownType for the data-contract serializer and
    // XmlInclude for XmlSerializer. A subclass missing from either list cannot be serialized as
    // ADxEvent by that serializer.
    [KnownType(typeof(EquipmentStatusEvent))]
    [XmlInclude(typeof(EquipmentStatusEvent))]
    [KnownType(typeof(EquipmentStatusNote))]
    [XmlInclude(typeof(EquipmentStatusNote))]
    [KnownType(typeof(AlarmStatusEvent))]
    [XmlInclude(typeof(AlarmStatusEvent))]
    [KnownType(typeof(TMACCurrentStatus))]
    [XmlInclude(typeof(TMACCurrentStatus))]
    [KnownType(typeof(PartCountEvent))]
    [XmlInclude(typeof(PartCountEvent))]
    [KnownType(typeof(PartNumberStatusEvent))]
    [XmlInclude(typeof(PartNumberStatusEvent))]
    [KnownType(typeof(MessagingTemplate))]
    [XmlInclude(typeof(MessagingTemplate))]
    [KnownType(typeof(Generic.EquipmentNotes))]
    [XmlInclude(typeof(Generic.EquipmentNotes))]
    [KnownType(typeof(CustomVariableCurrent))]
    [XmlInclude(typeof(CustomVariableCurrent))]
    [KnownType(typeof(UserEvent))]
    [XmlInclude(typeof(UserEvent))]
    [KnownType(typeof(CustomCommandNotes))]
    [XmlInclude(typeof(CustomCommandNotes))]
    [KnownType(typeof(PPHDowntimeEvent))]
    [XmlInclude(typeof(PPHDowntimeEvent))]
    [KnownType(typeof(WorkOrderOperationEvent))]
    [XmlInclude(typeof(WorkOrderOperationEvent))]
    [KnownType(typeof(IdealTimeEvent))]
    [XmlInclude(typeof(IdealTimeEvent))]
    [KnownType(typeof(ConnectivityEvent))]
    [XmlInclude(typeof(ConnectivityEvent))]
    [KnownType(typeof(WorkOrderEvent))]
    [XmlInclude(typeof(WorkOrderEvent))]
    [KnownType(typeof(WorkOrderDataEvent))]
    [XmlInclude(typeof(WorkOrderDataEvent))]
    [KnownType(typeof(ProgramNumberStatusEvent))]
    [XmlInclude(typeof(ProgramNumberStatusEvent))]
    [KnownType(typeof(DCIPrecheckEvent))]
    [XmlInclude(typeof(DCIPrecheckEvent))]
    public abstract class ADxEvent
    {
        public string Notes { get; set; }
        // Each subclass computes this value, so it is left out of the XML.
        [XmlIgnore]
        public abstract DxEventType EventType { get; }
        /// <summary>
        /// GUID unique identifier made by different clients (mobile app) to make sure we upload the data only once
        /// </summary>
        public Guid ClientGUID { get; set; }

        [XmlElement("timeStamp")]
        public string timeStampForXml
        {
            get
            {
                // Seven fractional digits plus zzz keep full tick precision and the original
                // offset, so a 10:00 event at UTC+2 is written with +02:00.
                return this.timeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz");
            }
            set
            {
                // Parse throws on null or unreadable text, so a malformed timeStamp element fails
                // the whole event.
                this.timeStamp = DateTimeOffset.Parse(value);
            }
        }
        /// <summary>
        /// time of event with timeoffest in client format
        /// 2000-12-05T17:25:12.8421997+01:00
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset timeStamp { get; set; }
    }
}
