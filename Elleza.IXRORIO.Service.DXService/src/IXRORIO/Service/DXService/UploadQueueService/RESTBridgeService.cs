/*
 * Uploads queued event requests from a local upload queue to a REST service, and prepares the
 * service at start-up. OnStart checks the SQLite file, may switch the REST URL to a reachable
 * production site, syncs reference data, and then starts a timer. The timer's WorkerFunction sends
 * pending rows in batches, purges old tasks and reviews pending responses, then re-arms itself
 * after each pass. A background thread waits on two AutoResetEvents: a TriggerWinServiceEvent
 * raised through UploadQueueHelper sends one batch at once, and the stop event ends the thread.
 * OnStop signals that thread, unhooks the callbacks and disposes the timer under the same lock the
 * timer pass uses to re-arm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Data;

using Dapper;
using Devart.Data.SQLite;

using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using System.Configuration;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.DX.Common.Logging;
using Constants = Elleza.IXRORIO.Service.DXCommon.Constants;
using MessagingTemplate = Elleza.IXRORIO.Core.DataContracts.Tenants.MessagingTemplate;

namespace Elleza.IXRORIO.Service.DXService.UploadQueueService
{
    /// <summary>
    /// Two paths drain the same queue through one UploadQueueDB instance and
    /// ProcessPendingRequestsinBatch: the repeating timer pass and the event-driven trigger thread.
    /// </summary>
    public class RESTBridgeService
    {
        /// <summary>
        /// Milliseconds between timer passes, built in OnStart from the configured minutes and
        /// seconds; it is used both as the first period and as the re-arm delay.
        /// </summary>
        private long m_delayTimePeriod;
        /// <summary>
        /// Created last in OnStart. It is set to null under lock(this) in OnStop, so WorkerFunction
        /// can tell a stopped service from a running one before re-arming.
        /// </summary>
        System.Threading.Timer m_timerThread;
        TimerCallback m_timerCallBack;
        UploadQueueDB m_requestQueueManager;

        /// <summary>
        /// Guard that makes a timer callback return at once while an earlier pass is still running.
        /// It is reset in WorkerFunction's finally block, so a failing pass does not block later
        /// ones.
        /// </summary>
        bool m_isRequestProcessingComplete = true;
        /// <summary>
        /// Background thread running processWinServiceTrigger; startThreads replaces any earlier
        /// one.
        /// </summary>
        System.Threading.Thread m_tWinServiceProcess;
        /// <summary>
        /// Wait index 0 in processWinServiceTrigger; setting it ends the trigger thread's loop.
        /// </summary>
        System.Threading.AutoResetEvent m_evtStopWinServiceProcess;
        /// <summary>
        /// Wait index 1; it is only set by TriggerWinService. Because it auto-resets, several
        /// triggers raised during one batch lead to only one further batch.
        /// </summary>
        System.Threading.AutoResetEvent m_evtWinServiceTrigger;

        public void OnStart()
        {
            try
            {
                // Any exception in the steps below skips the remaining ones, including timer
                // creation, and is only logged, so the service then runs without the periodic
                // pass.
                DXLogger.Debug(DateTime.Now.ToString() + " RESTBridgeService.OnStart()", "");

                // Check for 64 bit Operating System
                var bitMode = Environment.Is64BitOperatingSystem.ToString();
                DXLogger.Debug("Is 64 Bit OS: " + bitMode, "");

                // Triggering window service...
                startThreads();

                // Check SQLite db
                checkSQLiteDB();

                //Find the Production Production site
                findProductionSite();

                // The trigger thread is already running, but its work only starts once the event
                // below is subscribed, and that happens after this manager exists.
                m_requestQueueManager = new UploadQueueDB();

                UploadQueueHelper.TriggerWinServiceEvent += TriggerWinService;
                // Registers the shared static delegate so that OnStop can remove the same
                // instance.
                UploadQueueHelper.AddUploadSingleRequestCallback(g_oProcessSingleRequest);

                var service = new SyncService();
                service.CheckServiceID(true);
                service.ResetAccount();

                var syncClient = new SQLiteSync();
                var result = syncClient.SyncDBWithRESTService(false);

                // Each sync failure is only logged and start-up goes on, so the service keeps
                // running on the data already stored locally.
                if(!result)
                {
                    DXLogger.Debug("RESTBridgeService.OnStart - Unable to Sync data with the Tenant Database, Using the Old Data for Now.", "");
                }

                //Parts Sync
                if (!new PartsSync().SyncDBWithRESTService(false))
                {
                    DXLogger.Debug("RESTBridgeService.OnStart - Unable to Sync Parts data with the Tenant Database, Using the Old Parts Data for Now.", "");
                }

                if (!new CustomCommandSync().SyncDBWithRESTService(false))
                {
                    DXLogger.Debug("RESTBridgeService.OnStart - Unable to Sync Custom Command data with the Tenant Database, Using the Old Custom Command Data for Now.", "");
                }

                if (!new TMACSync().SyncDBWithRESTService(false))
                {
                    DXLogger.Debug("RESTBridgeService.OnStart - Unable to Sync TMAC data with the Tenant Database, Using the Old TMAC Data for Now.", "");
                }

                // Item Sync
                if (!new ItemsSync().SyncDBWithRESTService(false))
                {
                    DXLogger.Debug("RESTBridgeService.OnStart - Unable to Sync Items data with the Tenant Database, Using the Old Items Data for Now.", "");
                }

                if (!new IdealTimeSync().SyncDBWithRESTService(false))
                {
                    DXLogger.Debug("RESTBridgeService.OnStart - Unable to Sync Ideal Time data with the Tenant Database, Using the Old Ideal Time Data for Now.", "");
                }

                var dxsettingdb = new SettingDB();
                // A missing setting yields null, and that null is passed straight to
                // ClearDxServiceLogFlags.
                var serviceId = dxsettingdb.GetSettingValue<string>("DXServiceID", (string)null);
                RestClient.Current.ClearDxServiceLogFlags(serviceId);

                // Example: with 1 minute and 30 seconds configured, the period is
                // MILLISECONDS_IN_ONE_MINUTE plus 30 times MILLISECONDS_IN_ONE_SECOND.
                m_delayTimePeriod = UserConfiguration.Current.ServiceRetriesDelayInMinutes * Constants.MILLISECONDS_IN_ONE_MINUTE + UserConfiguration.Current.ServiceRetriesDelayInSeconds * Constants.MILLISECONDS_IN_ONE_SECOND;

                //Review pending responses...
                m_requestQueueManager.ReviewPendingResponse(0);

                AddAppUsage();

                m_timerCallBack = new TimerCallback(WorkerFunction);
                // A due time of 0 runs the first pass immediately. After each pass WorkerFunction
                // calls Change with period 0, which turns the timer into a one-shot that is
                // re-armed every time.
                m_timerThread = new System.Threading.Timer(m_timerCallBack, null, 0, m_delayTimePeriod);
            }
            catch (Exception se) 
            {
                DXLogger.Exception(se, "");
            }
        }

        public void AddAppUsage()
        {
            // The placeholder stays in the error message if reading the account number itself
            // throws.
            var accountNumber = "UNKNOWN";
            try
            {
                accountNumber = UserConfiguration.Current.AccountNumber;
                if (string.IsNullOrEmpty(accountNumber))
                {
                    return;
                }

                var accountId = RestClient.Current.FindAccountId(accountNumber);

                // Ids below 1 are treated as "account not found", and no usage row is sent.
                if (accountId < 1)
                {
                    return;
                }

                // DXServiceIdentifier is preferred, with DxServiceId as the fallback. Anything
                // longer than 25 characters is cut, for example a 30-character id keeps its first
                // 25.
                var identifier = string.IsNullOrEmpty(UserConfiguration.Current.DXServiceIdentifier) ? UserConfiguration.Current.DxServiceId : UserConfiguration.Current.DXServiceIdentifier;
                if (!string.IsNullOrEmpty(identifier) && identifier.Length > 25)
                {
                    identifier = identifier.Substring(0, 25);
                }

                // Records one "DXService: Started" activity per call. The account id and the fixed
                // UserID are both sent as strings.
                var appUsage = new AppUsageRequest()
                {
                    AccountID = accountId.ToString(),
                    Activity = "DXService: Started",
                    ClientVersion = null,
                    Framework = DotNetHelper.GetDotNetVersion(),
                    Identifier = identifier,
                    Layout = null,
                    Plateform = "DXService",
                    TimeStamp = DateTime.Now.ToLongDateString(),
                    UserID = 2.ToString(),
                    Version = FileUtil.GetEntryAssemblyFileVersion()
                };

                RestClient.Current.InsertAppUsage(appUsage);
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so a failed usage insert never stops OnStart.
                DXLogger.Error("Could not Add \"DXService: Started\" AppUsage for account " + accountNumber + " " + e.Message, "");
            }
        }

        private void findProductionSite()
        {
            // Defaults of 3 rounds and a 5000 ms pause apply when the settings are absent. A
            // non-numeric setting makes TryParse write 0, so a bad round count means no attempts
            // at all.
            var productionSiteSubString = string.Empty;
            var noTimesToLook = 3;
            var noMilisecondsWait = 5000;
            // Read config parameters
            if (ConfigurationManager.AppSettings != null)
            {
                if (ConfigurationManager.AppSettings["DxServiceProductionSiteLookup"] != null)
                {
                    productionSiteSubString = ConfigurationManager.AppSettings["DxServiceProductionSiteLookup"].ToString();
                }
                if (ConfigurationManager.AppSettings["DxServiceProductionSiteNoTimesToLook"] != null)
                {
                    int.TryParse(ConfigurationManager.AppSettings["DxServiceProductionSiteNoTimesToLook"].ToString(), out noTimesToLook);
                }
                if (ConfigurationManager.AppSettings["DxServiceProductionSiteNoMilisecondsWait"] != null)
                {
                    int.TryParse(ConfigurationManager.AppSettings["DxServiceProductionSiteNoMilisecondsWait"].ToString(), out noMilisecondsWait);
                }
            }

            // Only enter if WcfRestServiceUrl contains productionSiteSubString, which
            // is read from the config file setting DxServiceProductionSiteLookup
            if (UserConfiguration.Current != null && UserConfiguration.Current.WCFRestServiceURL.ToLower().Contains(productionSiteSubString) && 
                ConfigurationManager.AppSettings != null && ConfigurationManager.AppSettings["DxServiceProductionSites"] != null && !string.IsNullOrWhiteSpace(productionSiteSubString))
            {
                // Splits the comma list and drops blank entries; each entry is trimmed where it is
                // used, so "A, B,," yields the sites A and B.
                var productionSites = ConfigurationManager.AppSettings["DxServiceProductionSites"].Split(',').Where(x => !string.IsNullOrWhiteSpace(x.Trim())).Select(x => x).ToList();
                var findAccount = Path.Combine("Account/findAccount/", UserConfiguration.Current.AccountNumber);
                var sLogText = "Tried to find ProductionSite.";
                // Each round tries every site in order. A site is accepted only if it answers the
                // ping and reports FindAccountResult 1 for this account.
                for (var i = 0; i < noTimesToLook; i++)
                {
                    foreach (var productionSite in productionSites)
                    {
                        // Get full URL to DXREST.svc to test if account is found
                        System.Uri Wrk_oURL = new System.Uri(Path.Combine(productionSite.Trim(), findAccount));
                        // Create response value
                        var jsonData = string.Empty;
#pragma warning disable 0168
                        try
                        {
                            // Determine if production site is accessible
                            if (pingREST(productionSite.Trim()))
                            {
                                // Create Web Request
                                var request = (HttpWebRequest)WebRequest.Create(Wrk_oURL.ToString());
                                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                                // Get Response
                                using (var response = (HttpWebResponse)request.GetResponse())
                                {
                                    // Read Response
                                    using (var oDataStream = response.GetResponseStream())
                                    {
                                        using (var reader = new StreamReader(oDataStream))
                                        {
                                            jsonData = reader.ReadToEnd();
                                            // Parse JSON and grab value from property
                                            var accountStatus = 0;
                                            // A missing or non-numeric FindAccountResult leaves
                                            // the status at 0, which the log reports as Inactive.
                                            int.TryParse(JObject.Parse(jsonData).Value<string>("FindAccountResult"), out accountStatus);
                                            if (accountStatus == 1)
                                            {
                                                UserConfiguration.Current.WCFRestServiceURL = productionSite.Trim();
                                                // Leaves the site loop only; the round loop stops at
                                                // the URL test below.
                                                break;
                                            }
                                            else
                                            {
                                                DXLogger.Debug(sLogText + " AccountNumber " + UserConfiguration.Current.AccountNumber +
                                                    " was found on " + Wrk_oURL.ToString() + " but its status is " +
                                                    (accountStatus == 2 ? "Unavailable":"Inactive") + 
                                                    " instead of Active.", "");
                                            }
                                        }
                                    }
                                }
                            }
                        } // End Try
                        catch (PingException exp)
                        {
                            DXLogger.Debug(sLogText + " Ping failed for " + Wrk_oURL.Host + ". Exception: " + exp.Message, "");
                        }
                        catch (Newtonsoft.Json.JsonReaderException exp)
                        {
                            DXLogger.Debug(sLogText + " Could not get result for " + Wrk_oURL.ToString() + " Result: " + jsonData + ". Exception: " + exp.Message, "");
                        }
                        catch (WebException exp)
                        {
                            DXLogger.Debug(sLogText + " Could not connect to " + Wrk_oURL.ToString() + " Result: " + jsonData + ". Exception: " + exp.Message, "");
                        }
                        catch (Exception exp)
                        {
                            DXLogger.Debug(sLogText + " Exception: " + exp.Message, "");
                        }
#pragma warning restore 0168

                    }
                    // Success is detected by the URL no longer containing the lookup value. A
                    // failed round sleeps before the next one, the last round included, so
                    // defaults can add up to 15 seconds of waiting.
                    if (!UserConfiguration.Current.WCFRestServiceURL.ToLower().Contains(productionSiteSubString))
                    {
                        break; // We found it
                    }

                    Thread.Sleep(noMilisecondsWait);
                }
            }
        }

        private void checkSQLiteDB()
        {
#pragma warning disable 0168
            try
            {
                DXLogger.Debug("Start checkSQLiteDB", "");
                // A missing "SQLLiteDB" connection string throws here, and the outer handler logs
                // it.
                using (IDbConnection conn = new SQLiteConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString))
                {
                    conn.Open();
                    DXLogger.Debug("SQLite Open Connection", "");

                    var sqlConfiguration = @"PRAGMA integrity_check;";
                    // SQLite's integrity_check returns a single row "ok" when the file is sound,
                    // otherwise one row per problem found.
                    var quickCheckResult = conn.Query<string>(sqlConfiguration).ToList();
                    DXLogger.Debug("DB Integrity Check", "");

                    if (quickCheckResult != null)
                    {
                        // Anything other than exactly one row equal to OK, compared
                        // case-insensitively, counts as damage.
                        if ((quickCheckResult.Count != 1) || (quickCheckResult[0].ToUpperInvariant() != "OK"))
                        {
                            foreach (var integrityError in quickCheckResult)
                            {
                                DXLogger.Debug("Integrity Check Error: " + integrityError, "");
                            }
                            // Attempt to repair problem by rebuilding DB file
                            sqlConfiguration = "VACUUM;";
                            // VACUUM rebuilds the database file. The result is not checked again
                            // afterwards.
                            conn.Execute(sqlConfiguration);
                            DXLogger.Debug("VACUUM SQLite DB", "");
                        }
                        else
                        {
                            DXLogger.Debug("DB Integrity Check status: OK", "");
                        }
                    }
                    conn.Close();
                    DXLogger.Debug("SQLite DB Closed", "");
                }
                DXLogger.Debug("Finish checkSQLiteDB", "");
            } // End Try
            catch (Exception exp)
            {
                DXLogger.Exception(exp, "");
            }
#pragma warning restore 0168

        }

        private void startThreads()
        {
            // The events are created only once, so handles already given to a running thread stay
            // valid across repeated calls.
            if (m_evtStopWinServiceProcess == null)
            {
                m_evtStopWinServiceProcess = new System.Threading.AutoResetEvent(false);
            }

            if (m_evtWinServiceTrigger == null)
            {
                m_evtWinServiceTrigger = new System.Threading.AutoResetEvent(false);
            }

            if (m_tWinServiceProcess != null)
            {
                // Gives an earlier thread 2 seconds to exit before aborting it; errors from Abort
                // are ignored.
                if (!m_tWinServiceProcess.Join(2000))
                {
                    try
                    {
                        m_tWinServiceProcess.Abort();
                    }
                    catch { }
                }
                m_tWinServiceProcess = null;
            }

            try
            {
                m_tWinServiceProcess = new System.Threading.Thread(processWinServiceTrigger);
                // As a background thread it does not keep the process alive if OnStop is never
                // called.
                m_tWinServiceProcess.IsBackground = true;
                m_tWinServiceProcess.Start();
            }
            catch (Exception) { }

        }

        public void OnStop()
        {
            try
            {
                DXLogger.Debug(DateTime.Now.ToString() + " RESTBridgeService.OnStop()", "");
                // Wakes processWinServiceTrigger on index 0 so its loop ends.
                m_evtStopWinServiceProcess.Set();
                UploadQueueHelper.TriggerWinServiceEvent -= TriggerWinService;
                UploadQueueHelper.RemoveUploadSingleRequestCallback(g_oProcessSingleRequest);
                // Under the lock the pass that re-arms the timer sees it either running or gone.
                lock (this)
                {
                    // Disposing without the lock could let a pass that is just finishing call
                    // Change on a disposed timer.
                    m_timerThread.Dispose();
                    m_timerThread = null;
                }
            }
            catch (Exception se)
            {
                DXLogger.Exception(se, "");
            }
        }

        public void WorkerFunction(object stateInfo)
        {
            // Skips this callback if the previous pass has not finished. This can happen while the
            // initial periodic timer is still firing.
            if (!m_isRequestProcessingComplete)
            {
                return;
            }

            m_isRequestProcessingComplete = false;

            try
            {
                ProcessRequests();

                // Runs after every batch has been sent, whether or not that succeeded.
                m_requestQueueManager.PurgeOldTasks(UserConfiguration.Current.MaxRetries);

                //Review pending responses...
                m_requestQueueManager.ReviewPendingResponse(60);
            }
            catch (Exception e)
            {
                DXLogger.Exception(e, "");
            }
            finally
            {
                m_isRequestProcessingComplete = true;
                // Re-arms only while the timer still exists. Holding the lock OnStop uses means a
                // timer disposed in OnStop is never touched afterwards.
                lock (this) if (m_timerThread != null)
                {
                    m_timerThread.Change(m_delayTimePeriod, 0);
                }
            }
        }

        public void ProcessRequests()
        {
            // Fetches at most BatchRecordsCount rows that are still under MaxRetries.
            var requestList = m_requestQueueManager.GetAllPendingRequests(UserConfiguration.Current.MaxRetries, UserConfiguration.Current.BatchRecordsCount);

            //Process Pending requests in batch...
            if (requestList.Count == 0)
            {
                return;
            }

            var responseList = ProcessPendingRequestsinBatch(requestList);

            // Results are saved before deciding whether to continue, so an error batch is still
            // recorded.
            m_requestQueueManager.UpdateBatchRequestList(requestList, responseList);

            // Stops at the first batch with an "Error" result in any letter case, leaving the rest
            // for the next timer pass.
            if (responseList.Any(t => t.Equals("Error", StringComparison.InvariantCultureIgnoreCase)))
            {
                return;
            }

            if (!responseList.Any())
            {
                return;
            }

            //If we have processed results, then see if there are more requests to process...
            ProcessRequests();
        }

        // Exposed so that the app can send old records to the tenant database
        public static bool ProcessSingleRequest(UploadQueue p_oRequest)
        {
            // Null is rejected with an exception here, whereas processSglReq returns false for
            // null.
            if (p_oRequest == null)
            {
                throw new ArgumentNullException("p_oRequest");
            }

            var result = processSglReq(p_oRequest);

            return result;
        }

        /// <summary>
        /// A single static delegate instance, so AddUploadSingleRequestCallback and
        /// RemoveUploadSingleRequestCallback refer to the same object.
        /// </summary>
        private static UploadQueueHelper.ProcessSingleRequestCallback g_oProcessSingleRequest = new UploadQueueHelper.ProcessSingleRequestCallback(ProcessSingleRequest);
        private static bool processSglReq(UploadQueue p_oRequest)
        {
            if (p_oRequest == null)
            {
                return (false);
            }
            var Wrk_lReturnResults = new List<string>();
            // The stored message is read as RequestMessage XML, and its inner Message is
            // deserialised as an ADxEvent.
            var Wrk_oADxEvent = ExtensionMethods.FromXmlSerializer<ADxEvent>(ExtensionMethods.FromXml<RequestMessage>(p_oRequest.message).Message);
            if (Wrk_oADxEvent != null)
            {
                if (!string.IsNullOrEmpty(p_oRequest.clientGuid))
                {
                    // Guid.Parse throws on text that is not a GUID, and the exception leaves this
                    // method.
                    Wrk_oADxEvent.ClientGUID = Guid.Parse(p_oRequest.clientGuid);
                }

                Wrk_lReturnResults = RestClient.Current.BatchCreateADxEvents(new List<ADxEvent>()
                {
                    Wrk_oADxEvent
                });
            }

            // Succeeds only with at least one result and no "Error" entry. An event that failed to
            // parse sends nothing, leaves the list empty and so returns false.
            if (Wrk_lReturnResults.Count < 1 || Wrk_lReturnResults.Any(t => t.Equals("Error", StringComparison.InvariantCultureIgnoreCase)))
            {
                return (false);
            }

            return (true);
        }
        private List<string> ProcessPendingRequestsinBatch(List<UploadQueue> p_lstRequestData)
        {
            var Wrk_lstBatchAdxEvents = new List<ADxEvent>();

            // Requests whose message yields no event are skipped here but still passed on to the
            // status update and to UpdateBatchRequestList.
            foreach (var Wrk_oRequest in p_lstRequestData)
            {
                var Wrk_oADxEvent = ExtensionMethods.FromXmlSerializer<ADxEvent>(ExtensionMethods.FromXml<RequestMessage>(Wrk_oRequest.message).Message);
                if (Wrk_oADxEvent != null)
                {
                    if (!string.IsNullOrEmpty(Wrk_oRequest.clientGuid))
                    {
                        Wrk_oADxEvent.ClientGUID = Guid.Parse(Wrk_oRequest.clientGuid);
                    }
                    Wrk_lstBatchAdxEvents.Add(Wrk_oADxEvent);
                }
            }

            // Rows are marked PendingResponse before the call to the service. Rows whose message did
            // not yield an event are marked the same way even though they are not sent.
            m_requestQueueManager.UpdateQueueStatus(p_lstRequestData, TaskStatus.PendingResponse);

            // Extra log lines for the messaging templates in the batch.
            try
            {
                // Let's get the messages out of the Wrk_lstBatchAdxEvents list so that we can log what is in it...
                var Wrk_lstMessagingTemplates = Wrk_lstBatchAdxEvents
                    .Where(x => x is MessagingTemplate)
                    .Select(y => y as MessagingTemplate)
                    .ToList(); // <-- Conversion happens here.
                if (null != Wrk_lstMessagingTemplates
                    && Wrk_lstMessagingTemplates.Count > 0)
                {
                    DXLogger.Debug($"Feature 2458 -- ProcessPendingRequestsinBatch: MessagingTemplate: Starting to log all {Wrk_lstMessagingTemplates.Count} messages...", "");
                    foreach (MessagingTemplate iWrk_oMessagingTemplate in Wrk_lstMessagingTemplates)
                    {
                        DXLogger.Debug("Feature 2458 -- ProcessPendingRequestsinBatch: MessagingTemplate:" +
                                       $" MessagingTemplateId={iWrk_oMessagingTemplate.MessagingTemplateId}" +
                                       ", MessagingTemplateName=\"" + iWrk_oMessagingTemplate.MessagingTemplateName + "\"" +
                                       ", MessageSubject=\"" + iWrk_oMessagingTemplate.MessageSubject + "\"" +
                                       ", MessageBody=\"" + iWrk_oMessagingTemplate.MessageBody + "\"" +
                                       $", MessagingTemplateType=\"{iWrk_oMessagingTemplate.MessagingTemplateType}\"" +
                                       ", MessagingTemplateAliasName=\"" + iWrk_oMessagingTemplate.MessagingTemplateAliasName + "\"" +
                                       $", ClientGUID=\"{iWrk_oMessagingTemplate.ClientGUID}\"", "");
                    }
                    DXLogger.Debug($"Feature 2458 -- ProcessPendingRequestsinBatch: MessagingTemplate: Finished logging all {Wrk_lstMessagingTemplates.Count} messages.", "");
                }
            }
            catch (Exception exp)
            {
                // We are not going to factor out this bit of logging code into a separate function
                // because it's only to be used here and would require me to pass in at least 3
                // parameters for all the different strings.  We really just want a few extra log
                // lines here.
                DXLogger.Exception(exp, ""); // Log things like System.IndexOutOfRangeException, System.FormatException etc.
            } // End Try

            // Returns the service's per-event results; the callers store them against the request
            // rows.
            return RestClient.Current.BatchCreateADxEvents(Wrk_lstBatchAdxEvents);
        }

        private void TriggerWinService(object sender, EventArgs e)
        {
            // The event is null only before startThreads has run.
            if (m_evtWinServiceTrigger != null)
            {
                m_evtWinServiceTrigger.Set();
            }
        }

        /// <summary>
        /// ProcessWinServiceTrigger
        /// </summary>
        private void processWinServiceTrigger()
        {
            // WaitAny reports the lowest signalled index, so a stop signal wins over a pending
            // trigger.
            WaitHandle[] waitHandles = new WaitHandle[] { 
                    #region Object(s)
                    this.m_evtStopWinServiceProcess,    // Index 0.
                    this.m_evtWinServiceTrigger,        // Index 1.
                    #endregion Object(s)
                };

            while (true)
            {
                // Wakes at least once a second. A timeout returns WaitHandle.WaitTimeout, which
                // matches neither branch, so the loop simply waits again.
                int signalledHandle = System.Threading.WaitHandle.WaitAny(waitHandles, Constants.MILLISECONDS_IN_ONE_SECOND, false);

                if (signalledHandle == 0)
                {
                    break;
                }

                if (signalledHandle == 1)
                {
                    // The work runs on this thread, so triggers that arrive meanwhile are folded
                    // into the auto-reset event.
                    DoWorkForTriggerWinService(null);
                    continue;
                }
            }// End while loop for processWinServiceTrigger

        }//End of function ProcessWinServiceTrigger

        private void DoWorkForTriggerWinService(object o)
        {
            try
            {
                //Get all pending requests...
                var requestList = m_requestQueueManager.GetAllPendingRequests(UserConfiguration.Current.BatchRecordsCount);

                //Process Pending requests in batch...

                if (requestList.Count == 0)
                {
                    return;
                }

                var responseList = ProcessPendingRequestsinBatch(requestList);

                m_requestQueueManager.UpdateBatchRequestList(requestList, responseList);
            }
            catch (Exception e)
            {
                // Errors are logged so that the trigger thread keeps running.
                DXLogger.Exception(e, "");
            }
        }
        private bool pingREST(string p_sBaseURL)
        {
            bool product = false;
            var restPath = "DX/Ping/";
            // Create respond value
            var statusString = string.Empty;
            // Get full URL to DXREST.svc
            Uri Wrk_oURL = new Uri(Path.Combine(string.Concat(p_sBaseURL, !p_sBaseURL.EndsWith("/") ? "/" : ""), restPath));
            // Create Web Request
            var request = (HttpWebRequest)WebRequest.Create(Wrk_oURL.ToString());
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Get Response
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // Read Response
                using (var oDataStream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(oDataStream))
                    {
                        var data = reader.ReadToEnd();
                        statusString = data;
                    }
                }
            }
            // Returns true only when the body parses as a boolean true; any other text yields
            // false.
            bool.TryParse(statusString, out product);
            return product;
        }
    }
}
