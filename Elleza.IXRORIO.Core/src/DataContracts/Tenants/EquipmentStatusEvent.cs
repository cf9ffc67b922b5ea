/*
 * Carries an equipment status change as an ADxEvent that reports DxEventType.EquipmentStatusEvent.
 * Its modify-stop time lives in one private field exposed two ways: as a DateTimeOffset for code
 * and as a formatted string for XmlSerializer. Equality compares ClientGUID and EquipmentHistId.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatusEvent : ADxEvent
    {
        public int EquipmentStatusEventId { get; set; }
        public int EquipmentHistId { get; set; }
        public int EquipmentStatusHistId { get; set; }
        public byte StatusAction { get; set; }
        public byte GeneralStatusState { get; set; }

        public int OperationTypeId { get; set; }

        public int? equipmentId { get; set; }
        public int? equipmentStatusTypeId { get; set; }
        public int? equipmentStatusId { get; set; }
        public int? UserID { get; set; }
        public int? ShiftHistId { get; set; }
        public int? ShiftId { get; set; }
        public byte? statusId { get; set; }

        /// <summary>
        /// Backing field shared by both stop-time properties. OptionalField lets formatters that
        /// honor it read payloads that lack this field.
        /// </summary>
        [OptionalField]
        private DateTimeOffset? m_mModifyHistoricalStopDateTime;

        /// <summary>
        /// XmlSerializer writes this string under the element name ModifyCurrentStopDateTime. The
        /// getter returns null when the value is unset, and otherwise returns it in the
        /// yyyy-MM-ddTHH:mm:ss.fffffffzzz layout, which has seven fraction digits and the offset.
        /// </summary>
        [XmlElement("ModifyCurrentStopDateTime")]
        public string ModifyCurrentStopDateTimeXml
        {
            get
            {
                if (m_mModifyHistoricalStopDateTime == null)
                    return null;

                return DateTimeOffset.Parse(m_mModifyHistoricalStopDateTime.ToString()).ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz");
            }
            // Null clears the field; any other text goes through DateTimeOffset.Parse, which
            // throws FormatException if it cannot read the text.
            set { m_mModifyHistoricalStopDateTime = value == null ? (DateTimeOffset?)null : DateTimeOffset.Parse(value); }
        }

        /// <summary>
        /// XmlIgnore keeps the value from being written a second time beside its string form.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? ModifyCurrentStopDateTime
        {
            get { return m_mModifyHistoricalStopDateTime; }
            set { m_mModifyHistoricalStopDateTime = value; }
        }

        public override DxEventType EventType => DxEventType.EquipmentStatusEvent;

        /// <summary>
        /// Two events are equal when both their ClientGUID values and their EquipmentHistId values
        /// match; a null argument gives false.
        /// </summary>
        public bool Equals(EquipmentStatusEvent other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            if (ClientGUID.Equals(other.ClientGUID))
                return EquipmentHistId.Equals(other.EquipmentHistId);

            return false;
        }

        public override int GetHashCode()
        {
            int hashEquipmentHistId = ClientGUID != Guid.Empty ? ClientGUID.GetHashCode() : 0;
            int hashClientGuid = ClientGUID.GetHashCode();
            return hashEquipmentHistId ^ hashClientGuid;
        }
    }
}
