/*
 * Serves system variables as a communication provider. Connection settings supply a host and a
 * port, and each value request matches the variable name against the SystemVariable enum before
 * reading. A read opens the connection, logs or hands off any failure, and closes afterward unless
 * KeepOpen is set. Disposal stops the base object, releases its events and closes, and does this
 * once.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using System;
using System.Collections.Generic;
using static Elleza.DX.Common.Logging.LogHelper;

namespace Elleza.DX.Service.Communication.SystemManager
{
    public class CSystemManager : ACommObjectManager
    {
        public override Type EnumType { get { return typeof(SystemVariable); } }

        public override VPLCCommunicationProvider CommunicationProvider { get { return VPLCCommunicationProvider.System; } }

        ushort m_ushPort;
        string m_sHost = string.Empty;
        private bool m_bDisposed = false;

        public CSystemManager(string p_sCommandName, string p_sCommandGuid)
            : base(p_sCommandName, p_sCommandGuid, 0)
        {
        }

        /// <summary>
        /// Keys are matched case-insensitively, unknown keys are ignored, and when a key repeats
        /// the last entry wins. A port such as "70000" or "abc" fails TryParse and leaves the
        /// earlier port in place.
        /// </summary>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (var item in p_lstSettingsDict)
            {
                if (item.Key.ToLower().Equals("host"))
                {
                    m_sHost = item.Value;
                }
                else if (item.Key.ToLower().Equals("port"))
                {
                    ushort ushPort = 0;
                    if (UInt16.TryParse(item.Value, out ushPort))
                        m_ushPort = ushPort;
                }                
            }
        }

        public override void Send(string p_sSendString)
        {
        }

        public override void Close()
        {
            ConnectionState = VPLCCommunicationState.Closed;
        }

        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            //should try to find the command in the enum
            SystemVariable enumSystem = SystemVariable.Time;
            // The name is trimmed and lowercased and then compared with each enum name lowercased,
            // so " Foo " matches a member called Foo, and the first match ends the loop. Time, the
            // starting value, stands for no match and leads to the exception below.
            foreach (SystemVariable val in Enum.GetValues(typeof(SystemVariable)))
            {
                if (variable.VariableName.ToLower().Trim().Equals(val.ToString().ToLower()))
                {
                    enumSystem = val;
                    break;
                }
            }
            if (enumSystem == SystemVariable.Time)
                throw new Exception("Focus Function not supported: " + variable.GetFormattedVariable());

            string sResult = string.Empty;
            if (!string.IsNullOrEmpty(sResult))
                return sResult;
            return getValue(enumSystem, variable, p_nTimeout); 
           
        }

        #region Private Methods
        private string getValue(SystemVariable p_enumSystem, CVPLCVariable p_oVariable, int p_nTimeout)
        {
            string sResult = string.Empty;
            try
            {
                Open();
                sResult = getAsyncValue(p_enumSystem, p_oVariable);
            }
            catch (CConnectionException ex)
            {
                // On a connection failure the error is logged to the equipment error log and the
                // connection is closed. The method then returns the empty result instead of
                // throwing.
                DXLogger.Equipment(ex, m_sParentName, EquipmentAppenderType.Error, m_sParentGuid);
                Close();
            }
            catch (Exception ex)
            {
                // The handler's result decides whether the exception is rethrown, and the
                // connection is closed first in either case.
                var result = CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                Close();
                if (result)
                    throw;
            }
            finally
            {
                // This also runs after both catch paths, so Close can run twice, which only sets
                // the state again.
                if (!KeepOpen)
                    Close();
            }

            return sResult; 
        }

        private string getAsyncValue(SystemVariable p_enumSystem, CVPLCVariable p_oVariable)
        {
            string sResult = string.Empty;

            return sResult; 
        }
        #endregion

        public override void Open()
        {
        }

        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
                return;

            if (p_bDisposing)
            {
                // Failures while stopping or closing are swallowed, so the flag is still set and
                // base disposal still runs.
                try
                {
                    base.Stop();
                    base.releaseEvents();
                    Close();
                }
                catch 
                {
                }
            }

            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }
    }
}
