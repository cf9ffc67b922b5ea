namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// A metric setting whose value is stored as text.
    /// </summary>
    public class MetricDefinition
    {
        public int metricDefinitionId { get; set; }

        public byte metricType { get; set; }

        public string metricProperty_resourceKey { get; set; }

        public string value { get; set; }
    }
}
