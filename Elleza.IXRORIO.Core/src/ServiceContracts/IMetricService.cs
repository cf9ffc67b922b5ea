/*
 * Declares the WCF web contract for metric definitions: listing all, fetching one by id, creating,
 * updating one or many, and updating a metric's targets.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IMetricService {

        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<MetricDefinition> GetAllMetrics();

        /// <summary>
        /// The id comes from the single path segment; a GET on the empty template lists all metrics
        /// instead.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        MetricDefinition GetMetric(string id);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "")]
        MetricDefinition CreateMetric(MetricDefinition instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/UpdateMetrics")]
        bool UpdateMetrics(List<MetricDefinition> instance);

        /// <summary>
        /// Shares the empty template with GetAllMetrics and CreateMetric, so only the PUT method
        /// routes a request here.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "")]
        bool UpdateMetric(MetricDefinition instance);


        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/UpdateMetricTargets")]
        bool UpdateMetricTargets(MetricTarget instance);
    }


}
