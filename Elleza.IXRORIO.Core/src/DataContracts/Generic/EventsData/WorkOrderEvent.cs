/*
 * Reports a work order on an equipment as a current equipment event, with its part number, a byte
 * status action and the event time. EventType returns the WorkOrderOperation enum name and
 * CacheKey the All name, both computed on each read.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
public class WorkOrderEvent : ICurrentEquipmentEvent
{
    [DataMember]
    public string EquipmentName { get; set; }

    [DataMember]
    public string EquipmentDescription { get; set; }

    [DataMember]
    public string EventType { get { return SignalREventType.WorkOrderOperation.ToString(); } }

    [DataMember]
    public int EquipmentId { get; set; }

    [DataMember]
    public string WorkOrderNumber { get; set; }

    [DataMember]
    public string PartNumber { get; set; }

    [DataMember]
    public Byte StatusAction { get; set; }

    [DataMember]
    public DateTime EventTime { get; set; }

    [DataMember]
    public string CacheKey { get { return CachedChartDataEnum.All.ToString(); } }

    /// <summary>
    /// Joins two format calls covering every member except equipment name, description and cache
    /// key; EventTime uses the current culture's default DateTime format.
    /// </summary>
    public override string ToString()
    {
        return string.Format("EventType = {0}, EquipmentId = {1}, WorkOrderNumber = {2}, PartNumber = {3}, ", EventType, EquipmentId, WorkOrderNumber, PartNumber) +
            string.Format("StatusAction = {0}, EventTime = {1}", StatusAction, EventTime);
    }
}
}
