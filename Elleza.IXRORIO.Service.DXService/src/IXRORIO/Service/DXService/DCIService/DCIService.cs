/*
 * Drains a local SQLite queue of DCI event messages to a REST endpoint in batches. OnStart checks
 * the database and reads the pace, retry and batch-size settings. It then starts a timer whose
 * callback uploads batches until one is empty or a reply reads "Error", then purges old rows and
 * reviews rows awaiting a response. A background thread also uploads one batch whenever the queue
 * helper's static event fires. Both paths share the queue manager and the batch routine, which
 * marks rows PendingResponse before the upload and writes the server's replies back afterwards.
 */
using Dapper;
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Converters;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.DCIService
{
    public class DCIService
    {
        /// <summary>
        /// Cleared while a timer pass runs, so a callback that overlaps it returns at once instead
        /// of starting a second pass.
        /// </summary>
        private bool m_isRequestProcessingComplete = true;
        private long m_delayTimePeriod;

        private int m_maxRetries;

        private int m_batchRecordsCount;

        private DCIUploadQueueDB m_requestQueueManager;
        private SettingDB m_oSettingDB;

        private TimerCallback m_timerCallBack;
        private Timer m_timerThread;

        private Thread m_tWinServiceProcess;            // Process Trigger Event for Window Service
        private AutoResetEvent m_evtStopWinServiceProcess;
        private AutoResetEvent m_evtWinServiceTrigger;


        public void OnStart()
        {
            DXLogger.Debug(DateTime.Now + " DCIService.OnStart()", "");

            // The trigger thread starts and the database is checked before the queue manager
            // exists. The trigger event is subscribed only after the manager is built, so a
            // trigger cannot reach a null manager.
            startThreads();
            //Validate and Clean SQLite DB
            checkSQLiteDB();

            // Create requestQueueManager and settingDB
            m_requestQueueManager = new DCIUploadQueueDB();
            m_oSettingDB = new SettingDB();

            
            DCIUploadQueueHelper.TriggerWinServiceEvent += new EventHandler<EventArgs>(triggerWinService);

            //get pace which determines delay time between first and second read (in milliseconds)
            m_delayTimePeriod = m_oSettingDB.GetSettingValue<long>("DCIUploadPace", 0);
            // get DataStorage_MaxRetries
            m_maxRetries = m_oSettingDB.GetSettingValue<int>("DCIDataStorageMaxRetries", 0);
            //get DCI_DataStorage_BatchRecordsCount
            m_batchRecordsCount = m_oSettingDB.GetSettingValue<int>("DCIDataStorageBatchRecordsCount", 0);


            // Called with 0 at start-up, while each timer pass calls it with 60.
            m_requestQueueManager.ReviewPendingResponse(0);
            m_timerCallBack = workerFunction;

            // The first pass runs at once. Each pass then re-arms the timer as a one-shot, so the
            // next pass starts one pace interval after the previous one ends rather than on a
            // fixed period.
            m_timerThread = new Timer(m_timerCallBack, null, 0, m_delayTimePeriod);
        }

        public void OnStop()
        {
            try
            {
                DXLogger.Debug(DateTime.Now + " DCIService.OnStop()", "");

                //stop the DCI one minute thread
                m_evtStopWinServiceProcess.Set();
                // Removing a freshly built delegate works because delegate removal matches on
                // target and method, not on the delegate instance.
                DCIUploadQueueHelper.TriggerWinServiceEvent -= new EventHandler<EventArgs>(triggerWinService);
                // Under the lock the pass that re-arms the timer sees it either running or gone.
                lock (this)
                {
                    m_timerThread.Dispose();
                    m_timerThread = null;
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        /// <summary>
        /// validate and Clean SQLite DB
        /// </summary>
        private void checkSQLiteDB()
        {
            try
            {
                DXLogger.Debug("DCIService: checkSQLiteDB", "");
                // Uses its own connection, built from the DCISQLiteDB connection string, separate
                // from the queue manager.
                var conn = new Devart.Data.SQLite.SQLiteConnection(ConfigurationManager.ConnectionStrings["DCISQLiteDB"].ConnectionString);
                conn.Open();
                DXLogger.Debug("DCIService: SQLite Open Connection", "");

                var sqlCheck = "PRAGMA integrity_check;";
                var resultsCheck = conn.Query<string>(sqlCheck).ToList();
                DXLogger.Debug("DCIService: DB Integrity Check", "");

                if (resultsCheck != null)
                {
                    // SQLite's integrity_check returns a single row reading "ok" for a sound
                    // database and one row per problem otherwise. Any other result is logged row
                    // by row and followed by VACUUM, which rebuilds the database file.
                    if (resultsCheck.Count == 1 && resultsCheck[0].ToUpperInvariant() == "OK")
                    {
                        DXLogger.Debug("DCIService: DB Integrity Check status: OK", "");
                    }
                    else
                    {
                        foreach (var resultCheck in resultsCheck)
                        {
                            DXLogger.Debug("DCIService: Integrity Check Error: " + resultCheck, "");
                        }

                        //if integrity check fails, Vacuum DB
                        var sqlV = "VACUUM;";
                        conn.Execute(sqlV);
                        DXLogger.Debug("DCIService: VACUUM SQLite DB", "");
                    }
                }

                conn.Close();
                DXLogger.Debug("DCIService: SQLite DB Closed", "");
                DXLogger.Debug("DCIService: Finish checkSQLiteDB", "");
            }
            catch (Exception ex)
            {
                // Any failure here is logged and start-up continues.
                DXLogger.Exception(ex, "");
            }
        }

        /// <summary>
        ///     Validate Database to process DCI request in att batch count for each trigger event.
        /// </summary>
        /// <param name="o"></param>
        private void doWorkForTriggerWinService(object o)
        {
            try
            {
                var batchCount = m_batchRecordsCount;
                var oLstData = m_requestQueueManager.GetAllPendingRequests(batchCount);

                // Only a full batch is uploaded: with a batch size of 50 and 30 pending rows,
                // nothing is sent on this trigger.
                if (oLstData.Count < batchCount)
                {
                    return;
                }

                var list = processPendingRequestsinBatch(oLstData);
                
                m_requestQueueManager.UpdateBatchRequestList(
                    oLstData,
                    list.ToList());
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        /// <summary>
        /// Process  pending request in batch and add into upload queue.
        /// </summary>
        /// <param name="p_lstRequestData"></param>
        /// <returns></returns>
        private IEnumerable<string> processPendingRequestsinBatch(List<UploadQueue> p_lstRequestData)
        {
            var oLstResponse = new List<ADxDCIEvent>();

            foreach (var oEach in p_lstRequestData)
            {
                //get DCI request object
                var oRequestMessage = JsonConvert.DeserializeObject<DXDB.RequestMessage>(oEach.message);
                var sMessage = oRequestMessage.Message;

                //find the DCI event type: DCIConfigurationEvent, DCIConfigurationChangeEvent, DCIErrorEvent, DCIStreamEvent, DCIKeyEvent
                ADxDCIEvent oDCIEvent = JsonConvert.DeserializeObject<DCIConfigurationEvent>(sMessage);
                if (oDCIEvent == null || oDCIEvent.EventType != DCIEventType.Configuration)
                {
                    oDCIEvent = JsonConvert.DeserializeObject<DCIConfigurationChangeEvent>(sMessage);
                    if (oDCIEvent == null || oDCIEvent.EventType != DCIEventType.ConfigurationChange)
                    {
                        oDCIEvent = JsonConvert.DeserializeObject<DCIErrorEvent>(sMessage);
                        if (oDCIEvent == null || oDCIEvent.EventType != DCIEventType.Error)
                        {
                            oDCIEvent = JsonConvert.DeserializeObject<DCIStreamEvent>(sMessage);
                            if (oDCIEvent == null || oDCIEvent.EventType != DCIEventType.Stream)
                            {
                                oDCIEvent = JsonConvert.DeserializeObject<DCIKeyEvent>(sMessage);
                                if (oDCIEvent == null || oDCIEvent.EventType != DCIEventType.KeyEvent)
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }

                try
                {
                    if (oDCIEvent.Message == null)
                    {
                        continue;
                    }

                    // The decoded message is used only to read and fill its client id; the event
                    // keeps its original message text unless that id is filled in.
                    var oDCIMessage = JsonConvert.DeserializeObject<ADCIMessage>(oDCIEvent.Message, new ADCIMessageConverter(), new DiscreteDataConverter());
                    if (!string.IsNullOrEmpty(oEach.clientGuid))
                    {
                        // Guid.Parse throws on malformed text; that exception, like any other in
                        // this block, is swallowed and the row is left out of the upload.
                        Guid guid = Guid.Parse(oEach.clientGuid);
                        oDCIEvent.ClientGUID = guid;

                        var oDCIMessagePropertiesData = oDCIMessage as IDCIMessageProperties;
                        if (oDCIMessagePropertiesData != null)
                        {
                            // A client id that is missing or parses to Guid.Empty is replaced by
                            // the row's client GUID. The event's message is then re-serialized so
                            // the upload carries the filled-in id.
                            if (string.IsNullOrEmpty(oDCIMessagePropertiesData.ClientId) || (Guid.TryParse(oDCIMessagePropertiesData.ClientId, out Guid clientId) && clientId == Guid.Empty))
                            {
                                oDCIMessagePropertiesData.ClientId = guid.ToString();
                                oDCIEvent.Message = JsonConvert.SerializeObject(oDCIMessagePropertiesData);
                            }
                        }
                    }

                    oLstResponse.Add(oDCIEvent);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            // Marked PendingResponse before the REST call, so a crash during the upload leaves these
            // rows PendingResponse rather than pending.
            m_requestQueueManager.UpdateQueueStatus(
                p_lstRequestData,
                DXDB.TaskStatus.PendingResponse
            );

            // Sends all kept events in one call and returns the server's replies, which each
            // caller passes with the original rows to UpdateBatchRequestList.
            return RESTClient.RestClient.Current.BatchCreateADxDCIEvents(oLstResponse);
        }

        private void processRequests()
        {
            // Passes both the retry limit and the batch size, whereas the trigger path passes only
            // the batch size.
            var oLstData = m_requestQueueManager.GetAllPendingRequests(m_maxRetries, m_batchRecordsCount);

            if (oLstData.Count == 0)
            {
                return;
            }

            var list = processPendingRequestsinBatch(oLstData);
            m_requestQueueManager.UpdateBatchRequestList(
                oLstData,
                list.ToList());
            // Recursion ends on an empty batch, on any reply equal to "Error" in any letter case,
            // or on an empty reply list. Otherwise the next batch is fetched at once, so a long
            // queue drains in one timer pass with one nested call per batch.
            if (list.Any(t => t.Equals("Error", StringComparison.InvariantCultureIgnoreCase)))
            {
                return;
            }

            if (!list.Any())
            {
                return;
            }

            // Process the next batch of pending requests.
            processRequests();
        }

        /// <summary>
        ///     Process Trigger Event for Window Service until the stop event is set.
        /// </summary>
        private void processWinServiceTrigger()
        {
            // The stop event comes first because WaitAny reports the lowest signalled index, so a
            // stop set together with a trigger ends the loop.
            var threadEvt = new[] { m_evtStopWinServiceProcess, m_evtWinServiceTrigger };
            while (true)
            {
                const int waitTime = 1000;
                // After a second with nothing set, WaitAny returns WaitHandle.WaitTimeout, which
                // matches neither branch, so the loop continues. Because both events auto-reset,
                // several triggers raised before the thread wakes yield a single pass.
                var index = WaitHandle.WaitAny(threadEvt, waitTime, false);
                if (index == 0)
                {
                    break;
                }
                else if (index == 1)
                {
                    doWorkForTriggerWinService(null);
                }
            }
        }

        /// <summary>
        ///     Start all the Threads running in the OnStart() position.
        /// </summary>
        private void startThreads()
        {
            // The events are created once and reused when the service starts again.
            if (m_evtStopWinServiceProcess == null)
            {
                m_evtStopWinServiceProcess = new AutoResetEvent(false);
            }

            if (m_evtWinServiceTrigger == null)
            {
                m_evtWinServiceTrigger = new AutoResetEvent(false);
            }

            //start the DCI thread only if it does not exist
            if (m_tWinServiceProcess != null)
            {
                // A thread left from an earlier start gets two seconds to leave its loop before
                // Abort is tried, and any exception from Abort is ignored.
                if (!m_tWinServiceProcess.Join(2000))
                {
                    try
                    {
                        m_tWinServiceProcess.Abort();
                    }
                    catch
                    {
                        // ignored
                    }
                }

                m_tWinServiceProcess = null;
            }

            try
            {
                // As a background thread it does not keep the process alive at shutdown.
                m_tWinServiceProcess = new Thread(processWinServiceTrigger) { IsBackground = true };
                m_tWinServiceProcess.Start();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        ///     Process Trigger event from LogicEngine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void triggerWinService(object sender, EventArgs e)
        {
            if (m_evtWinServiceTrigger != null)
            {
                // Only signals the event, so the upload runs on the trigger thread rather than on
                // the thread that raised the event.
                m_evtWinServiceTrigger.Set();
            }
        }
        
        private void workerFunction(Object stateInfo)
        {
            if (!m_isRequestProcessingComplete)
            {
                // Previous timer tick is still running return and wait for the next one
                return;
            }

            m_isRequestProcessingComplete = false;

            try
            {
                //active requests
                processRequests();

                //purge old requests
                m_requestQueueManager.PurgeOldTasks(m_maxRetries);

                //pending (sent) requests
                m_requestQueueManager.ReviewPendingResponse(60);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
            finally
            {
                m_isRequestProcessingComplete = true;
                lock (this) if (m_timerThread != null)
                {
                    // A period of 0 makes the timer fire once, after the pace interval. With a
                    // pace of 0, the next pass starts immediately.
                    m_timerThread.Change(m_delayTimePeriod, 0);
                }
            }
        }
    }
}
