/*
 * Four on/off switches for data point display, all false by default, with a shallow Clone that
 * copies all four flags.
 */
using System;
using System.ComponentModel;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
	[Serializable]
    public class DataPointFilter : ICloneable
	{
        [DefaultValue(false)]
        public bool Duration { get; set; }
        [DefaultValue(false)]
        public bool PercentageOfTotal { get; set; }
        [DefaultValue(false)]
        public bool CumulativePercentage { get; set; }
        [DefaultValue(false)]
        public bool Occurrences { get; set; }

		public object Clone()
		{
            return this.MemberwiseClone();
		}
	}
}
