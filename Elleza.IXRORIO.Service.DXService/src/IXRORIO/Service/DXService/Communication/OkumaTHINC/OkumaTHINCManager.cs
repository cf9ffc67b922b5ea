/*
 * Polls and writes an Okuma THINC controller through the shared comm-object base class.
 * LoadConnectionSettings reads the host and port and builds the broker that performs reads. Open
 * lazily builds a wrapper, pings the controller with it and sets the connection state; the same
 * wrapper also performs macro-variable writes. Run loops while the role is Source, calling
 * RequestValue for each locked variable, which maps the name to an OkumaVariable and either
 * returns a fixed code or reads through getValue. ConnectionFail is the shared state: Open and
 * getValue set it, RequestValue then returns empty and the poll cycle stops early.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.OkumaTHINC;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Common.ExceptionHandling;

namespace Elleza.IXRORIO.Service.DXService.Communication.OkumaTHINC
{
    /// <summary>
    /// Maps OkumaVariable names to fixed codes, broker reads or wrapper writes for one controller.
    /// </summary>
    public class OkumaTHINCManager : ACommObjectManager, IOkumaTHINCManager
    {
        /// <summary>
        /// Created only in LoadConnectionSettings; getValue dereferences it for every read except
        /// connected_time, so settings must be loaded before polling.
        /// </summary>
        private OkumaTHINCBroker m_broker;
        /// <summary>
        /// Created on the first Open and then reused; Send calls Open before writeMacroVariable,
        /// which is what guarantees it exists for a write.
        /// </summary>
        private OkumaTHINCWrapper m_oWrapper;

        /// <summary>
        /// RequestValue returns these as the strings "1" and "0".
        /// </summary>
        const ushort CYCLING = 1;
        const ushort IDLE = 0;
        /// <summary>
        /// Both stay at their defaults (empty host, port 0) if the settings never supply them.
        /// </summary>
        private string m_sHost = string.Empty;
        private ushort m_ushPort;

        #region Constructors

        public OkumaTHINCManager()
            : base()
        {
        }

        public OkumaTHINCManager(string p_sCommandName, string p_sCommandGuid, int p_nConnectionTimeout)
            : base(p_sCommandName, p_sCommandGuid, p_nConnectionTimeout)
        {
            // Run polls only when Role is Source. This constructor sets that role, and the
            // parameterless one leaves Role untouched.
            Role = VPLCCommunicationProviderRole.Source;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// The enum whose names are the accepted variable names for this provider.
        /// </summary>
        public override Type EnumType { get { return typeof(OkumaVariable); } }
        public override VPLCCommunicationProvider CommunicationProvider { get { return VPLCCommunicationProvider.OkumaTHINC; } }

        /// <summary>
        /// Keys are compared in lower case, so "Host" and "HOST" both match, and a later duplicate
        /// key overwrites an earlier one. A port that does not parse as ushort, such as "70000" or
        /// "abc", is ignored and the previous value is kept. The broker is rebuilt on each call,
        /// but an existing wrapper keeps the host and port it was built with.
        /// </summary>
        public override void LoadConnectionSettings(List<Elleza.DX.Common.WCF.DataContracts.CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (Elleza.DX.Common.WCF.DataContracts.CStringDictionaryWDC oKeyValuePair in p_lstSettingsDict)
            {
                if (oKeyValuePair.Key.ToLower().Equals("host"))
                {
                    m_sHost = oKeyValuePair.Value;
                }
                else if (oKeyValuePair.Key.ToLower().Equals("port"))
                {
                    if (ushort.TryParse(oKeyValuePair.Value, out ushort ushPort))
                    {
                        m_ushPort = ushPort;
                    }
                }
            }
            m_broker = new OkumaTHINCBroker(m_sHost, m_ushPort, m_nConnectionTimeout);
        }

        /// <summary>
        /// Only changes the state flags; the broker and wrapper are left as they are. Calling it
        /// when already Closed leaves ConnectionFail unchanged.
        /// </summary>
        public override void Close()
        {
            if (ConnectionState != Elleza.DX.Common.VPLCCommunicationState.Closed)
            {
                ConnectionState = Elleza.DX.Common.VPLCCommunicationState.Closed;
                ConnectionFail = false;
            }
        }

        /// <summary>
        /// Does nothing when already Opened. Only CConnectionException is caught, and it marks the
        /// state Faulted and sets ConnectionFail; any other exception from the ping propagates to
        /// the caller.
        /// </summary>
        public override void Open()
        {
            if (ConnectionState != Elleza.DX.Common.VPLCCommunicationState.Opened)
            {
                if (m_oWrapper == null)
                {
                    m_oWrapper = new OkumaTHINCWrapper(m_sHost, m_ushPort, m_nConnectionTimeout);
                }

                try
                {
                    //attempt connection
                    m_oWrapper.GetPing();
                    ConnectionState = Elleza.DX.Common.VPLCCommunicationState.Opened;
                    ConnectionFail = false;
                }
                catch (CConnectionException)
                {
                    ConnectionState = Elleza.DX.Common.VPLCCommunicationState.Faulted;
                    ConnectionFail = true;
                }
            }
        }

        public override string RequestValue(Elleza.DX.Common.WCF.DataContracts.CVPLCVariable variable, int p_nTimeout)
        {
            // After a connection failure, every read in the rest of the cycle returns empty
            // without even checking the name.
            if (ConnectionFail)
            {
                return string.Empty;
            }

            OkumaVariable okumaVariable = OkumaVariable.NONE;
            // The name is trimmed and lower-cased before comparison, so " Cycling " matches
            // CYCLING; a name matching nothing, or the literal "none", leaves NONE.
            var variableList = Enum.GetValues(typeof(OkumaVariable));
            foreach (OkumaVariable oVariable in variableList)
            {
                if (variable.VariableName.ToLower().Trim().Equals(oVariable.ToString().ToLower()))
                {
                    okumaVariable = oVariable;
                    break;
                }
            }

            if (okumaVariable == OkumaVariable.NONE)
            {
                // Run catches this per variable and logs it, so one bad name does not stop the
                // other reads.
                throw new VariableAssignmentException("Okuma THINC Function not supported: " + variable.GetFormattedVariable());
            }
            
            // The cases up to send_macro_variable return fixed codes without contacting the
            // controller.
            switch (okumaVariable)
            {
                case OkumaVariable.ReadMacroVariableSingleStatusCyclingStopped:
                    return IDLE.ToString();

                case OkumaVariable.CYCLING:
                    return CYCLING.ToString();

                case OkumaVariable.IDLE:
                    return "0";

                case OkumaVariable.ReadMacroVariableSingleStatusCurrentRuntime:
                    return "1";

                case OkumaVariable.ReadMacroVariableSingleStatusCurrentCycleTime:
                    return "2";

                // The mode constants are the codes mode_selection reads (OkumaTHINCWrapper.GetModeSelection).
                case OkumaVariable.AUTO:
                    return "0";
                case OkumaVariable.MDI:
                    return "1";
                case OkumaVariable.MANUAL:
                    return "3";

                    //Set Single Macro Variable same as read but value may vary
                    //Not used in poll, but getting here for completeness
                case OkumaVariable.send_macro_variable:
                    // Returns the variable's send format instead of reading anything.
                    return variable.GetSendFormat();

                default:
                    //run the read method for this variable
                    return getValue(okumaVariable, variable);
            }
        }

        //run for a source
        public override void Run()
        {
            // Polling happens only for the Source role; otherwise the thread ends at once.
            if (Role != VPLCCommunicationProviderRole.Source)
            {
                return;
            }

            //local variables
            bool keepOpen = false;

            try
            {
                //check there is values to poll
                if (m_lstLockedData.Count == 0)
                {
                    // With nothing to poll, Set followed by Reset pulses the started event so a
                    // waiting thread is released, then the method returns without looping.
                    m_hThreadStarted.Set();
                    m_hThreadStarted.Reset();
                    return;
                }

                //create array of handles for thread
                WaitHandle[] handles = { m_hStop };

                //reset connection fail property
                ConnectionFail = false;

                do
                {
                    //connect
                    ICommObjectManager ia = this;
                    // Called every cycle, so a connection closed or faulted in the previous cycle
                    // is retried here.
                    Open();

                    //set keep open to true while polling
                    keepOpen = KeepOpen;
                    // The caller's KeepOpen is saved and forced to true so getValue does not close
                    // the connection after each read; the saved value is restored after the cycle.
                    KeepOpen = true;

                    //clear all the changed variables
                    lock (m_oChangedVariables.Variables)
                    {
                        // Emptied so that only changes recorded in this cycle raise the changed
                        // event.
                        m_oChangedVariables.Variables.Clear();
                    }

                    //call setup
                    BeforePoll();

                    //reset success flag
                    m_bPollSuccessful = false;

                    //enumerate locked variable collection and get values
                    if (!ConnectionFail)
                    {
                        // Values are read one at a time through the interface; a connection error
                        // inside getValue sets ConnectionFail, and the loop stops after that
                        // variable.
                        foreach (CLockedVariableData myLockedData in m_lstLockedData)
                        {
                            lock (m_lstLockedData)
                            {
                                try
                                { 
                                    myLockedData.CurrentValue = ia.RequestValue(myLockedData, m_nTaskPace);
                                }
                                catch (VariableAssignmentException ex)
                                {
                                    // A variable couldnt be get - log for troubleshooting
                                    DXLogger.Equipment(
                                        ex,
                                        m_sParentName, LogHelper.EquipmentAppenderType.Info,
                                        m_sParentGuid);
                                }
                            }

                            //break if connection fail
                            if (ConnectionFail)
                            {
                                SetConnectedTimeDuration(m_lstLockedData);
                                break;
                            }

                            // Set once any variable finishes without a connection failure,
                            // including one whose name threw VariableAssignmentException.
                            m_bPollSuccessful = true;
                        }
                    }
                    else
                    {
                        // Open already failed, so no reads are attempted; the connected-time
                        // duration is still updated.
                        SetConnectedTimeDuration(m_lstLockedData);
                    }

                    //call tear down
                    AfterPoll();

                    //update connected time
                    if (!ConnectionFail)
                    {
                        // The last connected time advances only when the whole cycle ran without a
                        // connection failure.
                        UpdateLastConnectedTime();
                    }

                    //reset connection fail property
                    ConnectionFail = false;

                    //if variable change has occured then notify of variables changed
                    lock (m_oChangedVariables)
                    {
                        if (m_oChangedVariables.Variables != null && m_oChangedVariables.Variables.Count > 0)
                        {
                            RaiseProviderVariableChangedEvent();
                        }
                    }

                    //log
                    if (m_bPollSuccessful)
                        DXLogger.Equipment(
                            $"Poll Successful for {CommunicationProvider.ToString()}",
                            m_sParentName,
                            LogHelper.EquipmentAppenderType.Info,
                            m_sParentGuid);

                    //close
                    KeepOpen = keepOpen;
                    // Closed only when the caller had not asked to keep the connection open.
                    if (!KeepOpen)
                    {
                        Close();
                    }

                    //trigger event in waiting thread to the started flag
                    m_hThreadStarted.Set();

                }
                //trigger the scan - keep looping until stop trigger set
                while (WaitHandle.WaitAny(handles, m_nTaskPace, false) != 0);
            }
            catch (Exception ex)
            {
                // Any exception ends the polling loop and reports Faulted; ThreadAbortException is
                // not logged.
                OnStateChange(new CThreadStateChangeArgs(Elleza.DX.Common.VPLCCommunicationState.Faulted));
                if (!(ex is ThreadAbortException))
                {
                    DXLogger.Equipment(
                        ex,
                        m_sParentName, LogHelper.EquipmentAppenderType.Info,
                        m_sParentGuid);
                }
            }
            finally
            {
                //reset started flag
                m_hThreadStarted.Reset();
            }
        }

        //send methods - for a poll provider it is expected that the command is used to send to the equipment - 
        //in most cases this will be for a list of variables - but the variable assignment is transient - 
        //this is because the variable will be cleared after being sent
        public override void Send(string p_sSendString)
        {
            // Null, empty and whitespace-only strings are ignored without opening a connection.
            if (string.IsNullOrEmpty(p_sSendString))
            {
                return;
            }

            if (p_sSendString.Trim().Length == 0)
            {
                return;
            }

            try
            {
                //open
                Open();

                string strVariableName = string.Empty;
                List<string> plstParameters = new List<string>();

                //returns correctly overloaded list
                Elleza.DX.Common.WCF.DataContracts.CVPLCVariable.GetVariableAndParameters(p_sSendString, ref strVariableName, plstParameters);

                //remove provider - we dont need as variable has been assigned from enumerated list
                strVariableName = strVariableName.Replace(CommunicationProvider.ToString() + ".", string.Empty);

                OkumaVariable okumaVariable = OkumaVariable.NONE;
                var variableList = Enum.GetValues(typeof(OkumaVariable));
                foreach (OkumaVariable okuVariable in variableList)
                {
                    if (strVariableName.ToLower().Trim().Equals(okuVariable.ToString().ToLower()))
                    {
                        okumaVariable = okuVariable;
                        break;
                    }
                }

                if (okumaVariable == OkumaVariable.NONE)
                {
                    // Caught by the general handler below, which decides whether it is rethrown.
                    throw new CParameterException(string.Format("The send string '{0}' is not supported. Ensure you are using a supported variable. ", p_sSendString));
                }

                //check if Write Macro Variable - correlates to Send in other drivers
                if (okumaVariable == OkumaVariable.send_macro_variable)
                {
                    writeMacroVariable(plstParameters);
                }

            }
            catch (CConnectionException ex)
            {
                // Connection failures during a send are logged and not rethrown.
                DXLogger.Equipment(
                        ex,
                        m_sParentName, LogHelper.EquipmentAppenderType.Info,
                        m_sParentGuid);

            }
            catch (Exception ex)
            {
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
            finally
            {
                // Runs even after an exception, so a failed send still closes unless KeepOpen is
                // set.
                if (!KeepOpen)
                {
                    Close();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Opens on every call; during Run the forced KeepOpen stops the finally block from closing
        /// between reads.
        /// </summary>
        private string getValue(OkumaVariable p_enumOkuma, Elleza.DX.Common.WCF.DataContracts.CVPLCVariable p_oVariable)
        {
            string strReturn = string.Empty;

            try
            {

                // Always open - the Okuma libraries will manage the connections. 
                Open();

                //Connected Time
                if (p_enumOkuma == OkumaVariable.connected_time)
                {
                    // Comes from the base class's connected-time tracking and never touches the
                    // broker.
                    strReturn = GetConnectedTimeDuration();
                }
                else
                {
                    //run the read broker method for this variable
                    //pass in parameters if present
                    strReturn = m_broker.GetValue(p_enumOkuma, p_oVariable, p_oVariable.Parameters);
                }
            }
            catch (CConnectionException ex)
            {
                // Rebuilt so the logged message starts with the parent name, e.g. "'Lathe1' -
                // timeout".
                ex = new CConnectionException(string.Format("'{0}' - {1}", m_sParentName, ex.Message));
                DXLogger.Equipment(
                        ex,
                        m_sParentName, LogHelper.EquipmentAppenderType.Info,
                        m_sParentGuid);

                // Close sets the state to Disabled, which makes the next Open ping the controller
                // again. The failure flag is then set and the read returns an empty string.
                Close();
                // Set after Close because Close leaves the flag alone unless the state changes,
                // and Run and RequestValue read this flag to stop the remaining reads.
                ConnectionFail = true;
            }
            catch (Exception ex)
            {
                // Asked first so the connection is closed before any rethrow.
                bool rethrow = CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                Close();
                if (rethrow)
                {
                    throw;
                }
            }
            finally
            {
                if (!KeepOpen)
                {
                    Close();
                }
            }
            // Empty whenever a caught exception interrupted the read.
            return strReturn;
        }

        private string writeMacroVariable(List<string> p_lstParameters)
        {
            List<int> plstNumbers = new List<int>();
            // The parameters are converted to integers, with 3 passed as the count, before any
            // cast.
            SOkumaTHINCHelper.ValidateParametersAreNumbers(p_lstParameters, plstNumbers, 3, OkumaVariable.send_macro_variable.ToString());

            // First and third values are narrowed to short; in an unchecked context 40000 becomes
            // -25536. Send ignores the returned string.
            string strReturn = m_oWrapper.WriteMacroVariable((short)plstNumbers[0], plstNumbers[1], (short)plstNumbers[2]);
            return strReturn;
        }

        #endregion
    }
}
