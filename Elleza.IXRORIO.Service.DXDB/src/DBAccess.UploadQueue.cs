/*
 * Stores outgoing HTTP request messages in the SQLite UploadQueue table and moves them through
 * states as sending proceeds. InsertRequest wraps an event as an XML POST and adds it as
 * PendingRequest with zero send tries, and the two GetAllPendingRequests overloads fetch first
 * attempts and retries separately. UpdateBatchRequestList and UpdateRequestList delete completed
 * rows and count one more try for the rest, PurgeOldTasks removes rows past the retry limit, and
 * ReviewPendingResponse returns old PendingResponse rows to PendingRequest. Each call opens its
 * own connection and creates missing tables first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using MessagingTemplate = Elleza.IXRORIO.Core.DataContracts.Tenants.MessagingTemplate;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class UploadQueueDB
    {
        private readonly string m_connectionString;

        public UploadQueueDB() : this(ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString)
        {
        }

        /// <summary>
        /// The same queue in another database (DCIUploadQueueDB).
        /// </summary>
        protected UploadQueueDB(string p_connectionString)
        {
            m_connectionString = p_connectionString;
        }

        /// <summary>
        /// Ensures the tables exist before every open, and opening is retried through
        /// EquipmentDB.RetryAction; the caller disposes the connection.
        /// </summary>
        protected SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var dx = new SQLiteConnection(m_connectionString);
            EquipmentDB.RetryAction(dx.Open, "Open Connection");
            return dx;
        }

        /// <summary>
        /// Fetches rows that have already been tried. With maxRetries 3, BETWEEN is inclusive and
        /// selects PendingRequest rows with SendTries 1, 2 and 3. maxRows is an int, so only a
        /// number enters the SQL text; in SQLite a negative LIMIT returns all rows.
        /// </summary>
        public List<UploadQueue> GetAllPendingRequests(int maxRetries, int maxRows)
        {
            var taskStatus = TaskStatus.PendingRequest;

            using (var connection = GetOpenConnection())
            {
                var selectString =
                    "SELECT *  FROM [UploadQueue] where SendTries between 1 and @maxRetries and Status == @status LIMIT " +
                    maxRows;
                return connection.Query<UploadQueue>(selectString, new
                {
                    maxRetries,
                    status = taskStatus.ToString()
                }).ToList();
            }
        }


        /// <summary>
        /// Fetches first attempts only: PendingRequest rows with SendTries 0, which is how
        /// InsertRequest creates them.
        /// </summary>
        public List<Entities.UploadQueue> GetAllPendingRequests(int maxRows)
        {
            var taskStatus = TaskStatus.PendingRequest;

            using (var connection = GetOpenConnection())
            {
                var selectString =
                    "SELECT *  FROM [UploadQueue] where SendTries == 0 and Status == @status LIMIT " +
                    maxRows;
                return connection.Query<UploadQueue>(selectString, new
                {
                    status = taskStatus.ToString()
                }).ToList();
            }
        }

        /// <summary>
        /// The age filter runs in memory after every PendingResponse row is loaded. Example: called
        /// at 10:00 with 15, it keeps rows whose createdOn is before 09:45, compared in local time
        /// as InsertRequest stores it.
        /// </summary>
        public List<Entities.UploadQueue> GetAllPendingResponse(int p_longerThanMinutes)
        {
            var taskStatus = TaskStatus.PendingResponse;
            var dtOlderThan = DateTime.Now.AddMinutes(p_longerThanMinutes * -1);

            using (var connection = GetOpenConnection())
            {
                var selectString =
                    $"SELECT *  FROM [UploadQueue] where status == '{taskStatus.ToString()}' ";

                var uploadList = connection.Query<UploadQueue>(selectString,
                    null).ToList();
                uploadList = uploadList.Where(x => x.createdOn < dtOlderThan).ToList();

                if (uploadList == null)
                    uploadList = new List<UploadQueue>();

                return uploadList;
            }
        }
        /// <summary>
        /// The event becomes the XML body of a POST to /data/, and the whole RequestMessage is
        /// serialized to XML again for the Message column. The insert runs without a transaction,
        /// and each retry of the lambda draws a fresh ClientGuid and CreatedOn. For a
        /// MessagingTemplate only the log label and a debug line differ.
        /// </summary>
        public void InsertRequest(ADxEvent item)
        {
            var msg = new RequestMessage
            {
                URI = "/data/",
                Method = "POST",
                ContentType = "application/xml; charset=utf-8",
                Message = item.ToXmlSerializer(),
                Headers = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("Accept-Encoding", "gzip, deflate")
                }
            };

            using (var connection = GetOpenConnection())
            {
                var sql = "INSERT INTO [UploadQueue] " +
                          "([ClientGuid],[Message],[Status],[CreatedOn],[SendTries])" +
                          "VALUES(@clientGuid,@message,@status,@createdOn,@sendTries) ;";

                var logMsg = "Inserting UploadQueue Batch Requests";
                if (item is MessagingTemplate)
                {
                    logMsg = "Inserting UploadQueue Batch Requests - MessagingTemplate";
                    var mt = item as MessagingTemplate;
                    DXLogger.Debug("UploadQueueDB.InsertRequest - " + string.Format("Inserting Message Send Message Request for Template: {0} ... before RetryAction", mt.MessagingTemplateName));
                }

                EquipmentDB.RetryAction(() =>
                {
                    connection.Execute(sql, new
                    {
                        clientGuid = Guid.NewGuid().ToString(),
                        message = msg.ToXml(),
                        status = TaskStatus.PendingRequest.ToString(),
                        createdOn = DateTime.Now,
                        sendTries = 0
                    });
                }, logMsg);
            }
        }

        /// <summary>
        /// Completed rows are deleted. Every other row is reset to PendingRequest with SendTries
        /// set to its in-memory count plus one, so 2 becomes 3 whatever the stored count is. All
        /// changes commit together, and an exception is logged and rethrown.
        /// </summary>
        public void UpdateRequestList(IList<Entities.UploadQueue> pendingRequests)
        {
            try
            {
                using (var connection = GetOpenConnection())
                {
                    var transaction = connection.BeginTransaction();
                    string status = TaskStatus.PendingRequest.ToString();

                    foreach (var pendingRequest in pendingRequests)
                        if (pendingRequest.status == TaskStatus.Completed.ToString())
                            connection.Execute("DELETE FROM [UploadQueue] WHERE [ClientGuid] = @clientGuid;",
                                new { pendingRequest.clientGuid }, transaction);
                        else
                            connection.Execute(
                                "UPDATE [UploadQueue] SET [Status] = @status ,[SendTries] = @sendTries WHERE [ClientGuid] = @clientGuid;",
                                new { status, sendTries = pendingRequest.sendTries + 1, pendingRequest.clientGuid },
                                transaction);

                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Each request whose clientGuid is in completedRequests is marked Completed, so
        /// UpdateRequestList deletes it and counts one more try for the rest.
        /// </summary>
        public void UpdateBatchRequestList(IList<Entities.UploadQueue> pendingRequests,
            List<string> completedRequests)
        {
            foreach (var pendingRequest in pendingRequests)
                if (completedRequests.Any(t => t == pendingRequest.clientGuid))
                    pendingRequest.status = TaskStatus.Completed.ToString();

            UpdateRequestList(pendingRequests);
        }

        /// <summary>
        /// Deletes Completed rows and rows whose SendTries has reached maxRetries. With maxRetries
        /// 3, a row at 3 tries is removed here but is still selected by the retry query, so the
        /// order of purge and fetch decides whether it is sent again.
        /// </summary>
        public void PurgeOldTasks(int maxRetries)
        {
            using (var connection = GetOpenConnection())
            {
                var selectString = "Select * FROM [UploadQueue] WHERE [SendTries] >= " + maxRetries;
                connection.Query<UploadQueue>(selectString).ToList();

                var transaction = connection.BeginTransaction();
                var deleteSql = "DELETE FROM [UploadQueue] WHERE [SendTries] >= @sendTries or Status = @status;  ";
                connection.Execute(deleteSql,
                    new
                    {
                        sendTries = maxRetries,
                        status = TaskStatus.Completed.ToString()
                    }, transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Rows go back to PendingRequest with SendTries unchanged, so the GetAllPendingRequests
        /// overload that matches their try count picks them up again.
        /// </summary>
        public void ReviewPendingResponse(int p_maxMinutes)
        {
            var lstData = GetAllPendingResponse(p_maxMinutes);
            UpdateQueueStatus(lstData, TaskStatus.PendingRequest);
        }

        /// <summary>
        /// Null or empty input returns before any connection is opened. Otherwise only Status
        /// changes, row by row by ClientGuid, in one transaction; errors are logged and rethrown.
        /// </summary>
        public void UpdateQueueStatus(List<Entities.UploadQueue> p_lstQueueData, TaskStatus p_queueStatus)
        {
            if (p_lstQueueData == null || p_lstQueueData.Count == 0)
                return;

            try
            {
                using (var connection = GetOpenConnection())
                {
                    var transaction = connection.BeginTransaction();
                    string status = p_queueStatus.ToString();

                    foreach (var item in p_lstQueueData)
                    {
                        connection.Execute(
                            "UPDATE [UploadQueue] SET [Status] = @status WHERE [ClientGuid] = @clientGuid;",
                            new { status, item.clientGuid }, transaction);
                    }

                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                throw;
            }
        }
    }
}
