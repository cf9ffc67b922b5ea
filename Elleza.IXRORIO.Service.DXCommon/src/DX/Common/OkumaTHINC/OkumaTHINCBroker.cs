/*
 * Maps each OkumaVariable to a read on an IOkumaTHINCWrapper and returns the value as a string.
 * GetValue turns the variable's Path into a path list and parses any integer parameters. It then
 * calls the matching wrapper method and rejects blank results with a VariableAssignmentException,
 * except for the two current-block variables. Comment and part-number requests go to a lazily
 * created OkumaStateDependentRequest that shares the same wrapper and keeps its program cache
 * between calls. Two string helpers strip the leading N line number and the first parenthesised
 * text from a block for current_block_rln.
 */
using Elleza.DX.Common.WCF.DataContracts;
using System;
using System.Collections.Generic;

namespace Elleza.DX.Common.OkumaTHINC
{
    public class OkumaTHINCBroker
    {
        #region Members
        /// <summary>
        /// Built once in the constructor from host, port and timeout. It is used for every read,
        /// including those made by the state-dependent request.
        /// </summary>
        private IOkumaTHINCWrapper m_wrapper;
        private OkumaStateDependentRequest m_stateDependentRequest;
        #endregion

        #region Properties
        /// <summary>
        /// Connection settings; the constructor stores the host and port here.
        /// </summary>
        protected string m_host;
        protected int m_port;
        protected string m_currentURI;
        public OkumaStateDependentRequest StateDependentRequest
        {
            get
            {
                // Created on first use and then reused, so its cached program names and comments
                // survive between GetValue calls.
                if (m_stateDependentRequest == null)
                {
                    m_stateDependentRequest = new OkumaStateDependentRequest(m_wrapper, m_parentName, m_parentGuid);
                }
                return m_stateDependentRequest;
            }
        }
        #endregion

        #region Constants
        private readonly string m_parentName;
        private readonly string m_parentGuid;

        /// <summary>
        /// Fourteen-digit local timestamp: a four-digit year, then month, day, 24-hour hour, minute
        /// and second, each two digits.
        /// </summary>
        private readonly string TIME_STAMP_FORMAT = "yyyyMMddHHmmss";
        #endregion

        #region Constructor(s)
        public OkumaTHINCBroker(string p_sHost, int p_iPort, int p_iConnectionTimeout)
        {
            m_host = p_sHost;
            m_port = p_iPort;

            m_wrapper = new OkumaTHINCWrapper(p_sHost, p_iPort, p_iConnectionTimeout);
        }
        #endregion

        #region Public methods
        public string GetValue(OkumaVariable p_enumOkuma, CVPLCVariable p_var, List<string> p_parameters)
        {
            string strReturnValue;

            // An empty path list is passed when there is no variable, or when its path is "all" in
            // any case. Otherwise the list holds the single path, such as the default "1".
            var okumaPath = new List<string>();
            if (p_var != null && p_var.Path.ToLower() != "all")
            {
                okumaPath.Add(p_var.Path);
            }

            switch (p_enumOkuma)
            {
                case OkumaVariable.active_tool:
                    strReturnValue = m_wrapper.GetActiveTool(okumaPath);
                    break;
                case OkumaVariable.alarm_code:
                    strReturnValue = m_wrapper.GetActiveAlarmCode(okumaPath);
                    break;
                case OkumaVariable.alarm_detail:
                    strReturnValue = m_wrapper.GetActiveAlarmDetail(okumaPath);
                    break;
                case OkumaVariable.alarm_status:
                    // Example: code "2301" parses to a non-zero number and gives "1". A code of
                    // "0", an empty code, or non-numeric text such as "NONE" gives "0". This case
                    // therefore never trips the blank check below.
                    var code = m_wrapper.GetActiveAlarmCode(okumaPath);

                    int iValue;
                    if (!string.IsNullOrEmpty(code) && int.TryParse(code, out iValue) && iValue != 0)
                    {
                        strReturnValue = "1";
                    }
                    else
                    {
                        strReturnValue = "0";
                    }
                    break;
                case OkumaVariable.alarms:
                    var alarmCode = m_wrapper.GetActiveAlarmCode(okumaPath);
                    var alarmDetail = m_wrapper.GetActiveAlarmDetail(okumaPath);

                    // A blank or "NONE" detail is passed through unchanged. Otherwise the code and
                    // detail are wrapped in the |' and '| text-quote markers that CVPLCVariable
                    // recognises, so code 12 with detail X gives |'12: X'|. A blank detail then
                    // fails the blank check and throws.
                    if (string.IsNullOrWhiteSpace(alarmDetail) || alarmDetail.Equals("NONE"))
                    {
                        strReturnValue = alarmDetail;
                    }
                    else
                    {
                        strReturnValue = "|'" + alarmCode + ": " + alarmDetail + "'|";
                    }
                    break;
                case OkumaVariable.bit_io:
                    int address;
                    int offset;

                    // This needs at least two integer parameters, address then offset. A missing
                    // or non-numeric one yields "", which the blank check below turns into an
                    // exception.
                    if (p_parameters.Count >= 2 && int.TryParse(p_parameters[0], out address) && int.TryParse(p_parameters[1], out offset))
                    {
                        strReturnValue = m_wrapper.GetBitIO(address, offset);
                    }
                    else
                    {
                        strReturnValue = "";
                    }
                    break;
                case OkumaVariable.comments:
                case OkumaVariable.part_number_fep:
                case OkumaVariable.part_number_fmp:
                    // The state-dependent request returns "NONE" rather than a blank value, so
                    // these cases never reach the blank-value exception.
                    strReturnValue = StateDependentRequest.GetValue(p_enumOkuma, p_parameters);
                        break;
                case OkumaVariable.connect_time:
                    // Reports the broker's local clock at the time of the call, not a value read
                    // from the control.
                    strReturnValue = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                    break;
                case OkumaVariable.coolant:
                    strReturnValue = m_wrapper.GetCoolantOnOff(okumaPath);
                    break;
                case OkumaVariable.current_block:
                    strReturnValue = m_wrapper.GetExecuteBlock(okumaPath);
                    break;
                case OkumaVariable.current_block_rln:
                    strReturnValue = m_wrapper.GetExecuteBlock(okumaPath);
                    // The line number is removed before the parenthesised text. For example, "N120
                    // G01 X10.(FIN)" becomes "G01 X10.(FIN)" and then "G01 X10.".
                    strReturnValue = RemoveCurrentBlockLineNumber(strReturnValue); // For current_block_rln need to remove the N (line number) on current block
                    strReturnValue = RemoveValueInParentheses(strReturnValue);
                    break;
                case OkumaVariable.current_line_number:
                    strReturnValue = m_wrapper.GetExecutedSequenceNumber(okumaPath);
                    break;
                case OkumaVariable.cycle_status:
                    strReturnValue = m_wrapper.GetCycling(okumaPath);
                    break;
                case OkumaVariable.dry_run:
                    strReturnValue = m_wrapper.GetDryRun(okumaPath);
                    break;
                case OkumaVariable.emergency_status:
                    strReturnValue = m_wrapper.GetEmergencyStatus();
                    break;
                case OkumaVariable.feedrate_override:
                    strReturnValue = m_wrapper.GetFeedrateOverride(okumaPath);
                    break;
                case OkumaVariable.feed_hold_status:
                    strReturnValue = m_wrapper.GetFeedHold();
                    break;
                case OkumaVariable.long_word_io:
                    // long_word_io and word_io need one integer address parameter. The address
                    // variable is shared with bit_io because every case sits in one switch scope.
                    if (p_parameters.Count >= 1 && int.TryParse(p_parameters[0], out address))
                    {
                        strReturnValue = m_wrapper.GetLongWordIO(address);
                    }
                    else
                    {
                        strReturnValue = "";
                    }
                    break;
                case OkumaVariable.common_variable:
                    int commonIndex;

                    // The first parameter is the common variable index; without a valid one the
                    // blank result throws below.
                    if (p_parameters.Count > 0 && int.TryParse(p_parameters[0], out commonIndex))
                    {
                        strReturnValue = m_wrapper.GetMacroVariable(okumaPath, commonIndex);
                    }
                    else
                    {
                        strReturnValue = "";
                    }
                    break;
                case OkumaVariable.mode_selection:
                    strReturnValue = m_wrapper.GetModeSelection(okumaPath);
                    break;
                case OkumaVariable.optional_block_skip:
                    strReturnValue = m_wrapper.GetBlockSkip(okumaPath);
                    break;
                case OkumaVariable.optional_stop:
                    strReturnValue = m_wrapper.GetOptionalStop(okumaPath);
                    break;
                case OkumaVariable.part_count_1:
                    strReturnValue = m_wrapper.GetPartCount1(okumaPath);
                    break;
                case OkumaVariable.part_count_2:
                    strReturnValue = m_wrapper.GetPartCount2(okumaPath);
                    break;
                case OkumaVariable.part_count_3:
                    strReturnValue = m_wrapper.GetPartCount3(okumaPath);
                    break;
                case OkumaVariable.part_count_4:
                    strReturnValue = m_wrapper.GetPartCount4(okumaPath);
                    break;
                case OkumaVariable.path_feed_rate:
                    strReturnValue = m_wrapper.GetPathFeedrate(okumaPath);
                    break;
                case OkumaVariable.program_filename:
                    strReturnValue = m_wrapper.GetProgramFileName(okumaPath);
                    break;
                case OkumaVariable.program_number:
                    strReturnValue = m_wrapper.GetActiveProgramName(okumaPath);
                    break;
                case OkumaVariable.program_number_executing:
                    strReturnValue = m_wrapper.GetRunningProgramName(okumaPath);
                    break;
                case OkumaVariable.program_stop:
                    strReturnValue = m_wrapper.GetProgramStop(okumaPath);
                    break;
                case OkumaVariable.rapid_override:
                    strReturnValue = m_wrapper.GetRapidOverride(okumaPath);
                    break;
                case OkumaVariable.single_block_status:
                    strReturnValue = m_wrapper.GetSingleBlockStatus(okumaPath);
                    break;
                case OkumaVariable.spindle_1_load_meter:
                    strReturnValue = m_wrapper.GetSpindleLoad(okumaPath, 1);
                    break;
                case OkumaVariable.spindle_2_load_meter:
                    strReturnValue = m_wrapper.GetSpindleLoad(okumaPath, 2);
                    break;
                case OkumaVariable.spindle_load_meter_percent:
                    int spindle1;

                    // The spindle number comes from the first parameter, unlike the fixed 1 and 2
                    // of the load-meter cases above. A missing or non-integer parameter gives "0",
                    // which is not blank, so it is returned as a value.
                    if (p_parameters.Count > 0 && int.TryParse(p_parameters[0], out spindle1))
                    {
                        strReturnValue = m_wrapper.GetSpindleLoad(okumaPath, spindle1);
                    }
                    else
                    {
                        strReturnValue = "0";
                    }

                    break;
                case OkumaVariable.spindle_override:
                    if (p_parameters.Count > 0 && int.TryParse(p_parameters[0], out spindle1))
                    {
                        // Unlike the other spindle reads, this call takes no path list.
                        strReturnValue = m_wrapper.GetSpindleRateOverride(spindle1);
                    }
                    else
                    {
                        strReturnValue = "0";
                    }

                    break;
                case OkumaVariable.spindle_speed:
                    if (p_parameters.Count > 0 && int.TryParse(p_parameters[0], out spindle1))
                    {
                        strReturnValue = m_wrapper.GetSpindleSpeed(okumaPath, spindle1);
                    }
                    else
                    {
                        strReturnValue = "0";
                    }

                    break;
                case OkumaVariable.word_io:
                    if (p_parameters.Count >= 1 && int.TryParse(p_parameters[0], out address))
                    {
                        strReturnValue = m_wrapper.GetWordIO(address);
                    }
                    else
                    {
                        strReturnValue = "";
                    }
                    break;
                default:
                    // An unsupported variable throws. The message names the formatted variable
                    // when one is given and the enum value otherwise.
                    if (p_var == null)
                    {
                        throw new IXRORIO.Service.DXCommon.ExceptionHandling.VariableAssignmentException(string.Format("Okuma THINC function not supported: {0}.", p_enumOkuma));
                    }
                    throw new IXRORIO.Service.DXCommon.ExceptionHandling.VariableAssignmentException("Okuma THINC function not supported: " + p_var.GetFormattedVariable() + ".");
            }

            // Every blank or whitespace result throws, except for current_block and
            // current_block_rln, where an empty block is returned as it is.
            if (string.IsNullOrWhiteSpace(strReturnValue) && p_enumOkuma != OkumaVariable.current_block && p_enumOkuma != OkumaVariable.current_block_rln)
            {
                if (p_var == null)
                {
                    throw new IXRORIO.Service.DXCommon.ExceptionHandling.VariableAssignmentException(string.Format("Could not find value for: {0}.", p_enumOkuma));
                }
                throw new IXRORIO.Service.DXCommon.ExceptionHandling.VariableAssignmentException("Could not find value for: " + p_var.GetFormattedVariable() + ".");
            }

            return strReturnValue;
        }
        #endregion

        #region Okuma Current Block Value Strip Out
        public string RemoveCurrentBlockLineNumber(string p_value)
        {
            // Example: " N0042 G00 X0" is trimmed, loses the N and the digits 0042, and is trimmed
            // again to "G00 X0". Text that does not start with N or n is only trimmed.
            string retval = p_value.Trim();

            if (!string.IsNullOrWhiteSpace(retval))
            {
                if (retval.Substring(0, 1).ToUpper() == "N")
                {
                    retval = retval.Substring(1);

                    int startpos = 0;
                    foreach (char c in retval.ToCharArray())
                    {
                        if (Char.IsDigit(c))  // assumes only digits 0-9
                            startpos++;
                        else
                            break;
                    }

                    // startpos counts the leading digits, so Substring skips exactly those; a lone
                    // "N" leaves an empty string.
                    retval = retval.Substring(startpos).Trim();
                }

            }
            return retval;
        }

        /// <summary>
        /// Remove text in the block between ( and )
        /// </summary>
        public string RemoveValueInParentheses(string result)
        {
            // format of result = value1(value2)value3
            // ( and ) can appear more than once
            // just find first instance of ( and first of ) and strip them out
            if (string.IsNullOrEmpty(result))
            {
                return result;
            }

            // Only the first '(' and the first ')' are used; any later pairs stay in the text.
            int firstParentIndex = result.IndexOf('(');
            int firstEndParentIndex = result.IndexOf(')');
            // The '(' must come after position 0 and before the first ')'. Text that starts with
            // '(', has no ')', or has ')' first is returned unchanged.
            if ((firstParentIndex > 0) && (firstParentIndex < firstEndParentIndex))
            {
                string a = result.Substring(0, firstParentIndex);
                // When ')' is the last character, only the part before '(' is kept. For example,
                // "G01(A)X5" gives "G01X5" and "G01(A)" gives "G01".
                if (firstEndParentIndex < result.Length - 1)
                {
                    a += result.Substring(firstEndParentIndex + 1, result.Length - (firstEndParentIndex + 1));
                }
                return a;
            }
            return result;
        }

        #endregion
    }
}
