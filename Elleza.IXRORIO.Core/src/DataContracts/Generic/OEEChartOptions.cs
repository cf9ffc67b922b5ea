using System;
using System.ComponentModel;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  /// <summary>
  /// Five on/off switches that pick which OEE chart series are shown, with a copy made through
  /// Clone.
  /// </summary>
  [Serializable]
  public class OEEChartOptions : ICloneable
  {
    #region ICloneable Members

    /// <summary>
    /// DefaultValue is metadata only and does not set the property; the bools start false because
    /// that is the type default.
    /// </summary>
    [DefaultValue(false)]
    public bool Availability { get; set; }

    [DefaultValue(false)]
    public bool Performance { get; set; }

    [DefaultValue(false)]
    public bool Quality { get; set; }

    [DefaultValue(false)]
    public bool OEE { get; set; }

    [DefaultValue(false)]
    public bool Target { get; set; }

    /// <summary>
    /// Every member is a bool, so the memberwise copy is fully independent of the original.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }
}
