/*
 * Base class for upload helpers: subclasses supply the folder, the attempt limit, the upload type
 * and the success and failure handling, and can call DeleteUploadFile to remove a handled file.
 */
using System;
using System.IO;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public abstract class AFileUploadHelper : IFileUploadHelper
    {
        #region Abstract members
        public abstract string FolderName { get; }

        public abstract short MaxAttempts{ get; }

        public abstract FileUploadType FileUploadType { get; }

        public abstract void UploadSuccess(string p_sFileName);

        public abstract void UploadFailure(string p_sFileName);

        #endregion

        /// <summary>
        /// Deletes the named file in the given folder under the entry assembly's directory; any
        /// error is logged, not rethrown, so the caller carries on either way.
        /// </summary>
        protected void DeleteUploadFile(string p_sFileName, string p_sFolderName)
        {
            try
            {
                File.Delete(Path.Combine(FileUtil.EntryAssemblyDirectory, p_sFolderName, p_sFileName));
            }
            catch (Exception ex)
            {
                Elleza.DX.Common.Logging.DXLogger.Exception(ex);
            }
        }
    }
}
