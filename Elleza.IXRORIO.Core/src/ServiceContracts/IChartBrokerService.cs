/*
 * Declares routes that return charts, reports, exports and saved items as Stream, plus helpers for
 * API usage data and import templates. With a Stream result, WCF writes the bytes as produced
 * instead of serializing an object, so the implementation decides the content and its format. Most
 * routes take one filter object as their Bare body: CReportTreeFilter for the chart, report and
 * export routes, ReportFilter for the common report, RTVChartFilter for the RTV routes and
 * SavedFilter for saved items.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IChartBrokerService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetChartStream/", Method = "POST")]
        Stream GetChartStream(CReportTreeFilter reportFilter);

        /// <summary>
        /// The route GetReportDataCommon differs from the method name GetReportStreamCommon.
        /// Clients must call the route, as with GetReportData and GetRTVPartCountsChartData.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetReportDataCommon/", Method = "POST")]
        Stream GetReportStreamCommon(ReportFilter reportFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetReportData/", Method = "POST")]
        Stream GetReportStream(CReportTreeFilter reportFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetExportToData/", Method = "POST")]
        Stream GetExportToDataStream(CReportTreeFilter reportFilter);

        /// <summary>
        /// p_nDays is sent as a bare int body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetChartAPIPriorUsage/", Method = "POST")]
        List<APIDataUsage> GetChartAPIPriorUsage(int p_nDays);

        /// <summary>
        /// Takes an RTVChartFilter like the RTV chart routes but returns a bool instead of a
        /// stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateAppUsageProperties/", Method = "POST")]
        bool UpdateAppUsageProperties(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVChartStream/", Method = "POST")]
        Stream GetRTVChartStream(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVEquipmentStatusTimelineChart/", Method = "POST")]
        Stream GetRTVEquipmentStatusTimelineChart(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVPartCountsChartData/", Method = "POST")]
        Stream GetRTVPartCountsChart(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVTargetUtilizationChart/", Method = "POST")]
        Stream GetRTVTargetUtilizationChart(RTVChartFilter rtvChartFilter);

        /// <summary>
        /// Shares its input and Stream output with GetRTVTargetUtilizationChart. Only the route and
        /// the implementation differ.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVTargetUtilizationChart2/", Method = "POST")]
        Stream GetRTVTargetUtilizationChart2(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVTMACEquipmentStatusGridChart/", Method = "POST")]
        Stream GetRTVTMACEquipmentStatusGridChart(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetRTVPartsPerHourChart/", Method = "POST")]
        Stream GetRTVPartsPerHourChart(RTVChartFilter rtvChartFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetSavedChart/", Method = "POST")]
        Stream GetSavedChart(SavedFilter savedFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetStreamSavedReport/", Method = "POST")]
        Stream GetStreamSavedReport(SavedFilter savedFilter);

        /// <summary>
        /// A POST with no parameters, so no request body is read, and the template comes back as a
        /// raw stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetImportTemplateToDataStream/", Method = "POST")]
        Stream GetImportTemplateToDataStream();

        /// <summary>
        /// The Stream parameter receives the raw request body without parsing and must remain the
        /// only parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UploadImportTemplate/", Method = "POST")]
        bool UploadImportTemplate(Stream stream);
    }
}
