/*
 * Carries one equipment's precheck results as name/value string pairs, and its EventType override
 * reports DxEventType.DCIPrecheckEvent.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class DCIPrecheckEvent : ADxEvent
	{
		public int EquipmentId { get; set; }
		public string AssociatedId { get; set; }
		public DCIPrecheckType PrecheckType { get; set; }
		/// <summary>
		/// XmlSerializer writes this list as a PrecheckDatas element that wraps one PrecheckData
		/// element for each DCIPrecheckValue.
		/// </summary>
		[XmlArray("PrecheckDatas")]
		[XmlArrayItem("PrecheckData")]
		public List<DCIPrecheckValue> PrecheckData { get; set; }

		public override DxEventType EventType
		{
			get { return DxEventType.DCIPrecheckEvent; }
		}
	}

	public class DCIPrecheckValue
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
