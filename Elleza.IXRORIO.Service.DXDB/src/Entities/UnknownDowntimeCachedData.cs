/*
 * Pairs an equipment id with a timestamp and offers a shallow Clone, without equality or hashing
 * overrides.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class UnknownDowntimeCachedData : ICloneable
    {
        public int equipmentId { get; set; }
        public DateTime timeStamp { get; set; }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

}
