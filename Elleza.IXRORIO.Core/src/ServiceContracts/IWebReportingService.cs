/*
 * Publishes the reporting operations of a WCF REST service. Each method's attributes map it to an
 * HTTP verb and route, and WCF binds either a posted body or URI path segments to its parameters.
 * Many requests carry one of three filter shapes: ReportFilter, DefaultFilterWebSettings or
 * DefaultFilterSavedSettings. Results come back either as objects that WCF serializes or as
 * Streams whose bytes the implementation writes itself. The settings types returned by the default
 * and saved-settings lookups match the inputs of the data routes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Generic.EventsData;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IWebReportingService
    {
        /// <summary>
        /// Returning a Stream makes WCF send its bytes as the response body without serializing
        /// them, so the implementation alone shapes the JSON. The same ReportFilter body also feeds
        /// the routes below.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetCurrentStatusStream/", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        Stream GetCurrentStatusStream(ReportFilter p_reportFilter);


        /// <summary>
        /// Unlike the stream route above, WCF serializes this list. No ResponseFormat is set here,
        /// so the format comes from the attribute default or the endpoint settings.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetCurrentStatus/", Method = "POST")]
        List<EquipmentCurrentDataJSON> GetCurrentStatus(ReportFilter p_reportFilter);
        
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportDataJSONStream/", Method = "POST")]
        Stream GetReportDataJSON(ReportFilter p_reportFilter);
        
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportDataStream/", Method = "POST")]
        Stream GetReportData(ReportFilter p_reportFilter);
        
        /// <summary>
        /// A byte[] result is serialized as a value (base64 in XML or JSON) rather than streamed
        /// raw, so this route and ReportDataStream send different encodings.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportDataBuffer/", Method = "POST")]
        byte[] GetReportDataTest(ReportFilter p_reportFilter);
        
    	/// <summary>
    	/// Its template adds a segment under /ReportDataStream/, so the two routes match different
    	/// URLs and do not clash.
    	/// </summary>
    	[OperationContract]
        [WebInvoke(UriTemplate = "/ReportDataStream/FilterTest/", Method = "POST")]
        List<string> GetFilter(ReportFilter p_reportFilter);

        #region Report Web Filters 
        /// <summary>
        /// {p_reportType} is one path segment bound by name to the parameter, which is why the
        /// parameter is a string. Renaming either side breaks the binding.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetDefaultWebFilterSettings/{p_reportType}")]
        DefaultFilterWebSettings GetDefaultWebFilterSettings(string p_reportType);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportWebDataJSONStream/", Method = "POST")]
        Stream GetReportWebDataJSON(DefaultFilterWebSettings p_reportFilter);

        /// <summary>
        /// Takes the same settings type as the route above; the two are told apart only by URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportWebDataJSONStreamNoPersist/", Method = "POST")]
        Stream GetReportWebDataJSONNoPersist(DefaultFilterWebSettings p_reportFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentCardData/", Method = "POST")]
        Stream GetEquipmentCardData(DefaultEquipmentCardSettings p_defaultEquipmentCardSettings);


        [OperationContract]
        [WebGet(UriTemplate = "/GetDefaultEquipmentCardSettings/")]
        DefaultEquipmentCardSettings GetDefaultEquipmentCardSettings();
        #endregion 

        #region resource hierarchy 
        [OperationContract]
        [WebGet(UriTemplate = "/GetLayoutHierarchy/{p_byParent}")]
        Stream GetLayoutHierarchy(string p_byParent);

        [OperationContract]
        [WebGet(UriTemplate = "/GetLayoutHierarchyVersion/{p_byParent}/{p_layoutVersion}")]
        Stream GetVersionedLayoutHierarchy(string p_byParent, string p_layoutVersion);
        #endregion 


        #region AppUsageData  
        /// <summary>
        /// Returns no body, so callers learn of failure only through the HTTP status or a fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/InsertAppUsageData/", Method = "POST")]
        void InsertAppUsageData(AppUsageRequest p_appUsageRequest);
        #endregion 
        #region RTV 

        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentStatusCurrentData/{equipmentIds}")]
        List<EquipmentStatusCurrent> GetEquipmentStatusCurrentData(string equipmentIds);


        /// <summary>
        /// A POST with no parameters, so any request body is not bound to anything.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentStatusExcelFile/", Method = "POST")]
        Stream GetEquipmentStatusExcelFile();

        #endregion

        #region Saved CHART 
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportSavedChartDataJSON/", Method = "POST")]
        Stream ReportSavedChartDataJSON(DefaultFilterSavedSettings p_defaultFilterSavedSettings);


        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportRTVChartDataJSONNoPersist/", Method = "POST")]
        Stream ReportRTVChartDataJSONNoPersist(DefaultFilterSavedSettings p_defaultFilterSavedSettings);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportRTVChartDataJSON/", Method = "POST")]
        Stream ReportRTVChartDataJSON(DefaultFilterSavedSettings p_defaultFilterSavedSettings);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetWebFilterSavedSettings/", Method = "POST")]
        DefaultFilterSavedSettings GetWebFilterSavedSettings(DefaultFilterSavedSettings p_defaultFilterSavedSettings);


        [OperationContract]
        [WebInvoke(UriTemplate = "/SavedFilterWebSettings/", Method = "POST")]
        DefaultFilterSavedSettings SavedFilterWebSettings(DefaultFilterSavedSettings p_defaultFilterSavedSettings);

        [OperationContract]
        [WebInvoke(UriTemplate = "/RemoveSavedFilterWebSettings/", Method = "POST")]
        DefaultFilterSavedSettings RemoveSavedFilterWebSettings(DefaultFilterSavedSettings p_defaultFilterSavedSettings);


        /// <summary>
        /// All three values come from separate path segments of a GET, so a saved chart can be
        /// fetched by URL alone without a posted filter.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ReportSavedChartForUser/{p_userId}/{p_settingId}/{p_timezone}")]
        Stream ReportSavedChartForUser(string p_userId, string p_settingId, string p_timezone);

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/User/{p_userId}")]
        List<AppSection> AppSection(string p_userId);

        [OperationContract]
        [WebGet(UriTemplate = "/Settings/RTV/{p_userId}")]
        List<WebReportingSettingsData> SettingsRTV(string p_userId);

        #endregion
        #region Saved Chart Call By SP 
        [OperationContract]
        [WebGet(UriTemplate = "/GetCompanySavedCharts/")]
        List<ReportAssignment> GetCompanySavedCharts();

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateCompanySavedChart/", Method = "POST")]
        bool UpdateCompanySavedChart(ReportAssignment p_reportAssignment);

        /// <summary>
        /// Shares its URI with UpdateCompanySavedChart, and WCF picks between them by HTTP method.
        /// Changing either template splits the pair.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateCompanySavedChart/", Method = "DELETE")]
        void DeleteCompanySavedChart(ReportAssignment p_reportAssignment);

        #endregion 


        #region TEXT REPORTS 
        [OperationContract]
        [WebInvoke(UriTemplate = "/TextReportWebDataJSONStream/", Method = "POST")]
        Stream GetTextBasedReportWebDataJSON(DefaultFilterWebSettings p_reportFilter);

        #endregion

        #region PRINTING 
        /// <summary>
        /// Explicitly JSON, unlike most WebGet routes here, and the id is taken from the path as
        /// text.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetSavedChartSetting/{id}", ResponseFormat = WebMessageFormat.Json)]
        WebSavedChart GetSavedChartSetting(string id);
        #endregion 
    }


}
