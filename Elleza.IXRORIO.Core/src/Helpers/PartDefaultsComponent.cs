using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.Helpers
{
    /// <summary>
    /// One node of the part defaults tree built by PartDefaultsHelper: a root, plant, part group
    /// or part with its ideal values; Tag, Tag2 and Tag3 keep the matching default records.
    /// </summary>
    public class PartDefaultsComponent
    {
        public int Id { get; set; }
        public string Display { get; set; }
        public IdealLevel Level { get; set; }
        public decimal? CycleTime { get; set; }
        public decimal? Quality { get; set; }
        public decimal? OperationTime { get; set; }
        public object Tag { get; set; }
        public object Tag2 { get; set; }
        public object Tag3 { get; set; }
        public List<PartDefaultsComponent> Nodes { get; } = new List<PartDefaultsComponent>();
    }
}
