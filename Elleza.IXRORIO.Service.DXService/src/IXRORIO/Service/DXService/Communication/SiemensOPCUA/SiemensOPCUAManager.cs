/*
 * Reads CNC state from a Siemens controller over OPC UA and returns each requested variable as a
 * string. RequestValue matches the requested name against the SiemensVariable enum and answers a
 * few names with fixed values. It sends the rest to getValue, which calls Open, checks the
 * broker's subscription and connection, and calls one broker getter per variable. Open builds the
 * broker's settings from the endpoint dictionary that LoadConnectionSettings fills, so settings
 * must be loaded before the first read. Open reconnects only while ConnectionState is not Opened,
 * and Close always leaves it Closed.
 */
using Opc.Ua;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using Elleza.IXRORIO.Service.DXService.Communication.OPC;
using Elleza.IXRORIO.Service.DXService.Helpers;
using Elleza.IXRORIO.Service.OPC.UA;
using Elleza.IXRORIO.Service.OPC.UA.Siemens;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXService.Communication.SiemensOPCUA
{
    public class SiemensOPCUAManager : ACommObjectManager
    {
        /// <summary>
        /// Fixed values that RequestValue returns for the CYCLING and IDLE variables; they are
        /// never read from the controller.
        /// </summary>
        private const ushort CYCLING = 1;
        private const ushort IDLE = 0;

        /// <summary>
        /// Set once Dispose has run, so any later Dispose call returns at once.
        /// </summary>
        private bool m_bDisposed;

        private IOPCUASiemensBroker m_oBroker;
        /// <summary>
        /// Connection settings keyed by setting name; filled by LoadConnectionSettings and read by
        /// Open whenever the broker has to reconnect.
        /// </summary>
        private Dictionary<string, string> m_dicEndpoint;
        private readonly string MANAGER_PREFIX = "Siemens OPC UA:";
        /// <summary>
        /// Time that Open blocks after connecting before it marks the connection Opened: 6 times
        /// the milliseconds-per-second constant.
        /// </summary>
        private readonly int SUBSCRIPTION_TIMEOUT = 6 * Elleza.IXRORIO.Service.DXCommon.Constants.MILLISECONDS_IN_ONE_SECOND;
        private readonly int SUBSCRIPTION_CHECK_DELAY = 100;
        private CertificateHelper m_oCertificateHelper;

        public override VPLCCommunicationProvider CommunicationProvider
        {
            get { return VPLCCommunicationProvider.SiemensOPCUA; }
        }

        public override Type EnumType
        {
            get { return typeof(SiemensVariable); }
        }

        public SiemensOPCUAManager() : base()
        {
            Initialize();
        }

        public SiemensOPCUAManager(string p_sCommandName, string p_sCommandGuid) : base(p_sCommandName, p_sCommandGuid, 0)
        {
            Initialize();
        }

        public override void Close()
        {
            try
            {
                // The broker is touched only while the state is not Closed, but the finally block
                // forces Closed even when closing throws or HandleException asks for a rethrow.
                if (ConnectionState != VPLCCommunicationState.Closed && m_oBroker != null)
                {
                    m_oBroker.InvalidCertificate -= new EventHandler<InvalidCertificateArgs>(onInvalidCertificate);
                    m_oBroker.Close();
                }
            }
            catch (Exception e)
            {
                // HandleException decides whether the error reaches the caller; when it returns
                // false the failure is swallowed here.
                if (CExceptionHandler.HandleException(e, m_sParentName, m_sParentGuid))
                    throw;
            }
            finally
            {
                ConnectionState = VPLCCommunicationState.Closed;
            }
        }

        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
                return;

            if (p_bDisposing)
            {
                // Stop, releaseEvents and Close run in this order; a failure in one skips the rest
                // and is only logged.
                try
                {
                    Stop();
                    releaseEvents();
                    Close();
                }
                catch (Exception e)
                {
                    DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, MANAGER_PREFIX);
                }
            }
            // Marked disposed, and the base disposed, even when the managed cleanup failed or was
            // skipped.
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            // The dictionary is created once and kept, so repeated calls merge settings into it
            // rather than replace them.
            if (m_dicEndpoint == null)
                m_dicEndpoint = new Dictionary<string, string>();

            foreach (CStringDictionaryWDC p in p_lstSettingsDict)
            {
                if (p == null || string.IsNullOrEmpty(p.Key)) continue;
                try
                {
                    // Dictionary.Add throws on a duplicate key and that is swallowed, so the first
                    // value for a key wins: loading host=a and then host=b keeps a.
                    m_dicEndpoint.Add(p.Key, p.Value);
                }
                catch
                {
                }
            }
        }

        public override void LoadMappings(HashSet<CMapWDC> p_hsMaps)
        {
            // Null or empty input leaves the current mappings untouched.
            if (p_hsMaps == null || p_hsMaps.Count == 0) return;
            foreach (var map in p_hsMaps)
            {
                // Only the first map whose key equals the SiemensOPCUA mapping name is used; its
                // list replaces m_lstMappings and the loop stops.
                if (!map.Key.Equals(Mappings.SiemensOPCUA.ToString()))
                    continue;
                m_lstMappings = map.MappingsList;
                return;
            }
        }

        public override void Open()
        {
            /// Open is called from 3 situations:
            /// 1) every time in a getValue(...)
            /// 2) if there is a keepAlive event occured on the subscription
            /// 3) open called from manual situation if the subscription is lost
            /// In case of 2) the broker blocks the execution of Open until the keepAlive is finished
            /// otherwise we could mix two ReConnect calls.
            try
            {
                // When the state is already Opened the method does nothing, so the Open call at
                // the start of each read costs nothing while connected.
                if (ConnectionState != VPLCCommunicationState.Opened)
                {
                    Opc.Ua.Utils.SetTraceLog(@".\logs\OPCTraceLogging.log", false);

                    // open the broker if the subscription is lost
                    if (!m_oBroker.IsConnected)
                    {
                        // The broker is closed first so any previous session is dropped before the
                        // settings are rebuilt and a new session is opened.
                        m_oBroker.Close();
                        bool bInstantCertificateCreation;
                        X509Certificate2 oApplicationCertificate;
                        // The out values report whether loading the settings created an
                        // application certificate, and which certificate that is.
                        var oConnectionSettings = OPCUASettingsHelper.LoadOPCConnectionSettings(m_dicEndpoint, m_oBroker, out bInstantCertificateCreation, out oApplicationCertificate);

                        // save the created certificate
                        if (bInstantCertificateCreation)
                        {
                            // A newly created certificate is saved together with the settings
                            // under both the clientId and loginInfo setting names for this parent.
                            OPCUASettingsHelper.SaveOPCUASettings(oConnectionSettings, oApplicationCertificate, VPLCCommunicationProvider.SiemensOPCUA, EquipmentCommunicationSettingNames.clientId, null, m_sParentName);
                            OPCUASettingsHelper.SaveOPCUASettings(oConnectionSettings, oApplicationCertificate, VPLCCommunicationProvider.SiemensOPCUA, EquipmentCommunicationSettingNames.loginInfo, null, m_sParentName);
                        }

                        m_oBroker.Open(oConnectionSettings, bInstantCertificateCreation);
                    }

                    // waitUntilSubscriptionReady sleeps and then returns true, so the state
                    // becomes Opened whenever nothing threw, even if the broker was already
                    // connected.
                    if (waitUntilSubscriptionReady())
                        ConnectionState = VPLCCommunicationState.Opened;
                }
            }
            catch (ThreadAbortException ea)
            {
                // A thread abort is only logged; the state and the connection-failure flag are
                // left unchanged.
                DXLogger.Equipment(ea, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, MANAGER_PREFIX);
                // needed for proper shut down
            }
            catch (Exception e)
            {
                // Any other failure marks the connection failed and Closed, so the next Open call
                // goes through the connect path again.
                m_bConnectionFail = true;
                ConnectionState = VPLCCommunicationState.Closed;
                // provide a general message
                var message = ErrorHelper.GetMessageForException(e);
                // The exception is rethrown only when it yields a message and the broker
                // classifies it as an OPC UA server connection error; every other failure is
                // logged and Open returns normally.
                if (!string.IsNullOrEmpty(message))
                {
                    DXLogger.Equipment(message, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, MANAGER_PREFIX);

                    // cancel the reconnect procedure of the timer elapse event if the problem isn't the opcua server connection
                    if (m_oBroker.IsOpcUaServerConnectionError(e))
                        throw e;
                }
                else
                    DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, MANAGER_PREFIX);
            }
        }

        public override string RequestValue(Elleza.DX.Common.WCF.DataContracts.CVPLCVariable variable, int p_nTimeout)
        {
            // Casting -1 to the enum marks the lookup below as not yet matched.
            SiemensVariable siemensVariable = (SiemensVariable)(-1);// init with invalid enum

            foreach (SiemensVariable suppVariable in Enum.GetValues(typeof(SiemensVariable)))
            {
                // The requested name is trimmed and compared case-insensitively: " Alarm_Code "
                // becomes "alarm_code" and selects SiemensVariable.alarm_code.
                if (variable.VariableName.ToLower().Trim().Equals(suppVariable.ToString().ToLower()))
                {
                    siemensVariable = suppVariable;
                    break;
                }
            }

            if (siemensVariable == (SiemensVariable)(-1))
            {
                // Names outside the enum fail here, before any connection is opened.
                throw new Exception("Siemens Function not supported: " + variable.GetFormattedVariable());
            }

            // hardcoded variables
            ushort nValue;
            // These cases return without calling getValue, so reading them never triggers Open;
            // only the default branch goes through getValue.
            switch (siemensVariable)
            {
                case SiemensVariable.HCModelCRC:
                    return "0";
                case SiemensVariable.IDLE:
                    nValue = IDLE;
                    return $"{nValue}";
                case SiemensVariable.CYCLING:
                    nValue = CYCLING;
                    return $"{nValue}";
                case SiemensVariable.HCModelRev:
                    return "2";
                case SiemensVariable.IsOpcUARunning:
                    return "1";
                // The mode constants are the texts mode_selection reads (opMode 0, 1, 2).
                case SiemensVariable.JOG:
                    return m_oBroker.GetMappedControllerMode("0");
                case SiemensVariable.MDI:
                    return m_oBroker.GetMappedControllerMode("1");
                case SiemensVariable.AUTO:
                    return m_oBroker.GetMappedControllerMode("2");
                default:
                    {
                        // read the value
                        return getValue(siemensVariable, variable);
                    }
            }
        }

        public override void Send(string p_sStringToSend)
        {
            // Writing is not supported; the connection is closed before the exception, so a caller
            // that catches it finds the manager Closed.
            Close();
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called by both constructors, so each instance becomes a keep-open source with its own
        /// broker; the broker and certificate helper take m_sParentName and m_sParentGuid as they
        /// are at that moment.
        /// </summary>
        public void Initialize()
        {
            KeepOpen = true;
            Role = VPLCCommunicationProviderRole.Source;
            m_oBroker = new OPCUASiemensBroker(m_sParentName, m_sParentGuid);
            m_oBroker.InvalidCertificate += onInvalidCertificate;
            m_oCertificateHelper = new CertificateHelper(m_sParentName, m_sParentGuid, MANAGER_PREFIX);
        }

        private string getValue(SiemensVariable p_enumSiemens, Elleza.DX.Common.WCF.DataContracts.CVPLCVariable p_oVariable)
        {
            var retVal = string.Empty;
            try
            {
                // With KeepOpen false each read starts from a closed connection and the finally
                // block closes it again; with the default true the connection stays open between
                // reads.
                if (!KeepOpen)
                {
                    Close();
                }
                Open();

                // avoid hanging read operation while only opening the connection without using subscriptions
                // the open connect is called by the keepalive event
                if (!m_oBroker.IsSubscriptionReady())
                {
                    Close();
                    // This exception, like the one for a lost connection below, is caught by the
                    // generic catch, where HandleException decides whether it reaches the caller.
                    throw new VariableAssignmentException("Siemens OPC subscription ready timeout!");
                }

                // cancel the read operation if the connection is lost
                if (!m_oBroker.IsConnected)
                {
                    Close();
                    throw new VariableAssignmentException("Connect lost to Siemens OPC UA server!");
                }
                // Enum members without a case here, including those RequestValue answers itself,
                // leave retVal empty.
                switch (p_enumSiemens)
                {
                    case SiemensVariable.active_tool:
                        retVal = m_oBroker.GetActiveToolNumber(p_oVariable.Path); break;
                    case SiemensVariable.alarm_code:
                        retVal = m_oBroker.GetAlarmCode(1); break;
                    case SiemensVariable.alarm_status:
                        {
                            var data = m_oBroker.GetAlarmStatus(1);
                            int nValue = 0;
                            // A positive integer becomes "1"; empty, non-numeric, zero or negative
                            // text becomes "0": "3" gives "1", "x" gives "0".
                            retVal = !string.IsNullOrEmpty(data) && int.TryParse(data, out nValue) && nValue > 0 ? "1" : "0";
                        }
                        break;
                    case SiemensVariable.alarms:
                        {
                            var list = m_oBroker.GetAlarms();

                            string strData;
                            // Each code is wrapped in a CAlarm and the string forms are joined
                            // with no separator and framed by pipes; a null or empty list yields
                            // |'NONE'|.
                            if (list != null && list.Count() > 0)
                            {
                                var lstCAlarms = new List<CAlarm>();
                                list?.ForEach(x => lstCAlarms.Add(new CAlarm() { Code = x }));
                                strData = string.Join("", lstCAlarms);
                            }
                            else
                                strData = "'NONE'";
                            retVal = $"|{strData}|";
                        }
                        break;
                    case SiemensVariable.axis_feed_rate:
                        int index;
                        // The axis index is the first parameter when it parses, else 1: ["3"]
                        // gives 3, while [] or ["x"] gives 1.
                        index = (p_oVariable.Parameters.Count > 0) && int.TryParse(p_oVariable.Parameters[0], out index) ? index : 1;
                        retVal = m_oBroker.GetAxisFeedrate(p_oVariable.Path, index);
                        break;
                    case SiemensVariable.connect_time:
                        // The local clock at the time of the read, formatted with
                        // TIME_STAMP_FORMAT, not a value from the controller.
                        retVal = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                        break;
                    case SiemensVariable.connected_time:
                        retVal = GetConnectedTimeDuration();
                        break;
                    case SiemensVariable.coolant:
                        retVal = m_oBroker.GetCoolantOnOff(p_oVariable.Path);
                        break;
                    case SiemensVariable.current_block:
                        retVal = m_oBroker.GetLine(p_oVariable.Path);
                        break;
                    case SiemensVariable.cycle_status:
                        // The raw cycle status read for the path is passed through the broker's
                        // mapping before it is returned.
                        retVal = m_oBroker.GetMappedCycleStatusOnOff(m_oBroker.GetCycleStatus(p_oVariable.Path));
                        break;
                    case SiemensVariable.dry_run:
                        retVal = m_oBroker.GetDryRun(p_oVariable.Path);
                        break;
                    case SiemensVariable.emergency_status:
                        retVal = m_oBroker.GetEmergencyStop(p_oVariable.Path);
                        break;
                    case SiemensVariable.feed_hold_status:
                        retVal = m_oBroker.GetFeedHold(p_oVariable.Path);
                        break;
                    case SiemensVariable.feedrate_override:
                        retVal = m_oBroker.GetFeedrateOverride(p_oVariable.Path);
                        break;
                    case SiemensVariable.mode_selection:
                        retVal = m_oBroker.GetControllerMode(p_oVariable.Path);
                        break;
                    case SiemensVariable.optional_stop:
                        retVal = m_oBroker.GetOptionalStop(p_oVariable.Path);
                        break;
                    case SiemensVariable.part_count:
                        retVal = m_oBroker.GetPartCount(p_oVariable.Path);
                        break;
                    case SiemensVariable.path_feedrate:
                        retVal = m_oBroker.GetPathFeedrate(p_oVariable.Path);
                        break;
                    case SiemensVariable.program_filename:
                        retVal = m_oBroker.GetMainProgram(p_oVariable.Path);
                        break;
                    case SiemensVariable.program_filename_executing:
                        retVal = m_oBroker.GetSubProgram(p_oVariable.Path);
                        break;
                    case SiemensVariable.program_stop:
                        retVal = m_oBroker.GetProgramStop(p_oVariable.Path);
                        break;
                    case SiemensVariable.rapid_override:
                        retVal = m_oBroker.GetRapidOverride(p_oVariable.Path);
                        break;
                    case SiemensVariable.single_block_status:
                        retVal = m_oBroker.GetSingleBlock(p_oVariable.Path);
                        break;
                    case SiemensVariable.spindle_load_meter_percent:
                        // The spindle cases need a numeric first parameter; a missing or
                        // non-numeric one throws here and ends up in the generic catch instead of
                        // giving a value.
                        retVal = m_oBroker.GetSpindleLoad(p_oVariable.Path, int.Parse(p_oVariable.Parameters[0]));
                        break;
                    case SiemensVariable.spindle_override:
                        retVal = m_oBroker.GetSpindleOverride(p_oVariable.Path, int.Parse(p_oVariable.Parameters[0]));
                        break;
                    case SiemensVariable.spindle_speed:
                        retVal = m_oBroker.GetSpindleSpeed(p_oVariable.Path, int.Parse(p_oVariable.Parameters[0]));
                        break;
                    case SiemensVariable.variable:
                        // Needs at least two parameters; the third and fourth are optional and are
                        // passed as null when absent.
                        retVal = m_oBroker.GetVariable(p_oVariable.Path, p_oVariable.Parameters[0], p_oVariable.Parameters[1], p_oVariable.Parameters.Count > 2 ? p_oVariable.Parameters[2] : null, p_oVariable.Parameters.Count > 3 ? p_oVariable.Parameters[3] : null);
                        break;
                }
            }
            catch (ServiceResultException e)
            {
                // silent close
                ConnectionFail = true;
                // OPC UA service errors mark the connection failed, are logged and close the
                // connection; the read then returns an empty string instead of throwing.
                DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, MANAGER_PREFIX);
                Close();
            }
            catch (CConnectionException e)
            {
                // silent close
                ConnectionFail = true;
                // The parent name is put in front of the message before logging; the exception is
                // not rethrown, so the read yields an empty string.
                e = new CConnectionException($"'{m_sParentName}' - " + e.Message);
                DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, MANAGER_PREFIX);
                Close();
            }
            catch (Exception e)
            {
                // this is a generic catch
                bool bUnknownException = CExceptionHandler.HandleException(e, m_sParentName, m_sParentGuid);
                // The connection is closed for every other error; only the errors that
                // HandleException reports as unknown are rethrown, and the rest return an empty
                // string.
                Close();

                if (bUnknownException)
                    throw;
            }
            finally
            {
                // Runs on every path, rethrows included, so with KeepOpen false each read ends
                // with the state Closed.
                if (!KeepOpen)
                {
                    Close();
                }
            }
            return retVal;
        }

        private void onInvalidCertificate(object sender, InvalidCertificateArgs e)
        {
            // Any certificate the broker reports as invalid is added through the helper, unless it
            // is already there.
            m_oCertificateHelper.AddTrustedCertificateIfNotExists(e.Certificate);
        }

        /// <summary>
        /// Sleeps the full SUBSCRIPTION_TIMEOUT on each pass through Open that gets this far, and
        /// returns true whatever the subscription's state.
        /// </summary>
        private bool waitUntilSubscriptionReady()
        {
            // wait a few seconds to allow the subscription to work and the initial call list to create some content (the timestamp is required)
            Thread.Sleep(SUBSCRIPTION_TIMEOUT);
            return true;
        }
    }
}
