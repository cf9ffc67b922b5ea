/*
 * Serializable description of a saved chart: title, description, an int chart type, and the chart
 * definition itself carried as an XML string.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [DataContract(Namespace = "")]
    public class Chart
    {
        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public string Description { get; set; }

        [DataMember(Order = 3)]
        public int ChartType { get; set; }

        [DataMember(Order = 4)]
        public string ChartsXML { get; set; }
    }
}
