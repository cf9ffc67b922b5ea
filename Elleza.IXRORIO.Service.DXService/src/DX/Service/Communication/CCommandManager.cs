/*
 * Drives one configured command from its communication objects to running provider threads and
 * back. For the command's objects, role by role, it builds one provider manager each into the
 * source and target lists, and one expression manager over both lists. Start then starts sources,
 * then targets, then expressions. Stop tears them down in reverse order. Managers attached as
 * observers report faults to StateChanged, which signals the shared fault event that ends Start's
 * wait, stops everything and publishes Faulted. Refresh swaps in new command data and rebuilds the
 * managers; RefreshExpressions rebuilds only the expression manager. DCI messages for the
 * equipment are handed to DCI-capable sources, or answered with an error.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.PortableLogicEngine.DataTypes;
using Elleza.DX.Service.Communication.DataEntry;
using Elleza.DX.Service.Communication.DataListener;
using Elleza.DX.Service.Communication.Focas;
using Elleza.DX.Service.Communication.Messaging;
using Elleza.DX.Service.Communication.MTConnect;
using Elleza.DX.Service.Communication.PCSDB;
using Elleza.DX.Service.Communication.SRC;
using Elleza.DX.Service.Communication.SystemManager;
using Elleza.DX.Service.License;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.Communication.DCI;
using Elleza.IXRORIO.Service.DXService.Communication.Dornier;
using Elleza.IXRORIO.Service.DXService.Communication.Heidenhain;
using Elleza.IXRORIO.Service.DXService.Communication.Mazak;
using Elleza.IXRORIO.Service.DXService.Communication.ModbusTCP;
using Elleza.IXRORIO.Service.DXService.Communication.OkumaTHINC;
using Elleza.IXRORIO.Service.DXService.Communication.OPC;
using Elleza.IXRORIO.Service.DXService.Communication.SiemensOPCUA;
using Elleza.IXRORIO.Service.DXService.Communication.SRCE;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Elleza.DX.Service.Communication
{
    /// <summary>
    /// Runs one command's sources, targets and expression manager through the states INITIALIZING,
    /// RUNNING, STOPPING, STOPPED and FAULTED, and observes their thread states to catch faults.
    /// These are VPLCCommunicationState Created (INITIALIZED), Opening (INITIALIZING), Opened
    /// (RUNNING), Closing (STOPPING), Closed (STOPPED), Faulted (FAULTED) and NONE (UNDEFINED).
    /// </summary>
    public class CCommandManager : ICommunicationThreadObserver, IDisposable
    {
        #region fields

        /// <summary>
        /// Fallback for getConnectionTimeout when the configured value is empty or not an integer;
        /// it is passed to the providers whose constructors take a timeout.
        /// </summary>
        private readonly int CONNECTION_TIMEOUT_DEFAULT = 1000;
        /// <summary>
        /// Set once Dispose(bool) has run, so the fault handle is closed only once.
        /// </summary>
        private bool m_bDisposed;
        /// <summary>
        /// Set by the two-argument constructor, overwritten from the command data by initializeMe,
        /// and resolved by command name in Start or EquipmentID when still empty.
        /// </summary>
        private string m_equipmentID = System.String.Empty;
        /// <summary>
        /// Holds at most one manager, as createExpressions clears it and adds a single one.
        /// </summary>
        private List<CExpressionManager> m_lstExpressionMgrs = new List<CExpressionManager>();
        /// <summary>
        /// The same list instance is handed to CExpressionManager, and createCommMgrs clears and
        /// refills it in place rather than replacing it.
        /// </summary>
        private List<ACommObjectManager> m_lstSourceMgrs = new List<ACommObjectManager>();
        private List<ACommObjectManager> m_lstTargetsMgrs = new List<ACommObjectManager>();
        /// <summary>
        /// Read by canStart, canStop and refreshOptional to gate transitions; StateChanged may set
        /// it to Faulted in the middle of Start or Stop.
        /// </summary>
        private VPLCCommunicationState m_enumState;
        /// <summary>
        /// Auto-reset event created by the first initializeMe; it is always the last handle in
        /// Start's wait array, so its index marks a fault.
        /// </summary>
        private EventWaitHandle m_hSpawnedThreadFaulted;
        /// <summary>
        /// Command data replaced only by a matching Refresh; Start and RefreshExpressions rebuild
        /// from whatever it holds then.
        /// </summary>
        private CVPLCCommandWDC m_CommandWDC;
        private string m_sCommandGuid = String.Empty;
        private string m_sCommandName = String.Empty;
        /// <summary>
        /// Recomputed from configuration on every initializeMe, so a configuration change takes
        /// effect at the next Start or Refresh.
        /// </summary>
        private int m_nConnectionTimeout;
        public delegate void RequestStop();

        #endregion fields

        #region properties

        /// <summary>
        /// Lazily resolves the ID by a case-insensitive match of the command name against the
        /// tenant's equipment names; an empty string comes back when nothing matches.
        /// </summary>
        public string EquipmentID
        {
            get
            {
                if (System.String.IsNullOrEmpty(m_equipmentID))
                {

                    // Before initializeMe has set the command name, the comparison is against an
                    // empty name. Find returns the first match when several equipments share the
                    // name.
                    var res = new SQLiteSync().GetAllEquipmentsFromTenantDB().Find(t => t.EquipmentName.ToLower() == m_sCommandName.ToLower());
                    if (res != null)
                    {
                        // Cached only on success, so a failed lookup is retried on the next read.
                        m_equipmentID = res.EquipmentId.ToString();
                    }
                }
                return m_equipmentID;

            }
        }

        public string GUID
        {
            get { return m_sCommandGuid; }
        }

        /// <summary>
        /// The fields are initialised at declaration; these accessors rebuild a list only if a
        /// field has become null.
        /// </summary>
        private List<CExpressionManager> ExpressionMgrs
        {
            get { return m_lstExpressionMgrs ?? (m_lstExpressionMgrs = new List<CExpressionManager>()); }
        }

        public List<ACommObjectManager> SourceMgrs
        {
            get { return m_lstSourceMgrs ?? (m_lstSourceMgrs = new List<ACommObjectManager>()); }
        }

        private List<ACommObjectManager> TargetMgrs
        {
            get { return m_lstTargetsMgrs ?? (m_lstTargetsMgrs = new List<ACommObjectManager>()); }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Only stores the data and its GUID; name, managers, timeout and the fault event are
        /// created later by initializeMe, which Start calls.
        /// </summary>
        public CCommandManager(CVPLCCommandWDC p_oCommandWDC)
        {
            if (p_oCommandWDC == null) { throw new ArgumentNullException("p_oCommandWDC"); }

            m_CommandWDC = p_oCommandWDC;

            m_sCommandGuid = p_oCommandWDC.GUID;
        }

        /// <summary>
        /// Throws ArgumentException on a null or empty ID. initializeMe replaces this value with
        /// the command data's EquipmentID, so it only lasts until the first Start or Refresh.
        /// </summary>
        public CCommandManager(CVPLCCommandWDC p_oCommandWDC, string pEquipmentId) : this(p_oCommandWDC)
        {
            if (String.IsNullOrEmpty(pEquipmentId)) { throw new ArgumentException("pEquipmentId"); }
            m_equipmentID = pEquipmentId;

        }

        /// <summary>
        /// Observer callback from attached managers; every state other than Faulted is ignored. The
        /// state is set to Faulted before Stop is called, so canStop passes even while Start has
        /// the state at Opening. Stop then keeps Faulted instead of posting Closed.
        /// </summary>
        public void StateChanged(ICommunicationThreadSubject sender, CThreadStateChangeArgs e)
        {
            if (e.CurrentState == VPLCCommunicationState.Faulted)
            {
                m_enumState = VPLCCommunicationState.Faulted;
                // Wakes Start's WaitAny, which sees the last index and stops waiting for the
                // remaining sources.
                m_hSpawnedThreadFaulted.Set();
                //we need to notify the service host to stop!!!!!
                Stop();
                AlertsPublisher.Instance.PostCommandStateChange(m_sCommandGuid, m_enumState);
            }
        }


        #endregion constructors

        #region CCommandManager overrides

        /// <summary>
        /// The order matters: name, equipment ID and timeout go first because the manager
        /// constructors take them. Sources and targets are built before the expression manager,
        /// which receives both lists.
        /// </summary>
        private void initializeMe(CVPLCCommandWDC p_oCommandWDC)
        {

            // May leave the ID empty; Start then resolves it by name, after createCommMgrs has
            // already passed the empty value to the providers.
            m_equipmentID = p_oCommandWDC.EquipmentID;
            m_sCommandName = p_oCommandWDC.Name;
            m_nConnectionTimeout = getConnectionTimeout();

            createCommMgrs(VPLCCommunicationProviderRole.Source, SourceMgrs, p_oCommandWDC);
            createCommMgrs(VPLCCommunicationProviderRole.Target, TargetMgrs, p_oCommandWDC);
            createExpressions(p_oCommandWDC);

            if (m_hSpawnedThreadFaulted == null)
            {
                // Auto-reset, so the WaitAny that observes the signal also clears it.
                m_hSpawnedThreadFaulted = new EventWaitHandle(false, EventResetMode.AutoReset);
            }
            // A fault signalled after an earlier Start's wait, or by the managers just replaced,
            // was consumed by no WaitAny and must not end the next wait at once.
            m_hSpawnedThreadFaulted.Reset();

            // Created passes both canStart and canStop and is one of the states refreshOptional
            // accepts.
            m_enumState = VPLCCommunicationState.Created;

        }

        public void Refresh(CVPLCCommandWDC p_oCommandWDC)
        {
            refreshOptional(p_oCommandWDC);
        }

        /// <summary>
        /// Rebuilds everything from the new data, but only for the same non-empty GUID and only in
        /// a settled state. Afterwards the state is Created even if the command was Opened, so a
        /// running command must be started again.
        /// </summary>
        private void refreshOptional(CVPLCCommandWDC p_oCommandWDC)
        {

            if (String.IsNullOrEmpty(GUID)) { return; }

            if (String.IsNullOrEmpty(p_oCommandWDC.GUID)) { return; }

            if (!p_oCommandWDC.GUID.Equals(GUID)) { return; }

            // Refresh is ignored while the command is Opening or Closing.
            if (CommunicationState != VPLCCommunicationState.Opened
                && CommunicationState != VPLCCommunicationState.Closed
                && CommunicationState != VPLCCommunicationState.NONE
                && CommunicationState != VPLCCommunicationState.Faulted
                && CommunicationState != VPLCCommunicationState.Created)
            {
                return;
            }

            m_CommandWDC = p_oCommandWDC;
            m_sCommandGuid = p_oCommandWDC.GUID;

            initializeMe(p_oCommandWDC);
        }

        /// <summary>
        /// Stops and discards the managers already in the list, then creates one per non-null
        /// communication object of the given role. A provider without a case produces no manager
        /// and is skipped. Any exception, including the one for role NONE, is logged and swallowed.
        /// This can leave the list partly filled or empty, and Start then rejects an empty one.
        /// </summary>
        private void createCommMgrs(VPLCCommunicationProviderRole p_enumRole, List<ACommObjectManager> p_lstCommObjects, CVPLCCommandWDC p_oCommandWDC)
        {
            try
            {

                if (p_enumRole == VPLCCommunicationProviderRole.NONE)
                {
                    throw new ArgumentException("p_enumRole can not be NONE");
                }

                foreach (ACommObjectManager oMgr in p_lstCommObjects)
                {
                    if (oMgr != null)
                    {
                        oMgr.Stop();
                    }
                }

                p_lstCommObjects.Clear();

                // Any exception here comes after the Clear, so that role ends with no managers at
                // all.
                var scriptsVars = GetVariablesFromScript(p_oCommandWDC);

                foreach (CCommObjectWDC oCommObject in p_oCommandWDC.CommObjectList)
                {
                    if (oCommObject != null && oCommObject.ProviderRole == p_enumRole)
                    {
                        ACommObjectManager oCommObjectMgr = null;

                        // Constructor arguments differ by provider: some take the equipment ID,
                        // some the connection timeout, and the Script manager also receives this
                        // command manager.
                        switch (oCommObject.Provider)
                        {
                            case VPLCCommunicationProvider.DCI:
                                oCommObjectMgr = new DCIManager(m_sCommandName, m_sCommandGuid, m_equipmentID);
                                break;
                            case VPLCCommunicationProvider.Focas:
                                oCommObjectMgr = new CFocasManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.DWM:
                                // The endianness flag is read from the current user configuration
                                // when the manager is created, so changing it needs a rebuild.
                                oCommObjectMgr = new DornierManager(m_sCommandName, m_sCommandGuid, m_equipmentID, Elleza.IXRORIO.Service.DXCommon.UserConfiguration.Current.ChangeEndian);
                                break;
                            case VPLCCommunicationProvider.SRC:
                                oCommObjectMgr = new SRCTCPManager(m_sCommandName, m_sCommandGuid, m_equipmentID);
                                break;
                            case VPLCCommunicationProvider.SRCE:
                                oCommObjectMgr = new SRCEManager(m_sCommandName, m_sCommandGuid, m_equipmentID);
                                break;
                            case VPLCCommunicationProvider.ListenerTCP:
                                oCommObjectMgr = new DataListenerTCPManager(m_sCommandName, m_sCommandGuid);
                                break;
                            case VPLCCommunicationProvider.ListenerSerial:
                                oCommObjectMgr = new DataListenerSerialManager(m_sCommandName, m_sCommandGuid);
                                break;
                            case VPLCCommunicationProvider.PCSDB:
                                oCommObjectMgr = new PCSDBManager(m_sCommandName, m_sCommandGuid, m_equipmentID);
                                break;
                            case VPLCCommunicationProvider.DataEntry:
                                oCommObjectMgr = new DataEntryManager(m_sCommandName, m_sCommandGuid, m_equipmentID);
                                break;
                            case VPLCCommunicationProvider.EmailTarget:
                                oCommObjectMgr = new MessagingTargetManager(m_sCommandName, m_sCommandGuid, m_equipmentID, VPLCCommunicationProvider.EmailTarget);
                                break;
                            case VPLCCommunicationProvider.TeamsChannelTarget:
                                oCommObjectMgr = new MessagingTargetManager(m_sCommandName, m_sCommandGuid, m_equipmentID, VPLCCommunicationProvider.TeamsChannelTarget);
                                break;
                            case VPLCCommunicationProvider.MTC:
                                oCommObjectMgr = new CMTConnectManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.TMAC:
                                oCommObjectMgr = new CTMACManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.Script:
                                oCommObjectMgr = new Elleza.IXRORIO.Service.DXService.Communication.Script.ScriptManager(m_sCommandName, m_sCommandGuid, this);
                                break;
                            case VPLCCommunicationProvider.OPCUA:
                                oCommObjectMgr = new COPCUAManager(m_sCommandName, m_sCommandGuid);
                                break;
                            case VPLCCommunicationProvider.HaasNGC:
                                oCommObjectMgr = new CHaasNGCManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.ModbusTCP:
                                oCommObjectMgr = new ModbusTCPManager(m_sCommandName, m_sCommandGuid, m_equipmentID);
                                break;
                            case VPLCCommunicationProvider.OkumaTHINC:
                                oCommObjectMgr = new OkumaTHINCManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.Heidenhain:
                                oCommObjectMgr = new HeidenhainManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.SiemensOPCUA:
                                oCommObjectMgr = new SiemensOPCUAManager(m_sCommandName, m_sCommandGuid);
                                break;
                            case VPLCCommunicationProvider.Mazak:
                                oCommObjectMgr = new MazakManager(m_sCommandName, m_sCommandGuid, m_nConnectionTimeout);
                                break;
                            case VPLCCommunicationProvider.System:
                                oCommObjectMgr = new CSystemManager(m_sCommandName, m_sCommandGuid);
                                break;
                        }

                        if (oCommObjectMgr != null)
                        {
                            // Copies the manager's KeepOpen onto the communication object data.
                            oCommObject.KeepOpen = oCommObjectMgr.KeepOpen;

                            // Sources get the full expression list and the merged script
                            // variables; targets get only their own object.
                            switch (p_enumRole)
                            {
                                case VPLCCommunicationProviderRole.Target:
                                    oCommObjectMgr.CreateTarget(oCommObject);
                                    break;
                                case VPLCCommunicationProviderRole.Source:
                                    oCommObjectMgr.CreateSource(oCommObject, p_oCommandWDC.ExpressionList, scriptsVars);
                                    break;
                            }

                            p_lstCommObjects.Add(oCommObjectMgr);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DXLogger.Equipment(e, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
            }
        }

        /// <summary>
        /// Merges the variables of every Script object into one dictionary. Each object's ScriptID
        /// value is used as the DxFileId in the cached file list. A file that is missing or has
        /// empty contents adds nothing. A missing or non-numeric ScriptID, or duplicate keys or
        /// file IDs matched by SingleOrDefault, throws to the caller.
        /// </summary>
        private Dictionary<string, string> GetVariablesFromScript(CVPLCCommandWDC cvplcCommandWdc)
        {
            var dic = new Dictionary<string, string>();
            foreach (var ovp in cvplcCommandWdc.CommObjectList.Where(x => x.Provider == VPLCCommunicationProvider.Script).Select(x => x.ConnectionDictList.SingleOrDefault(d => d.Key == "ScriptID")))
            {
                byte[] fileContents = DataCache.GetList<DxFile>(DataCache.CachedType.DXFile).SingleOrDefault(x => x.DxFileId == int.Parse(ovp.Value))?.DxFileContent;
                if (fileContents != null && fileContents.Length != 0)
                {
                    // Contents are decoded as UTF-8 before parsing; all scripts write into the
                    // same dictionary.
                    CVPLCVariable.ParseVars(dic, System.Text.Encoding.UTF8.GetString(fileContents), true);
                }

            }
            return dic;
        }

        /// <summary>
        /// Stops and clears the old expression managers, then builds one over the command's full
        /// expression list and both current manager lists. Errors are logged and swallowed; an
        /// empty result makes Start throw "No expressions have been defined".
        /// </summary>
        private void createExpressions(CVPLCCommandWDC p_oCommandWDC)
        {
            try
            {
                // Uses the equipment ID as initializeMe left it. Start later looks the license up
                // again with the resolved ID and overwrites EquipmentLicense.
                LicenseType licenseType = SLicenseBroker.GetEquipmentLicense(m_equipmentID);
                foreach (CExpressionManager oMgr in ExpressionMgrs)
                {
                    if (oMgr != null)
                    {
                        oMgr.Stop();
                    }
                }

                ExpressionMgrs.Clear();

                // Exposes the expression list that the new manager was built from.
                ExpressionsList = p_oCommandWDC.ExpressionList;

                var expr = new CExpressionManager(p_oCommandWDC.ExpressionList, m_lstSourceMgrs, m_lstTargetsMgrs, m_sCommandName, m_sCommandGuid)
                {
                    EquipmentLicense = licenseType
                };
                ExpressionMgrs.Add(expr);
            }
            catch (Exception e)
            {
                DXLogger.Equipment(e, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
            }
        }

        /// <summary>
        /// The rebuilt expression manager is started and attached here only while the command is
        /// RUNNING; otherwise Start does so.
        /// </summary>
        public void RefreshExpressions()
        {
            // Each old manager is detached before it is stopped. Detach errors other than thread
            // aborts are swallowed so that Stop still runs. The rebuild uses the stored command
            // data and the existing source and target managers.
            foreach (IPacedTaskThread expMgr in ExpressionMgrs)
            {
                try
                {
                    try
                    {
                        ((CExpressionManager)expMgr).Detach(this);
                    }
                    catch (ThreadAbortException tae)
                    {
                        DXLogger.Equipment("CCommandManager.RefreshExpressions: Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                    }
                    catch (Exception)
                    {
                    }


                    expMgr.Stop();
                }
                catch (Exception e)
                {
                    DXLogger.Equipment(e, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                }

            }

            createExpressions(m_CommandWDC);

            // A running command keeps its expressions running, started and attached as in Start.
            if (m_enumState == VPLCCommunicationState.Opened)
            {
                foreach (CExpressionManager expMgr in ExpressionMgrs)
                {
                    ((IPacedTaskThread)expMgr).Start();
                    ((CExpressionManager)expMgr).Attach(this);
                }
            }
        }

        /// <summary>
        /// Start is allowed from Created, Closed, Faulted and NONE, so a faulted command can be
        /// restarted.
        /// </summary>
        private bool canStart()
        {
            return (m_enumState != VPLCCommunicationState.Opening
                    && m_enumState != VPLCCommunicationState.Opened
                    && m_enumState != VPLCCommunicationState.Closing);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread and may block for up to about sixteen seconds
        /// in the source wait. Every exception, including validation and license failures, ends in
        /// the catch, which marks the command Faulted and calls Stop.
        /// </summary>
        public void Start()
        {
            if (!canStart()) { return; }

            try
            {
                // Every Start rebuilds all managers from the command data and clears the fault
                // event, so a restart never reuses the threads of a previous run.
                initializeMe(m_CommandWDC);

                // Opening makes canStart, canStop and refreshOptional refuse, so only StateChanged
                // can interrupt this call.
                m_enumState = VPLCCommunicationState.Opening;

                if (String.IsNullOrEmpty(m_equipmentID))
                {
                    var equipment = new SQLiteSync().GetAllEquipmentsFromTenantDB().Find(t => t.EquipmentName.ToLower() == m_sCommandName.ToLower());
                    if (equipment != null)
                    {
                        m_equipmentID = equipment.EquipmentId.ToString();
                    }
                }
                LicenseType equipmentLicense = SLicenseBroker.GetEquipmentLicense(m_equipmentID);
                DXLogger.Equipment($"COMMAND MANAGER: Licensed for {equipmentLicense}", m_sCommandName, LogHelper.EquipmentAppenderType.Info, "", "");

                // NoLicense posts two error alerts and throws; the catch then adds the Faulted
                // state change and the "Can't Start" alert.
                if (equipmentLicense == LicenseType.NoLicense)
                {
                    AlertsPublisher.Instance.PostAlert(VPLCSubscriptionEvent.Error, $"Equipment: [{m_sCommandName}] is licensed for {equipmentLicense} and Equipment ID {m_equipmentID}", m_sCommandGuid);
                    AlertsPublisher.Instance.PostAlert(VPLCSubscriptionEvent.Error, "Invalid License for Equipment [" + m_sCommandName + "]", m_sCommandGuid);
                    throw new Exception($"Invalid License for Equipment [{m_sCommandName}]");
                }

                if (SourceMgrs.Count == 0)
                {
                    throw new Exception("No communication sources have been defined");
                }

                // Runs after the source count check; duplicate TCP listener ports or names abort
                // the start before any thread is started.
                validateSource(m_CommandWDC);

                if (TargetMgrs.Count == 0)
                {
                    throw new Exception("A target has not been defined");
                }

                if (ExpressionMgrs.Count == 0)
                {
                    throw new Exception("No expressions have been defined");
                }

                foreach (CExpressionManager mgr in ExpressionMgrs)
                {
                    mgr.EquipmentLicense = equipmentLicense;
                }

                // Collects one started event per source, in list order, then the fault event.
                // Targets add no handle, so the wait covers sources only.
                List<EventWaitHandle> lstWaits = new List<EventWaitHandle>();

                #region Commands

                DXLogger.Equipment($"COMMAND MANAGER: There are {SourceMgrs.Count} source commands to start.", m_sCommandName, LogHelper.EquipmentAppenderType.Info, "", "");

                foreach (IPacedTaskThread oMgr in SourceMgrs)
                {
                    // A source that faulted has had StateChanged stop every manager, so no
                    // further one is started.
                    if (m_enumState == VPLCCommunicationState.Faulted) { break; }

                    ACommObjectManager manager = oMgr as ACommObjectManager;
                    if (manager != null)
                    {
                        lstWaits.Add(manager.ThreadStartedEvent);
                    }

                    // Only used for the 1-based number in the log. A manager that is not an
                    // ACommObjectManager gives IndexOf -1, logged as 0.
                    int index = SourceMgrs.IndexOf(manager) + 1;

                    if (oMgr != null)
                    {
                        DXLogger.Equipment($"COMMAND MANAGER: Starting source command #{index}. It's a {oMgr.GetType().Name}.", m_sCommandName, LogHelper.EquipmentAppenderType.Info, "", "");
                        //due to requirements of CTM agents starting sequence is important.
                        // Attached before it starts, so a fault on its first poll reaches StateChanged.
                        ((ACommObjectManager)oMgr).Attach(this);
                        oMgr.Start();
                    }
                }

                DXLogger.Equipment($"COMMAND MANAGER: There are {TargetMgrs.Count} target commands to start.", m_sCommandName, LogHelper.EquipmentAppenderType.Info, "", "");

                foreach (IPacedTaskThread oMgr in TargetMgrs)
                {
                    if (m_enumState == VPLCCommunicationState.Faulted) { break; }

                    // Targets are started first and attached afterwards, the opposite order from
                    // sources.
                    ACommObjectManager manager = oMgr as ACommObjectManager;
                    int index = TargetMgrs.IndexOf(manager) + 1;

                    DXLogger.Equipment($"COMMAND MANAGER: Starting target command #{index}. It's a {oMgr.GetType().Name}.", m_sCommandName, LogHelper.EquipmentAppenderType.Info, "", "");

                    oMgr.Start();
                    ((ACommObjectManager)oMgr).Attach(this);
                }

                // Must stay the last element; the loop below tests waiters.Length - 1 to recognise
                // a fault.
                lstWaits.Add(m_hSpawnedThreadFaulted);

                #endregion Commands

                // Each pass waits up to 1000 ms for any handle. A fault ends the loop at once.
                // Otherwise counter counts passes, whichever handle fired or on a timeout, and the
                // loop ends after one pass per source. Example: with 3 sources the array has 4
                // handles and the loop exits after pass 3 with waitPause 2000. With 16 sources it
                // ends by the counter at waitPause 15000. With 17 or more, waitPause reaches 16000
                // first and the timeout is thrown.
                WaitHandle[] waiters = lstWaits.ToArray();
                int waitPause = 0;
                int counter = 0;

                do
                {
                    var wait = WaitHandle.WaitAny(waiters, 1000, false);
                    //wait for a thread to signal the gate
                    if (wait == waiters.Length - 1) { break; }

                    counter++;
                    if (counter == waiters.Length - 1) { break; }

                    waitPause += 1000;
                } while (waitPause <= 15000);

                // Only reached after the loop condition fails; the catch turns this into Faulted
                // and a Stop.
                if (waitPause > 15000)
                {
                    throw new Exception("Timeout waiting for sources to startup. ");
                }

                // A fault while the managers started or during the wait has already been handled
                // by StateChanged, which stopped every manager and posted FAULTED. The expressions
                // are therefore not started.
                if (m_enumState == VPLCCommunicationState.Faulted) { return; }

                foreach (CExpressionManager expMgr in ExpressionMgrs)
                {
                    ((IPacedTaskThread)expMgr).Start();
                    ((CExpressionManager)expMgr).Attach(this);
                }

                // Opened is set only after the expressions run, so RefreshExpressions starts
                // replacement expressions only for a fully started command.
                m_enumState = VPLCCommunicationState.Opened;
                AlertsPublisher.Instance.PostCommandStateChange(m_sCommandGuid, m_enumState);

            }
            catch (Exception e)
            {
                DXLogger.Equipment(e, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");

                // When StateChanged has already posted Faulted, the state change and alert are not
                // posted twice. Stop then runs with the state at Faulted, so it tears everything
                // down without posting Closed.
                if (m_enumState != VPLCCommunicationState.Faulted)
                {
                    //faulted will be set anyway, but events can reach munin too soon compared to the exception
                    m_enumState = VPLCCommunicationState.Faulted;
                    AlertsPublisher.Instance.PostCommandStateChange(m_sCommandGuid, m_enumState);
                    AlertsPublisher.Instance.PostAlert(VPLCSubscriptionEvent.Error, "Command [" + m_sCommandName + "] Can't Start", m_sCommandGuid);
                }

                Stop();
            }
        }

        /// <summary>
        /// Checks every ListenerTCP object of the command, whatever its role, and throws if two
        /// share a port string or a name string. Comparison is exact and case-sensitive: ports
        /// "5000" and "5000" fail, while names "A" and "a" pass. A command without such objects
        /// passes.
        /// </summary>
        private void validateSource(CVPLCCommandWDC p_commandWDC)
        {
            if (p_commandWDC == null || p_commandWDC.CommObjectList == null || p_commandWDC.CommObjectList.Count == 0)
            {
                return;
            }

            //only one DATA_LISTENER >>>>> 
            List<CCommObjectWDC> lstTCPListener = p_commandWDC.CommObjectList.Where(x => x.Provider == VPLCCommunicationProvider.ListenerTCP).ToList();

            if (lstTCPListener == null || lstTCPListener.Count == 0)
            {
                return;
            }

            List<string> lstSourcePorts = new List<string>();
            List<string> lstSourceNames = new List<string>();

            foreach (CCommObjectWDC cmdObj in lstTCPListener)
            {
                if (cmdObj.Provider == VPLCCommunicationProvider.ListenerTCP)
                {
                    lstSourcePorts.Add(cmdObj.GetSourcePort());
                    lstSourceNames.Add(cmdObj.GetSourceName());
                }
            }

            if (lstSourcePorts.Count > 0)
            {
                List<string> dupePorts = lstSourcePorts.GroupBy(x => x)
                    .Where(g => g.Count() > 1)
                    .Select(y => y.Key)
                    .ToList();
                if (dupePorts.Count > 0)
                {
                    //at least one duplicated port!
                    throw new Exception("Data Listener TCP sources has duplicated Port");
                }
            }

            if (lstSourceNames.Count > 0)
            {
                List<string> dupeNames = lstSourceNames.GroupBy(x => x)
                    .Where(g => g.Count() > 1)
                    .Select(y => y.Key)
                    .ToList();
                if (dupeNames.Count > 0)
                {
                    //at least one duplicated name!
                    throw new Exception("Data Listener TCP sources has duplicated Name");
                }
            }
        }

        /// <summary>
        /// Stop is allowed from Opened, Created, Faulted and NONE. It is refused while Opening, so
        /// an outside Stop during Start does nothing unless a fault has set Faulted.
        /// </summary>
        private bool canStop()
        {
            return (m_enumState != VPLCCommunicationState.Closed
                    && m_enumState != VPLCCommunicationState.Closing
                    && m_enumState != VPLCCommunicationState.Opening);
        }

        /// <summary>
        /// Tears down expressions, then targets, then sources, the reverse of Start. Each manager
        /// is detached from this observer before it is stopped. Each manager's failure is logged
        /// without stopping the rest, and the outer catch swallows everything else. A Faulted state
        /// is kept, so no Closed change is posted.
        /// </summary>
        public void Stop()
        {
            if (!canStop()) { return; }

            try
            {

                // Closing keeps canStart, canStop and refreshOptional from acting while the
                // teardown runs.
                if (m_enumState != VPLCCommunicationState.Faulted)
                {
                    m_enumState = VPLCCommunicationState.Closing;
                }

                foreach (IPacedTaskThread expMgr in ExpressionMgrs)
                {
                    try
                    {
                        try
                        {
                            ((CExpressionManager)expMgr).Detach(this);
                        }
                        catch (ThreadAbortException tae)
                        {
                            DXLogger.Equipment("CCommandManager.Stop (expression): Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                        }
                        catch (Exception)
                        {
                        }

                        expMgr.Stop();
                    }
                    catch (Exception e)
                    {
                        DXLogger.Equipment(e, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                    }
                }

                foreach (IPacedTaskThread oTargetMgr in TargetMgrs)
                {
                    try
                    {
                        try
                        {
                            ((ACommObjectManager)oTargetMgr).Detach(this);
                        }
                        catch (ThreadAbortException tae)
                        {
                            DXLogger.Equipment("CCommandManager.Stop (target): Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                        }
                        catch (Exception)
                        {
                        }

                        oTargetMgr.Stop();
                    }
                    catch (Exception e)
                    {
                        DXLogger.Equipment(e, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                    }
                }

                foreach (IPacedTaskThread oSourceMgr in SourceMgrs)
                {
                    try
                    {
                        try
                        {
                            ((ACommObjectManager)oSourceMgr).Detach(this);
                        }
                        catch (ThreadAbortException tae)
                        {
                            DXLogger.Equipment("CCommandManager.Stop (source): Thread was aborted! Let's see what happened: " + tae.Message + "\n" + tae.StackTrace, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                        }
                        catch (Exception)
                        {
                        }

                        oSourceMgr.Stop();
                    }
                    catch (Exception ex)
                    {
                        // Thread aborts raised while stopping a source are not logged; other
                        // exceptions are.
                        if (!(ex is ThreadAbortException))
                        {
                            DXLogger.Equipment(ex, m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid, "");
                        }
                    }
                }

                if (m_enumState != VPLCCommunicationState.Faulted)
                {
                    // Closed is published before the field changes, so a reader of
                    // CommunicationState can still see Closing right after the post.
                    AlertsPublisher.Instance.PostCommandStateChange(m_sCommandGuid, VPLCCommunicationState.Closed);
                    m_enumState = VPLCCommunicationState.Closed;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion CCommandManager overrides

        #region public methods

        /// <summary>
        /// Read by refreshOptional; a caller outside can only observe it, while the tests use
        /// SetStateForTesting.
        /// </summary>
        public VPLCCommunicationState CommunicationState
        {
            get { return m_enumState; }
        }

        /// <summary>
        /// Assigned by createExpressions with each rebuild.
        /// </summary>
        public List<CExpressionWDC> ExpressionsList { get; set; }

        public CVPLCCommandWDC CommandWDC
        {
            get { return m_CommandWDC; }
        }

        #endregion public methods


        // DCI COMMUNICATION
        public void ProcessDCIMessage(ADCIMessage p_dciMessage, string p_version)
        {
            // process message
            IEnumerable<ACommObjectManager> dciSources = this.m_lstSourceMgrs.Where(src => src is IDCICommunicationSource);
            // Every source implementing IDCICommunicationSource receives the message. The query is
            // lazy and is evaluated again by Any below.
            foreach (ACommObjectManager source in dciSources)
            {
                ((IDCICommunicationSource)source).ProcessMessage(p_dciMessage, p_version);
            }

            // generate error if no dci host connector exists for this equipment
            if (!dciSources.Any())
            {
                // Reached only when the equipment has no DCI source; an error is published instead
                // of dropping the message.
                String message = "Equipment " + p_dciMessage.MachineName +
                                 " is not configured for DCI functionality. Add a DCI Host source to this equipment to process DCI requests.";

                // avoid chain messages
                Error dciError = p_dciMessage as Error;
                // An incoming Error is reused with its text replaced, so an error is never
                // answered by a newly built error. Any other message gets a new Error linked to it
                // by message ID and remote endpoint.
                if (dciError == null)
                {
                    Elleza.DCI.Protocol.ErrorFactory dciErrorFactory = new Elleza.DCI.Protocol.ErrorFactory(p_version);
                    dciError = dciErrorFactory.Create(ADCIMessage.MessageIntent.Request, p_dciMessage.MachineID, p_dciMessage.MachineName, message);
                    dciError.OriginMessageId = p_dciMessage.MessageId;
                    dciError.RemoteEndpoint = p_dciMessage.RemoteEndpoint;
                }
                dciError.Message = message;

                // send to error handle method
                SCommProviderEventPublisher.Instance.PublishDCIMessage(dciError, p_version, true);

                // log the error
                DXLogger.Equipment(m_sCommandName + ": ERROR: " + message, p_dciMessage.MachineName, LogHelper.EquipmentAppenderType.Error, "", "");
            }
        }


        /// <summary>
        /// Returns the configured timeout. An empty setting gives 1000, and "default" in any casing
        /// gives 0. An integer string gives that value, negatives included, and anything else gives
        /// 1000. Examples: "2500" gives 2500, "DEFAULT" gives 0, "abc" gives 1000.
        /// </summary>
        private int getConnectionTimeout()
        {
            string timeout = IXRORIO.Service.DXCommon.UserConfiguration.Current.ConnectionTimeout;
            int connectionTimeout = CONNECTION_TIMEOUT_DEFAULT;

            if (!string.IsNullOrEmpty(timeout))
            {
                if (timeout.ToLowerInvariant().Equals("default"))
                {
                    connectionTimeout = 0;
                }
                else if (!int.TryParse(timeout, out connectionTimeout))
                {
                    // Needed because a failed TryParse leaves 0 in the out variable.
                    connectionTimeout = CONNECTION_TIMEOUT_DEFAULT;
                }
            }

            return connectionTimeout;
        }

        #region IDisposable methods

        /// <summary>
        /// Standard dispose pattern; finalization is suppressed after the managed cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only closes the fault event; running managers are not stopped here, so Stop should come
        /// first. Errors from Close are swallowed.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                try
                {
                    if (m_hSpawnedThreadFaulted != null)
                        m_hSpawnedThreadFaulted.Close();
                }
                catch { }
            }

            m_bDisposed = true;
        }


        // for testing purposes from ScriptSIM
        internal VPLCCommunicationState SetStateForTesting
        {
            // Writes the state directly, with no transition or alert, so that tests can exercise
            // gates such as canStart, canStop and refreshOptional.
            set { m_enumState = value; }
        }


        #endregion IDisposable methods
    }
}
