/*
 * Reads values from a Mazak controller for one piece of equipment. LoadConnectionSettings supplies
 * the host and port, and Open connects a lazily created MazakWrapper over Ethernet. RequestValue
 * turns a variable name into a MazakVariable and answers four names with fixed strings. Every
 * other name goes through getValue, which opens the connection, reads through the broker using the
 * shared wrapper, and closes again unless KeepOpen is set. Close, Send and Dispose all leave the
 * connection state Closed, and Dispose also disconnects and drops the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Elleza.DX.Service.Communication;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.Mazak;
using Elleza.DX.Common.Mazak.Interfaces;
using Elleza.DX.Common.WCF.DataContracts;
namespace Elleza.IXRORIO.Service.DXService.Communication.Mazak
{
    public class MazakManager : ACommObjectManager
    {
        /// <summary>
        /// Prefix passed to the logger only when Dispose logs a failure during shutdown.
        /// </summary>
        private readonly string MANAGER_PREFIX = "Mazak:";


        private IMazakWrapper m_oWrapper;

        private IMazakBroker m_oBroker;

        
        private string m_sHost = string.Empty;
        private ushort m_ushPort;

        private bool m_bDisposed;

        /// <summary>
        /// Ensures logInfo runs on the first successful connect of this instance only, not on every
        /// reconnect after Close.
        /// </summary>
        private bool m_firstOpen = true;

        /// <summary>
        /// Fixed answers for the CYCLING and IDLE variables, returned as "1" and "0" without
        /// contacting the controller.
        /// </summary>
        private const ushort CYCLING = 1;
        private const ushort IDLE = 0;

        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.Mazak;

        /// <summary>
        /// Names the enum whose members RequestValue accepts as variable names for this manager.
        /// </summary>
        public override Type EnumType
        {
            get
            {
                return typeof(MazakVariable);
            }
        }
        public MazakManager()
        {
        }


        /// <summary>
        /// The broker is created once here and reused for every read; the wrapper is only created
        /// later, in Open.
        /// </summary>
        public MazakManager(string p_sCommandName, string p_sCommandGuid, int p_nConnectionTimeout)
            : base(p_sCommandName, p_sCommandGuid, p_nConnectionTimeout)
        {
            this.Role = VPLCCommunicationProviderRole.Source;
            m_oBroker = new MazakBroker(m_sParentName, m_sParentGuid);
        }

        /// <summary>
        /// The wrapper is kept rather than nulled, so a later Open reconnects through the same
        /// object.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (ConnectionState != VPLCCommunicationState.Closed)
                {
                    if (m_oWrapper != null)
                    {
                        // A failing disconnect is logged at Info and swallowed, so the state below
                        // is still set to Closed.
                        try
                        {
                            m_oWrapper.Disconnect();
                        }
                        catch (Exception exClose)
                        {
                            DXLogger.Equipment(exClose, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
                        }
                    }
                }
                return;
            }
            catch (Exception Exp)
            {
                // Other failures are rethrown only when the exception handler asks for it; the
                // finally block runs either way.
                if (CExceptionHandler.HandleException(Exp, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
            finally
            {
                ConnectionState = VPLCCommunicationState.Closed;
            }

        }

        /// <summary>
        /// Keys match case-insensitively, and a later duplicate key overrides an earlier one.
        /// </summary>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (CStringDictionaryWDC pair in p_lstSettingsDict)
            {
                if (pair.Key.Equals("host", StringComparison.CurrentCultureIgnoreCase))
                {
                    m_sHost = pair.Value;
                }
                else if (pair.Key.Equals("port", StringComparison.CurrentCultureIgnoreCase))
                {
                    ushort ushOut;
                    // A port that is not a number or is outside 0–65535, such as "70000", is
                    // ignored and the previous port, 0 by default, stays.
                    if (ushort.TryParse(pair.Value, out ushOut))
                    {
                        m_ushPort = ushOut;
                    }
                }
            }
        }

        public override void Open()
        {
            try
            {
                // Opening an already opened connection does nothing, so getValue can call this
                // before every read.
                if (ConnectionState != VPLCCommunicationState.Opened)
                {
                    if (m_oWrapper == null)
                    {
                        m_oWrapper = new MazakWrapper(m_sParentName);
                    }
                    // The timeout is cast to ushort, so it has to fit in 0–65535.
                    if (m_oWrapper.ConnectEthernet(m_sHost, m_ushPort, (ushort)ConnectionTimeout, Elleza.DX.Common.Mazak.MazakWrapper.MAZAK_VENDOR_CODE, Elleza.DX.Common.Mazak.MazakWrapper.MAZAK_APP_DATAXCHANGE_NAME, Elleza.DX.Common.Mazak.MazakWrapper.MAZAK_APP_DATAXCHANGE_PWD))
                    {
                        ConnectionState = VPLCCommunicationState.Opened;
                        // GetPaths runs after the state is set to Opened; if it throws, the catch
                        // block resets the state to Closed.
                        m_oWrapper.GetPaths();
                        if (m_firstOpen)
                        {
                            logInfo();
                            m_firstOpen = false;
                        }
                    }
                    else
                    {
                        // A refused connection only sets the flag and leaves the state as it was;
                        // no exception is raised.
                        ConnectionFail = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ConnectionFail = true;
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                // Every failure reaches the caller as a CConnectionException, which getValue
                // catches and logs.
                throw new CConnectionException(String.Format("Could not connect to Mazak socket: {0}", ex.Message));
            }
        }

        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            // The enum's zero value acts as "not found", so a name matching a member whose value
            // is 0 is rejected too.
            MazakVariable  type = 0;
            foreach (MazakVariable var in Enum.GetValues(typeof(MazakVariable)))
            {
                // The name is trimmed and compared case-insensitively, so " cycling " matches
                // CYCLING and returns "1".
                if (variable.VariableName.Trim().Equals(var.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    type = var;
                    break;
                }
            }
            if (type == 0)
            {
                throw new Exception("Mazak function not supported: " + variable.GetFormattedVariable());
            }

            switch (type)
            {
                case MazakVariable.CYCLING: return CYCLING.ToString();
                case MazakVariable.IDLE: return IDLE.ToString();
                case MazakVariable.STATUS_SETUP: return "1";
                case MazakVariable.STATUS_STOPPED: return "2";
                default:
                    return getValue(type, variable);
            }
        }

        /// <summary>
        /// The connection is closed first, and the call always ends in NotSupportedException.
        /// </summary>
        public override void Send(string p_sStringToSend)
        {
            Close();
            throw new NotSupportedException("Sending is not supported by the Mazak manager.");
        }
        protected override void Dispose(bool p_bDisposing)
        {
            // Repeated Dispose calls return here, so the shutdown steps run at most once.
            if (this.m_bDisposed) return;
            if (p_bDisposing)
            {
                try
                {
                    base.Stop();
                    this.releaseEvents();
                    this.Close();
                }
                catch (Exception Exp2)
                {
                    DXLogger.Equipment(Exp2, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, MANAGER_PREFIX);
                }
            }
            // This runs whether or not p_bDisposing is set, so the wrapper is released on both
            // dispose paths.
            if (m_oWrapper != null)
            {
                try
                {
                    try
                    {
                        m_oWrapper.Disconnect();
                    }
                    catch (Exception exDisconnect)
                    {
                        DXLogger.Equipment(exDisconnect, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
                    }
                    // Disconnect releases the library handle (a ushort handle, not task memory);
                    // the wrapper is then dropped so this runs only once.
                }
                catch (Exception exDispose)
                {
                    DXLogger.Equipment(exDispose, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
                }
                m_oWrapper = null;
            }
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        /// <summary>
        /// Returns an empty string on any failure; connection errors and handled errors are logged
        /// and never reach RequestValue's caller.
        /// </summary>
        private string getValue(MazakVariable p_enumMazak, CVPLCVariable p_oVariable)
        {
            string sReturn = String.Empty;
            try
            {
                Open();
                if (p_enumMazak == MazakVariable.connected_time)
                {
                    // connected_time is answered from the base class's record of the connection
                    // and is not read from the controller.
                    sReturn = GetConnectedTimeDuration();
                }
                else
                {
                    sReturn = m_oBroker.GetValue(p_enumMazak, p_oVariable, p_oVariable.Parameters, m_oWrapper);
                }
            }
            catch (CConnectionException cex)
            {
                // The parent name is prepended so that the logged message identifies which
                // equipment failed.
                cex = new CConnectionException("'" + m_sParentName + "' - " + cex.Message);
                DXLogger.Equipment(cex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
                Close();
            }
            catch (Exception Exp)
            {
                // When the handler asks for a rethrow, the error is only logged; otherwise the
                // connection is closed.
                bool bThrow = CExceptionHandler.HandleException(Exp, m_sParentName, m_sParentGuid);
                if (bThrow)
                {
                    DXLogger.Equipment(Exp, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
                }
                else
                {
                    Close();
                }
            }
            finally
            {
                // Closing here after each read means every request reconnects unless KeepOpen is
                // set.
                if (!this.KeepOpen)
                {
                    Close();
                }
            }

            return sReturn;
        }

        /// <summary>
        /// Logs a one-line header at the Error appender level.
        /// </summary>
        private void logInfo()
        {
            StringBuilder sbLogLine = new StringBuilder();
            sbLogLine.AppendLine("COMMAND MANAGER: Mazak info:");
            DXLogger.Equipment(sbLogLine.ToString(), m_sParentName, LogHelper.EquipmentAppenderType.Error, "", "");

        }

    }
}
