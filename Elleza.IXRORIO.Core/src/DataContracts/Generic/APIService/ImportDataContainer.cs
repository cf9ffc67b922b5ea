using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// IXRORIO API for sending in production data to be imported in IXRORIO
    /// </summary>
	[Serializable()]
	[DataContract]
	public class ImportDataContainer
	{
		/// <summary>
		/// Sets email alert address to send notification to about completed server request
		/// </summary>
		[DataMember]
		public string EmailAddress { get; set; }

		/// <summary>
		/// Sets the imported part number
		/// </summary>
		[DataMember]
		public PartNumberImportData[] PartNumbers { get; set; }

		/// <summary>
		/// Sets the imported ideal times
		/// </summary>
		[DataMember]
		public IdealTimeImportData[] IdealTimes { get; set; }

		/// <summary>
		/// Sets the imported work orders
		/// </summary>
		[DataMember]
		public WorkOrderImportData[] WorkOrders { get; set; }

		/// <summary>
		/// OptionalField lets older serialized payloads without this array still deserialize,
		/// leaving the array null.
		/// </summary>
		[OptionalField]
		private PartCountEventImportData[] m_partCountEvents;

		/// <summary>
		///  Sets the imported part count event data
		/// </summary>
		[DataMember]
		public PartCountEventImportData[] PartCountEvents
		{
			get { return m_partCountEvents; }
			set { m_partCountEvents = value; }
		}

		/// <summary>
		/// Also optional for older payloads. Import code must handle a null array.
		/// </summary>
		[OptionalField]
		private WorkOrderOpsEventImportData[] m_workOrderOperationEvents;

		/// <summary>
		///  Sets the imported work order ops event data
		/// </summary>
		[DataMember]
		public WorkOrderOpsEventImportData[] WorkOrderOperationEvents
		{
			get { return m_workOrderOperationEvents; }
			set { m_workOrderOperationEvents = value; }
		}

		/// <summary>
		/// Container for additional data
		/// </summary>
		[DataMember]
		public Dictionary<string, object> AdditionalData { get; set; }

    }
}
