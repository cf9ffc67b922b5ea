/*
 * Reports a program number change on an equipment as a current equipment event, with the part
 * number, work order, user and a byte status action. EventType returns the ProgramNumber enum name
 * and CacheKey the All name, both computed on each read.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    
public class ProgramNumberEvent : ICurrentEquipmentEvent
{
    [DataMember]
    public string EquipmentName { get; set; }

    [DataMember]
    public string EquipmentDescription { get; set; }

    [DataMember]
    public string EventType { get { return SignalREventType.ProgramNumber.ToString(); } }

    [DataMember]
    public int EquipmentId { get; set; }

    [DataMember]
    public string ProgramNumber { get; set; }

    [DataMember]
    public Byte StatusAction { get; set; }

    [DataMember]
    public DateTime EventTime { get; set; }

    [DataMember]
    public string CacheKey { get { return CachedChartDataEnum.All.ToString(); } }

    [DataMember]
    public string PartNumber { get; set; }

    [DataMember]
    public string WorkOrderNumber { get; set; }

    [DataMember]
    public string UserName { get; set; }

    /// <summary>
    /// A DateTimeOffset TimeStamp is held alongside the DateTime EventTime.
    /// </summary>
    [DataMember]
    public DateTimeOffset TimeStamp { get; set; }

    /// <summary>
    /// Only EventType, EquipmentId, ProgramNumber, StatusAction and EventTime go into the text;
    /// part number, work order, user and TimeStamp are left out.
    /// </summary>
    public override string ToString()
    {
        return string.Format("EventType = {0}, EquipmentId = {1}, ProgramNumber = {2}, ", EventType, EquipmentId, ProgramNumber) +
            string.Format("StatusAction = {0}, EventTime = {1}", StatusAction, EventTime);
    }
}
}
