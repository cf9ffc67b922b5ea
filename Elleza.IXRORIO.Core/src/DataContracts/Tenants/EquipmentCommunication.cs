/*
 * Serializable link between one equipment and one communication, carrying a status byte, role and
 * type strings, connection settings, Maps and OPCUAProperties as text, plus the equipment name.
 * The poll rate exists twice: the obsolete byte PollRate, limited to 0 through 255, and the int
 * PollRateInt.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable()]
	public class EquipmentCommunication
	{
		public int EquipmentCommunicationId { get; set; }
		public int EquipmentId { get; set; }
		public int CommunicationId { get; set; }
		[Obsolete("Communications that treat poll rates as milliseconds need a larger range of values. Recommended to use PollRateInt instead.")]
		public byte PollRate { get; set; }
		public int PollRateInt { get; set; }
		public byte StatusId { get; set; }
		public string CommunicationRole { get; set; }
		public string CommunicationType { get; set; }
		public string ConnectionSettings { get; set; }
		// fields added to support ios
		public string EquipmentName { get; set; }
		public string Maps { get; set; }
		public string OPCUAProperties { get; set; }
	}
}
