/*
 * Declares a WCF REST operation that accepts an uploaded file as the raw POST body, with its name
 * and type given in the path.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IFileUploadService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "/FileUpload/{fileName}/{fileType}", Method = "POST")]
        string FileUpload(string fileName, string fileType, Stream fileStream);
    }
}
