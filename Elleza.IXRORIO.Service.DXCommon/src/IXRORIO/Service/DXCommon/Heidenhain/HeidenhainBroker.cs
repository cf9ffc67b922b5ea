/*
 * Turns a requested HeidenhainVariable into one string value read through an IHeidenhainWrapper.
 * GetValue stores the wrapper it is given in a field and then picks a private helper by variable.
 * Each helper calls the wrapper and reduces its result (alarm list, execution points, signal,
 * status or override dictionaries) to text such as "0"/"1", a name or a number. Helpers return an
 * empty string when the wrapper yields nothing usable. GetValue treats an empty or whitespace
 * value as a failure and rethrows every failure inside a plain Exception.
 */
using Elleza.DX.Common;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    using Elleza.DX.Common.WCF.DataContracts;

    public class HeidenhainBroker : IHeidenhainBroker
    {
        /// <summary>
        /// Replaced at the start of every GetValue call, and read by the helpers instead of being
        /// passed to them, so the helpers work only after GetValue has assigned it.
        /// </summary>
        private IHeidenhainWrapper m_oWrapper;
        private readonly string m_sParentName;
        private readonly string m_sParentGuid;
        /// <summary>
        /// Gives a 14-character local timestamp with no separators: four-digit year, month, day,
        /// 24-hour hour, minute and second.
        /// </summary>
        private readonly string TIME_STAMP_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Both arguments are optional and default to an empty string.
        /// </summary>
        public HeidenhainBroker(string p_sParentName = "", string p_sParentGuid = "")
        {
            m_sParentName = p_sParentName;
            m_sParentGuid = p_sParentGuid;
        }

        /// <summary>
        /// p_var is used only to build error messages, and p_parameters only by the spindle speed
        /// and spindle load cases. A returned value is never empty or whitespace, because that case
        /// throws.
        /// </summary>
        public string GetValue(HeidenhainVariable p_enumHeidenhain, CVPLCVariable p_var, List<string> p_parameters, IHeidenhainWrapper p_oWrapper)
        {
            string sValue = string.Empty;
            try
            {
                // Must come before the switch, since every helper below reads m_oWrapper rather
                // than p_oWrapper.
                m_oWrapper = p_oWrapper;

                switch (p_enumHeidenhain)
                {
                    case HeidenhainVariable.active_tool:
                        sValue = getActiveToolId();
                        break;
                    case HeidenhainVariable.alarm_code:
                    case HeidenhainVariable.alarm_detail:
                    case HeidenhainVariable.alarm_status:
                    case HeidenhainVariable.alarms:
                        sValue = getAlarmValueInfo(p_enumHeidenhain);
                        break;
                    case HeidenhainVariable.connect_time:
                        // Uses the local clock at the moment of the call; the wrapper is not
                        // asked.
                        sValue = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                        break;
                    case HeidenhainVariable.coolant:
                        sValue = getCoolantOnOffStatus();
                        break;
                    case HeidenhainVariable.single_block_status:
                        Dictionary<HeidenhainWrapper.Signals, string> dicSigStatus = m_oWrapper.GetSignals();
                        if (dicSigStatus != null && dicSigStatus.Count > 0)
                        {
                            // If SingleBlock is missing, FirstOrDefault returns a default
                            // KeyValuePair whose Value is null. The empty check below then turns
                            // that null into an exception.
                            sValue = dicSigStatus.Where(x => x.Key == HeidenhainWrapper.Signals.SingleBlock).FirstOrDefault().Value;
                        }
                        else
                        {
                            sValue = "";
                        }
                        break;
                    case HeidenhainVariable.current_line_number:
                    case HeidenhainVariable.program_filename:
                    case HeidenhainVariable.program_filename_executing:
                    case HeidenhainVariable.current_block:
                        sValue = getCurrentProgramInfo(p_enumHeidenhain);
                        break;
                    case HeidenhainVariable.cycle_status:
                    case HeidenhainVariable.program_stop:
                        sValue = getProgramStatusInfo(p_enumHeidenhain);
                        break;
                    case HeidenhainVariable.controller_mode:
                    case HeidenhainVariable.emergency_status:
                        sValue = getStatusInfo(p_enumHeidenhain);
                        break;
                    case HeidenhainVariable.feedrate_override:
                    case HeidenhainVariable.rapid_override:
                    case HeidenhainVariable.spindle_override:
                        sValue = getOverrideInfo(p_enumHeidenhain);
                        break;
                    case HeidenhainVariable.path_feed_rate:
                        sValue = getPathFeedrate();
                        break;
                    case HeidenhainVariable.spindle_speed:
                        sValue = getSpindleSpeed(p_parameters);
                        break;
                    case HeidenhainVariable.spindle_load_meter_percent:
                        sValue = getSpindleLoadMeterPercent(p_parameters);
                        break;
                    // Any variable not listed above ends here. The message names the formatted
                    // variable when p_var is given, and the enum value otherwise.
                    default:
                        if (p_var == null)
                        {
                            throw new VariableAssignmentException(string.Format("Heidenhain function not supported: {0}.", p_enumHeidenhain));
                        }
                        else
                        {
                            throw new VariableAssignmentException("Heidenhain function not supported: " + p_var.GetFormattedVariable() + ".");
                        }
                }

                // A helper's empty result becomes an error here. For example, coolant text that is
                // neither "true" nor "false" yields "" and is reported as "Could not find value".
                if (string.IsNullOrWhiteSpace(sValue))
                {
                    if (p_var == null)
                    {
                        throw new VariableAssignmentException(string.Format("Could not find value for: {0}.", p_enumHeidenhain));
                    }
                    else
                    {
                        throw new VariableAssignmentException("Could not find value for: " + p_var.GetFormattedVariable() + ".");
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches the VariableAssignmentExceptions thrown above, so callers always
                // get a plain Exception and must read InnerException for the cause.
                throw new Exception("Could not get value from Heidenhain", ex);
            }
            return sValue;
        }

        private string getCoolantOnOffStatus()
        {
            bool bValue = false;
            // bool.TryParse ignores case and surrounding whitespace, so " True " maps to "1" and
            // "false" maps to "0".
            if (bool.TryParse(m_oWrapper.GetCoolantOnOffStatus(), out bValue))
            {
                return (bValue == false ? "0" : "1");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The first parameter must parse as an int, which is passed to the wrapper; for example
        /// "1" calls GetSpindleSpeed(1). Non-numeric text returns "", which GetValue turns into an
        /// exception.
        /// </summary>
        private string getSpindleSpeed(List<string> p_lstParameters)
        {
            int iValue = 0;
            HeidenhainHelper.ValidateParameters(p_lstParameters, 1, HeidenhainVariable.spindle_speed);
            if (int.TryParse(p_lstParameters[0], out iValue))
            {
                return m_oWrapper.GetSpindleSpeed(iValue);
            }
            return "";
        }

        /// <summary>
        /// Same parameter handling as getSpindleSpeed: the first parameter is parsed as an int and
        /// handed to GetSpindleLoadMeterPercent, and parse failure gives "".
        /// </summary>
        private string getSpindleLoadMeterPercent(List<string> p_lstParameters)
        {
            int iValue = 0;
            HeidenhainHelper.ValidateParameters(p_lstParameters, 1, HeidenhainVariable.spindle_load_meter_percent);
            if (int.TryParse(p_lstParameters[0], out iValue))
            {
                return m_oWrapper.GetSpindleLoadMeterPercent(iValue);
            }
            return "";
        }

        private string getPathFeedrate()
        {
            // Always passes 0 to the wrapper; no caller parameter reaches this call.
            return m_oWrapper.GetPathFeedRate(0);
        }

        private string getActiveToolId()
        {
            // Returns whatever GetActiveTool's result gives from ToString.
            return m_oWrapper.GetActiveTool().ToString();
        }

        private List<HeidenhainErrorEntryInfo> getAlarms()
        {
            // Keeps only entries whose NumberAsText is not null or empty, so entries without a
            // number never count as alarms.
            return m_oWrapper.GetErrors().Where(x => !string.IsNullOrEmpty(x.NumberAsText)).ToList<HeidenhainErrorEntryInfo>();
        }

        /// <summary>
        /// Reports only the last remaining entry. With NumberAsText "123" and Text "Overload",
        /// alarm_code gives "123", alarm_detail gives "Overload", alarm_status gives "1" and alarms
        /// gives "|'123: Overload'|".
        /// </summary>
        private string getAlarmValueInfo(HeidenhainVariable p_enumHeidenhain)
        {
            string sValue = string.Empty;

            HeidenhainErrorEntryInfo oAlarm = new HeidenhainErrorEntryInfo();

            List<HeidenhainErrorEntryInfo> lstAlarms = this.getAlarms();
            if (lstAlarms != null && lstAlarms.Count > 0)
            {
                // The list is known to be non-empty here, so this returns its last element.
                oAlarm = lstAlarms.LastOrDefault();
                switch (p_enumHeidenhain)
                {
                    case HeidenhainVariable.alarm_code:
                        sValue = oAlarm.NumberAsText ?? "";
                        break;
                    case HeidenhainVariable.alarm_detail:
                        sValue = oAlarm.Text ?? "";
                        break;
                    case HeidenhainVariable.alarm_status:
                        sValue = "1";
                        break;
                    case HeidenhainVariable.alarms:
                        sValue = (oAlarm != null ? "|'" + oAlarm.NumberAsText + ": " + oAlarm.Text + "'|" : Constants.NO_VALUE) ?? "";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no alarms, alarm_status reports "0", while the other alarm variables fall
                // back to Constants.NO_VALUE, or "" if that is null.
                if (p_enumHeidenhain == HeidenhainVariable.alarm_status)
                {
                    sValue = "0";
                }
                else
                {
                    sValue = Constants.NO_VALUE ?? "";
                }
            }
            return sValue;
        }

        /// <summary>
        /// Handles the Heidenhain Program information.
        /// active_program variables is not handled, and there for not supported
        /// </summary>
        private string getCurrentProgramInfo(HeidenhainVariable p_enumHeidenhain)
        {
            // Reads the execution point list, whose first entry supplies program_filename and
            // whose last entry supplies the other three values. With entries for a main program
            // and a called one, program_filename names the main program and
            // program_filename_executing names the called one.
            string sValue = string.Empty;

            List<HeidenhainProgramInfo> lstPrograms = m_oWrapper.GetExecutionPoint();
            // An empty or null list leaves sValue empty, so GetValue reports that no value was
            // found.
            if (lstPrograms != null && lstPrograms.Count > 0)
            {
                HeidenhainProgramInfo firstProg = lstPrograms.FirstOrDefault();
                HeidenhainProgramInfo lastProg = lstPrograms.LastOrDefault();

                switch (p_enumHeidenhain)
                {
                    case HeidenhainVariable.current_block:
                        sValue = lastProg.Line ?? "";
                        break;
                    case HeidenhainVariable.current_line_number:
                        sValue = string.Format("{0}", lastProg.LineNumber.Value);
                        break;
                    case HeidenhainVariable.program_filename:
                        // Splitting on backslash and keeping the last piece drops the folder path,
                        // for example "TNC:\nc_prog\part.h" becomes "part.h".
                        sValue = firstProg.ProgramName.Split("\\".ToCharArray()).LastOrDefault() ?? "";
                        break;
                    case HeidenhainVariable.program_filename_executing:
                        sValue = lastProg.ProgramName.Split("\\".ToCharArray()).LastOrDefault() ?? "";
                        break;
                    default:
                        break;
                }
            }
            return sValue;
        }

        private string getProgramStatusInfo(HeidenhainVariable p_enumHeidenhain)
        {
            string sValue = string.Empty;
            // A null or empty state leaves sValue empty, so GetValue throws.
            string sState = m_oWrapper.GetProgramStatus();
            if (!string.IsNullOrEmpty(sState))
            {
                switch (p_enumHeidenhain)
                {
                    case HeidenhainVariable.cycle_status:
                        // The comparison is exact and case-sensitive. Any other state, including
                        // "Stop", gives cycle_status "0".
                        sValue = (sState == "Start" ? "1" : "0") ?? "";
                        break;
                    case HeidenhainVariable.program_stop:
                        // Only the exact text "Stop" gives "1"; "Start" or any other non-empty
                        // state gives "0".
                        sValue = (sState == "Stop" ? "1" : "0") ?? "";
                        break;
                    default:
                        break;
                }
            }
            return sValue;
        }

        private string getStatusInfo(HeidenhainVariable p_enumHeidenhain)
        {
            string sValue = string.Empty;
            // The dictionary indexer below throws KeyNotFoundException if the needed member is
            // absent. GetValue catches it and wraps it like any other failure.
            Dictionary<HeidenhainWrapper.StatusInfoMembers, string> dicStatus = m_oWrapper.GetStatusInfoValues(true, true, true);
            if (dicStatus != null && dicStatus.Count > 0)
            {
                switch (p_enumHeidenhain)
                {
                    case HeidenhainVariable.controller_mode:
                        sValue = dicStatus[HeidenhainWrapper.StatusInfoMembers.ControllerMode] ?? "";
                        break;
                    case HeidenhainVariable.emergency_status:
                        sValue = dicStatus[HeidenhainWrapper.StatusInfoMembers.EstopState] ?? "";
                        break;
                    default:
                        break;
                }
            }
            return sValue;
        }

        private string getOverrideInfo(HeidenhainVariable p_enumHeidenhain)
        {
            string sValue = string.Empty;
            // The keys "Feed", "Rapid" and "Speed" must exist once the dictionary is non-empty. A
            // missing key throws KeyNotFoundException, which GetValue wraps, and a null value
            // becomes "".
            Dictionary<string, string> dicOverride = m_oWrapper.GetOverrideInfo();
            if (dicOverride != null && dicOverride.Count > 0)
            {
                switch (p_enumHeidenhain)
                {
                    case HeidenhainVariable.feedrate_override:
                        sValue = dicOverride["Feed"] ?? "";
                        break;
                    case HeidenhainVariable.rapid_override:
                        sValue = dicOverride["Rapid"] ?? "";
                        break;
                    case HeidenhainVariable.spindle_override:
                        sValue = dicOverride["Speed"] ?? "";
                        break;
                    default:
                        break;
                }
            }
            return sValue;
        }
    }
}
