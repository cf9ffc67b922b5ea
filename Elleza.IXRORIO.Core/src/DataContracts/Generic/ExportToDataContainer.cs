using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json.Linq;
using System.Web;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Object used for download process
    /// </summary>
    [Serializable]
    public class ExportToDataContainer
    {
        /// <summary>
        /// The file data in a stream
        /// </summary>
        public Stream ExportData { get; set; }

        /// <summary>
        /// Message to the client about the download status
        /// </summary>
        public string Message { get; set; }
    }
}
