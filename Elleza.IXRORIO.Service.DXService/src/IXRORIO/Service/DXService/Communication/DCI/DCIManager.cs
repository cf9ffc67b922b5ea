/*
 * Manages DCI data collection for one piece of equipment. It builds one message strategy per
 * configured controller source from the comm object, wraps them in a DCIMessageProcessor, and
 * answers incoming DCI requests through ProcessMessage after machine-id and license checks. Start
 * launches five worker threads on top of the base run loop. The local-subscription thread keeps a
 * shared notification cache that the client-subscription thread filters per client; the cacher
 * refreshes program and offset caches and queues change events; other threads create program
 * scanners and launch playbacks. CreateSource and setupEvents must run before Open and Start,
 * because those use the strategy list and the wait handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Service.DXCommon.DCI;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using Elleza.IXRORIO.Service.DXCommon.Heidenhain;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.HaasNGC.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Heidenhain.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Mock.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma.Strategies;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Playback;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.SiemensOPCUA.Strategies;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Service.OPC.UA.Siemens;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Mazak;
using Elleza.DX.Service;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.License;
using CLogger = Elleza.DX.Common.Logging.DXLogger;
using SLogger = Elleza.DX.Common.Logging.LogHelper;
using DXEvent = Elleza.DX.Common.VPLCCommunicationState;
using DXKey = Elleza.DX.Common.VPLCConnectionKey;
using DXProv = Elleza.DX.Common.VPLCCommunicationProvider;
using DXRole = Elleza.DX.Common.VPLCCommunicationProviderRole;
using DXVar = Elleza.DX.Common.VericutVariable;
using EntLog = Elleza.DX.Common.Logging.LogHelper.EquipmentAppenderType;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    public class DCIManager : ACommObjectManager, IDCICommunicationSource
    {
        #region Protected Members

        /// <summary>
        /// Port for the local subscription endpoint that startLocalSub builds through
        /// GetDxLocalSubscription.
        /// </summary>
        protected ushort m_ushPort;
        /// <summary>
        /// Starts as the command name; the constructor replaces it with the database name, or an
        /// empty string, when no equipment id is passed.
        /// </summary>
        protected string m_equipmentName;
        protected string m_sHost = string.Empty;
        protected string m_sDeviceId = string.Empty;
        protected string m_sDeviceName = string.Empty;
        protected bool m_firstOpen = true;
        /// <summary>
        /// Tool offset option fetched per equipment id in the constructor and handed to the
        /// strategy that accepts it.
        /// </summary>
        protected string m_sToolingOption;
        /// <summary>
        /// False until processAndPrintDCIRequests has run once; the cacher uses it to send the
        /// startup requests only on its first pass.
        /// </summary>
        protected bool m_bOnStartCheckDCIRun;
        /// <summary>
        /// Numeric equipment id; stays 0 when parsing fails. Messages, subscriptions and playbacks
        /// whose MachineID differs from it are ignored.
        /// </summary>
        protected int m_equipmentId;
        protected string m_sManagerName;
        protected bool m_bDisposed;
        /// <summary>
        /// Read from the EnableDCIDataStorage setting; a missing or unparsable value leaves it
        /// false, which stops local notifications from being flagged for queueing.
        /// </summary>
        protected bool m_bEnableDCIDataStorage;
        /// <summary>
        /// Fixed wait in milliseconds between passes of Run; the constructor sets it to 5000.
        /// </summary>
        protected int m_nTaskPaceVericut;
        /// <summary>
        /// Pace of the client-subscription thread; starts at m_nTaskPace in CreateSource and
        /// ProcessMessage replaces it with a client's poll rate.
        /// </summary>
        protected int m_nTaskPaceClientSubs;
        /// <summary>
        /// Refresh intervals in milliseconds for the program, tool offset and work offset caches; a
        /// missing or unparsable setting leaves 0, which turns that refresh off.
        /// </summary>
        protected int m_nPollingCNCProgram;
        protected int m_nPollingToolOffsets;
        protected int m_nPollingWorkOffsets;
        /// <summary>
        /// Stays null when CreateSource finds no strategy, so every path that calls ProcessRequest
        /// relies on at least one strategy being configured.
        /// </summary>
        protected DCIMessageProcessor m_dciProcessor;
        protected List<IDCIMessageProcess> m_dciProcesses;
        /// <summary>
        /// Filled once by the program scanner thread, one scanner per strategy, and read under
        /// m_oCNCProgramLock when program changes are scanned.
        /// </summary>
        protected List<IDCIProgramScanner> m_dciProgramScanners;
        protected readonly EquipmentDB m_oEquipmentDB;
        protected readonly DCIPrecheckDB m_oDCIPrecheckDB;
        protected readonly DCIUploadQueueDB m_oDCIUploadQueueDB;
        protected readonly SettingDB m_oSettingDB;
        /// <summary>
        /// Each worker has a thread plus Start, Stop and ThreadStarted handles: Stop ends its wait
        /// loop, ThreadStarted is set after every pass and reset when the thread exits.
        /// </summary>
        protected Thread m_tConstantTask;
        protected EventWaitHandle m_hConstantStart;
        protected EventWaitHandle m_hConstantStop;
        protected EventWaitHandle m_hConstantThreadStarted;
        protected Thread m_tLocalSubTask;
        protected EventWaitHandle m_hLocalSubStart;
        protected EventWaitHandle m_hLocalSubStop;
        protected EventWaitHandle m_hLocalSubThreadStarted;
        protected Thread m_tClientSubsTask;
        protected EventWaitHandle m_hClientSubsStart;
        protected EventWaitHandle m_hClientSubsStop;
        protected EventWaitHandle m_hClientSubsThreadStarted;
        protected Thread m_tCacherTask;
        protected EventWaitHandle m_hCacherStart;
        protected EventWaitHandle m_hCacherStop;
        protected EventWaitHandle m_hCacherThreadStarted;
        protected Thread m_tProgramScannerTask;
        protected EventWaitHandle m_hProgramScannerStart;
        protected EventWaitHandle m_hProgramScannerStop;
        protected EventWaitHandle m_hProgramScannerThreadStarted;
        /// <summary>
        /// Local subscription built in startLocalSub; the cacher and program scanner threads read
        /// it, so it must exist before they start.
        /// </summary>
        protected EndPoint m_oLocalSubEndPoint;
        protected DCIClientMachineSubscription m_oLocalSubData;
        /// <summary>
        /// Latest notification from the processor, shared by all subscriptions; written under
        /// m_oSubscriptionLock and copied per client.
        /// </summary>
        protected DataSubscriptionsNotification m_oLocalSubDataCache;
        /// <summary>
        /// First path's active work offset, recorded from the shared cache at each work offset
        /// refresh.
        /// </summary>
        protected string m_sActiveWorkOffset;
        /// <summary>
        /// One lock per shared cache: the subscription notification, tool offsets, work offsets and
        /// CNC program data.
        /// </summary>
        protected ReaderWriterLockSlim m_oSubscriptionLock;
        protected ReaderWriterLockSlim m_oToolOffsetsLock;
        protected ReaderWriterLockSlim m_oWorkOffsetsLock;
        protected ReaderWriterLockSlim m_oCNCProgramLock;
        /// <summary>
        /// Current and previous program identifiers; a difference between them triggers a full
        /// program fetch.
        /// </summary>
        protected string m_sCNCProgramMainNameCurrentCache;
        protected string m_sCNCProgramMainNamePreviousCache;
        /// <summary>
        /// Each Current/Previous pair holds the latest response and the one before it, which the
        /// change detectors diff against.
        /// </summary>
        protected CNCProgramResponse m_oLocalCNCProgramCurrentCache;
        protected CNCProgramResponse m_oLocalCNCProgramPreviousCache;
        /// <summary>
        /// Times of the last successful refresh; the constructor sets them to DateTime.MinValue so
        /// that the first cacher pass refreshes every enabled cache.
        /// </summary>
        protected DateTime m_oCNCProgramLastUpdate;
        protected WorkOffsetsResponse m_oLocalWorkOffsetsCurrentCache;
        protected WorkOffsetsResponse m_oLocalWorkOffsetsPreviousCache;
        protected DateTime m_oWorkOffsetsLastUpdate;
        protected ToolOffsetsResponse m_oLocalToolOffsetsCurrentCache;
        protected ToolOffsetsResponse m_oLocalToolOffsetsPreviousCache;
        protected DateTime m_oToolOffsetsLastUpdate;

        #endregion Protected Members

        #region IDCICommunicationSource Methods

        /// <summary>
        /// Variable names are resolved against the DXVar enum.
        /// </summary>
        public override Type EnumType => typeof(DXVar);
        public override DXProv CommunicationProvider => DXProv.DCI;

        #endregion IDCICommunicationSource Methods

        #region Constructor

        /// <summary>
        /// Leaves the locks, databases and settings unset; only the other constructor prepares a
        /// usable instance.
        /// </summary>
        public DCIManager()
        {
        }

        /// <summary>
        /// Sets the Source role, resolves the equipment id and name, creates the database helpers,
        /// then reads the tooling option and polling settings for that equipment.
        /// </summary>
        public DCIManager(string p_sCommandName, string p_sCommandGuid, string p_sEquipmentId) : base(p_sCommandName, p_sCommandGuid, 0)
        {
            m_oSubscriptionLock = new ReaderWriterLockSlim();
            m_oToolOffsetsLock = new ReaderWriterLockSlim();
            m_oWorkOffsetsLock = new ReaderWriterLockSlim();
            m_oCNCProgramLock = new ReaderWriterLockSlim();

            m_sActiveWorkOffset = null;
            m_nTaskPaceVericut = 5000;

            Role = DXRole.Source;
            // TryParse leaves 0 when the id is empty or not numeric.
            int.TryParse(p_sEquipmentId, out m_equipmentId); //convert the equipment id from a string to an int
            m_sManagerName = GetType().Name;
            m_equipmentName = p_sCommandName;

            m_oEquipmentDB = new EquipmentDB();
            m_oDCIPrecheckDB = new DCIPrecheckDB();
            m_oDCIUploadQueueDB = new DCIUploadQueueDB();
            m_oSettingDB = new SettingDB();
            // With no id given, the equipment is looked up by name, ignoring case; with no match
            // the id becomes "0" and the name becomes empty.
            if (string.IsNullOrEmpty(p_sEquipmentId))
            {
                var equipment = m_oEquipmentDB.GetAllEquipment().Find(t => t.equipmentName.ToLower() == p_sCommandName.ToLower());
                p_sEquipmentId = equipment == null ? "0" : equipment.equipmentID.ToString();
                m_equipmentName = equipment is null ? string.Empty : equipment.equipmentName;
                int.TryParse(p_sEquipmentId, out m_equipmentId);
            }

            // Uses the resolved id, which may be "0" when no equipment matched.
            m_sToolingOption = RestClient.Current.GetToolOffsetOption(p_sEquipmentId);

            m_bOnStartCheckDCIRun = false;
            // Same as the field defaults: MinValue makes each enabled cache due immediately.
            m_oCNCProgramLastUpdate = m_oWorkOffsetsLastUpdate = m_oToolOffsetsLastUpdate = DateTime.MinValue;
            // Each TryParse leaves false or 0 when the setting is missing or not parsable.
            bool.TryParse(m_oSettingDB.GetSettingValue<string>("EnableDCIDataStorage"), out m_bEnableDCIDataStorage);
            int.TryParse(m_oSettingDB.GetSettingValue<string>("DCIDataCollectionPollingCNCProgram"), out m_nPollingCNCProgram);
            int.TryParse(m_oSettingDB.GetSettingValue<string>("DCIDataCollectionPollingToolOffsets"), out m_nPollingToolOffsets);
            int.TryParse(m_oSettingDB.GetSettingValue<string>("DCIDataCollectionPollingWorkOffsets"), out m_nPollingWorkOffsets);
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Closes each strategy on a background task without waiting, then marks the connection
        /// Created in finally, even when an exception occurred.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (ConnectionState != DXEvent.Created)
                {
                    // Skipped when the state is already Created, so closing twice does nothing
                    // more.
                    m_dciProcesses.ForEach(process =>
                    {
                        // Exceptions inside these tasks don't reach the catch below; it only sees
                        // errors raised while scheduling them.
                        Task.Run(() =>
                        {
                            process.Close(false);
                        });
                    });
                }
            }
            catch (Exception e)
            {
                // The handler decides whether the exception is rethrown; when it returns false,
                // Close returns normally.
                if (CExceptionHandler.HandleException(e,m_sParentName, m_sParentGuid))
                    throw;
            }
            finally
            {
                ConnectionState = DXEvent.Created;
            }
        }

        /// <summary>
        /// Runs each controller builder in a fixed order; each returns at most one strategy. The
        /// mock builder adds one whenever a DCIDataItems map exists, so the processor is created
        /// exactly when that map is present.
        /// </summary>
        public override void CreateSource(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject,
                                         List<Elleza.DX.Common.WCF.DataContracts.CExpressionWDC> p_lstExpressions,
                                         Dictionary<string, string> scriptVariables)
        {
            base.CreateSource(p_oCommObject, p_lstExpressions, scriptVariables);

            m_dciProcesses = new List<IDCIMessageProcess>();
            m_dciProgramScanners = new List<IDCIProgramScanner>();
            // Builder order matters: the builder that sets base.ConnectionTimeout changes the
            // timeout passed to builders called after it.
            m_dciProcesses.AddRange(getFocasDCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getHaasDCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getMazakDCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getMTCDCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getOkumaDCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getHeidenhainDCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getOPCUADCIStrategies(p_oCommObject));
            m_dciProcesses.AddRange(getMockDCIStrategies(p_oCommObject));
            if (m_dciProcesses.Any())
            {
                m_dciProcessor = new DCIMessageProcessor(m_dciProcesses);
            }

            // Client subscriptions start at the base pace until a poll-rate status response
            // changes it.
            m_nTaskPaceClientSubs = m_nTaskPace;
        }

        /// <summary>
        /// Connection settings are taken from the comm object in CreateSource, so this override
        /// does nothing.
        /// </summary>
        public override void LoadConnectionSettings(List<Elleza.DX.Common.WCF.DataContracts.CStringDictionaryWDC> p_lstSettingsDict)
        {
        }

        /// <summary>
        /// Keeps only the DCIDataItems mapping list; null, empty or unmatched input leaves
        /// m_lstMappings unchanged.
        /// </summary>
        public override void LoadMappings(HashSet<Elleza.DX.Common.WCF.DataContracts.CMapWDC> p_hsMaps)
        {
            if (p_hsMaps == null || p_hsMaps.Count == 0)
                return;

            var l_moMap = p_hsMaps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap == null)
                return;

            m_lstMappings = l_moMap.MappingsList;
        }

        /// <summary>
        /// Starts Open on every strategy in the background and returns before they finish; this
        /// method does not set ConnectionState to Opened.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (ConnectionState != DXEvent.Opened)
                {
                    m_dciProcesses.ForEach(process =>
                    {
                        Task.Run(() =>
                        {
                            process.Open();
                        });
                    });
                }
            }
            catch (Exception e)
            {
                // Only errors raised while scheduling reach here; they mark the connection failed
                // and are rethrown as a connection exception.
                ConnectionFail = true;
                ConnectionState = DXEvent.Created;
                CExceptionHandler.HandleException(e, m_sParentName, m_sParentGuid);
                throw new Elleza.DX.Common.CConnectionException("Could not connect to DCI socket: " + e.Message);
            }
        }

        /// <summary>
        /// Creates all handles unsignaled; must run before any start or stop method, because the
        /// start methods call Reset without null checks.
        /// </summary>
        public override void setupEvents()
        {
            base.setupEvents();
            m_hLocalSubStop = new ManualResetEvent(false);
            m_hLocalSubStart = new ManualResetEvent(false);
            m_hLocalSubThreadStarted = new ManualResetEvent(false);
            m_hClientSubsStop = new ManualResetEvent(false);
            m_hClientSubsStart = new ManualResetEvent(false);
            m_hClientSubsThreadStarted = new ManualResetEvent(false);
            m_hConstantStop = new ManualResetEvent(false);
            m_hConstantStart = new ManualResetEvent(false);
            m_hConstantThreadStarted = new ManualResetEvent(false);
            m_hCacherStop = new ManualResetEvent(false);
            m_hCacherStart = new ManualResetEvent(false);
            m_hCacherThreadStarted = new ManualResetEvent(false);
            m_hProgramScannerStop = new ManualResetEvent(false);
            m_hProgramScannerStart = new ManualResetEvent(false);
            m_hProgramScannerThreadStarted = new ManualResetEvent(false);
        }

        /// <summary>
        /// The null-conditional calls let this run even when setupEvents never created the handles.
        /// </summary>
        protected override void releaseEvents()
        {
            base.releaseEvents();
            m_hLocalSubStop?.Close();
            m_hLocalSubStart?.Close();
            m_hLocalSubThreadStarted?.Close();
            m_hClientSubsStop?.Close();
            m_hClientSubsStart?.Close();
            m_hClientSubsThreadStarted?.Close();
            m_hConstantStop?.Close();
            m_hConstantStart?.Close();
            m_hConstantThreadStarted?.Close();
            m_hCacherStop?.Close();
            m_hCacherStart?.Close();
            m_hCacherThreadStarted?.Close();
            m_hProgramScannerStop?.Close();
            m_hProgramScannerStart?.Close();
            m_hProgramScannerThreadStarted?.Close();
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Answers one incoming request. Messages for other equipment are dropped with no reply.
        /// Otherwise the request must pass the license check and the base run thread must be alive;
        /// any failure becomes an Error response. Every response is published locally, and only
        /// successful reads are queued for upload.
        /// </summary>
        public void ProcessMessage(ADCIMessage p_dciMessage, string p_version)
        {
            if (p_dciMessage.MachineID != m_equipmentId)
            {
                return;
            }

            ADCIMessage response = null;
            var isSuccessfulRead = false;
            var errMsg = null as string;

            var licenses = SLicenseBroker.GetEquipmentLicenseFeatures(p_dciMessage.MachineID.ToString());
            // Allowed when the message needs no feature or any granted license flag is contained
            // in it; e.g. a feature of A|B with license B passes.
            if (p_dciMessage.LicenseFeature == LicenseFeature.None || licenses.Any(x => p_dciMessage.LicenseFeature.HasFlag(x)))
            {
                if (m_tPacedTask != null && m_tPacedTask.IsAlive)
                {
                    try
                    {
                        // Client settings are looked up by the sender's endpoint so the processor
                        // handles the request for that client.
                        response = m_dciProcessor.ProcessRequest(p_dciMessage, DCIServerManager.Instance.GetClientSettings(p_dciMessage.RemoteEndpoint), p_version);

                        // A poll-rate status response sets the shared client-subscription pace
                        // from the sender's subscription; the thread uses it at its next wait.
                        if (response is StatusResponsePollRate statusResp)
                        {
                            var matchedSubscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, response.RemoteEndpoint));
                            // FirstOrDefault returns the default pair when no subscription uses
                            // that endpoint, so the pace is left unchanged.
                            if (!matchedSubscription.Equals(default(KeyValuePair<EndPoint, DCIClientMachineSubscription>)))
                            {
                                m_nTaskPaceClientSubs = matchedSubscription.Value.PollRate;
                            }
                        }
                        else if (response is ToolOffsetsResponse toResp)
                        {
                            // Empty offset entries are removed before the response is published.
                            m_dciProcessor.RemoveEmptyToolOffsets(response, p_version);
                        }
                        else if (response is WorkOffsetsResponse woResp)
                        {
                            m_dciProcessor.RemoveEmptyWorkOffsets(response, p_version);
                        }

                        // Set whenever ProcessRequest returns without throwing, so an Error object
                        // returned by the processor still counts as a successful read.
                        isSuccessfulRead = true;
                    }
                    catch (Exception exception)
                    {
                        errMsg = $"Equipment {p_dciMessage.MachineName} could not open connection for {m_sManagerName}: {exception.Message}";
                    }
                }
                else
                {
                    errMsg = $"Equipment {p_dciMessage.MachineName} is not connected to the DX Service and cannot process this request.";
                }
            }
            else
            {
                errMsg = $"Equipment {p_dciMessage.MachineName} is not licensed for the {p_dciMessage.LicenseFeature.GetDescription()} feature!";
            }

            if (!string.IsNullOrEmpty(errMsg))
            {
                CLogger.Equipment($"{m_sManagerName}: ERROR: {errMsg}", p_dciMessage.MachineName, EntLog.Error);
                // The error reply carries the original message id and endpoint so the client can
                // match it to its request.
                response = new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_dciMessage.MachineID, p_dciMessage.MachineName, errMsg);
                response.OriginMessageId = p_dciMessage.MessageId;
                response.RemoteEndpoint = p_dciMessage.RemoteEndpoint;
            }

            if (response != null)
            {
                SCommProviderEventPublisher.Instance.PublishDCIMessage(response, p_version, true); //Publish sent DCI Messages to local subscribers

                if (isSuccessfulRead)
                {
                    // The upload runs in the background; this method does not wait for it.
                    Task.Run(() => DCIMessageEventUploader.QueueUploadMessage(response, p_version, true)); //Queue sent DCI Messages to be uploaded to VMS
                }
            }
        }

        /// <summary>
        /// Resolves a variable by its trimmed name, ignoring case, and returns a precheck value as
        /// a string; without a precheck event every supported variable yields an empty string.
        /// </summary>
        public override string RequestValue(Elleza.DX.Common.WCF.DataContracts.CVPLCVariable variable, int p_nTimeout)
        {
            var l_sResult = string.Empty;
            // FirstOrDefault gives the enum's zero value when no name matches; the check below
            // rejects variables that resolve to NONE.
            var l_enmDXVariable = Enum.GetValues(typeof(DXVar)).OfType<DXVar>().FirstOrDefault(x => variable.VariableName.Trim().Equals(x.ToString(), StringComparison.CurrentCultureIgnoreCase));

            if (l_enmDXVariable == DXVar.NONE)
                throw new Exception("Vericut Function not supported: " + variable.GetFormattedVariable());

            // Latest precheck event for this equipment; null means nothing has been recorded.
            var precheckEvent = m_oDCIPrecheckDB.GetPrecheckEvent(m_equipmentId);
            if (precheckEvent != null)
            {
                switch (l_enmDXVariable)
                {
                    // These three return fixed codes, regardless of the event's contents.
                    case DXVar.FAIL:
                        l_sResult = "0";
                        break;
                    case DXVar.PASS:
                        l_sResult = "1";
                        break;
                    case DXVar.NOT_CHECKED:
                        l_sResult = "2";
                        break;
                    case DXVar.precheck_status_location:
                        l_sResult = precheckEvent.Location;
                        break;
                    case DXVar.precheck_status_nc_program:
                        l_sResult = precheckEvent.NcProgram;
                        break;
                    case DXVar.precheck_status_overall:
                        l_sResult = precheckEvent.OverallStatus;
                        break;
                    case DXVar.precheck_status_parameters:
                        l_sResult = precheckEvent.Parameters;
                        break;
                    case DXVar.precheck_status_program_number:
                        l_sResult = precheckEvent.ProgramNumber;
                        break;
                    case DXVar.precheck_status_project_file_name:
                        l_sResult = precheckEvent.ProjectFileName;
                        break;
                    case DXVar.precheck_status_time:
                        // Age of the precheck in seconds; an event stamped 90 s ago gives "90"
                        // plus any fractional part.
                        l_sResult = (DateTimeOffset.Now - precheckEvent.Timestamp).TotalSeconds.ToString();
                        break;
                    case DXVar.precheck_status_timestamp:
                        l_sResult = precheckEvent.Timestamp.ToString();
                        break;
                    case DXVar.precheck_status_tool_offsets:
                        l_sResult = precheckEvent.ToolOffsets;
                        break;
                    case DXVar.precheck_status_work_offsets:
                        l_sResult = precheckEvent.WorkOffsets;
                        break;
                    // Any other DXVar value returns an empty string.
                    default:
                        break;
                }
            }
            return l_sResult;
        }

        /// <summary>
        /// Base polling loop: each pass refreshes every locked variable through RequestValue,
        /// raises one change event if anything changed, then waits the fixed pace or exits when
        /// m_hStop is set. A VariableAssignmentException is logged and polling continues; any other
        /// exception marks the provider Faulted and ends the thread.
        /// </summary>
        public override void Run()
        {
            if (Role != DXRole.Source) return;
            CLogger.Equipment(m_sManagerName + ": Run...", m_sParentName, EntLog.DCI, m_sParentGuid);

            try
            {
                // Only m_hStop can end the wait, so WaitAny returns index 0 just for a stop
                // request.
                var waitHandles = new WaitHandle[] { m_hStop };

                ConnectionFail = false;
                KeepOpen = true;
                var stopWatch = new Stopwatch();
                while (true)
                {
                    stopWatch.Restart();

                    var l_lstChngVar = m_oChangedVariables.Variables;
                    // Cleared under the same list lock that onVariableChanged takes, so an
                    // addition can't interleave with the clear.
                    lock (l_lstChngVar)
                        m_oChangedVariables.Variables.Clear();

                    BeforePoll();
                    // Stays false when there are no locked variables, so no success is logged for
                    // an empty pass.
                    m_bPollSuccessful = false;

                    // Loop through each variable while on thread
                    foreach (var l_oVarData in m_lstLockedData)
                    {
                        lock (m_lstLockedData)
                        {
                            try
                            {
                                // Only a name that parses as DXVar and has no cached value yet
                                // gets the initialize trigger; later passes skip it.
                                var emptyCache = string.IsNullOrEmpty(l_oVarData.CurrentValue);
                                if (Enum.TryParse(l_oVarData.VariableName, out DXVar enmTemp) && emptyCache)
                                {
                                    l_oVarData.CurrentValueTriggerOnInitialize = "NA"; //Set to NA to initialize passed value to gain access to `PreviousValueInitial` and `PreviousValue`
                                }

                                l_oVarData.CurrentValue = RequestValue(l_oVarData, m_nTaskPaceVericut);
                            }
                            catch (VariableAssignmentException varEx) // Can be ignored
                            {
                                CLogger.Equipment(varEx, m_sParentName, EntLog.Error, m_sParentGuid);
                            }
                            catch (Exception ex) // Cannot ignore
                            {
                                throw;
                            }
                        }

                        // ConnectionFail is cleared before the loop and set by a failed Open; when
                        // set, connection durations are recorded and the rest of the pass is
                        // skipped.
                        if (ConnectionFail)
                        {
                            SetConnectedTimeDuration(m_lstLockedData);
                            break;
                        }
                        else
                        {
                            m_bPollSuccessful = true;
                        }
                    }

                    // AfterPoll runs even when the variable loop broke early.
                    AfterPoll();

                    lock (m_oChangedVariables)
                    {
                        if (m_oChangedVariables.Variables != null && m_oChangedVariables.Variables.Count > 0)
                        {
                            RaiseProviderVariableChangedEvent();
                        }
                    }

                    if (m_bPollSuccessful)
                    {
                        CLogger.Equipment($"Poll Successful for {CommunicationProvider}", m_sParentName, EntLog.Polling, m_sParentGuid);
                    }

                    // Set after each pass, not only the first, so a waiter sees the loop has
                    // completed at least one pass.
                    m_hThreadStarted.Set();
                    stopWatch.Stop();

                    // Unlike the worker threads, this wait does not subtract the pass duration: a
                    // 1200 ms pass still waits a full 5000 ms.
                    if (WaitHandle.WaitAny(waitHandles, m_nTaskPaceVericut) == 0)
                        return;

                    Thread.Yield();
                }
            }
            catch (ThreadAbortException tae)
            {
                CLogger.Equipment("DCIManager.Run: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sParentName, EntLog.Error, m_sParentGuid);
            }
            catch (Exception e)
            {
                // The thread is not restarted here; Faulted tells the owner it has ended.
                OnStateChange(new CThreadStateChangeArgs(DXEvent.Faulted));
                if (e is not ThreadAbortException)
                {
                    CLogger.Equipment(e, m_sParentName, EntLog.Error, m_sParentGuid);
                }
            }
            finally
            {
                // Reset on any exit so ThreadStarted never reports a thread that has ended.
                m_hThreadStarted.Reset();
            }
        }

        public override void Send(string p_sStringToSend)
        {
        }

        /// <summary>
        /// Starts the base thread, then the workers; the local subscription comes first because it
        /// builds m_oLocalSubData, which the cacher and program scanner dereference on their first
        /// pass.
        /// </summary>
        public override void Start()
        {
            base.Start();
            CLogger.Equipment($"{m_sManagerName}: Started (Thread #{Thread.CurrentThread.ManagedThreadId} - \"{Thread.CurrentThread.Name}\")...", m_sParentName, EntLog.DCI, m_sParentGuid);
            startLocalSub();
            startClientSubs();
            startCacher();
            startProgramScanner();
            startConstant();
        }

        /// <summary>
        /// Stops the base thread and then each worker in start order; each worker stop waits at
        /// most 100 ms before aborting.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            CLogger.Equipment($"{m_sManagerName}: Stopped (Thread #{Thread.CurrentThread.ManagedThreadId} - \"{Thread.CurrentThread.Name}\")...", m_sParentName, EntLog.DCI, m_sParentGuid);
            stopLocalSub();
            stopClientSubs();
            stopCacher();
            stopProgramScanner();
            stopConstant();
        }

        /// <summary>
        /// Builds one client's notification from the shared one: keeps only the paths, parameters,
        /// macro and system variables, tool and work offsets and variables the subscription asks
        /// for, and emits each path as the type of the client's protocol version.
        /// </summary>
        public static DataSubscriptionsNotification CopyNotificationFromSubscription(DataSubscriptionsNotification p_notification, DCIClientMachineSubscription p_subscription, EndPoint p_endPoint)
        {
            var protocolVersion = p_subscription.ProtocolVersion?.ToString();
            // E.g. version 1.2: the 1.1 and 1.2 flags are true and 1.3 is false, so paths are
            // added as the 1.2 type.
            bool isHigherOrEqualTo11 = p_subscription.ProtocolVersion >= Version.Parse("1.1"),
                isHigherOrEqualTo12 = p_subscription.ProtocolVersion >= Version.Parse("1.2"),
                isHigherOrEqualTo13 = p_subscription.ProtocolVersion >= Version.Parse("1.3");

            var notificationFactory = new DataSubscriptionsNotificationFactory(protocolVersion);
            var pathFactory = new DataSubscriptionsPathFactory(protocolVersion);
            var discreteDataFactory = new DiscreteDataFactory(protocolVersion);

            var notification = notificationFactory.Create(p_notification.MachineID, p_notification.MachineName, null, p_subscription.AssociatedId, p_subscription.ClientId);
            notification.RemoteEndpoint = p_endPoint;

            // Paths stay as the factory set them when the source has none; if every path is
            // filtered out, the result has an empty list.
            if (p_notification.Paths != null && p_notification.Paths.Count() > 0)
            {
                var paths = new List<DataSubscriptionsPath>();
                foreach (var nPath in p_notification.Paths)
                {
                    // A path is copied when the subscription lists no paths or lists this one;
                    // subscribing to ["1"] with source paths 1 and 2 keeps only path 1.
                    if (!(p_subscription.Paths != null && p_subscription.Paths.Any() && !p_subscription.Paths.Contains(nPath.Path)))
                    {
                        // The factory builds the path type for the requested version; these
                        // as-casts give the version-specific views used below, and yield null for
                        // other types.
                        var nPathNoRel = nPath as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath;
                        var discrete = discreteDataFactory.Create();
                        var path = pathFactory.Create(nPath.Path, discrete);
                        var pathNoRel = path as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath;
                        var pathNoRelOrSched = path as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Path.DataSubscriptionsPath;
                        var pathNoRelOrSchedOrModSt = path as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath;

                        // Only the discrete items the client streams are copied.
                        discrete.AddDataFrom(nPath.Discrete, p_subscription.StreamedDataSubscriptions);
                        path.Discrete = discrete;
                        // Only requested parameter names also present in the source are copied;
                        // without requested parameters the factory's value is kept.
                        if (p_subscription.Parameters != null && p_subscription.Parameters.Count > 0)
                        {
                            path.Parameters = new Dictionary<string, string>();
                            foreach (var param in p_subscription.Parameters)
                            {
                                if (nPath.Parameters != null && nPath.Parameters.ContainsKey(param.Name))
                                {
                                    path.Parameters.Add(param.Name, nPath.Parameters[param.Name]);
                                }
                            }
                        }
                        if (p_subscription.MacroVariables != null && p_subscription.MacroVariables.Count > 0)
                        {
                            path.MacroVariables = new Dictionary<string, string>();
                            foreach (var macroVar in p_subscription.MacroVariables)
                            {
                                if (nPath.MacroVariables != null && nPath.MacroVariables.ContainsKey(macroVar))
                                {
                                    path.MacroVariables.Add(macroVar, nPath.MacroVariables[macroVar]);
                                }
                            }
                        }
                        if (p_subscription.SystemVariables != null && p_subscription.SystemVariables.Count > 0)
                        {
                            path.SystemVariables = new Dictionary<string, string>();
                            foreach (var sysVar in p_subscription.SystemVariables)
                            {
                                if (nPath.SystemVariables != null && nPath.SystemVariables.ContainsKey(sysVar))
                                {
                                    path.SystemVariables.Add(sysVar, nPath.SystemVariables[sysVar]);
                                }
                            }
                        }
                        // With a tool list of T1 and T2 and an active tool T5, the tool id and
                        // both tool offsets are cleared from this client's copy.
                        if (p_subscription.ToolOffsetList != null && p_subscription.ToolOffsetList.Count > 0 && !p_subscription.ToolOffsetList.Contains(pathNoRelOrSchedOrModSt.Discrete.ToolId))
                        {
                            pathNoRelOrSchedOrModSt.Discrete.ToolId = null;
                            pathNoRelOrSchedOrModSt.Discrete.ToolDiameterOffset = null;
                            pathNoRelOrSchedOrModSt.Discrete.ToolLengthOffset = null;
                        }
                        // Same rule for work offsets: an active offset not in the client's list is
                        // cleared.
                        if (p_subscription.WorkOffsetList != null && p_subscription.WorkOffsetList.Count > 0 && !p_subscription.WorkOffsetList.Contains(pathNoRelOrSchedOrModSt.Discrete.WorkOffset))
                        {
                            pathNoRelOrSchedOrModSt.Discrete.WorkOffset = null;
                        }
                        // Named variables exist only from protocol 1.1 on, so older clients never
                        // receive them.
                        if (p_subscription.Variables != null && p_subscription.Variables.Count > 0 && isHigherOrEqualTo11)
                        {
                            pathNoRel.Variables = new Dictionary<string, string>();
                            foreach (var variable in p_subscription.Variables)
                            {
                                if (nPathNoRel.Variables != null && nPathNoRel.Variables.ContainsKey(variable))
                                {
                                    pathNoRel.Variables.Add(variable, nPathNoRel.Variables[variable]);
                                }
                            }
                        }

                        // The most specific view supported by the client's version is added.
                        paths.Add
                        (isHigherOrEqualTo13 ? pathNoRelOrSchedOrModSt :
                        isHigherOrEqualTo12 ? pathNoRelOrSched :
                        isHigherOrEqualTo11 ? (DataSubscriptionsPath)pathNoRel :
                        (DataSubscriptionsPath)path);
                    }
                }
                notification.Paths = paths;
            }

            return notification;
        }

        /// <summary>
        /// Builds the equipment's own subscription, which asks for every streamed item, at the
        /// given poll rate and the highest protocol version the protocol message lists, on an
        /// endpoint at IPAddress.None and the given port.
        /// </summary>
        public static void GetDxLocalSubscription(ushort p_ushPort, int p_iEquipmentId, string p_sEquipmentName, int p_iPollRate, out EndPoint p_oEndPoint, out DCIClientMachineSubscription p_oSubscription)
        {
            p_oEndPoint = new IPEndPoint(IPAddress.None, p_ushPort);
            // A protocol-versions response supplies the version list whose maximum is used.
            var protocol = new ProtocolVersionsFactory("1.0").Create(ADCIMessage.MessageIntent.Response);

            protocol.MachineID = p_iEquipmentId;
            protocol.MachineName = p_sEquipmentName;

            var protocolVersion = protocol.Versions.Max();

            // The DX service is itself the client of its local subscription, so its own requests
            // pass the processor's authentication check.
            p_oSubscription = new DCIClientMachineSubscription(protocol, new DCIClientSettings(p_oEndPoint) { AuthenticationStatus = DCIClientAuthenticated.Success }, 1000)
            {
                PollRate = p_iPollRate,
                ProtocolVersion = Version.Parse(protocolVersion),

                StreamedDataSubscriptions = DCIShared.GetAllSubscriptionItems(),
                Parameters = new List<Parameter>() { new Parameter() { Name = "1006", Size = "4", Axis = "X" } },

                IsSubscribed = true
            };
        }

        /// <summary>
        /// Merges every client's macro variables, parameters, system variables and variables into
        /// the local subscription, so the single local poll gathers everything any client
        /// requested. Each list becomes distinct and sorted.
        /// </summary>
        public static void AddListDataFromOtherSubscriptions(DCIClientMachineSubscription p_oSubscription, Dictionary<EndPoint, DCIClientMachineSubscription> p_dictSubscriptions)
        {
            var lstMacroVariables = p_dictSubscriptions != null ? p_dictSubscriptions.SelectMany(x => x.Value.MacroVariables ?? Enumerable.Empty<string>()).Distinct().OrderBy(x => x).ToList() : null;
            // Parameters are distinct by name; when two clients send the same name, the first one
            // met wins.
            var lstClientParameters = p_dictSubscriptions != null ? p_dictSubscriptions.SelectMany(x => x.Value.Parameters ?? Enumerable.Empty<Parameter>()).CoreDistinctBy(x => x.Name).OrderBy(x => x.Name).ToList() : null;
            var lstSystemVariables = p_dictSubscriptions != null ? p_dictSubscriptions.SelectMany(x => x.Value.SystemVariables ?? Enumerable.Empty<string>()).Distinct().OrderBy(x => x).ToList() : null;
            var lstVariables = p_dictSubscriptions != null ? p_dictSubscriptions.SelectMany(x => x.Value.Variables ?? Enumerable.Empty<string>()).Distinct().OrderBy(x => x).ToList() : null;

            if (p_oSubscription != null)
            {
                p_oSubscription.MacroVariables = p_oSubscription?.MacroVariables != null ? p_oSubscription?.MacroVariables?.Union(lstMacroVariables).OrderBy(x => x).ToList() : lstMacroVariables;
                // A client parameter replaces the local one with the same name; e.g. local 1006
                // plus client 1006 and 2000 ends with the client's 1006 and 2000, ordered by name.
                p_oSubscription.Parameters = p_oSubscription?.Parameters != null ? p_oSubscription?.Parameters?.Where(x => !lstClientParameters.Any(y => y.Name == x.Name)).Union(lstClientParameters).OrderBy(x => x.Name).ToList() : lstClientParameters;
                p_oSubscription.SystemVariables = p_oSubscription?.SystemVariables != null ? p_oSubscription?.SystemVariables?.Union(lstSystemVariables).OrderBy(x => x).ToList() : lstSystemVariables;
                p_oSubscription.Variables = p_oSubscription?.Variables != null ? p_oSubscription?.Variables?.Union(lstVariables).OrderBy(x => x).ToList() : lstVariables;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Waits out the rest of the pace: pace 1000 with 300 ms elapsed waits 700 ms, 1200 ms
        /// elapsed waits 0. A pace of 0 or less never waits. Returns 0 when the stop handle is set,
        /// WaitHandle.WaitTimeout otherwise.
        /// </summary>
        protected int processPaceWait(Stopwatch p_sw, WaitHandle[] p_arrWh, int p_nTaskPace)
        {
            var taskPaceCountDown = p_nTaskPace > 0 ? p_nTaskPace - p_sw.ElapsedMilliseconds : p_nTaskPace;
            if (taskPaceCountDown < 0) taskPaceCountDown = 0;

            return WaitHandle.WaitAny(p_arrWh, (int)taskPaceCountDown);
        }

        /// <summary>
        /// Each pass refreshes the shared notification and merges client requests, paced by
        /// m_nTaskPace; the same exit and fault handling as Run applies.
        /// </summary>
        protected void runLocalSub()
        {
            if (Role != DXRole.Source) return;
            CLogger.Equipment($"{m_sManagerName}: RunLocalSub (Thread #{Thread.CurrentThread.ManagedThreadId})...", m_sParentName, EntLog.DCI, m_sParentGuid);

            try
            {
                var waitHandles = new WaitHandle[] { m_hLocalSubStop };
                var stopWatch = new Stopwatch();

                while (true)
                {
                    stopWatch.Restart();
                    processLocalSubscriptionNotification();
                    m_hLocalSubThreadStarted.Set();

                    stopWatch.Stop();
                    if (processPaceWait(stopWatch, waitHandles, m_nTaskPace) == 0)
                    {
                        break;
                    }
                    Thread.Yield();
                }
            }
            catch (ThreadAbortException tae)
            {
                CLogger.Equipment("DCIManager.runLocalSub: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sParentName, EntLog.Error, m_sParentGuid);
            }
            catch (Exception e)
            {
                OnStateChange(new CThreadStateChangeArgs(DXEvent.Faulted));
                if (e is not ThreadAbortException)
                {
                    CLogger.Equipment(e, m_sParentName, EntLog.Error, m_sParentGuid);
                }
            }
            finally
            {
                m_hLocalSubThreadStarted.Reset();
            }
        }

        /// <summary>
        /// The pace is read on every pass, so a poll rate set by ProcessMessage applies at the next
        /// wait.
        /// </summary>
        protected void runClientSubs()
        {
            if (Role != DXRole.Source) return;
            CLogger.Equipment($"{m_sManagerName}: RunClientSubs (Thread #{Thread.CurrentThread.ManagedThreadId})...", m_sParentName, EntLog.DCI, m_sParentGuid);

            try
            {
                var waitHandles = new WaitHandle[] { m_hClientSubsStop };
                var stopWatch = new Stopwatch();

                while (true)
                {
                    stopWatch.Restart();
                    processClientSubscriptionNotifications(waitHandles);
                    m_hClientSubsThreadStarted.Set();

                    stopWatch.Stop();
                    if (processPaceWait(stopWatch, waitHandles, m_nTaskPaceClientSubs) == 0)
                    {
                        break;
                    }
                    Thread.Yield();
                }
            }
            catch (ThreadAbortException tae)
            {
                CLogger.Equipment("DCIManager.runClientSubs: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sParentName, EntLog.Error, m_sParentGuid);
            }
            catch (Exception e)
            {
                OnStateChange(new CThreadStateChangeArgs(DXEvent.Faulted));
                if (e is not ThreadAbortException)
                {
                    CLogger.Equipment(e, m_sParentName, EntLog.Error, m_sParentGuid);
                }
            }
            finally
            {
                m_hClientSubsThreadStarted.Reset();
            }
        }

        /// <summary>
        /// Runs the cacher about once a second; the fixed 1000 ms pace only bounds how often the
        /// polling intervals are checked.
        /// </summary>
        protected void runCacher()
        {
            if (Role != DXRole.Source) return;
            CLogger.Equipment($"{m_sManagerName}: RunCacher...", m_sParentName, EntLog.DCI, m_sParentGuid);

            try
            {
                var waitHandles = new WaitHandle[] { m_hCacherStop };
                var stopWatch = new Stopwatch();

                while (true)
                {
                    stopWatch.Restart();
                    processCacher(m_oLocalSubData, m_oLocalSubEndPoint, true);
                    m_hCacherThreadStarted.Set();

                    stopWatch.Stop();
                    if (processPaceWait(stopWatch, waitHandles, 1000) == 0)
                    {
                        break;
                    }
                    Thread.Yield();
                }
            }
            catch (ThreadAbortException tae)
            {
                CLogger.Equipment("DCIManager.runCacher: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sParentName, EntLog.Error, m_sParentGuid);
            }
            catch (Exception e)
            {
                OnStateChange(new CThreadStateChangeArgs(DXEvent.Faulted));
                if (e is not ThreadAbortException)
                {
                    CLogger.Equipment(e, m_sParentName, EntLog.Error, m_sParentGuid);
                }
            }
            finally
            {
                m_hCacherThreadStarted.Reset();
            }
        }

        /// <summary>
        /// Creates the program scanners when none exist; once they do, each 1000 ms pass only
        /// checks the list.
        /// </summary>
        public void runProgramScanner()
        {
            if (Role != DXRole.Source) return;
            CLogger.Equipment($"{m_sManagerName}: RunProgramScanner...", m_sParentName, EntLog.DCI, m_sParentGuid);

            try
            {
                var waitHandles = new WaitHandle[] { m_hProgramScannerStop };
                var stopWatch = new Stopwatch();

                while (true)
                {
                    stopWatch.Restart();
                    processProgramScanner(m_oLocalSubData, m_oLocalSubEndPoint, true);
                    m_hProgramScannerThreadStarted.Set();

                    stopWatch.Stop();
                    if (processPaceWait(stopWatch, waitHandles, 1000) == 0)
                    {
                        break;
                    }
                    Thread.Yield();
                }
            }
            catch (ThreadAbortException tae)
            {
                CLogger.Equipment("DCIManager.runProgramScanner: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sParentName, EntLog.Error, m_sParentGuid);
            }
            catch (Exception e)
            {
                OnStateChange(new CThreadStateChangeArgs(DXEvent.Faulted));
                if (e is not ThreadAbortException)
                {
                    CLogger.Equipment(e, m_sParentName, EntLog.Error, m_sParentGuid);
                }
            }
            finally
            {
                m_hProgramScannerThreadStarted.Reset();
            }
        }

        /// <summary>
        /// Checks for new playbacks about once a second.
        /// </summary>
        public void runConstant()
        {
            if (Role != DXRole.Source) return;
            CLogger.Equipment($"{m_sManagerName}: RunConstant (Thread #{Thread.CurrentThread.ManagedThreadId})...", m_sParentName, EntLog.DCI, m_sParentGuid);

            try
            {
                var waitHandles = new WaitHandle[] { m_hConstantStop };
                var stopWatch = new Stopwatch();

                while (true)
                {
                    stopWatch.Restart();
                    processPlaybacks();
                    m_hConstantThreadStarted.Set();

                    stopWatch.Stop();
                    if (processPaceWait(stopWatch, waitHandles, 1000) == 0)
                    {
                        break;
                    }
                    Thread.Yield();
                }
            }
            catch (ThreadAbortException tae)
            {
                CLogger.Equipment("DCIManager.runConstant: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sParentName, EntLog.Error, m_sParentGuid);
            }
            catch (Exception e)
            {
                OnStateChange(new CThreadStateChangeArgs(DXEvent.Faulted));
                if (e is not ThreadAbortException)
                {
                    CLogger.Equipment(e, m_sParentName, EntLog.Error, m_sParentGuid);
                }
            }
            finally
            {
                m_hConstantThreadStarted.Reset();
            }
        }

        /// <summary>
        /// A thread that is Unstarted or waiting is reused by clearing its stop handle. Any other
        /// live thread is aborted and replaced. Only a new thread gets a freshly built local
        /// subscription.
        /// </summary>
        protected void startLocalSub()
        {
            if (m_tLocalSubTask != null)
            {
                if (m_tLocalSubTask.ThreadState == System.Threading.ThreadState.Unstarted ||
                    m_tLocalSubTask.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    m_hLocalSubStop.Reset();
                    return;
                }
                else
                {
                    if (m_tLocalSubTask.ThreadState != System.Threading.ThreadState.Stopped)
                    {
                        m_tLocalSubTask.Abort();
                    }
                    m_tLocalSubTask = null;
                }
            }

            // Rebuilt from the current pace and equipment identity before the thread that reads it
            // starts.
            GetDxLocalSubscription(m_ushPort, m_equipmentId, m_equipmentName, m_nTaskPace, out m_oLocalSubEndPoint, out m_oLocalSubData);
            m_tLocalSubTask = new Thread(runLocalSub)
            { Name = m_sParentName + " " + m_sParentGuid + " (Local Subscription)" };
            // Cleared before Start so the new thread doesn't exit at its first wait because of an
            // earlier stop request.
            m_hLocalSubStop.Reset();
            m_tLocalSubTask.Start();
            // Marks the worker as started; stopLocalSub resets it.
            m_hLocalSubStart.Set();
            CLogger.Equipment($"{m_sManagerName}: Started (Local Subscription)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same reuse-or-replace rule as startLocalSub, with no state to rebuild.
        /// </summary>
        protected void startClientSubs()
        {
            if (m_tClientSubsTask != null)
            {
                if (m_tClientSubsTask.ThreadState == System.Threading.ThreadState.Unstarted ||
                    m_tClientSubsTask.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    m_hClientSubsStop.Reset();
                    return;
                }
                else
                {
                    if (m_tClientSubsTask.ThreadState != System.Threading.ThreadState.Stopped)
                    {
                        m_tClientSubsTask.Abort();
                    }
                    m_tClientSubsTask = null;
                }
            }

            m_tClientSubsTask = new Thread(runClientSubs)
            { Name = m_sParentName + " " + m_sParentGuid + " (Client Subscriptions)" };
            m_hClientSubsStop.Reset();
            m_tClientSubsTask.Start();
            m_hClientSubsStart.Set();
            CLogger.Equipment($"{m_sManagerName}: Started (Client Subscriptions)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same reuse-or-replace rule; the cacher reads m_oLocalSubData, so startLocalSub must have
        /// run.
        /// </summary>
        protected void startCacher()
        {
            if (m_tCacherTask != null)
            {
                if (m_tCacherTask.ThreadState == System.Threading.ThreadState.Unstarted ||
                    m_tCacherTask.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    m_hCacherStop.Reset();
                    return;
                }
                else
                {
                    if (m_tCacherTask.ThreadState != System.Threading.ThreadState.Stopped)
                    {
                        m_tCacherTask.Abort();
                    }
                    m_tCacherTask = null;
                }
            }

            m_tCacherTask = new Thread(runCacher)
            { Name = m_sParentName + " " + m_sParentGuid + " (Cacher)" };
            m_hCacherStop.Reset();
            m_tCacherTask.Start();
            m_hCacherStart.Set();
            CLogger.Equipment($"{m_sManagerName}: Started (Cacher)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same reuse-or-replace rule; the scanner also reads m_oLocalSubData.
        /// </summary>
        protected void startProgramScanner()
        {
            if (m_tProgramScannerTask != null)
            {
                if (m_tProgramScannerTask.ThreadState == System.Threading.ThreadState.Unstarted ||
                    m_tProgramScannerTask.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    m_hProgramScannerStop.Reset();
                    return;
                }
                else
                {
                    if (m_tProgramScannerTask.ThreadState != System.Threading.ThreadState.Stopped)
                    {
                        m_tProgramScannerTask.Abort();
                    }
                    m_tProgramScannerTask = null;
                }
            }

            m_tProgramScannerTask = new Thread(runProgramScanner)
            { Name = m_sParentName + " " + m_sParentGuid + " (Program Scanner)" };
            m_hProgramScannerStop.Reset();
            m_tProgramScannerTask.Start();
            m_hProgramScannerStart.Set();
            CLogger.Equipment($"{m_sManagerName}: Started (Program Scanner)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same reuse-or-replace rule for the playback thread.
        /// </summary>
        protected void startConstant()
        {
            if (m_tConstantTask != null)
            {
                if (m_tConstantTask.ThreadState == System.Threading.ThreadState.Unstarted ||
                    m_tConstantTask.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    m_hConstantStop.Reset();
                    return;
                }
                else
                {
                    if (m_tConstantTask.ThreadState != System.Threading.ThreadState.Stopped)
                    {
                        m_tConstantTask.Abort();
                    }
                    m_tConstantTask = null;
                }
            }

            m_tConstantTask = new Thread(runConstant)
            { Name = m_sParentName + " " + m_sParentGuid + " (Constant)" };
            m_hConstantStop.Reset();
            m_tConstantTask.Start();
            m_hConstantStart.Set();
            CLogger.Equipment($"{m_sManagerName}: Started (Constant)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Signals the stop handle, gives the thread 100 ms to finish its current wait, then aborts
        /// it.
        /// </summary>
        protected void stopLocalSub()
        {
            m_hLocalSubStop?.Set();
            if (m_tLocalSubTask != null && (m_tLocalSubTask.ThreadState != System.Threading.ThreadState.Stopped || m_tLocalSubTask.ThreadState != System.Threading.ThreadState.StopRequested))
            {
                if (!m_tLocalSubTask.Join(100))
                {
                    m_tLocalSubTask.Abort();
                }
            }
            m_hLocalSubStart?.Reset();
            CLogger.Equipment($"{m_sManagerName}: Stopped (Local Subscription)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same stop sequence for the client-subscription thread.
        /// </summary>
        protected void stopClientSubs()
        {
            m_hClientSubsStop?.Set();
            if (m_tClientSubsTask != null && (m_tClientSubsTask.ThreadState != System.Threading.ThreadState.Stopped || m_tClientSubsTask.ThreadState != System.Threading.ThreadState.StopRequested))
            {
                if (!m_tClientSubsTask.Join(100))
                {
                    m_tClientSubsTask.Abort();
                }
            }
            m_hClientSubsStart?.Reset();
            CLogger.Equipment($"{m_sManagerName}: Stopped (Client Subscriptions)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same stop sequence for the cacher; a refresh taking longer than 100 ms is aborted
        /// mid-call.
        /// </summary>
        protected void stopCacher()
        {
            m_hCacherStop?.Set();
            if (m_tCacherTask != null && (m_tCacherTask.ThreadState != System.Threading.ThreadState.Stopped || m_tCacherTask.ThreadState != System.Threading.ThreadState.StopRequested))
            {
                if (!m_tCacherTask.Join(100))
                {
                    m_tCacherTask.Abort();
                }
            }
            m_hCacherStart?.Reset();
            CLogger.Equipment($"{m_sManagerName}: Stopped (Cacher)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same stop sequence for the program scanner thread.
        /// </summary>
        protected void stopProgramScanner()
        {
            m_hProgramScannerStop?.Set();
            if (m_tProgramScannerTask != null && (m_tProgramScannerTask.ThreadState != System.Threading.ThreadState.Stopped || m_tProgramScannerTask.ThreadState != System.Threading.ThreadState.StopRequested))
            {
                if (!m_tProgramScannerTask.Join(100))
                {
                    m_tProgramScannerTask.Abort();
                }
            }
            m_hProgramScannerStart?.Reset();
            CLogger.Equipment($"{m_sManagerName}: Stopped (Program Scanner)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        /// <summary>
        /// Same stop sequence for the playback thread.
        /// </summary>
        protected void stopConstant()
        {
            m_hConstantStop?.Set();
            if (m_tConstantTask != null && (m_tConstantTask.ThreadState != System.Threading.ThreadState.Stopped || m_tConstantTask.ThreadState != System.Threading.ThreadState.StopRequested))
            {
                if (!m_tConstantTask.Join(100))
                {
                    m_tConstantTask.Abort();
                }
            }
            m_hConstantStart?.Reset();
            CLogger.Equipment($"{m_sManagerName}: Stopped (Constant)...", m_sParentName, EntLog.DCI, m_sParentGuid);
        }

        protected virtual string getMTConnectUri(string p_sHost, ushort p_ushPort, string p_sDeviceName)
        {
            return $"http://{p_sHost}:{p_ushPort}{(!string.IsNullOrEmpty(p_sDeviceName) ? $"/{p_sDeviceName}" : "")}/current";
        }

        /// <summary>
        /// Queries the agent at that URI for its version while CreateSource runs; the returned
        /// error text is ignored, and the factory picks the strategy from the version it got.
        /// </summary>
        protected virtual IDCIMessageProcess determineMessageStrategy(IEnumerable<Elleza.DX.Common.WCF.DataContracts.CStringDictionaryWDC> p_maps, string p_sHost, ushort p_ushPort, string p_sDeviceName)
        {
            var strategyFactory = new MTConnectDCIStrategyFactory();
            var errMsg = string.Empty;
            var mtcVersion = MTConnectHelper.GetMTConnectVersion(getMTConnectUri(p_sHost, p_ushPort, p_sDeviceName), out errMsg, out _);
            return strategyFactory.CreateMTConnectDCIStrategy(p_maps, p_sHost, p_ushPort, p_sDeviceName, mtcVersion, m_sParentName, m_sParentGuid);
        }

        /// <summary>
        /// Starts each new playback for this equipment once. A snapshot of the playback table is
        /// iterated in parallel; IsInitialized marks a playback as handled, so later passes skip
        /// it. When all its tasks end, the playback is marked complete and removed from the table.
        /// </summary>
        protected void processPlaybacks()
        {
            var requestedPlaybacks = new Dictionary<EndPoint, DCIClientMachinePlayback>(DCIPlaybackManager.Playbacks);
            Parallel.ForEach(requestedPlaybacks, kvp =>
            {
                var endPoint = kvp.Key;
                var playback = kvp.Value;

                if (playback.MachineID != m_equipmentId)
                {
                    return;
                }

                if (!playback.IsInitialized)
                {
                    playback.IsInitialized = true;

                    // The format writes the stored DateTime as is, with T and Z as literal
                    // characters; no UTC conversion is done.
                    var reqPars = new Dictionary<string, List<string>>()
                    {
                        { "StartDateTime", new List<string>() { playback.StartDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ") } },
                        { "StopDateTime", new List<string>() { playback.StopDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ") } },
                        { "EquipmentId", new List<string>() { playback.MachineID.ToString() } }
                    };

                    var tasks = new List<Task>();

                    // A buffered playback uses one combined task; otherwise retrieval and the
                    // pipeline to the endpoint run as two tasks.
                    if (playback.IsBuffered)
                    {
                        tasks.Add(new PlaybackBufferedRetrieverTask(playback, reqPars, endPoint));
                    }
                    else
                    {
                        tasks.Add(new PlaybackRetrieverTask(playback, reqPars));
                        tasks.Add(new PlaybackPipelineTask(playback, endPoint));
                    }

                    Task.WhenAll(tasks).ContinueWith(t =>
                    {
                        playback.IsComplete = true;
                        DCIPlaybackManager.Playbacks.Remove(endPoint);
                        playback = null;
                    });
                }
            });
        }

        protected void processClientSubscriptionNotifications(WaitHandle[] p_arrWh)
        {
            // Iterates a copy so that subscriptions added or removed meanwhile can't break the
            // enumeration.
            var subscriptionCopy = new Dictionary<EndPoint, DCIClientMachineSubscription>(DCISubscriptionManager.Subscriptions);
            foreach (var subPair in subscriptionCopy)
            {
                var subEndPoint = subPair.Key;
                var subData = subPair.Value;
                processClientSubscriptionNotification(subData, subEndPoint);
            }
        }

        /// <summary>
        /// Merged client lists apply to the local subscription's next request, not this one.
        /// </summary>
        protected void processLocalSubscriptionNotification()
        {
            processSubscriptionNotification(m_oLocalSubData, m_oLocalSubEndPoint, true);
            AddListDataFromOtherSubscriptions(m_oLocalSubData, DCISubscriptionManager.Subscriptions);
        }

        /// <summary>
        /// Refreshes or copies the shared notification and publishes it. The local path (queue flag
        /// set) or an empty cache fetches a new notification under the write lock; otherwise a
        /// per-client copy is built. Failures become an error message published to the endpoint.
        /// </summary>
        protected void processSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endPoint, bool p_shouldQueueNotification = false)
        {
            if (p_subscription.MachineID != m_equipmentId)
            {
                return;
            }

            DataSubscriptionsNotification notification = null;
            var errMsg = null as string;
            List<LicenseFeature> licenses = null;

            var machineId = -1;
            var machineName = string.Empty;

            var version = p_subscription.ProtocolVersion?.ToString();
            // A subscription without a protocol version gets nothing, not even an error.
            if (version == null)
            {
                return;
            }

            try
            {
                if (p_shouldQueueNotification || m_oLocalSubDataCache == null)
                {
                    // Only the write lock prevents two threads from replacing the shared cache at
                    // once.
                    m_oSubscriptionLock.EnterWriteLock();
                    try
                    {
                        m_oLocalSubDataCache = m_dciProcessor.GetSubscriptionNotification(p_subscription, p_endPoint, version);
                    }
                    finally
                    {
                        m_oSubscriptionLock.ExitWriteLock();
                    }
                }
                machineId = m_oLocalSubDataCache.MachineID;
                machineName = m_oLocalSubDataCache.MachineName;

                if (p_shouldQueueNotification)
                {
                    m_oSubscriptionLock.EnterReadLock();
                    try
                    {
                        notification = m_oLocalSubDataCache;
                    }
                    finally
                    {
                        m_oSubscriptionLock.ExitReadLock();
                    }
                }
                else
                {
                    notification = CopyNotificationFromSubscription(m_oLocalSubDataCache, p_subscription, p_endPoint);
                }
            }
            catch (Exception e)
            {
                // On failure the error is reported under the subscription's machine id and the
                // parent's name, since no notification exists.
                errMsg = $"Could not return the subscribed data for equipment {m_sParentName}. ERROR: {e.Message}";
                machineId = p_subscription.MachineID;
                machineName = m_sParentName;
            }

            // The queue flag is set only for the local subscription with storage enabled while a
            // program is running; e.g. storage on and no program running publishes without
            // queueing.
            if (validateSubscriptionLicense(notification, licenses, version, ref errMsg, m_bEnableDCIDataStorage && p_shouldQueueNotification && notification != null && notification.IsProgramRunning))
            {
                try
                {
                    if (p_shouldQueueNotification)
                    {
                        // The upload carries the first path's current and previous work offsets
                        // from the offset caches.
                        Task.Run(() =>
                        {
                            var workOffsets = m_oLocalWorkOffsetsCurrentCache?.Paths?.FirstOrDefault()?.Offsets;
                            var previousWorkOffsets = m_oLocalWorkOffsetsPreviousCache?.Paths?.FirstOrDefault()?.Offsets;
                            DCIMessageEventUploader.QueueUploadMessage(notification, version, notification.IsProgramRunning, workOffsets, previousWorkOffsets);
                        }); //Queue sent DCI Messages to be uploaded to VMS
                    }
                }
                catch (Exception ex)
                {
                    CLogger.Equipment($"{m_sManagerName}: An error occurred while queueing a notification: {ex.Message}{Environment.NewLine}{ex.StackTrace}", m_sParentName, EntLog.DCI);
                }
            }

            // With no notification a new Guid is used as the originating id of the error.
            var errMsgId = notification?.MessageId ?? Guid.NewGuid();
            publishDCIError(errMsg, machineId, machineName, p_endPoint, errMsgId, version);

            //Only subscribe to data if an equipment has license to see the data
            if (notification != null && notification.LicenseFeature != LicenseFeature.None && licenses != null && !licenses.Any(x => notification.LicenseFeature.HasFlag(x)))
            {
                publishDCIUnsubscribe(notification, p_subscription, p_endPoint, version);
            }
        }

        /// <summary>
        /// Only copies what the local thread cached; nothing is fetched here. When the cache is
        /// empty nothing is published, because validation returns false for a null notification.
        /// </summary>
        protected void processClientSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endPoint)
        {
            if (p_subscription.MachineID != m_equipmentId)
            {
                return;
            }

            DataSubscriptionsNotification notification = null;
            var errMsg = null as string;
            List<LicenseFeature> licenses = null;

            var version = p_subscription.ProtocolVersion?.ToString();
            if (version == null)
            {
                return;
            }

            if (m_oLocalSubDataCache != null)
            {
                notification = CopyNotificationFromSubscription(m_oLocalSubDataCache, p_subscription, p_endPoint);
            }

            validateSubscriptionLicense(notification, licenses, version, ref errMsg, false);
        }

        /// <summary>
        /// On the first pass sends and logs one of each startup request; on every pass refreshes
        /// each cache whose interval has elapsed. Errors from either step are logged, and the next
        /// pass tries again.
        /// </summary>
        protected void processCacher(DCIClientMachineSubscription p_subscription, EndPoint p_endPoint, bool p_shouldQueueNotification = false)
        {
            if (p_subscription.MachineID != m_equipmentId)
            {
                return;
            }

            var version = p_subscription.ProtocolVersion?.ToString();
            if (version == null)
            {
                return;
            }

            try
            {
                //The below condition will only be true on start - when each process is checked for their connections
                //  using their pre process check. Therefore, they will then be marked as run.
                if (!m_bOnStartCheckDCIRun)
                    processAndPrintDCIRequests(p_subscription, p_endPoint, version, p_subscription.MachineID, p_subscription.MachineName);
            }
            catch (Exception ex)
            {
                CLogger.Equipment($"{m_sManagerName}: An error occurred while processing and printing startup DCI requests: {ex.Message}{Environment.NewLine}{ex.StackTrace}", m_sParentName, EntLog.DCI);
            }

            try
            {
                // The caches are refreshed at the configured polling intervals (milliseconds); 0 turns one off.
                if (m_nPollingCNCProgram > 0 && (DateTime.Now - m_oCNCProgramLastUpdate).TotalMilliseconds >= m_nPollingCNCProgram)
                    processCacheUpdateForCNCProgram(p_subscription);
                // E.g. an interval of 30000 with the last refresh 10 s ago is skipped; at 31 s the
                // offsets are fetched again. A failed refresh leaves the time unchanged, so it
                // retries on the next pass.
                if (m_nPollingToolOffsets > 0 && (DateTime.Now - m_oToolOffsetsLastUpdate).TotalMilliseconds >= m_nPollingToolOffsets)
                    processCacheUpdateForToolOffsets(p_subscription);
                if (m_nPollingWorkOffsets > 0 && (DateTime.Now - m_oWorkOffsetsLastUpdate).TotalMilliseconds >= m_nPollingWorkOffsets)
                    processCacheUpdateForWorkOffsets(p_subscription);
            }
            catch (Exception ex)
            {
                CLogger.Equipment($"{m_sManagerName}: An error occurred while updating the DCI caches: {ex.Message}", m_sParentName, EntLog.DCI);
            }
        }

        /// <summary>
        /// Builds one scanner per strategy the first time the list is empty; the CNC program lock
        /// keeps this from changing the list while program changes are being scanned.
        /// </summary>
        protected void processProgramScanner(DCIClientMachineSubscription p_subscription, EndPoint p_endPoint, bool p_shouldQueueNotification = false)
        {
            if (p_subscription.MachineID != m_equipmentId)
            {
                return;
            }

            try
            {
                m_oCNCProgramLock.EnterWriteLock();
                try
                {
                    // With no strategies the list stays empty and this check runs again on every
                    // pass.
                    if (m_dciProgramScanners == null || !m_dciProgramScanners.Any())
                    {
                        foreach (var process in m_dciProcesses)
                        {
                            m_dciProgramScanners.Add(DCIProgramScannerFactory.CreateProgramScanner(process, m_equipmentName));
                        }
                    }
                }
                finally
                {
                    m_oCNCProgramLock.ExitWriteLock();
                }
            }
            catch (Exception ex)
            {
                CLogger.Equipment($"{m_sManagerName}: An error occurred while creating DCI program scanners: {ex.Message}{Environment.NewLine}{ex.StackTrace}", m_sParentName, EntLog.DCI);
            }
        }

        /// <summary>
        /// Asks for the active program number first and fetches the full program only when it
        /// differs from the last one or is null; then it diffs the new program against the old.
        /// Error responses are thrown as connection exceptions for processCacher to log.
        /// </summary>
        protected void processCacheUpdateForCNCProgram(DCIClientMachineSubscription p_subscription)
        {
            var version = p_subscription.ProtocolVersion?.ToString();
            if (m_oLocalSubDataCache == null)
            {
                return;
            }

            var machineId = m_oLocalSubDataCache.MachineID;
            var machineName = m_oLocalSubDataCache.MachineName;

            m_oCNCProgramLock.EnterWriteLock();
            try
            {
                string sCacheCNCMainProgram = null;
                var factory = new CNCProgramRequestFactory(version);
                var progIdRequest = new CNCProgramNumberRequestFactory(version).Create(machineId, machineName, p_subscription.Paths, p_subscription.AssociatedId, p_subscription.ClientId);
                // The previous name is shifted on every call, so a change is detected only once,
                // on the first call after the program number changes.
                m_sCNCProgramMainNamePreviousCache = m_sCNCProgramMainNameCurrentCache;
                var progIdFromResponse = m_dciProcessor.ProcessRequest(progIdRequest, p_subscription.AssociatedSettings, version, false);
                if (progIdFromResponse is not null)
                {
                    if (progIdFromResponse is Error)
                        throw new Elleza.DX.Common.CConnectionException((progIdFromResponse as Error).Message);

                    m_sCNCProgramMainNameCurrentCache = ((CNCProgramNumberResponse)progIdFromResponse).Paths.FirstOrDefault()?.ProgramIdentifier;
                    // E.g. "O100" before and "O200" now fetches the program; a null identifier
                    // fetches it on every call. The refresh time is set only after a fetch, so
                    // while the program is unchanged the number is queried on every cacher pass.
                    if (m_sCNCProgramMainNameCurrentCache != m_sCNCProgramMainNamePreviousCache || m_sCNCProgramMainNameCurrentCache == null)
                    {
                        // sCacheCNCMainProgram is still null here, so the request names no
                        // program.
                        var request = factory.Create(sCacheCNCMainProgram, machineId, machineName, p_subscription.Paths, p_subscription.AssociatedId, p_subscription.ClientId);
                        m_oLocalCNCProgramPreviousCache = m_oLocalCNCProgramCurrentCache;
                        var response = m_dciProcessor.ProcessRequest(request, p_subscription.AssociatedSettings, version, false);

                        if (response is Error)
                            throw new Elleza.DX.Common.CConnectionException((response as Error).Message);

                        m_oLocalCNCProgramCurrentCache = (CNCProgramResponse)response;
                        m_oCNCProgramLastUpdate = DateTime.Now;

                        processCNCProgramChanges(version);
                    }
                }
            }
            finally
            {
                m_oCNCProgramLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Records the active work offset, shifts the current cache to previous, fetches all work
        /// offsets and diffs them; the shift happens before the request, so after a failed request
        /// both fields hold the same response.
        /// </summary>
        protected void processCacheUpdateForWorkOffsets(DCIClientMachineSubscription p_subscription)
        {
            var version = p_subscription.ProtocolVersion?.ToString();
            if (m_oLocalSubDataCache == null)
            {
                return;
            }

            var machineId = m_oLocalSubDataCache.MachineID;
            var machineName = m_oLocalSubDataCache.MachineName;

            m_oWorkOffsetsLock.EnterWriteLock();
            try
            {
                m_sActiveWorkOffset = m_oLocalSubDataCache.Paths?.FirstOrDefault()?.Discrete?.WorkOffset;
                var request = new WorkOffsetsRequestFactory(version).Create(machineId, machineName, p_subscription.Paths, null, p_subscription.AssociatedId, p_subscription.ClientId);
                m_oLocalWorkOffsetsPreviousCache = m_oLocalWorkOffsetsCurrentCache;
                var response = m_dciProcessor.ProcessRequest(request, p_subscription.AssociatedSettings, version, false);

                if (response is Error)
                    throw new Elleza.DX.Common.CConnectionException((response as Error).Message);

                m_oLocalWorkOffsetsCurrentCache = (WorkOffsetsResponse)response;
                m_oWorkOffsetsLastUpdate = DateTime.Now;

                processWorkOffsetsChanges(version);
            }
            finally
            {
                m_oWorkOffsetsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same sequence for tool offsets: shift, fetch, store, diff; error responses are thrown
        /// for processCacher to log.
        /// </summary>
        protected void processCacheUpdateForToolOffsets(DCIClientMachineSubscription p_subscription)
        {
            var version = p_subscription.ProtocolVersion?.ToString();
            if (m_oLocalSubDataCache == null)
            {
                return;
            }

            var machineId = m_oLocalSubDataCache.MachineID;
            var machineName = m_oLocalSubDataCache.MachineName;

            m_oToolOffsetsLock.EnterWriteLock();
            try
            {
                var request = new ToolOffsetsRequestFactory(version).Create(machineId, machineName, p_subscription.Paths, null, p_subscription.AssociatedId, p_subscription.ClientId);
                m_oLocalToolOffsetsPreviousCache = m_oLocalToolOffsetsCurrentCache;
                var response = m_dciProcessor.ProcessRequest(request, p_subscription.AssociatedSettings, version, false);

                if (response is Error)
                    throw new Elleza.DX.Common.CConnectionException((response as Error).Message);

                m_oLocalToolOffsetsCurrentCache = (ToolOffsetsResponse)response;
                m_oToolOffsetsLastUpdate = DateTime.Now;

                processToolOffsetsChanges(version);
            }
            finally
            {
                m_oToolOffsetsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Sends one of each startup request in order and logs every request and response. The
        /// offset and program responses seed the Previous caches so the first periodic refresh has
        /// something to diff. The first exception skips the rest.
        /// </summary>
        protected void processAndPrintDCIRequests(DCIClientMachineSubscription p_subscription, EndPoint p_endPoint, string p_version, int p_machineId, string p_machineName)
        {
            try
            {
                var licenseFeatures = SLicenseBroker.GetEquipmentLicenseFeatures(p_machineId.ToString());
                var prtHelper = new ProtocolHelper();
                var cfRequestFactory = new CNCProgramRequestFactory(p_version);
                var poRequestFactory = new PositionsRequestFactory(p_version);
                var siRequestFactory = new SystemInfoRequestFactory(p_version);
                var toRequestFactory = new ToolOffsetsRequestFactory(p_version);
                var woRequestFactory = new WorkOffsetsRequestFactory(p_version);

                var cfRequest = cfRequestFactory.Create(string.Empty, p_machineId, p_machineName, p_subscription.Paths, "", "");
                var poRequest = poRequestFactory.Create(p_machineId, p_machineName, p_subscription.Paths, "", "");
                var siRequest = siRequestFactory.Create(p_machineId, p_machineName);
                var toRequest = toRequestFactory.Create(p_machineId, p_machineName, p_subscription.Paths, null, "", "");
                var woRequest = woRequestFactory.Create(p_machineId, p_machineName, p_subscription.Paths, null, "", "");
                // The subscription notification is built directly; it is only printed, since
                // processAndPrintDCIRequest processes Request-intent messages only.
                var dsRequest = m_dciProcessor.GetSubscriptionNotification(p_subscription, p_endPoint, p_version);

                processAndPrintDCIRequest(siRequest, p_endPoint, licenseFeatures, prtHelper, p_version, "System Info");
                processAndPrintDCIRequest(poRequest, p_endPoint, licenseFeatures, prtHelper, p_version, "Positions");
                // The as-cast gives null when the response is an Error.
                m_oLocalWorkOffsetsPreviousCache = processAndPrintDCIRequest(woRequest, p_endPoint, licenseFeatures, prtHelper, p_version, "Work Offsets") as WorkOffsetsResponse;
                m_oLocalToolOffsetsPreviousCache = processAndPrintDCIRequest(toRequest, p_endPoint, licenseFeatures, prtHelper, p_version, "Tool Offsets") as ToolOffsetsResponse;
                m_oLocalCNCProgramPreviousCache = processAndPrintDCIRequest(cfRequest, p_endPoint, licenseFeatures, prtHelper, p_version, "CNC Program") as CNCProgramResponse;
                processAndPrintDCIRequest(dsRequest, p_endPoint, licenseFeatures, prtHelper, p_version, "Data Subscription");
            }
            catch (Exception ex)
            {
                CLogger.Equipment($"{m_sManagerName}: An error occurred while processing and printing startup DCI requests: {ex.Message}{Environment.NewLine}{ex.StackTrace}", m_sParentName, EntLog.DCI);
            }

            // Set outside the try, so the startup dump runs only once per manager, even when it
            // failed.
            m_bOnStartCheckDCIRun = true;
        }

        /// <summary>
        /// Checks its inputs and license, logs the message, and for Request-intent messages
        /// processes it and logs the response. Empty offsets are stripped first. Returns null for
        /// other intents, or the response, which may be an Error.
        /// </summary>
        protected ADCIMessage processAndPrintDCIRequest(ADCIMessage p_oRequest, EndPoint p_oEndPoint, List<LicenseFeature> p_lstLicenseFeatures, ProtocolHelper p_oProtocolHelper, string p_version, string p_sMessageLabel)
        {
            if (p_oRequest == null)
            {
                throw new ArgumentNullException(nameof(p_oRequest), "Request cannot be null.");
            }

            if (p_oEndPoint == null)
            {
                throw new ArgumentNullException(nameof(p_oEndPoint), "EndPoint cannot be null.");
            }

            if (string.IsNullOrEmpty(p_version))
            {
                throw new ArgumentNullException(nameof(p_version), "Version cannot be null or an empty string.");
            }

            // Version.TryParse needs at least major and minor: "1.2" passes, "1" fails.
            if (!Version.TryParse(p_version, out _))
            {
                throw new ArgumentException($"Version \"{p_version}\" is not a valid version.", nameof(p_version));
            }

            // Same license rule as ProcessMessage, but an unlicensed request throws and ends the
            // caller's startup sequence.
            if (p_oRequest.LicenseFeature != LicenseFeature.None && !p_lstLicenseFeatures.Any(x => p_oRequest.LicenseFeature.HasFlag(x)))
            {
                throw new Exception($"Equipment {m_sParentName} is not licensed for the {p_oRequest.LicenseFeature.GetDescription()} feature. Cannot process and print startup {p_sMessageLabel}.");
            }

            var resp = default(ADCIMessage);
            var printStr = string.Empty;

            if (p_oProtocolHelper == null)
            {
                p_oProtocolHelper = new ProtocolHelper();
            }

            p_oRequest.RemoteEndpoint = p_oEndPoint;
            CLogger.Equipment($"{m_sManagerName}: Sending Initial {p_sMessageLabel} check...", m_sParentName, EntLog.DCI);

            printStr = p_oProtocolHelper.PrintMessage(p_oProtocolHelper.CreateMessageAsBuf(p_oRequest, Guid.Empty, p_version));
            CLogger.Equipment(printStr, m_sParentName, EntLog.DCI);
            if (p_oRequest.MsgIntent == ADCIMessage.MessageIntent.Request)
            {
                resp = m_dciProcessor.ProcessRequest(p_oRequest, m_oLocalSubData?.AssociatedSettings, p_version);

                if (resp is ToolOffsetsResponse)
                {
                    m_dciProcessor.RemoveEmptyToolOffsets(resp, p_version);
                }

                if (resp is WorkOffsetsResponse)
                {
                    m_dciProcessor.RemoveEmptyWorkOffsets(resp, p_version);
                }

                printStr = p_oProtocolHelper.PrintMessage(p_oProtocolHelper.CreateMessageAsBuf(resp, p_oRequest.MessageId, p_version));
                if (resp is Error)
                {
                    CLogger.Equipment($"{m_sManagerName}: Initial {p_sMessageLabel} returned an error: {(resp as Error).Message}", m_sParentName, EntLog.DCI);
                }
                else
                {
                    CLogger.Equipment($"{m_sManagerName}: Initial {p_sMessageLabel} received a successful response..", m_sParentName, EntLog.DCI);
                }
                CLogger.Equipment(printStr, m_sParentName, EntLog.DCI);
            }

            return resp;
        }

        /// <summary>
        /// Publishes a notification when the equipment holds a matching license. Publishing is
        /// suppressed while a playback is active on that endpoint, but the result is still true. It
        /// returns false for a null notification or a missing license, setting the error text in
        /// the second case.
        /// </summary>
        protected virtual bool validateSubscriptionLicense(DataSubscriptionsNotification p_oNotification, List<LicenseFeature> p_lstLicenseFeatures, string p_version, ref string p_sErrMsg, bool p_bQueueNotification)
        {
            var isSubscribed = false;
            if (p_oNotification != null)
            {
                p_lstLicenseFeatures = SLicenseBroker.GetEquipmentLicenseFeatures(p_oNotification.MachineID.ToString());

                if (p_oNotification.LicenseFeature == LicenseFeature.None || p_lstLicenseFeatures.Any(x => p_oNotification.LicenseFeature.HasFlag(x)))
                {
                    if (!DCIPlaybackManager.Playbacks.ContainsKey(p_oNotification.RemoteEndpoint)) //Prevent notification publishing if active playback exists on endpoint
                    {
                        SCommProviderEventPublisher.Instance.PublishDCIMessage(p_oNotification, p_version, p_bQueueNotification);
                    }
                    isSubscribed = true;
                }
                else
                {
                    p_sErrMsg = $"Equipment {m_sParentName} is not licensed for the {p_oNotification.LicenseFeature.GetDescription()} feature! Cancelling subscription.";
                }
            }
            return isSubscribed;
        }

        /// <summary>
        /// Does nothing for a null or empty message; otherwise publishes an Error reply with the
        /// queue flag set and logs it.
        /// </summary>
        protected virtual void publishDCIError(string p_sErrMsg, int p_sMachineId, string p_sMachineName, EndPoint p_oEndPoint, Guid p_gMessageId, string p_version)
        {
            if (!string.IsNullOrEmpty(p_sErrMsg))
            {
                var errResponse = new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_sMachineId, p_sMachineName, p_sErrMsg);
                errResponse.OriginMessageId = p_gMessageId;
                errResponse.RemoteEndpoint = p_oEndPoint;
                SCommProviderEventPublisher.Instance.PublishDCIMessage(errResponse, p_version, true);
                CLogger.Equipment($"{m_sManagerName}: ERROR: {p_sErrMsg}", m_sParentName, EntLog.Error);
            }
        }

        /// <summary>
        /// Sends a subscription update for the same paths with every item list empty, then
        /// publishes the processor's reply and queues it for upload in the background.
        /// </summary>
        protected virtual void publishDCIUnsubscribe(DataSubscriptionsNotification p_oNotification, DCIClientMachineSubscription p_oSubscription, EndPoint p_oEndPoint, string p_version)
        {
            var unsubscribe = new DataSubscriptionsUpdateFactory(p_version).Create(p_oNotification.MachineID,
                                                                                   p_oNotification.MachineName,
                                                                                   p_oNotification.Paths.Select(x => x.Path),
                                                                                   new List<string>(),
                                                                                   new List<string>(),
                                                                                   new List<Parameter>(),
                                                                                   new List<string>(),
                                                                                   null,
                                                                                   null,
                                                                                   null,
                                                                                   "",
                                                                                   "");
            unsubscribe.RemoteEndpoint = p_oEndPoint;

            var response = m_dciProcessor.ProcessRequest(unsubscribe, p_oSubscription.AssociatedSettings, p_version);
            SCommProviderEventPublisher.Instance.PublishDCIMessage(response, p_version, true); //Publish sent DCI Messages to local subscribers
            Task.Run(() => DCIMessageEventUploader.QueueUploadMessage(response, p_version, true)); //Queue sent DCI Messages to be uploaded to VMS
        }

        /// <summary>
        /// Base version returns null.
        /// </summary>
        protected virtual DataSubscriptionsNotification getSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint)
        {
            return null;
        }

        /// <summary>
        /// Compares the message category's description with the mapping keys; needs m_lstMappings
        /// to have been set by LoadMappings.
        /// </summary>
        protected virtual bool isMessageTypeMapped(ADCIMessage p_dciMessage)
        {
            return m_lstMappings.Any(x => x.Key.Equals(p_dciMessage.MsgCategory.GetDescription()));
        }

        /// <summary>
        /// Each controller builder follows this pattern: it needs the DCIDataItems map, takes
        /// connection entries tagged with its source name, reads host and port keys ignoring case,
        /// and passes only the mappings whose value names that source. A missing or unparsable port
        /// becomes 0.
        /// </summary>
        protected IEnumerable<IDCIMessageProcess> getFocasDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                // No tagged connection entries means this source is not configured, and an empty
                // list is returned.
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.FocasDCI.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.FocasDCI.ToString()));
                    var host = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.host.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    ushort.TryParse(l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.port.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value, out var port);
                    var focasBroker = new FocasBroker(m_sParentName, m_sParentGuid);
                    lstStrategies.Add(new FocasDCIMessageProcess(l_dciSrcMap, host, port, m_sToolingOption, m_sParentName, m_sParentGuid, m_nTaskPace, base.ConnectionTimeout, focasBroker));
                }
            }

            return lstStrategies;
        }

        protected IEnumerable<IDCIMessageProcess> getHaasDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.HaasNGC.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.HaasNGC.ToString()));
                    var host = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.host.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    ushort.TryParse(l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.port.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value, out var port);
                    lstStrategies.Add(new HaasNGCDCIStrategy(l_dciSrcMap, host, port, m_sParentName, m_sParentGuid));
                }
            }

            return lstStrategies;
        }

        protected IEnumerable<IDCIMessageProcess> getHeidenhainDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.HeidenhainDCI.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.HeidenhainDCI.ToString()));
                    var host = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.host.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    ushort.TryParse(l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.port.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value, out var port);

                    // The cnc type selects both the supported type entry and the protocol passed
                    // to the strategy.
                    var cncType = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.cnctype.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;

                    lstStrategies.Add(new HeidenhainDCIStrategy(l_dciSrcMap, host, port, HeidenhainHelper.CNCTypesSupported[cncType], HeidenhainHelper.GetProtocol(cncType), m_sParentName, m_sParentGuid, m_nTaskPace, base.ConnectionTimeout, null));
                }
            }

            return lstStrategies;
        }

        protected IEnumerable<IDCIMessageProcess> getMazakDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.MazakDCI.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.MazakDCI.ToString()));
                    var host = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.host.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    ushort.TryParse(l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.port.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value, out var port);
                    var mazakBroker = new MazakBroker(m_sParentName, m_sParentGuid);
                    // Changing the shared timeout here also changes the value that builders called
                    // later in CreateSource receive.
                    base.ConnectionTimeout = 5000;
                    lstStrategies.Add(new MazakDCIStrategy(l_dciSrcMap, host, port, m_sParentName, m_sParentGuid, m_nTaskPace, base.ConnectionTimeout, mazakBroker));
                }
            }

            return lstStrategies;
        }

        protected IEnumerable<IDCIMessageProcess> getMTCDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.MTCDCI.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.MTCDCI.ToString()));
                    var host = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.host.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    ushort.TryParse(l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.port.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value, out var port);
                    // The device name becomes part of the agent URI used to pick the strategy.
                    var machineName = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.devicename.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    lstStrategies.Add(determineMessageStrategy(l_dciSrcMap, host, port, machineName));
                }
            }

            return lstStrategies;
        }

        protected IEnumerable<IDCIMessageProcess> getOkumaDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.OkumaDCI.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.OkumaDCI.ToString()));
                    var host = l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.host.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value;
                    ushort.TryParse(l_lstMaps.FirstOrDefault(x => x.Key.Equals(DXKey.port.ToString(), StringComparison.CurrentCultureIgnoreCase))?.Value, out var port);
                    lstStrategies.Add(new OkumaDCIMessageProcess(l_dciSrcMap, host, port, m_sParentName, m_sParentGuid));
                }
            }

            return lstStrategies;
        }

        protected IEnumerable<IDCIMessageProcess> getOPCUADCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_lstMaps = p_oCommObject.ConnectionDictList.Where(x => x.ExtendedData.Equals(DCISources.SiemensOPCUADCI.ToString()));
                if (l_lstMaps.Any())
                {
                    var l_dciSrcMap = l_moMap.MappingsList.Where(x => x.Value.Equals(DCISources.SiemensOPCUADCI.ToString()));
                    var opcUaBroker = new OPCUASiemensBroker(m_sParentName, m_sParentGuid);
                    // Receives the whole tagged connection list, not just host and port.
                    lstStrategies.Add(new SiemensOPCUADCIStrategy(l_dciSrcMap, l_lstMaps, m_sParentName, m_sParentGuid, m_nTaskPace, base.ConnectionTimeout, opcUaBroker));
                }
            }

            return lstStrategies;
        }

        /// <summary>
        /// Queued under the list lock; Run clears the list at the start of each pass and raises one
        /// event per pass.
        /// </summary>
        protected void onVariableChanged(object p_oSender, Elleza.DX.Common.CVariableChangedArgs e)
        {
            lock (m_oChangedVariables.Variables)
            {
                m_oChangedVariables.Variables.Add(new ChangedVariableNameAndPath(e.VariableName, e.VariablePath, ""));
            }
        }

        /// <summary>
        /// Added whenever the map exists, with the full mapping list and no connection entries
        /// needed.
        /// </summary>
        protected IEnumerable<IDCIMessageProcess> getMockDCIStrategies(Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC p_oCommObject)
        {
            var lstStrategies = new List<IDCIMessageProcess>();

            var l_moMap = p_oCommObject.Maps.FirstOrDefault(x => x.Key.Equals(Elleza.DX.Common.Mappings.DCIDataItems.ToString()));
            if (l_moMap != null)
            {
                var l_dciSrcMap = l_moMap.MappingsList;
                lstStrategies.Add(new MockStrategy(l_dciSrcMap, m_sParentName, m_sParentGuid));
            }

            return lstStrategies;
        }

        /// <summary>
        /// Compares each path's work offset with the given one; "Unknown" never counts as a change.
        /// The value from the last path decides the result: active G54 with paths G55 then G54
        /// gives false.
        /// </summary>
        protected bool hasActiveWorkOffsetChanged(string p_sActiveWorkOffset, DataSubscriptionsNotification p_oNotif)
        {
            var l_bIsChanged = false;
            if (string.IsNullOrEmpty(p_sActiveWorkOffset) && p_oNotif == null) return l_bIsChanged;

            if (p_oNotif != null && p_oNotif.Paths != null && p_oNotif.Paths.Count() > 0)
            {
                foreach (var nPath in p_oNotif.Paths)
                {
                    l_bIsChanged = p_sActiveWorkOffset != nPath?.Discrete?.WorkOffset && nPath?.Discrete?.WorkOffset != "Unknown";
                }
            }
            return l_bIsChanged;
        }

        /// <summary>
        /// For each path whose program identifier differs from the previous response, every scanner
        /// scans the new main program. The new main program and the scanner's subprograms go into
        /// Value, and the previous main program into PreviousValue. One key event is queued when
        /// anything was collected.
        /// </summary>
        protected void processCNCProgramChanges(string p_version)
        {
            var paramChanges = new List<Dictionary<String, String>>();
            var paramChangesPrevious = new List<Dictionary<String, String>>();

            foreach (var cpPathCurr in m_oLocalCNCProgramCurrentCache.Paths)
            {
                var cpPathPrev = m_oLocalCNCProgramPreviousCache?.Paths?.FirstOrDefault(x => x.Path == cpPathCurr.Path);
                var cpPathProgIdentifierDiff = cpPathPrev?.ProgramIdentifier != cpPathCurr?.ProgramIdentifier;
                // A path with no program bytes on either side counts as changed.
                var cpPathProgDiff = cpPathPrev?.Program != null && cpPathCurr?.Program != null ? !cpPathPrev.Program.SequenceEqual(cpPathCurr.Program) : true;
                var sectionChanged = cpPathPrev == null || cpPathProgIdentifierDiff || cpPathProgDiff;
                if (cpPathProgIdentifierDiff)
                {
                    foreach (var sp in m_dciProgramScanners)
                    {
                        try
                        {
                            // Program bytes are decoded as UTF-8 before scanning.
                            var newProgramContents = cpPathCurr?.Program != null ? Encoding.UTF8.GetString(cpPathCurr.Program) : null;
                            var oldProgramContents = cpPathPrev?.Program != null ? Encoding.UTF8.GetString(cpPathPrev.Program) : null;
                            sp?.ScanMain(cpPathCurr.ProgramIdentifier, newProgramContents);
                            // E.g. path 1 changing from O100 to O200 records O200 and its
                            // subprograms, plus O100 as the previous value.
                            if (cpPathPrev == null || sectionChanged)
                            {
                                paramChanges.Add(new Dictionary<string, string>() { { "Main Program Name", cpPathCurr.ProgramIdentifier }, { "Main Program Contents", newProgramContents } });

                                if (sp?.CurrentSubPrograms is not null && sp.CurrentSubPrograms.Any())
                                {
                                    foreach (var subProg in sp.CurrentSubPrograms)
                                    {
                                        paramChanges.Add(new Dictionary<string, string>() { { "Sub Program Name", Path.GetFileName(subProg.Key) }, { "Sub Program Contents", subProg.Value } });
                                    }
                                }
                            }
                            if (cpPathPrev != null && sectionChanged)
                            {
                                paramChangesPrevious.Add(new Dictionary<string, string>() { { "Main Program Name", cpPathPrev.ProgramIdentifier }, { "Main Program Contents", oldProgramContents } });
                            }
                        }
                        catch (Exception ex)
                        {
                            // A scan failure is logged and the loop moves on to the next scanner.
                            CLogger.Equipment($"{m_sManagerName}: ERROR: Could not scan main program \"{cpPathCurr.ProgramIdentifier}\" or a subprogram: {ex.Message}", m_sParentName, SLogger.EquipmentAppenderType.Error);
                        }
                    }
                }
            }
            if (paramChanges.Any() || paramChangesPrevious.Any())
            {
                // Queued with full confidence and a UTC time stamp, tagged with the protocol
                // version used for the requests.
                m_oDCIUploadQueueDB.InsertRequest(new DCIKeyEvent() { Category = "Fact", ConfidenceLevel = 100, EquipmentId = m_oLocalCNCProgramCurrentCache.MachineID, EventType = DCIEventType.KeyEvent, KeyEvent = DCIKeyEventType.MainProgramChange, Timestamp = DateTime.UtcNow, Value = paramChanges, PreviousValue = paramChangesPrevious, ProtocolVersion = p_version });
            }
        }

        /// <summary>
        /// Matches each current tool offset to the previous one by path, offset number and type. A
        /// pair counts as changed when any measurement with the same name has a different value.
        /// Offsets or types with no previous match are not reported.
        /// </summary>
        protected void processToolOffsetsChanges(string p_version)
        {
            var paramChanges = new List<Dictionary<String, String>>();
            var paramChangesPrevious = new List<Dictionary<String, String>>();

            foreach (var toPathCurr in m_oLocalToolOffsetsCurrentCache.Paths)
            {
                var toPathPrev = m_oLocalToolOffsetsPreviousCache?.Paths?.FirstOrDefault(x => x.Path == toPathCurr.Path);
                foreach (var toCurr in toPathCurr.Offsets)
                {
                    var toPrev = toPathPrev?.Offsets?.FirstOrDefault(x => x?.Offset == toCurr?.Offset);
                    if (toCurr?.Types != null)
                    {
                        foreach (var otCurr in toCurr.Types)
                        {
                            var otPrev = toPrev?.Types?.FirstOrDefault(x => x?.Type == otCurr?.Type);
                            // E.g. offset 5, one type, length 100.0 changing to 100.5 records an
                            // entry for offset 5 with every current measurement as value plus
                            // unit, and a matching entry built from the previous measurements.
                            if (otPrev != null && otPrev.Measurements.Any(x => otCurr.Measurements.Any(y => x.Name == y.Name && x.Value != y.Value)))
                            {
                                var l_oEntry = new Dictionary<String, String>()
                                {
                                    { "Tool Offset", $"{toCurr.Offset}" },
                                    { "Type", otCurr.Type }
                                };

                                foreach (var m in otCurr.Measurements)
                                {
                                    l_oEntry.Add(m.Name, $"{m.Value} {m.Unit}");
                                }

                                paramChanges.Add(l_oEntry);

                                var entryPrev = new Dictionary<String, String>()
                                {
                                    { "Tool Offset", $"{toPrev.Offset}" },
                                    { "Type", otPrev.Type }
                                };

                                foreach (var m in otPrev.Measurements)
                                {
                                    entryPrev.Add(m.Name, $"{m.Value} {m.Unit}");
                                }

                                paramChangesPrevious.Add(entryPrev);
                            }
                        }
                    }
                }
            }
            if (paramChanges.Any() || paramChangesPrevious.Any())
            {
                // The message holds the current tool offsets as JSON, with empty entries removed.
                m_oDCIUploadQueueDB.InsertRequest(new DCIKeyEvent() { Category = "Fact", ConfidenceLevel = 100, EquipmentId = m_oLocalToolOffsetsCurrentCache.MachineID, EventType = DCIEventType.KeyEvent, KeyEvent = DCIKeyEventType.ToolOffsetChange, Message = JsonConvert.SerializeObject(m_dciProcessor.RemoveEmptyToolOffsets(m_oLocalToolOffsetsCurrentCache, p_version, true)), Timestamp = DateTime.UtcNow, Value = paramChanges, PreviousValue = paramChangesPrevious, ProtocolVersion = p_version });
            }
        }

        /// <summary>
        /// Same diff as for tool offsets, without types: offsets are matched by path and offset
        /// name, and only offsets that also exist in the previous response are compared.
        /// </summary>
        protected void processWorkOffsetsChanges(string p_version)
        {
            var paramChanges = new List<Dictionary<String, String>>();
            var paramChangesPrevious = new List<Dictionary<String, String>>();

            foreach (var woPathCurr in m_oLocalWorkOffsetsCurrentCache.Paths)
            {
                var woPathPrev = m_oLocalWorkOffsetsPreviousCache?.Paths?.FirstOrDefault(x => x.Path == woPathCurr.Path);
                foreach (var woCurr in woPathCurr.Offsets)
                {
                    var woPrev = woPathPrev?.Offsets?.FirstOrDefault(x => x.Offset == woCurr.Offset);
                    if (woPrev != null && woPrev.Measurements.Any(x => woCurr.Measurements.Any(y => x.Name == y.Name && x.Value != y.Value)))
                    {
                        var l_oEntry = new Dictionary<String, String>()
                        {
                            { "Work Offset", woCurr.Offset }
                        };

                        foreach (var m in woCurr.Measurements)
                        {
                            l_oEntry.Add(m.Name, $"{m.Value} {m.Unit}");
                        }

                        paramChanges.Add(l_oEntry);

                        var entryPrev = new Dictionary<String, String>()
                        {
                            { "Work Offset", woPrev.Offset }
                        };

                        foreach (var m in woPrev.Measurements)
                        {
                            entryPrev.Add(m.Name, $"{m.Value} {m.Unit}");
                        }

                        paramChangesPrevious.Add(entryPrev);
                    }
                }
            }
            if (paramChanges.Any() || paramChangesPrevious.Any())
            {
                // As with tool offsets, the event carries the current work offsets as JSON with
                // empties removed, plus the changed and previous entries.
                m_oDCIUploadQueueDB.InsertRequest(new DCIKeyEvent() { Category = "Fact", ConfidenceLevel = 100, EquipmentId = m_oLocalWorkOffsetsCurrentCache.MachineID, EventType = DCIEventType.KeyEvent, KeyEvent = DCIKeyEventType.WorkOffsetChange, Message = JsonConvert.SerializeObject(m_dciProcessor.RemoveEmptyWorkOffsets(m_oLocalWorkOffsetsCurrentCache, p_version, true)), Timestamp = DateTime.UtcNow, Value = paramChanges, PreviousValue = paramChangesPrevious, ProtocolVersion = p_version });
            }
        }

        #endregion Private Methods
    }
}
