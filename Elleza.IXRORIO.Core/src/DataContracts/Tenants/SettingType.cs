/*
 * Serializable setting type made of an id and a resource key, plus WebSettingType, a separate
 * class with the same two properties. Its constructor copies both values from a SettingType; given
 * null, it keeps the defaults, id 0 and a null key.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	using System;

	[Serializable()]
	public class SettingType
	{
		public int SettingTypeId { get; set; }
		public string SettingTypeResourceKey { get; set; }
	}

	public class WebSettingType
	{
		public WebSettingType() { }

		/** create an instance of the class from the Tenats class */
		public WebSettingType(SettingType p_oSettingType)
		{
			if (p_oSettingType == null)
				return;

			this.SettingTypeId = p_oSettingType.SettingTypeId;
			this.SettingTypeResourceKey = p_oSettingType.SettingTypeResourceKey;
		}

		public int SettingTypeId { get; set; }
		public string SettingTypeResourceKey { get; set; }
	}
}
