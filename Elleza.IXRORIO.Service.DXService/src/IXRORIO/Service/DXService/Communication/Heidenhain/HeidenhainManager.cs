/*
 * Reads values from a Heidenhain controller and acts only as a source. LoadConnectionSettings
 * fills in the host, port, controller type and protocol. RequestValue maps a variable name onto
 * HeidenhainVariable, answers the state and mode variables with constants, and passes every other
 * variable to getValue. getValue opens the connection through a HeidenhainWrapper, asks the
 * HeidenhainBroker for the value, and closes the connection again unless KeepOpen is set. Open and
 * Close keep ConnectionState and ConnectionFail in step with the wrapper, and Dispose releases the
 * wrapper.
 */
using System;
using System.Collections.Generic;
using Elleza.DX.Common;
using System.ServiceProcess;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.IXRORIO.Service.DXCommon.Heidenhain;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXService.Communication.Heidenhain
{
    public class HeidenhainManager: Elleza.DX.Service.Communication.ACommObjectManager
    {
        public override Type EnumType { get { return typeof(HeidenhainVariable); } }
        public override Elleza.DX.Common.VPLCCommunicationProvider CommunicationProvider
        {
            get
            {
                return VPLCCommunicationProvider.Heidenhain;
            }
        }

        /// <summary>
        /// These stay empty, and the port stays 0, until LoadConnectionSettings supplies them; Open
        /// passes them to Connect unchanged.
        /// </summary>
        private string m_sCNCType = string.Empty;     //controller type
        private string m_sProtocol = string.Empty;
        private string m_sHost = string.Empty;       //Used if to connect on Heidenhain Server
        private UInt16 m_ushPort;     //Used if to connect on Heidenhain Server     

        private Elleza.IXRORIO.Service.DXCommon.Heidenhain.HeidenhainBroker m_oBroker;
        private Elleza.IXRORIO.Service.DXCommon.Heidenhain.IHeidenhainWrapper m_oWrapper;
        

        /// <summary>
        /// These are fixed answers for the state variables: RequestValue returns "1" for CYCLING
        /// and "0" for IDLE without reading the controller.
        /// </summary>
        private const UInt16 CYCLING = 1;
        private const UInt16 IDLE = 0;

        public HeidenhainManager()
        {

        }
        public HeidenhainManager(string p_sCommandName, string p_sCommandGuid, int p_nConnectionTimeout)
            : base(p_sCommandName, p_sCommandGuid, p_nConnectionTimeout)
        {
            this.Role = VPLCCommunicationProviderRole.Source;
            // The broker takes the parent name and guid fields as they stand after the base
            // constructor has run.
            m_oBroker = new HeidenhainBroker(m_sParentName, m_sParentGuid);
        }

        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (var item in p_lstSettingsDict)
            {
                // Keys are matched in lower case and unknown keys are ignored. If a key appears
                // twice, the later value wins.
                switch (item.Key.ToLower())
                {
                    case "host":
                        m_sHost = item.Value;
                        break;
                    case "port":
                        UInt16 tempPort = 0;
                        // A port that does not parse as a value from 0 to 65535 leaves the
                        // previous port unchanged; that port is 0 by default.
                        if (UInt16.TryParse(item.Value, out tempPort))
                            m_ushPort = tempPort;
                        break;
                    case "cnctype":
                        // The raw cnctype value is the key for both the controller-type lookup and
                        // the protocol lookup.
                        m_sCNCType = HeidenhainHelper.CNCTypesSupported[item.Value];
                        m_sProtocol = HeidenhainHelper.GetProtocol(item.Value);
                        break;
                }

            }
        }

        public override void Send(string p_sStringToSend)
        {
            // Read-only: like the Mazak manager, a send attempt leaves the connection closed.
            Close();
            throw new NotSupportedException("Sending is not supported by the Heidenhain manager.");
        }

        public override void Close()
        {
            try
            {
                // An already closed connection is left alone, though the finally block still sets
                // the state to Closed.
                if (ConnectionState == VPLCCommunicationState.Closed)
                    return;

                if (m_oWrapper != null)
                {
                    try
                    {
                        m_oWrapper.Dispose();
                        m_oWrapper = null;
                    }
                    catch (Exception ex)
                    {
                        // Errors from disposing the wrapper are logged and not passed on, so Close
                        // still completes.
                        DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                    }
                }
            }
            catch (Exception ex)
            {
                // HandleException decides whether the error is rethrown. Either way, the finally
                // block marks the connection as closed.
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                    throw;
            }
            finally
            {
                ConnectionState = VPLCCommunicationState.Closed;
            }
        }

        public override string RequestValue(Elleza.DX.Common.WCF.DataContracts.CVPLCVariable variable, int p_nTimeout)
        {
            // While the last Open has failed, every request returns an empty string without trying
            // to reconnect. A successful Open clears this flag.
            if (ConnectionFail)
                return string.Empty;

            HeidenhainVariable enumHeidenhain = HeidenhainVariable.NONE;

            foreach (HeidenhainVariable value in Enum.GetValues(typeof(HeidenhainVariable)))
            {
                // The name is trimmed and lower-cased, then compared with each lower-cased enum
                // name, so " Cycling " selects CYCLING. If nothing matches, the value stays NONE
                // and an exception follows.
                if (variable.VariableName.ToLower().Trim().Equals(value.ToString().ToLower()))
                {
                    enumHeidenhain = value;
                    break;
                }
            }

            //Function is not suppported
            if (enumHeidenhain == HeidenhainVariable.NONE)
            {
                throw new Exception("Heidenhain Function not supported: " + variable.GetFormattedVariable());
            }

            // The state and mode cases below return constants and never open a connection; only
            // the default case reaches the controller.
            switch (enumHeidenhain)
            {
                case HeidenhainVariable.IDLE:
                    return IDLE.ToString();
                case HeidenhainVariable.CYCLING:
                    return CYCLING.ToString();
                case HeidenhainVariable.AUTOMATIC:
                    // Each mode variable returns, as text, the value the helper stores under that
                    // execution-mode key.
                    return HeidenhainHelper.ExecutionModes["DNC_EXEC_AUTOMATIC"].ToString();
                case HeidenhainVariable.JOG:
                    return HeidenhainHelper.ExecutionModes["DNC_EXEC_HANDWHEEL"].ToString();
                case HeidenhainVariable.MANUAL:
                    return HeidenhainHelper.ExecutionModes["DNC_EXEC_MANUAL"].ToString();
                case HeidenhainVariable.MDI:
                    return HeidenhainHelper.ExecutionModes["DNC_EXEC_MDI"].ToString();
                case HeidenhainVariable.REF_POINT:
                    return HeidenhainHelper.ExecutionModes["DNC_EXEC_RPF"].ToString();
                case HeidenhainVariable.SINGLE_BLOCK:
                    return HeidenhainHelper.ExecutionModes["DNC_EXEC_SINGLESTEP"].ToString();
                default:
                    return getValue(enumHeidenhain, variable);
            }

        }

        private string getValue(HeidenhainVariable p_oEnumHeidenhain, CVPLCVariable p_oVariable)
        {
            string retVal = string.Empty;

            try
            {
                // Open throws CConnectionException on any connection failure, and the first catch
                // below handles it.
                this.Open();
                
                // connected_time does not go through the broker, but the connection is still opened
                // first.
                if (p_oEnumHeidenhain == HeidenhainVariable.connected_time)
                {
                    retVal = GetConnectedTimeDuration();
                }
                else
                {
                    retVal = m_oBroker.GetValue(p_oEnumHeidenhain, p_oVariable, p_oVariable.Parameters, m_oWrapper);
                }
            }
            catch (CConnectionException ex)
            {
                // The message is prefixed with the parent name in quotes before it is logged. The
                // connection is then closed and an empty string is returned.
                ex = new CConnectionException(("'" + m_sParentName + "' - " + ex.Message));

                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");

                this.Close();
            }
            catch (Exception ex)
            {
                // When the handler returns true, the error is logged; otherwise the connection is
                // closed. In both cases the method returns an empty string.
                bool rethrowException = CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);

                if (rethrowException)
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                else
                    this.Close();
            }
            finally
            {
                // Without KeepOpen, each read opens and closes its own connection.
                if (!KeepOpen)
                    this.Close();
            }
            
            return retVal;
        }

        public override void Open()
        {
            try
            {
                if (ConnectionState == VPLCCommunicationState.Opened)
                    return;

                // The wrapper is created once and reused across Open calls until Close or Dispose
                // clears it.
                if (m_oWrapper == null)
                {
                    m_oWrapper = new HeidenhainWrapper(m_sParentName, m_sParentGuid);
                }

                if (m_oWrapper.Connect(m_sCNCType, m_sProtocol, m_sHost, m_ushPort))
                {
                    ConnectionState = VPLCCommunicationState.Opened;
                    ConnectionFail = false;
                }
                else
                {
                    // A false result from Connect is turned into an exception so that it takes the
                    // same failure path as a thrown error.
                    throw new Exception("Connection failure");
                }
            }
            catch (Exception ex)
            {
                // Any failure marks the connection as failed and closed, so later RequestValue
                // calls return empty. The failure is rethrown as CConnectionException carrying the
                // original message.
                ConnectionFail = true;
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException("Could not connect to Heidenhain: " + ex.Message);
            }
        }

        private bool m_bDisposed;
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
                return;

            if (p_bDisposing)
            {
                try
                {
                    // Managed cleanup stops the base, releases its events and closes the
                    // connection. Errors here are ignored so that disposal can continue.
                    base.Stop();
                    base.releaseEvents();
                    this.Close();
                }
                catch
                { 
                    //do nothing and let it release
                }
            }

            // A wrapper that is still present is disposed here, with any errors logged, and then
            // dropped. This happens, for example, when p_bDisposing is false and Close never ran.
            if (m_oWrapper != null)
            {
                try
                {
                    try
                    {
                        m_oWrapper.Dispose();
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                }

                m_oWrapper = null;
            }

            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }
    }
}
