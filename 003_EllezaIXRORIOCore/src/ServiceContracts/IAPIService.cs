using Elleza.IXRORIO.Core.DataContracts.Generic.APIService;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Every operation here uses a bare body, so the JSON request body is the filter object itself
    /// with no wrapping property named after the parameter.
    /// </summary>
    [ServiceContract]
    public interface IAPIService
    {       
           
        /// <summary>
        /// Filtered queries are POST rather than GET because the filter travels in the request
        /// body, not in the query string.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusGeneralCycle", Method = "POST")]
        List<EquipmentStatusGeneralCycleAPI> EquipmentStatusGeneralCycle(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusGeneral", Method = "POST")]
        List<EquipmentChartDataAPI> EquipmentStatusGeneral(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusRawData", Method = "POST")]
        List<EquipmentStatusEventAPI> EquipmentStatusRawData(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusTimelineDataGeneral", Method = "POST")]
        List<EquipmentStatusTimelineAPI> EquipmentStatusTimelineDataGeneral(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusTimelineDataSpecific", Method = "POST")]
        List<EquipmentStatusTimelineAPI> EquipmentStatusTimelineDataSpecific(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "WorkOrderOperationTimeline", Method = "POST")]
        List<WorkOrderOperationTimelineAPI> WorkOrderOperationTimeline(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusSummaryPerWorkOrderOperation", Method = "POST")]
        List<EquipmentStatusPerWorkOrderOperationAPI> EquipmentStatusSummaryPerWorkOrderOperation(APIFilter filter);
       
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CustomVariableEvents", Method = "POST")]
        List<CustomVariableEventAPI> CustomVariableEvents(APIFilter filter);
              
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PartNumberTimeline", Method = "POST")]
        List<PartNumberTimelineAPI> PartNumberTimeline(APIFilter apiFilter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperatorNotes", Method = "POST")]
        List<OperatorNotesAPI> OperatorNotes(APIFilter apiFilter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ProgramNumberEvents", Method = "POST")]
        List<ProgramNumberEventAPI> ProgramNumberEvents(APIFilter apiFilter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusPerDay", Method = "POST")]
        List<EquipmentStatusPerDayAPI> EquipmentStatusPerDay(APIFilter filter);        

        /// <summary>
        /// The RTV operations take no filter, so any scoping of their results has to come from the
        /// service side rather than from the caller.
        /// </summary>
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentEquipmentStatus")]
        List<EquipmentChartDataAPI> RTVCurrentEquipmentStatus();

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentEquipmentStatusGeneral")]
        List<EquipmentChartDataAPI> RTVCurrentEquipmentStatusGeneral();

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentEquipmentStatusSpecific")]
        List<EquipmentChartDataAPI> RTVCurrentEquipmentStatusSpecific();

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVTrailingEquipmentStatusGeneral")]
        List<EquipmentChartDataAPI> RTVTrailingEquipmentStatusGeneral();

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVTrailingEquipmentStatusSpecific")]
        List<EquipmentChartDataAPI> RTVTrailingEquipmentStatusSpecific();

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVEquipmentStatusData")]
        List<EquipmentStatusEventAPI> RTVEquipmentStatusData();

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVPartCountData")]
        List<PartCountsDataAPI> RTVPartCountData();

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PartCountsTotal", Method = "POST")]
        List<PartCountsTotalAPI> PartCountsTotal(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PartCountsGeneral", Method = "POST")]
        List<PartCountsDataAPI> PartCountsGeneral(APIFilter filter);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperationTime", Method = "POST")]
        List<OperationTimeDataAPI> OperationTime(APIFilter filter);

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentTMACStatus")]
        List<TMACCurrentStatusData> RTVCurrentTMACStatus();       

        /// <summary>
        /// Returns a plain string instead of a typed result, so callers have to read the outcome
        /// from the text.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ImportData", Method = "POST")]
        string ImportData(ImportDataContainer importDC);

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "DxServices")]
        List<DxServiceAPI> DxServices();

        /// <summary>
        /// Takes the same container as ImportData on a separate route, so the two imports can
        /// diverge without changing the request shape.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ImportDataIS", Method = "POST")]
        string ImportDataIS(ImportDataContainer importDC);

        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "IntegrationEvent")]
        List<DataContracts.Tenants.IntegrationQueue> GetAllIntegrationEvent();

        /// <summary>
        /// No response format is set here, so the bool reply uses the endpoint's default format
        /// rather than JSON. With a Stream parameter, WCF passes the raw request body through
        /// without deserializing it.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "UploadDataXchangeExcelImportFile", Method = "POST")]
        bool UploadDataXchangeExcelImportFile(Stream stream);

    }
}
