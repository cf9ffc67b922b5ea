/*
 * Exposes a folder name, an attempt limit and an upload type, plus one method each for a file's
 * upload success and failure.
 */
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public interface IFileUploadHelper
    {
        string FolderName { get; }
        short MaxAttempts { get; }
        FileUploadType FileUploadType { get; }
        void UploadSuccess(string p_sFileName);
        void UploadFailure(string p_sFileName);
    }
}
