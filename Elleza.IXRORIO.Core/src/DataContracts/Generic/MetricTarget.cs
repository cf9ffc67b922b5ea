using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
	/// <summary>
	/// Target settings for a set of equipment: utilization, availability, efficiency, performance,
	/// quality and OEE targets, an OEE method id and four color values. Utilization and the four
	/// nullable targets other than OEE each have a clear flag; oeeTarget has none.
	/// </summary>
	public class MetricTarget
	{
		/// <summary>
		/// A byte, so utilization ranges from 0 to 255.
		/// </summary>
		public byte utilization { get; set; }

		public bool clearUtilization { get; set; }

		public Nullable<decimal> availabilityTarget { get; set; }

		public bool clearAvailability { get; set; }

		public Nullable<decimal> efficiencyTarget { get; set; }

    public bool clearEfficiency { get; set; }

		public Nullable<decimal> performanceTarget { get; set; }

    public bool clearPerformance { get; set; }

		public Nullable<decimal> qualityTarget { get; set; }

    public bool clearQuality { get; set; }
    
    public Nullable<int> oeeMethodId { get; set; }
    
    public Nullable<decimal> oeeTarget { get; set; }

    public List<int> selectedEquipmentIds { get; set; }

    public int targetColor { get; set; }

    public int onTargetColor { get; set; }

    public int firstLevelColor { get; set; }

    public int secondLevelColor { get; set; }
	}
}
