/*
 * Holds one row of nullable readings linked to a data association id and a caronDataId.
 * Serializable lets runtime formatters write every field, including auto-property backing fields.
 * Each reading is optional, so null means no value was supplied rather than zero.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACData
    {
        public int TMACDataId { get; set; }
        public int TMACDataAssociationId { get; set; }
        public int caronDataId { get; set; }
        public int? hp { get; set; }
        public byte? feedrate { get; set; }
        public int? rpm { get; set; }
        public int? coolant1 { get; set; }
        public int? coolant2 { get; set; }
        public int? coolant3 { get; set; }
        public int? coolant4 { get; set; }
        public byte? approachOn { get; set; }
        public int? extreme { get; set; }
        public int? wear { get; set; }
        public int? uCut { get; set; }
        public int? slopeHP { get; set; }
        public int? accumulatedWork { get; set; }
        public int? cuttingHP { get; set; }
    }
}
