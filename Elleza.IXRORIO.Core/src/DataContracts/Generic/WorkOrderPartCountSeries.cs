/*
 * Data-contract point in a part count series for one period and shift, with its start and stop
 * times, good and scrap counts, and a list of ScrapChartEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract]
    public class WorkOrderPartCountSeries : ICloneable
    {
        [DataMember]
        public int Ordinal { get; set; }

        [DataMember]
        public string PeriodTitle { get; set; }

        [DataMember]
        public DateTimeOffset StartDateTime { get; set; }

        [DataMember]
        public DateTimeOffset StopDateTime { get; set; }

        [DataMember]
        public int ShiftId { get; set; }

        [DataMember]
        public int GoodParts { get; set; }

        [DataMember]
        public int ScrapPart { get; set; }

        [DataMember]
        public List<ScrapChartEvent> ScrapPartCountEvent { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the same ScrapPartCountEvent list, so changes to that
        /// list show in both objects.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
