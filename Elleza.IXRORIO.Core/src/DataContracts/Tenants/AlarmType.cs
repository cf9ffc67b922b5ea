/*
 * Data contract whose Type never reads null: the setter stores empty for null or empty input, and
 * the getter covers a null written straight to the public field.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[DataContract(Namespace = "")]
	public class AlarmType
	{
		public string m_sType;

		[DataMember(Order = 1)]
		public string Type
		{
			get { return this.m_sType == null ? string.Empty : this.m_sType; }
			set { this.m_sType = string.IsNullOrEmpty(value) ? string.Empty : value; }
		}
	}
}
