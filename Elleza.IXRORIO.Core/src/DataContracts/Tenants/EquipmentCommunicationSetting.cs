/*
 * Serializable name/value setting for one equipment communication, with role, type and equipment
 * id included. Clone returns a shallow MemberwiseClone copy; every field is an int or a string, so
 * setting properties on the copy leaves the original unchanged.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable]
	public class EquipmentCommunicationSetting : ICloneable
	{
		public int EquipmentCommunicationSettingId { get; set; }
		public int EquipmentCommunicationId { get; set; }
		public string SettingName { get; set; }
		public string SettingValue { get; set; }
		//Includes
		public string CommunicationRole { get; set; }
		public string CommunicationType { get; set; }
		public int EquipmentId { get; set; }

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
