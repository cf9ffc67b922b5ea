/*
 * Declares the WCF REST contract for reading scheduled downtimes and for creating or updating
 * them. Create and update share one route and differ only by verb.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IScheduledDowntimeService
    {
        #region ScheduledDowntime


        #region Get
        [OperationContract]
        [WebGet(UriTemplate = "/ScheduledDowntimes/")]
        List<ScheduledDowntime> GetAvailableScheduledDowntimes();

        /// <summary>
        /// A separate literal route, returning the same element type as
        /// GetAvailableScheduledDowntimes.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ScheduledDowntimesForSync/")]
        List<ScheduledDowntime> GetAvailableScheduledDowntimesForSync();
        #endregion

        #region Create and Update
        [OperationContract]
        [WebInvoke(UriTemplate = "/ScheduledDowntimes/", Method = "POST")]
        ScheduledDowntime CreateScheduledDowntime(ScheduledDowntime instance);

        /// <summary>
        /// Unlike most updates in these contracts, this returns the ScheduledDowntime itself rather
        /// than a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ScheduledDowntimes/", Method = "PUT")]
        ScheduledDowntime UpdateScheduledDowntime(ScheduledDowntime instance);

        #endregion
        #endregion

    }
}
