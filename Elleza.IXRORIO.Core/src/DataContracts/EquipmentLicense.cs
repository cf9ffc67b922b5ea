/*
 * Pairs an Account and ID with a License string and Features names. With no Order values, the
 * members serialize alphabetically: Account, Features, ID, License.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[DataContract(Namespace = "")]
	[Serializable]
	public class EquipmentLicense
	{
		[DataMember]
		public int Account { get; set; }

		[DataMember]
		public int ID { get; set; }

		[DataMember]
		public string License { get; set; }

		[DataMember]
		public IEnumerable<string> Features { get; set; }
	}
}
