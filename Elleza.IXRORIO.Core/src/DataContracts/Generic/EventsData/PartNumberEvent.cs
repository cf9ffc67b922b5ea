/*
 * Reports a part number status change on an equipment as a current equipment event, with a byte
 * status action and the event time. EventType and CacheKey are get-only and are read from enum
 * names on each access, giving PartNumberStatus and PartNumberPerEquipmentData for every instance.
 * ToString leaves out the equipment name and description.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
public class PartNumberEvent : ICurrentEquipmentEvent
{
    [DataMember]
    public string EquipmentName { get; set; }

    [DataMember]
    public string EquipmentDescription { get; set; }

    [DataMember]
    public string EventType { get { return SignalREventType.PartNumberStatus.ToString(); } }

    [DataMember]
    public int EquipmentId { get; set; }

    [DataMember]
    public string PartNumber { get; set; }

    [DataMember]
    public Byte StatusAction { get; set; }

    [DataMember]
    public DateTime EventTime { get; set; }

    [DataMember]
    public string CacheKey { get { return CachedChartDataEnum.PartNumberPerEquipmentData.ToString(); } }

    public override string ToString()
    {
        return string.Format("EventType = {0}, EquipmentId = {1}, PartNumber = {2}, ", EventType, EquipmentId, PartNumber) +
            string.Format("StatusAction = {0}, EventTime = {1}", StatusAction, EventTime);
    }
}
}
