/*
 * User ADxEvent linking user and equipment by current and history ids, with a status action byte
 * and the user's login and name parts as strings; EventType is DxEventType.UserEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class UserEvent : ADxEvent
	{
        public int userEventId { get; set; }
        public int userHistId { get; set; }
        public int equipmentHistId { get; set; }
        public byte statusAction { get; set; }
        public int userId { get; set; }
        public string userName { get; set; }
        public string userFirstName { get; set; }
        public string userLastName { get; set; }
        public int equipmentId { get; set; }
        public override DxEventType EventType { get { return DxEventType.UserEvent; } }
	}
}
