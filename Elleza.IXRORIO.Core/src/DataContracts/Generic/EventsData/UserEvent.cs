/*
 * Reports a user tied to an equipment as a current equipment event, giving the user's id and name,
 * a status action and the event time. EventType returns the UserEvent enum name and CacheKey the
 * All name, both computed on each read.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
public class UserEvent : ICurrentEquipmentEvent
{
    [DataMember]
    public string EquipmentName { get; set; }

    [DataMember]
    public string EquipmentDescription { get; set; }

    [DataMember]
    public string EventType { get { return SignalREventType.UserEvent.ToString(); } }

    [DataMember]
    public int EquipmentId { get; set; }

    [DataMember]
    public int UserId { get; set; }

    [DataMember]
    public string UserName { get; set; }

    /// <summary>
    /// StatusAction is an int here, while the other equipment events in this namespace use Byte.
    /// </summary>
    [DataMember]
    public int StatusAction { get; set; }

    [DataMember]
    public DateTime EventTime { get; set; }

    [DataMember]
    public string CacheKey { get { return CachedChartDataEnum.All.ToString(); } }

    /// <summary>
    /// The text covers the event type, equipment id, user id and name, status action and event
    /// time.
    /// </summary>
    public override string ToString()
    {
        return string.Format("EventType = {0}, EquipmentId = {1}, UserId = {2}, UserName = {3}, ", EventType, EquipmentId, UserId, UserName) +
            string.Format("StatusAction = {0}, EventTime = {1}", StatusAction, EventTime);
    }
}
}
