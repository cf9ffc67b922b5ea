using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Contract for configuration files and script migration state. Lookups use PUT so that
    /// arguments travel in the body.
    /// </summary>
    [ServiceContract]
    public interface IDXFileService
    {
        /// <summary>
        /// Gets the file
        /// </summary>
        /// <param name="p_fileID">
        ///     file id
        /// </param>
        /// <returns>
        ///    DX file
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetFilebyID", Method = "PUT")]
        DxFile GetFileByID(int p_fileID);

        /// <summary>
        /// Gets the file
        /// </summary>
        /// <param name="p_fileName">
        ///     File name without extension
        /// </param>
        /// <param name="p_fileTypeName">
        ///     Fie type name
        /// </param>
        /// <returns>
        ///    DX file
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetFileByName", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        DxFile GetFileByName(string p_fileName, string p_fileTypeName);

        /// <summary>
        /// /GetFilesByType
        /// </summary>
        /// <param name="p_fileType">File type name</param>
        /// <returns>DxFileList</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetFilesByType/", Method = "PUT")]
        List<DxFile> GetFilesByType(string p_fileType);

        /// <summary>
        /// Update a DXFile
        /// </summary>
        /// <param name="p_dxfile">DX file to be updated</param>
        /// <returns>Updated record count</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateFile", Method = "PUT")]
        int UpdateFile(DxFile p_dxfile);

        /// <summary>
        /// Checks if the service has migrated scripts
        /// </summary>
        /// <param name="p_serviceID">DX service id</param>
        /// <returns>True if migrated scripts otherwise false</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/HasSvcMigratedScripts", Method = "PUT")]
        bool HasSvcMigratedScripts(int p_serviceID);

        /// <summary>
        /// Updates file migration state variable
        /// </summary>
        /// <param name="p_serviceID">DX Service Id</param>
        /// <param name="p_state">State value</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateScriptMigration/", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        void UpdateScriptMigration(int p_serviceID, string p_state);
    }
}
