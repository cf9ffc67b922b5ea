using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Contract for configuration snapshots. Every call uses PUT, and calls with more than one
    /// argument use a wrapped body.
    /// </summary>
    [ServiceContract()]
    public interface IDxSnapshotService
    {
        /// <summary>
        /// Creates a snapshot
        /// </summary>
        /// <param name="p_svcID">
        /// DX Service Id
        /// </param>
        /// <param name="p_notes">
        /// Snapshot Notes
        /// </param>
        /// <param name="p_userID">
        /// User Id
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "/SaveDXConfig/", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool SaveDXConfig(int p_svcID, string p_notes, int p_userID);

        /// <summary>
        /// Gets the snapshot history for a DX service
        /// </summary>
        /// <param name="p_serviceID">
        /// Dx Service id
        /// </param>
        /// <returns>
        ///    A list of the DX service snapshots
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetSnapshotHist/", Method = "PUT")]
        List<DxServiceSnapshot> GetSnapshotHist(int p_serviceID);

        /// <summary>
        /// Gets an xml stream of the DX configuration
        /// </summary>
        /// <param name="p_snapshotID">
        /// Snapshot Id
        /// </param>
        /// <param name="p_serviceID">
        /// DX Service Id
        /// </param>
        /// <returns>
        ///     Response stream
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ExportDXConfig/", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        Stream ExportDXConfig(int p_snapshotID, int p_serviceID);

        /// <summary>
        /// Restores the DX service to selected snapshot
        /// </summary>
        /// <param name="p_snapshotID">
        /// Snapshot Id
        /// </param>
        /// <param name="p_serviceID">
        /// DX Service Id
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "/RestoreDXConfig/", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        void RestoreDXConfig(int p_snapshotID, int p_serviceID);
    }
}
