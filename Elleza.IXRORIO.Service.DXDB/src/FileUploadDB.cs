/*
 * Keeps a SQLite record of files received for upload, one row per file holding its type, received
 * time, attempt count and status. ProcessSingleFile records a file and signals the service helper
 * for its type. GetAllPendingUploads selects PreProcessed rows still under an attempt limit.
 * UpdatePendingUpload records the outcome of one attempt, bumps the count and notifies the helper
 * on success or when the limit is reached. PurgeOldRecords deletes rows of a type received before
 * a cutoff fourteen days back.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Dapper;
using Devart.Data.SQLite;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class FileUploadDB : IFileUploadDB
    {
        #region --Constructor--
        private readonly string m_connectionString;

        public FileUploadDB()
        {
            // Reads the "SQLLiteDB" configuration entry; a missing entry makes this throw
            // NullReferenceException.
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        public FileUploadDB(string connectionString)
        {
            m_connectionString = connectionString;
        }
        #endregion

        #region -- SQL --
        private SQLiteConnection GetOpenConnection()
        {
            // Ensures the schema before each open; the open itself goes through
            // EquipmentDB.RetryAction, and the caller disposes the connection.
            DXDBSchema.CreateMissingTables(m_connectionString);
            SQLiteConnection connection = new SQLiteConnection(m_connectionString);
            EquipmentDB.RetryAction(connection.Open, "Open Connection");
            return connection;
        }
        public FileUpload GetFileUploadById(int p_nFileUploadId)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                string sql = "SELECT * FROM [FileUpload] where fileUploadId = @fileUploadId";

                // SingleOrDefault returns null when no row has the id and throws if more than one
                // does.
                return connection.Query<FileUpload>(sql,
                        new
                        {
                            fileUploadId = p_nFileUploadId
                        }).SingleOrDefault();
            }
        }
        public FileUpload GetFileUploadByName(string p_sFileName)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                // COLLATE NOCASE makes the name match ignore letter case. SingleOrDefault throws
                // if more than one row matches, since inserts do not check for duplicate names.
                string sql = "SELECT * FROM [FileUpload] WHERE fileName = @fileName COLLATE NOCASE";

                return connection.Query<FileUpload>(sql,
                        new
                        {
                            fileName = p_sFileName
                        }).SingleOrDefault();
            }
        }
        public List<FileUpload> GetAllPendingUploads(FileUploadType p_eUploadFileType, int p_nMaxAttempts)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                // Selects rows of one type still awaiting upload, for example with maxAttempts 3 a
                // row at 2 attempts is returned and one at 3 is not.
                string sql = @"SELECT *  FROM [FileUpload] WHERE fileType = @fileType and uploadAttempts < @maxAttempts and uploadStatus == @status";

                return connection.Query<FileUpload>(sql,
                        new
                        {
                            fileType = (int)p_eUploadFileType,
                            maxAttempts = p_nMaxAttempts,
                            status = (short)FileUploadStatus.PreProcessed
                        }).ToList();
            }
        }
        public List<FileUpload> GetUploadsToPurge(FileUploadType p_eUploadFileType, DateTime p_dtPurgeDate)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                // The comparison is strict, so a row received exactly at the cutoff is kept.
                string sql = @"Select * FROM [FileUpload] WHERE fileType = @fileType and receivedDate < @purgeDate";

                return connection.Query<FileUpload>(sql,
                        new
                        {
                            fileType = (int)p_eUploadFileType,
                            purgeDate = p_dtPurgeDate
                        }).ToList();
            }
        }
        /// <summary>
        /// Records the file first and then signals the matching service helper. Only TMAC
        /// uploads trigger a purge, and every other type keeps its old rows here.
        /// </summary>
        public void ProcessSingleFile(IFileUploadHelper p_oUploadHelper, string p_sFileName)
        {
            InsertRecord(p_sFileName, p_oUploadHelper.FileUploadType);

            // Only TMAC and Logs have a helper to trigger; other types are recorded without a
            // trigger.
            switch (p_oUploadHelper.FileUploadType)
            {
                case FileUploadType.TMAC:
                    TMACFileUploadHelper.TriggerWinServiceProcess();
                    break;
                case FileUploadType.Logs:
                    RequestLogsHelper.TriggerWinServiceProcess();
                    break;
            }

            //when a new batch file is uploaded, purge old batch upload records
            if(p_oUploadHelper.FileUploadType == FileUploadType.TMAC)
            {
                PurgeOldRecords(FileUploadType.TMAC);
            }
        }
        public void InsertRecord(string p_sFileName, FileUploadType p_eUploadFileType)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                // New rows always start with zero attempts and PreProcessed status. Nothing here checks
                // for duplicate file names.
                string sql = @"INSERT INTO [FileUpload] ([fileType],[receivedDate],[fileName],[uploadAttempts],[uploadStatus])VALUES(@fileType,@receivedDate,@fileName,@uploadAttempts,@uploadStatus)";

                connection.Execute(sql,
                new
                {
                    fileType = (int)p_eUploadFileType,
                    receivedDate = DateTime.Now,
                    fileName = p_sFileName,
                    uploadAttempts = 0,
                    uploadStatus = (short)FileUploadStatus.PreProcessed
                });

            }
        }
        public void DeleteRecords(List<FileUpload> p_lstFileUpload)
        {
            // An empty list returns before any connection is opened; a null list throws
            // NullReferenceException here.
            if (p_lstFileUpload.Count == 0)
                return;

            using (SQLiteConnection connection = GetOpenConnection())
            {
                string sql = @"DELETE FROM [FileUpload] WHERE fileUploadId = @fileUploadId";
                // All deletes share one transaction, so a failure before the commit leaves every
                // row in place.
                SQLiteTransaction transaction = connection.BeginTransaction();
                
                foreach(FileUpload record in p_lstFileUpload)
                {
                    connection.Execute(sql,
                    new
                    {
                        fileUploadId = record.fileUploadId
                    },
                    transaction);
                }

                transaction.Commit();
            }
        }
        public void IncrementUploadAttempts(int p_nFileUploadId)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                // The row is read through a second connection opened by GetFileUploadById. An
                // unknown id yields null, and the dereference below throws NullReferenceException.
                FileUpload fileUpload = GetFileUploadById(p_nFileUploadId);
                string sql = @"UPDATE [FileUpload] SET uploadAttempts = @uploadAttempts WHERE fileUploadId = @fileUploadId";
                               
                connection.Execute(sql,
                new
                {
                    fileUploadId = fileUpload.fileUploadId,
                    uploadAttempts = ++fileUpload.uploadAttempts
                });

            }
        }
        public void SetUploadStatus(int p_nFileUploadId, FileUploadStatus p_eUploadStatus)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                // The row is fetched only to take its id, which also makes an unknown id throw
                // instead of updating nothing.
                FileUpload fileUpload = GetFileUploadById(p_nFileUploadId);
                string sql = @"UPDATE [FileUpload] SET uploadStatus = @uploadStatus WHERE fileUploadId = @fileUploadId";

                connection.Execute(sql,
                new
                {
                    fileUploadId = fileUpload.fileUploadId,
                    uploadStatus = (short)p_eUploadStatus
                });

            }
        }
        #endregion

        #region --Public Methods--
        public void UpdatePendingUpload(IFileUploadHelper p_oUploadHelper, FileUpload p_oPendingUpload, string p_sCompletedUpload, int p_nMaxAttempts)
        {
            // The database count is incremented first, but p_oPendingUpload keeps its old count,
            // which is why the logs add one to show this attempt's number.
            IncrementUploadAttempts((int)p_oPendingUpload.fileUploadId);

            // Success is an exact, case-sensitive match between the reported file name and this
            // row's name.
            if(p_sCompletedUpload == p_oPendingUpload.fileName)
            {
                DXLogger.Debug(string.Format("FileUploadDB.UpdatePendingUpload: File [{0}] upload attempt {1} succeeded", p_oPendingUpload.fileName, p_oPendingUpload.uploadAttempts + 1), "");

                SetUploadStatus((int)p_oPendingUpload.fileUploadId, FileUploadStatus.Uploaded);
                p_oUploadHelper.UploadSuccess(p_oPendingUpload.fileName);
            }
            else
            {
                DXLogger.Debug(string.Format("FileUploadDB.UpdatePendingUpload: File [{0}] upload attempt {1} failed", p_oPendingUpload.fileName, p_oPendingUpload.uploadAttempts + 1), "");

                // Checks the count from before this attempt. With p_nMaxAttempts 3, a row at 2
                // makes this the third and last attempt, and the stored count of 3 keeps
                // GetAllPendingUploads from returning it again. UploadFailure is therefore called
                // once, on the final attempt.
                if(p_oPendingUpload.uploadAttempts == (p_nMaxAttempts - 1))
                {
                    DXLogger.Debug(string.Format("FileUploadDB.UpdatePendingUpload: File [{0}] has reached max upload attempts", p_oPendingUpload.fileName), "");
                    p_oUploadHelper.UploadFailure(p_oPendingUpload.fileName);
                }
            }
        }
        /// <summary>
        /// Deletes rows of the given type received before midnight at the start of the day fourteen
        /// days ago. For example, at 15:30 the cutoff is that day's 00:00, so everything received
        /// on that day is kept. Failures are logged and rethrown to the caller.
        /// </summary>
        public void PurgeOldRecords(FileUploadType p_eUploadFileType)
        {
            try
            {
                DateTime now = DateTime.Now;
                now = now.AddDays(-14d);
                DateTime dtPurgeDate = now.Date;
                DeleteRecords(GetUploadsToPurge(p_eUploadFileType, dtPurgeDate));
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                throw;
            }           
        }
        #endregion
    }
}
