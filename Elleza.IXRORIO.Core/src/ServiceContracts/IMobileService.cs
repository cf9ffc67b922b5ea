/*
 * Declares the WCF web contract used by mobile and web clients. It covers login, chart data and a
 * timeline chart image, equipment status grids, trends and current status, app usage logging, and
 * password history checks and changes. Filters and requests travel in POST bodies rather than in
 * URLs.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IMobileService {

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "login")]
        LoginResponse Login(LoginRequest request);


        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetComparisonChartDataJson")]
        List<MobileChartData> GetComparisonChartDataJson(MobileReportFilter reportData);

        /// <summary>
        /// The return type is a string rather than binary data, so the image must be carried in a
        /// text form chosen by the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetTimelineChartImage")]
        string GetTimelineChartImage(MobileReportFilter reportData);

        [OperationContract]
        [WebGet(UriTemplate = "GetRTVEquipmentStatusGrid")]
        List<EquipmentCurrentStatusData> GetRTVEquipmentStatusGrid();

        [OperationContract]
        [WebInvoke(UriTemplate = "InsertAppUsageData", Method = "POST")]
        string InsertAppUsageData(AppUsageRequest appUsageObj);

        [OperationContract]
        [WebInvoke(UriTemplate = "GetWebChartData", Method = "POST")]
        List<EquipmentData> GetWebChartData(ReportFilter reportFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "GetWebEquipmentStatusTrendData", Method = "POST")]
        List<EquipmentStatusPerPeriodData> GetWebEquipmentStatusTrendData(ReportFilter reportFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "GetCurrentStatus", Method = "POST")]
        List<EquipmentCurrentData> GetCurrentStatus(ReportFilter reportFilter);

        /// <summary>
        /// Returning Stream makes WCF send the written bytes without serializing them. The
        /// implementation therefore controls the response format, unlike GetCurrentStatus, which
        /// takes the same filter.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetCurrentStatusStream", Method = "POST")]
        Stream GetCurrentStatusStream(ReportFilter reportFilter);

        [OperationContract]
        [WebInvoke(UriTemplate = "PreviousPasswordExists", Method = "POST")]
        string CheckPreviousPasswords(PasswordExistsRequest passwordExistsRequest);

        /// <summary>
        /// User is qualified with the Tenants namespace so that it binds to that type, since the
        /// Main namespace is also imported.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "ChangePassword", Method = "POST")]
        bool ChangePassword(DataContracts.Tenants.User instance);
    }
}
