/*
 * Maps the Plant table, with value equality over its five properties, a matching hash, a text form
 * and a shallow copy; no property carries a Key attribute.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("Plant")]
    public class Plant : ICloneable
    {
        public int plantId { set; get; }
        public string plantName { set; get; }
        public string plantIdentifier { set; get; }
        public string timeZone { set; get; }
        public string timeZoneWeb { set; get; }
        public override bool Equals(object obj)
        {
            var item = obj as Plant;

            if (item == null)
            {
                return false;
            }

            // Every property takes part, so the same plantId with a different time zone string
            // compares unequal.
            return (item.plantName == this.plantName
                    && item.plantIdentifier == this.plantIdentifier
                    && item.plantId == this.plantId
                    && item.timeZone == this.timeZone
                    && item.timeZoneWeb == this.timeZoneWeb);

        }

        public override int GetHashCode()
        {
            // A null string field hashes as 0.
            return (plantName?.GetHashCode() ?? 0) ^
                   (plantIdentifier?.GetHashCode() ?? 0) ^
                   (timeZone?.GetHashCode() ?? 0) ^
                   (timeZoneWeb?.GetHashCode() ?? 0) ^
                   plantId.GetHashCode();
        }

        /// <summary>
        /// Labels plantName as "equipmentName:" and puts no space before "plantIdentifier:"; e.g.
        /// name North and identifier N1 give "equipmentName:NorthplantIdentifier:N1 timeZone: ...".
        /// </summary>
        public override string ToString()
        {
            return "equipmentName:" + this.plantName +
                   "plantIdentifier:" + this.plantIdentifier +
                   " timeZone: " + this.timeZone +
                   " timeZoneWeb: " + this.timeZoneWeb +
                   " plantId:" + this.plantId.ToString();
        }

        /// <summary>
        /// The id is an int and the rest immutable strings, so the shallow copy is independent of
        /// the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
