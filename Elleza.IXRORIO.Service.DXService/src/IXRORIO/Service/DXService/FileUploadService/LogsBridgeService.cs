/*
 * Uploads pending log files in two ways. A timer pass first lets the request-logs service gather
 * the requested files and then uploads every pending entry. A dedicated listener thread uploads on
 * demand when the request-logs helper raises its static trigger event. Both paths read pending
 * rows from the file-upload database, send each file from the UploadedLogs folder through the REST
 * client and write the response back to the row. OnStart must run before OnStop, because OnStop
 * sets the stop event and disposes the timer that OnStart creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.Managers;
using Path = System.IO.Path;

namespace Elleza.IXRORIO.Service.DXService.FileUploadService
{
    public class LogsBridgeService
    {
        #region FIELDS

        /// <summary>
        /// Wait between timer passes in milliseconds; OnStart sets it to 120000.
        /// </summary>
        private long m_delayTimePeriod;
        private TimerCallback m_timerCallBack;
        private System.Threading.Timer m_timerThread;

        private System.Threading.Thread m_tWinServiceProcess = null;
        private System.Threading.AutoResetEvent m_evtStopWinServiceProcess = null;
        private System.Threading.AutoResetEvent m_evtWinServiceTrigger = null;

        private SyncService m_hbService = null;
        private IFileUploadDB m_oFileUploadDB = null;

        private DXDB.Helpers.IFileUploadHelper m_oRequestLogsHelper = null;
        private IRequestLogsService m_oRequestLogsService = new RequestLogsService();

        #endregion

        #region CONSTRUCTOR

        public LogsBridgeService()
            : this(new SyncService(), new FileUploadDB(), new DXDB.Helpers.RequestLogsHelper()) { }

        #endregion

        /// <summary>
        /// Takes the collaborators directly; the parameterless constructor passes in default
        /// instances.
        /// </summary>
        public LogsBridgeService(SyncService p_HeartbeatService, IFileUploadDB p_FileUploadDB, DXDB.Helpers.RequestLogsHelper p_RequestLogsHelper)
        {
            this.m_hbService = p_HeartbeatService;
            this.m_oFileUploadDB = p_FileUploadDB;
            this.m_oRequestLogsHelper = p_RequestLogsHelper;
        }

        public void OnStart()
        {
            try
            {
                DXLogger.Debug(DateTime.Now.ToString() + " LogsBridgeService.OnStart()");

                this.startThreads();

                // The handler only sets the auto-reset trigger, which stays signaled until the
                // listener thread consumes it, so the thread raising the event never runs an
                // upload itself.
                DXDB.Helpers.RequestLogsHelper.TriggerWinServiceEvent += new EventHandler<EventArgs>(TriggerWinService);

                this.m_hbService.CheckServiceID(true);

                this.m_delayTimePeriod = 120000; // Delay is 2 minutes!!!

                this.m_timerCallBack = new TimerCallback(WorkerFunction);
                // A due time of 0 runs the first pass at once on a pool thread. Later passes are
                // scheduled by WorkerFunction as one-shot waits, so the 2-minute gap counts from
                // the end of each pass.
                this.m_timerThread = new System.Threading.Timer(this.m_timerCallBack, null, 0, this.m_delayTimePeriod);
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }
        }

        public void OnStop()
        {
            try
            {
                DXLogger.Debug(DateTime.Now.ToString() + " LogsBridgeService.OnStop()");

                // Wakes the listener thread, which leaves its loop when the wait returns index 0.
                this.m_evtStopWinServiceProcess.Set();
                
                // A new delegate for the same instance and method compares equal, so this removes
                // the handler added in OnStart.
                DXDB.Helpers.RequestLogsHelper.TriggerWinServiceEvent -= new EventHandler<EventArgs>(TriggerWinService);

                // Under the lock the pass that re-arms the timer sees it either running or gone.
                lock (this)
                {
                    this.m_timerThread.Dispose();
                    this.m_timerThread = null;
                }
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }
        }

        #region THREADS

        private void startThreads()
        {
            if (this.m_evtStopWinServiceProcess == null)
            {
                this.m_evtStopWinServiceProcess = new AutoResetEvent(false);
            }

            if (this.m_evtWinServiceTrigger == null)
            {
                this.m_evtWinServiceTrigger = new AutoResetEvent(false);
            }

            if (this.m_tWinServiceProcess != null)
            {
                // A previous listener gets 2 seconds to exit before Abort is tried, and any
                // failure of Abort is ignored.
                if (!this.m_tWinServiceProcess.Join(2000))
                {
                    try
                    {
                        this.m_tWinServiceProcess.Abort();
                    }
                    catch { }
                }

                this.m_tWinServiceProcess = null;
            }

            try
            {
                this.m_tWinServiceProcess = new Thread(new ThreadStart(this.processWinServiceTrigger));
                // Background, so this thread does not keep the process alive.
                this.m_tWinServiceProcess.IsBackground = true;
                this.m_tWinServiceProcess.Start();
            }
            catch (Exception) { }
        }

        #endregion

        #region TIMER

        /// <summary>
        /// Stops a pass from starting while another still runs; it is reset in finally, so an
        /// exception cannot leave it stuck.
        /// </summary>
        private bool m_isRequestProcessingComplete = true;
        public void WorkerFunction(object stateInfo)
        {
            if (!this.m_isRequestProcessingComplete) //someone is still processing the previous files!
                return;
            this.m_isRequestProcessingComplete = false;

            try
            {
                // Zips and queues the logs and machine-monitoring files the server asked for.
                this.m_oRequestLogsService.CheckForUploadServiceLogsRequest();
                this.m_oRequestLogsService.UploadMTCFiles();
                this.ProcessUploads(null);
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }
            finally
            {
                this.m_isRequestProcessingComplete = true;
                lock (this) if (this.m_timerThread != null)
                {
                    // A period of 0 makes this a single firing after m_delayTimePeriod; it is
                    // skipped once OnStop has set the timer to null.
                    this.m_timerThread.Change(this.m_delayTimePeriod, 0);
                }
            }
        }

        #endregion

        #region PROCESS

        /// <summary>
        /// Recurses with the list it just handled. Each handled upload adds one response, so it
        /// repeats while the pending list is non-empty and changes between passes. Example: ids
        /// {1,2} are processed and the next read gives {2}, so it runs again; if the read gives
        /// {1,2} again, the sets match and it stops.
        /// </summary>
        public void ProcessUploads(List<FileUpload> oldUploads)
        {
            List<FileUpload> uploads = this.m_oFileUploadDB.GetAllPendingUploads(this.m_oRequestLogsHelper.FileUploadType, this.m_oRequestLogsHelper.MaxAttempts);
            if (uploads.Count == 0) return;  //nohting to do!

            if (oldUploads != null)
            {
                List<string> ids_old = oldUploads.Select(t => t.fileUploadId.ToString()).ToList();
                List<string> ids_current = uploads.Select(t => t.fileUploadId.ToString()).ToList();
                // Same count and no old id missing from the current list means the pending set is
                // unchanged, so another pass would resend the same files.
                if (ids_old.Count == ids_current.Count && !ids_old.Except(ids_current).Any())  //same list!
                {
                    return;
                }
            };

            // process all pending uploads!
            List<string> responses = this.ProcessPendingUploads(uploads);

            //number of uploads changed: repeat until there are no more left to process!!
            if (!responses.Any()) return;
            this.ProcessUploads(uploads);
        }

        private List<string> ProcessPendingUploads(List<FileUpload> p_oUploadData)
        {
            List<string> responses = new List<string>();
            foreach (FileUpload oUpload in p_oUploadData)
            {
                // get path of the uploaded log files
                string LogDirectory = Path.Combine(FileUtil.EntryAssemblyDirectory, "UploadedLogs");
                FileUtil.CreateIfMissing(LogDirectory);
                // A missing file is not opened. Its upload is recorded with an empty response, and
                // the remaining uploads go on.
                string fileForUpload = Path.Combine(LogDirectory, oUpload.fileName);

                string responseMessage = string.Empty;
                if (System.IO.File.Exists(fileForUpload))
                {
                    using (System.IO.Stream oFileStream = System.IO.File.OpenRead(fileForUpload))
                    {
                        // The numeric fileType is sent as the name of the FileUploadType enum
                        // value.
                        responseMessage = RESTClient.RestClient.Current.FileUpload(oUpload.fileName, ((FileUploadType)oUpload.fileType).ToString(), oFileStream);
                    }
                }

                // Every upload is written back with its response, empty or not, together with
                // MaxAttempts.
                this.m_oFileUploadDB.UpdatePendingUpload(this.m_oRequestLogsHelper, oUpload, responseMessage, this.m_oRequestLogsHelper.MaxAttempts);
                responses.Add(responseMessage);
            }
            return responses;
        }

        private void TriggerWinService(object sender, EventArgs e)
        {
            if (this.m_evtWinServiceTrigger != null)
            {
                this.m_evtWinServiceTrigger.Set();
            }
        }

        private void processWinServiceTrigger()
        {
            // Stop sits at index 0, so when both events are signaled WaitAny returns the stop and
            // the loop ends.
            WaitHandle[] events = new WaitHandle[2] { this.m_evtStopWinServiceProcess, this.m_evtWinServiceTrigger };

            while (true)
            {
                // On the 1-second timeout WaitAny returns WaitTimeout, which matches neither
                // branch, so the loop just waits again.
                int nEvent = WaitHandle.WaitAny(events, 1000, false);

                if (nEvent == 0) break;
                else if (nEvent == 1)
                {
                    this.DoWorkForTriggerWinService(null);
                }
            }
        }

        private void DoWorkForTriggerWinService(object o)
        {
            try
            {
                // Triggered runs read pending uploads with a max attempts of 1 and make a single
                // pass, without the repeat logic of ProcessUploads.
                List<FileUpload> uploads = this.m_oFileUploadDB.GetAllPendingUploads(this.m_oRequestLogsHelper.FileUploadType, 1);
                if (uploads.Count == 0) return;  //nohting to do!

                // process all pending uploads!
                List<string> responses = this.ProcessPendingUploads(uploads);
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }
        }
        #endregion

    }
}
