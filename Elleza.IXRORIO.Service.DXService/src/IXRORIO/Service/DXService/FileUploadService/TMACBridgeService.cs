/*
 * Uploads queued TMAC data files to the REST service and records each server reply in the upload
 * table. A ten-minute timer drains the queue through repeated passes. It stops when a pass finds
 * no pending rows, or the same rows as the pass before. A background thread also makes one pass
 * whenever the file-upload helper's static event fires. Both paths read files from a "TMAC Files"
 * folder beside the entry assembly and use the same per-file routine.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Dapper;

namespace Elleza.IXRORIO.Service.DXService.FileUploadService
{
    public class TMACBridgeService
    {
        #region Private Fields

        /// <summary>
        /// Cleared while a timer pass runs, so a callback that overlaps it returns without doing
        /// work.
        /// </summary>
        private bool m_isRequestProcessingComplete = true;
        private long m_delayTimePeriod;
        private TimerCallback m_timerCallBack;
        private Timer m_timerThread;
        private Thread m_tWinServiceProcess;            // Process Trigger Event for Window Service
        private AutoResetEvent m_evtStopWinServiceProcess;
        private AutoResetEvent m_evtWinServiceTrigger;
        private SyncService m_hbService;
        private IFileUploadDB m_oFileUploadDB;
        private IFileUploadHelper m_oTMACFileUploadHelper;

        #endregion Private Fields

        #region Public Constructors
        /// <summary>
        /// Wires the default heartbeat service, upload database and helper; the second constructor
        /// lets callers supply them.
        /// </summary>
        public TMACBridgeService()
            : this(new SyncService(), new FileUploadDB(), new TMACFileUploadHelper())
        {
        }

        public TMACBridgeService(SyncService p_HeartbeatService, IFileUploadDB p_FileUploadDB, TMACFileUploadHelper p_TMACFileUploadHelper)
        {
            m_hbService = p_HeartbeatService;
            m_oFileUploadDB = p_FileUploadDB;
            m_oTMACFileUploadHelper = p_TMACFileUploadHelper;
        }
        #endregion Public Constructors

        #region Public Methods

        public void OnStart()
        {
            try
            {
                DXLogger.Debug(DateTime.Now + " TMACBridgeService.OnStart()", "");

                startThreads();
                TMACFileUploadHelper.TriggerWinServiceEvent += new EventHandler<EventArgs>(TriggerWinService);

                // Called with true before the timer is created, so it runs ahead of the first
                // upload pass.
                m_hbService.CheckServiceID(true);

                m_delayTimePeriod = 600000; // 10 minutes

                m_timerCallBack = new TimerCallback(WorkerFunction);
                // The first pass runs at once. Each pass then re-arms the timer as a one-shot, ten
                // minutes after that pass ends.
                m_timerThread = new Timer(m_timerCallBack, null, 0, m_delayTimePeriod);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        public void OnStop()
        {
            try
            {
                DXLogger.Debug(DateTime.Now + " TMACBridgeService.OnStop()", "");
                m_evtStopWinServiceProcess.Set();
                // Removing a freshly built delegate works because delegate removal matches on
                // target and method, not on the delegate instance.
                TMACFileUploadHelper.TriggerWinServiceEvent -= new EventHandler<EventArgs>(TriggerWinService);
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
        ///     Start all the Threads running in the OnStart() position.
        /// </summary>
        private void startThreads()
        {
            if (m_evtStopWinServiceProcess == null)
            {
                m_evtStopWinServiceProcess = new AutoResetEvent(false);
            }

            if (m_evtWinServiceTrigger == null)
            {
                m_evtWinServiceTrigger = new AutoResetEvent(false);
            }

            //start the trigger thread only if it does not exist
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
                m_tWinServiceProcess = new Thread(processWinServiceTrigger) { IsBackground = true };
                m_tWinServiceProcess.Start();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void WorkerFunction(Object stateInfo)
        {
            if (!m_isRequestProcessingComplete)
            {
                // Previous timer tick is still running return and wait for the next one
                return;
            }

            m_isRequestProcessingComplete = false;

            try
            {
              // Passing null means the first pass has no earlier list to compare against.
              ProcessUploads(null);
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
                    m_timerThread.Change(m_delayTimePeriod, 0);
                }
            }
        }

        /// <summary>
        /// Upload data files in the file upload queue in the Elleza.DX.DxDB
        /// </summary>
        /// <param name="oldUploads"></param>
        public void ProcessUploads(List<FileUpload> oldUploads)
        {
            // Reads the rows of the helper's upload type, passing its MaxAttempts cast to int.
            var pendingUploads = m_oFileUploadDB.GetAllPendingUploads(m_oTMACFileUploadHelper.FileUploadType, (int)m_oTMACFileUploadHelper.MaxAttempts);

            // No new records?
            if (pendingUploads.Count == 0)
            {
                return;
            }

            // First time through oldUploads is null so go straight to ProcessPendingUploads
            if (oldUploads != null)
            {
                var newPendingUploadsIds = pendingUploads.Select(t => t.fileUploadId.ToString()).ToList();
                var oldPendinUploadsIds = oldUploads.Select(t => t.fileUploadId.ToString()).ToList();

                // if same records do not loop again
                if (oldPendinUploadsIds.Count() == newPendingUploadsIds.Count())
                {
                    if (!oldPendinUploadsIds.Except(newPendingUploadsIds).Any())
                    {
                        return;
                    }
                }
            }

            // Returns one reply per row in pendingUploads.
            var capturedResponses = ProcessPendingUploads(pendingUploads);

            if (!capturedResponses.Any())
            {
                return;
            }

            // The current list becomes the comparison base for the next pass.
            ProcessUploads(pendingUploads);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        ///     Returns list of responses received from the server.
        /// </summary>
        /// <param name="p_oUploadData"></param>
        /// <returns></returns>
        private List<string> ProcessPendingUploads(List<FileUpload> p_oUploadData)
        {
            var oLstResponse = new List<string>();
            
            // Process all the uploads whether new or old
            foreach (var oEach in p_oUploadData)
            {
                var rootDir = FileUtil.EntryAssemblyDirectory;
                // The folder is created if missing; a queued file that is not there is not read
                // and is recorded with an empty response.
                var chnFilePath = Path.Combine(rootDir, "TMAC Files");
                FileUtil.CreateIfMissing(chnFilePath);

                var fullPathToFile = Path.Combine(chnFilePath, oEach.fileName);
                string response = string.Empty;
                if (File.Exists(fullPathToFile))
                {
                    using (Stream stream = File.OpenRead(fullPathToFile))
                    {
                        // The numeric file type is sent as its FileUploadType name, and the stream
                        // is closed when the call returns. An exception thrown by the upload
                        // escapes the loop and leaves the remaining rows in this list for a later
                        // pass.
                        response = RESTClient.RestClient.Current.FileUpload(
                            oEach.fileName, ((FileUploadType)oEach.fileType).ToString(), stream
                        );
                    }
                }

                // The reply is recorded even when it is empty, as it is for a missing file.
                m_oFileUploadDB.UpdatePendingUpload(m_oTMACFileUploadHelper, oEach, response, (int)m_oTMACFileUploadHelper.MaxAttempts);

                oLstResponse.Add(response);
            }

            return oLstResponse;
        }

        /// <summary>
        ///     Process Trigger event from LogicEngine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TriggerWinService(object sender, EventArgs e)
        {
            if (m_evtWinServiceTrigger != null)
            {
                m_evtWinServiceTrigger.Set();
            }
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
                // matches neither branch, so the loop continues. Several triggers raised before
                // the thread wakes yield a single pass.
                var index = WaitHandle.WaitAny(threadEvt, waitTime, false);
                if (index == 0)
                {
                    break;
                }
                else if (index == 1)
                {
                    DoWorkForTriggerWinService(null);
                }
            }
        }

        /// <summary>
        ///     Upload pending files for each trigger event.
        /// </summary>
        /// <param name="o"></param>
        private void DoWorkForTriggerWinService(object o)
        {
            try
            {
                // Passes 1 where the timer path passes MaxAttempts, and makes a single pass with
                // no repeat.
                var pendingUploads = m_oFileUploadDB.GetAllPendingUploads(m_oTMACFileUploadHelper.FileUploadType, 1);
                if (pendingUploads.Count == 0)
                {
                    return;
                }

                ProcessPendingUploads(pendingUploads);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }
        #endregion Private Methods
    }
}
