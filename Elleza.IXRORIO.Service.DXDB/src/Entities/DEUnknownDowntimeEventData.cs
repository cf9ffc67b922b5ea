/*
 * Pairs a timestamp with a duration already formatted as display text.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class DEUnknownDowntimeEventData
    {
        public DateTime timeStamp { get; set; }
        public string durationDisplay { get; set; }
    }
}
