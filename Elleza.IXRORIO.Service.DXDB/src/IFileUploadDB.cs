/*
 * Declares the data operations on FileUpload records: lookups by id or name, queries for pending
 * uploads under an attempt limit and for purgeable uploads by date, both per upload type, and
 * writes that insert, delete, raise attempts, set status or purge by type.
 */
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXDB
{
    public interface IFileUploadDB
    {
        FileUpload GetFileUploadById(int p_nFileUploadId);
        FileUpload GetFileUploadByName(string p_sFileName);
        List<FileUpload> GetAllPendingUploads(FileUploadType p_eUploadFileType, int p_nMaxAttempts);
        List<FileUpload> GetUploadsToPurge(FileUploadType p_eUploadFileType, DateTime p_dtPurgeDate);
        void ProcessSingleFile(IFileUploadHelper p_oUploadHelper, string p_sFileName);
        void InsertRecord(string p_sFileName, FileUploadType p_eUploadFileType);
        void DeleteRecords(List<FileUpload> p_lstFileUpload);
        void IncrementUploadAttempts(int p_nFileUploadId);
        void SetUploadStatus(int p_nFileUploadId, FileUploadStatus p_eUploadStatus);
        /// <summary>
        /// Takes both a helper and a separate int attempt limit, while the helper also exposes a
        /// short MaxAttempts.
        /// </summary>
        void UpdatePendingUpload(IFileUploadHelper p_oUploadHelper, FileUpload p_oPendingUpload, string p_sCompletedUpload, int p_nMaxAttempts);
        void PurgeOldRecords(FileUploadType p_eUploadFileType);
    }
}
