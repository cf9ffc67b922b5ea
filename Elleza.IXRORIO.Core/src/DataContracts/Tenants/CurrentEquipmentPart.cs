/*
 * Links an equipment id to a part number id and text, with a timestamp and currentlyActive held as
 * an int rather than a bool.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CurrentEquipmentPart
	{
		public int equipmentId { get; set; }
		public int partNumberId { get; set; }
		public string partNumber { get; set; }
		public DateTimeOffset timeStamp { get; set; }
		public int currentlyActive { get; set; }
	}
}
