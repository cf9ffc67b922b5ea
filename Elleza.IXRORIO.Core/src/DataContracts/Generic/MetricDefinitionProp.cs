/*
 * Settings for computing metric times: which cycle statuses count as actual time, whether the
 * defined shift serves as total time, which planned and unplanned downtimes and whether unknown
 * downtime are subtracted, and options for performance and unknown downtime.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  [DataContract(Name = "MetricDefinitionProp")][Serializable]
  public class MetricDefinitionProp : ICloneable
  {
    /// <summary>
    /// The lists start empty only for objects built with new; DataContractSerializer skips
    /// constructors, so lists absent from the payload deserialize as null.
    /// </summary>
    public MetricDefinitionProp() {
      CycleStatusIdsForActualTime = new List<int>();
      UseDefinedShiftAsTotalTime = false;
      SubstractPlannedDowntimeFromTotalTime = new List<int>();
      SubstractUnplannedDowntimeFromTotalTime = new List<int>();
      SubstractUnknownDowntimeFromTotalTime = false;
      TreatUnknownDTasUnplanned = false;
    }
    
    [DataMember]
    public int DefaultCycleStatusIdForActualTime { get; set; }
    [DataMember]
    public List<int> CycleStatusIdsForActualTime { get; set; }

    [DataMember]
    public bool UseDefinedShiftAsTotalTime { get; set; }  

    [DataMember]
    public List<int> SubstractPlannedDowntimeFromTotalTime { get; set; }

    [DataMember]
    public List<int> SubstractUnplannedDowntimeFromTotalTime { get; set; }

    [DataMember]
    public bool SubstractUnknownDowntimeFromTotalTime { get; set; }     

    [DataMember]
    public bool LimitPerformanceTo100Percent { get; set; }

    [DataMember]
    public bool TreatUnknownDTasUnplanned { get; set; }

    /// <summary>
    /// MemberwiseClone copies shallowly. The clone shares the three List&lt;int&gt; instances, so
    /// adding an id to one object's list also changes the other's.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

  }
}
