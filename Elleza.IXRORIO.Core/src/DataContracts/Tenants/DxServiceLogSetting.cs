/*
 * Per-equipment logging settings held as one byte per category (Expression, Info, Polling,
 * Messaging, Script, Error, Verbose), plus RequestLogs and RequestMTCFiles bytes, an MTCHost
 * string and the equipment name. DCI has no setter and always returns 1.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class DxServiceLogSetting
	{
		public int DxServiceLogSettingId { get; set; }
		public int EquipmentId { get; set; }
		public byte Expression { get; set; }
		public byte Info { get; set; }
		public byte Polling { get; set; }
		public byte Messaging { get; set; }
		public byte Script { get; set; }
		public byte Error { get; set; }
		public byte Verbose { get; set; }	
		public byte RequestLogs { get; set; }
		public string MTCHost { get; set; }
		public byte RequestMTCFiles { get; set; }
		public byte DCI { get { return 1; } }
		public string EquipmentName { get; set; }
	}
}
