/*
 * One row of OEE results per equipment: actual availability, performance, quality and OEE, each
 * with a target, plus planned production time, the start and stop of the window, and column, shift
 * and part number labels. As a [Serializable] type, runtime serialization copies the backing field
 * of every property.
 */
using System;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  [Serializable]
  public class EquipmentOEEData
  {
    public int EquipmentId { get; set; }

		public string EquipmentName { get; set; }

		public double Availability { get; set; }

		public double AvailabilityTarget { get; set; }

		/// <summary>
		/// The class has no actual Efficiency value to go with EfficiencyTarget.
		/// </summary>
		public double EfficiencyTarget { get; set; }

		public double Performance { get; set; }

		public double PerformanceTarget { get; set; }

		public double Quality { get; set; }
		
    public double QualityTarget { get; set; }
		
    public double OEE { get; set; }
		
    public double OEETarget { get; set; }
		
    public double PlannedProductionTime { get; set; }

    [DataMember]
    public DateTimeOffset StartTime { get; set; }

    [DataMember]
    public DateTimeOffset StopTime { get; set; }
		
    public string ColumnTitle { get; set; }

    public string ShiftNames { get; set; }

    public string PartNumber { get; set; }

    public string PartNumberWeighting { get; set; }


  }
}
