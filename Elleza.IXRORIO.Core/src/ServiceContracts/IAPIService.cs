/*
 * Declares the HTTP routes of a WCF web-HTTP contract that reads equipment status, part counts,
 * work-order, operator-note and program data and accepts data imports. Most reads are POSTs. Their
 * only parameter, an APIFilter, is the whole request body because the body style is Bare. The
 * remaining reads are GETs that take no input. Every operation except the file upload declares a
 * JSON response. Clients call the UriTemplate path, resolved against the endpoint's base address,
 * not the method name. The contract holds no state and requires no order of calls.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.APIService;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// The WebGet and WebInvoke attributes expose routes only when an implementing class is hosted
    /// on an endpoint with WCF's web-HTTP behaviour.
    /// </summary>
    [ServiceContract]
    public interface IAPIService
    {       
           
        /// <summary>
        /// Bare body style allows only one body parameter. Adding a second argument beside the
        /// filter would need a wrapped style, and that would change the request shape every client
        /// sends.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusGeneralCycle", Method = "POST")]
        List<EquipmentStatusGeneralCycleAPI> EquipmentStatusGeneralCycle(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusGeneral", Method = "POST")]
        List<EquipmentChartDataAPI> EquipmentStatusGeneral(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusRawData", Method = "POST")]
        List<EquipmentStatusEventAPI> EquipmentStatusRawData(APIFilter filter);

        /// <summary>
        /// Shares its input and return type with EquipmentStatusTimelineDataSpecific. Only the
        /// route and the implementation tell the two apart.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusTimelineDataGeneral", Method = "POST")]
        List<EquipmentStatusTimelineAPI> EquipmentStatusTimelineDataGeneral(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusTimelineDataSpecific", Method = "POST")]
        List<EquipmentStatusTimelineAPI> EquipmentStatusTimelineDataSpecific(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "WorkOrderOperationTimeline", Method = "POST")]
        List<WorkOrderOperationTimelineAPI> WorkOrderOperationTimeline(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusSummaryPerWorkOrderOperation", Method = "POST")]
        List<EquipmentStatusPerWorkOrderOperationAPI> EquipmentStatusSummaryPerWorkOrderOperation(APIFilter filter);
       
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CustomVariableEvents", Method = "POST")]
        List<CustomVariableEventAPI> CustomVariableEvents(APIFilter filter);
              
        /// <summary>
        /// The parameter is named apiFilter here rather than filter. With a Bare body the name
        /// never appears on the wire, so renaming it leaves the request format unchanged.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PartNumberTimeline", Method = "POST")]
        List<PartNumberTimelineAPI> PartNumberTimeline(APIFilter apiFilter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperatorNotes", Method = "POST")]
        List<OperatorNotesAPI> OperatorNotes(APIFilter apiFilter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ProgramNumberEvents", Method = "POST")]
        List<ProgramNumberEventAPI> ProgramNumberEvents(APIFilter apiFilter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EquipmentStatusPerDay", Method = "POST")]
        List<EquipmentStatusPerDayAPI> EquipmentStatusPerDay(APIFilter filter);        

        /// <summary>
        /// The RTV GET routes have no body and no template variables, so the caller cannot pass a
        /// filter. Whatever scope the result has is set by the implementation.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentEquipmentStatus")]
        List<EquipmentChartDataAPI> RTVCurrentEquipmentStatus();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentEquipmentStatusGeneral")]
        List<EquipmentChartDataAPI> RTVCurrentEquipmentStatusGeneral();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentEquipmentStatusSpecific")]
        List<EquipmentChartDataAPI> RTVCurrentEquipmentStatusSpecific();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVTrailingEquipmentStatusGeneral")]
        List<EquipmentChartDataAPI> RTVTrailingEquipmentStatusGeneral();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVTrailingEquipmentStatusSpecific")]
        List<EquipmentChartDataAPI> RTVTrailingEquipmentStatusSpecific();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVEquipmentStatusData")]
        List<EquipmentStatusEventAPI> RTVEquipmentStatusData();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVPartCountData")]
        List<PartCountsDataAPI> RTVPartCountData();

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PartCountsTotal", Method = "POST")]
        List<PartCountsTotalAPI> PartCountsTotal(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PartCountsGeneral", Method = "POST")]
        List<PartCountsDataAPI> PartCountsGeneral(APIFilter filter);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperationTime", Method = "POST")]
        List<OperationTimeDataAPI> OperationTime(APIFilter filter);

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RTVCurrentTMACStatus")]
        List<TMACCurrentStatusData> RTVCurrentTMACStatus();       

        /// <summary>
        /// The string result is serialized as a JSON string value, so clients receive it quoted and
        /// escaped rather than as raw text.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ImportData", Method = "POST")]
        string ImportData(ImportDataContainer importDC);

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "DxServices")]
        List<DxServiceAPI> DxServices();

        /// <summary>
        /// Takes the same ImportDataContainer body and returns a string like ImportData. Only the
        /// route and the implementation differ.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ImportDataIS", Method = "POST")]
        string ImportDataIS(ImportDataContainer importDC);

        /// <summary>
        /// The route is IntegrationEvent while the method is GetAllIntegrationEvent, so HTTP
        /// clients must use the template name. The element type is qualified with the Tenants
        /// namespace because this file does not import it.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "IntegrationEvent")]
        List<DataContracts.Tenants.IntegrationQueue> GetAllIntegrationEvent();

        /// <summary>
        /// Because the sole parameter is a Stream, WCF passes the raw request body to the
        /// implementation without deserializing it, and it must stay the only body parameter. No
        /// ResponseFormat is set, so the bool result uses the attribute's default format instead of
        /// the JSON used by the other routes.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "UploadDataXchangeExcelImportFile", Method = "POST")]
        bool UploadDataXchangeExcelImportFile(Stream stream);

    }
}
