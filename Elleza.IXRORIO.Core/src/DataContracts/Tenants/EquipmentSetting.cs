/*
 * One named string setting for one EquipmentId, implementing IEquipmentSetting so it can be used
 * through that interface.
 */
using Elleza.IXRORIO.Core.Interfaces;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentSetting : IEquipmentSetting
	{
		public int EquipmentSettingId { get; set; }
		public int EquipmentId { get; set; }
		public string SettingName { get; set; }
		public string SettingValue { get; set; }
	}
}
