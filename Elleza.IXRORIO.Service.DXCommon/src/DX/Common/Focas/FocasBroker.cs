/*
 * Turns a requested FocasVariable into a string value read from a CNC through an IFocusWrapper.
 * GetValue stores the wrapper it is given in a field, points the wrapper at the requested path
 * (unless the variable covers all paths or uses pmc_rdpmcrng), and dispatches through a switch to
 * the wrapper or to a private helper. A blank result then becomes a VariableAssignmentException,
 * except for three variables that may legitimately be empty. The public text helpers post-process
 * the first line of the NC program read through the same stored wrapper, so they rely on GetValue
 * having set it first.
 */
using static Focas1;
using Elleza.DX.Common;
using Elleza.DX.Common.Helper;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elleza.DX.Common.Focas
{
    public class FocasBroker : IFocasBroker
    {
        /// <summary>
        /// Replaced on every GetValue call; ReadProgramFirstLine and the private helpers read
        /// through whichever wrapper was passed most recently, and stay null until GetValue has run
        /// once.
        /// </summary>
        private IFocusWrapper m_wrapper;
        private FocasStateDependentRequest m_stateDependentRequest;
        private readonly string m_parentName;
        private readonly string m_parentGuid;

        /// <summary>
        /// Created on first access with the m_wrapper value current at that moment; later GetValue
        /// calls that pass another wrapper do not rebuild it.
        /// </summary>
        public FocasStateDependentRequest StateDependentRequest
        {
            get
            {
                if (m_stateDependentRequest == null) m_stateDependentRequest = new FocasStateDependentRequest(m_wrapper, m_parentName, m_parentGuid);
                return m_stateDependentRequest;
            }
        }

        /// <summary>
        /// A 14-digit local timestamp from year down to second, using the 24-hour clock, with no
        /// separators.
        /// </summary>
        private readonly string TIME_STAMP_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Both values default to empty; they are handed to the state-dependent request, and the
        /// name is also passed to GetAutoStatus.
        /// </summary>
        public FocasBroker(string p_parentName = "", string p_parentGuid = "")
        {
            m_parentName = p_parentName;
            m_parentGuid = p_parentGuid;
        }

        #region Focas1

        #region Get Value

        /// <summary>
        /// Dispatches one variable to the wrapper and returns its text, throwing
        /// VariableAssignmentException for an unsupported "all" path, an unparsable path, an
        /// unknown variable or a blank value.
        /// </summary>
        public string GetValue(FocasVariable p_enumFocas, CVPLCVariable p_var, List<string> p_parameters, IFocusWrapper p_wrapper)
        {
            m_wrapper = p_wrapper;
            string value;
            bool allPaths = false;
            short path;

            // The comparison ignores case, so "ALL" or "All" also selects every path.
            if (p_var.Path.ToLower().Equals("all"))
            {
                if (SFocasHelper.GetCanBeAllPaths(p_enumFocas))
                    allPaths = true;
                else
                    throw new VariableAssignmentException(string.Format("All Focas paths not supported by {0}", p_enumFocas));
            }
            else if (!SFocasHelper.GetUses_pmc_rdpmcrng(p_enumFocas)) // pmc_rdpmcrng does not support other paths, but will still work just fine
            {
                // A numeric path such as "2" is set on the wrapper before the read; for
                // pmc_rdpmcrng variables this step is skipped, so the wrapper keeps whatever path
                // it already had.
                if (!short.TryParse(p_var.Path, out path))
                    throw new VariableAssignmentException("Focas path not supported: " + p_var.Path);
                p_wrapper.SetPath(path);
            }

            switch (p_enumFocas)
            {
                case FocasVariable.alarm_status: value = m_wrapper.GetAlarmStatus(); break;
                case FocasVariable.axis_feed_rate: value = m_wrapper.GetAxisFeedrate(); break;
                case FocasVariable.cycle_status: value = m_wrapper.GetCycling(allPaths, p_var.Path); break;
                case FocasVariable.feed_hold_status: value = m_wrapper.GetFeedHold(); break;
                case FocasVariable.spindle_1_load_meter: value = m_wrapper.GetSpindleLoadMeter(1); break;
                case FocasVariable.spindle_2_load_meter: value = m_wrapper.GetSpindleLoadMeter(2); break;
                case FocasVariable.spindle_3_load_meter: value = m_wrapper.GetSpindleLoadMeter(3); break;
                case FocasVariable.spindle_4_load_meter: value = m_wrapper.GetSpindleLoadMeter(4); break;
                case FocasVariable.spindle_load_meter: value = getSpindleLoadMeter(p_parameters); break;
                // Only an empty list takes the no-argument read; a null list fails the Count == 0
                // test and goes to getSpindleSpeed instead.
                case FocasVariable.spindle_speed: value = (p_parameters?.Count == 0) ? m_wrapper.GetSpindleSpeed() : getSpindleSpeed(p_parameters); break;
                // The executing variants pass true as the first argument; the number variants pass
                // true last and strip a leading O, for example "O1234" becomes "1234", while the
                // filename variants return the text unchanged.
                case FocasVariable.program_number: value = formatProgramNumber(m_wrapper.GetProgramNumber(false, out _, true)); break;
                case FocasVariable.program_number_executing: value = formatProgramNumber(m_wrapper.GetProgramNumber(true, out _, true)); break;
                case FocasVariable.program_filename: value = m_wrapper.GetProgramNumber(false, out _, false); break;
                case FocasVariable.program_filename_executing: value = m_wrapper.GetProgramNumber(true, out _, false); break;
                case FocasVariable.part_count: value = m_wrapper.GetPartCount(); break;
                case FocasVariable.single_block_status: value = m_wrapper.GetSingleBlockStatus(allPaths, p_var.Path); break;
                case FocasVariable.pmc_address_value: value = m_wrapper.ReadPMCAddressRange(p_parameters, FanucAddressDataType.Byte); break;
                case FocasVariable.nc_downtime_code: value = getDowntimeCode(); break;
                case FocasVariable.has_nc_downtime_code: value = hasDowntimeCode(allPaths); break;
                case FocasVariable.pmc_address_bit_value: value = getAddressBitValue(p_parameters); break;
                case FocasVariable.alarm_code: value = m_wrapper.GetActiveAlarmCode(); break;
                case FocasVariable.alarm_detail: value = m_wrapper.GetActiveAlarmDetail(); break;
                case FocasVariable.alarms:
                    {
                        value = m_wrapper.GetAllActiveAlarms(allPaths);
                        // A non-empty alarm list such as X becomes |'X'|; "NONE" and blank results
                        // pass through unwrapped.
                        if (!string.IsNullOrWhiteSpace(value) && !value.Equals("NONE")) value = "|'" + value + "'|";
                        break;
                    }
                case FocasVariable.spindle_override: value = getSpindleOverride(p_parameters); break;
                case FocasVariable.feedrate_override: value = m_wrapper.GetFeedrateOverride(p_var.Path); break;
                case FocasVariable.active_tool: value = m_wrapper.GetActiveTool(); break;
                case FocasVariable.mode_selection: value = m_wrapper.GetModeSelection(); break;
                case FocasVariable.emergency_status: value = m_wrapper.GetEmergencyStatus(allPaths); break;
                case FocasVariable.rapid_override: value = m_wrapper.GetRapidOverride(p_var.Path); break;
                case FocasVariable.program_stop: value = m_wrapper.GetStopped(allPaths, p_var.Path, true); break;
                case FocasVariable.optional_stop: value = m_wrapper.GetStopped(allPaths, p_var.Path, false); break;
                case FocasVariable.macro_variable: value = getMacroVariable(p_parameters); break;
                case FocasVariable.pmacro_variable: value = getPmacroVariable(p_parameters); break;
                // Without parameters an empty string is passed as the part-number selector.
                case FocasVariable.part_number: value = getPartNumber((p_parameters?.Count > 0) ? p_parameters[0] : ""); break;
                // These three variables are answered by the lazily created state-dependent request
                // rather than by a direct wrapper call.
                case FocasVariable.part_number_fmp: value = StateDependentRequest.GetValue(p_enumFocas, p_parameters); break;
                case FocasVariable.part_number_fep: value = StateDependentRequest.GetValue(p_enumFocas, p_parameters); break;
                case FocasVariable.comments: value = StateDependentRequest.GetValue(p_enumFocas, p_parameters); break;

                // LOG VARIABLES
                case FocasVariable.connect_time: value = DateTime.Now.ToString(TIME_STAMP_FORMAT); break;
                case FocasVariable.current_block: value = ReadProgramFirstLine(); break;
                case FocasVariable.current_block_rln:
                    // Example: "N224 X1.0(A)" loses its line number to give "X1.0(A)", then the
                    // bracketed text to give "X1.0".
                    value = ReadProgramFirstLine();
                    value = RemoveCurrentBlockLineNumber(value);
                    value = RemoveValueInParentesis(value);
                    break;
                case FocasVariable.title_info: value = getTitleInfo(); break;
                case FocasVariable.sys_info: value = getLogSysInfo(); break;
                case FocasVariable.max_paths: value = getMaxPaths(); break;
                case FocasVariable.spindle_load_meter_percent: value = getSpindleLoadMeterPercent(p_parameters); break;
                case FocasVariable.current_line_number: value = GetLineNumberFromCurrentBlock(ReadProgramFirstLine()); break;
                case FocasVariable.auto_status: value = m_wrapper.GetAutoStatus(m_parentName); break;
                case FocasVariable.path_feed_rate: value = m_wrapper.GetPathFeedRate(); break;
                default:
                    if (p_var == null) throw new VariableAssignmentException(string.Format("Focus function not supported: {0}.", p_enumFocas));
                    throw new VariableAssignmentException("Focus function not supported: " + p_var.GetFormattedVariable() + ".");
            }

            // These three variables may return blank or whitespace; for example an empty current
            // block is a valid answer, whereas any other blank value means the read failed.
            if (string.IsNullOrWhiteSpace(value) && p_enumFocas != FocasVariable.has_nc_downtime_code && p_enumFocas != FocasVariable.current_block && p_enumFocas != FocasVariable.current_block_rln)
            {
                if (p_var == null) throw new VariableAssignmentException(string.Format("Could not find value for: {0}.", p_enumFocas));
                throw new VariableAssignmentException("Could not find value for: " + p_var.GetFormattedVariable() + ".");
            }

            return value;
        }

        #region Get Value Methods

        private string formatProgramNumber(string p_sProgramFilename)
        {
            string program_number = p_sProgramFilename;
            // Only one leading O or o is removed; any other first character leaves the text
            // untouched.
            if (p_sProgramFilename.ToUpper().StartsWith("O")) program_number = p_sProgramFilename.Substring(1);
            return program_number;
        }

        private string getSpindleLoadMeter(List<string> p_parameters)
        {
            SFocasHelper.ValidateParameters(p_parameters, 1, FocasVariable.spindle_load_meter);
            // A non-numeric spindle gives "", which GetValue then reports as "Could not find
            // value".
            return (int.TryParse(p_parameters[0], out int spindle)) ? m_wrapper.GetSpindleLoadMeter(spindle) : "";
        }

        private string getSpindleLoadMeterPercent(List<string> p_parameters)
        {
            SFocasHelper.ValidateParameters(p_parameters, 1, FocasVariable.spindle_load_meter_percent);
            return (short.TryParse(p_parameters[0], out short spindle)) ? m_wrapper.GetSpindleLoadMeterPercent(spindle) : "";
        }

        private string getSpindleSpeed(List<string> p_lstParameters)
        {
            SFocasHelper.ValidateParameters(p_lstParameters, 1, FocasVariable.spindle_speed);
            return (int.TryParse(p_lstParameters[0], out int spindle)) ? m_wrapper.GetSpindleSpeed(spindle) : "";
        }

        private string getDowntimeCode()
        {
            return getDowntimeCodeFromNCLines(m_wrapper.ReadLinesFromNC());
        }

        private string getDowntimeCodeFromNCLines(string p_NCLines)
        {
            // When nothing matches, DefaultIfEmpty supplies an empty match, so first.Value is ""
            // instead of the call failing.
            var first = SRegExUtil.FocasDowntimeRegEx.Matches(p_NCLines).Cast<Match>().DefaultIfEmpty(Regex.Match("", "")).FirstOrDefault();
            // The bracket and prefix removal turns match text such as "(DOWNTIME=42)" into "42".
            string result = first.Value.Replace('('.ToString(), "").Replace(')'.ToString(), "").Replace("DOWNTIME=", "");
            if (!string.IsNullOrWhiteSpace(result)) return result;

            // "NONE" rather than "" is returned, which hasDowntimeCode compares against.
            return "NONE";
        }

        private string hasDowntimeCode(bool p_allPaths)
        {
            if (p_allPaths)
            {
                // Paths are numbered from 1 up to the count returned by cnc_getpath; the loop
                // stops at the first path with a code and leaves the wrapper set to the last path
                // it visited.
                short maxPath = short.Parse(m_wrapper.cnc_getpath(false));
                for (short i = 1; i <= maxPath; i++)
                {
                    m_wrapper.SetPath(i);
                    // getDowntimeCode returns "NONE" rather than an empty string, so that value
                    // counts as no code for a path that was read.
                    if (getDowntimeCode() != "NONE") return true.ToString();
                }
                // Returns bool.ToString text, that is "True" or "False".
                return false.ToString();
            }
            if (getDowntimeCode() != "NONE") return true.ToString();
            return false.ToString();
        }

        private string getAddressBitValue(List<string> p_parameters)
        {
            SFocasHelper.ValidateParameters(p_parameters, 2, FocasVariable.pmc_address_bit_value);
            // Parameter 0 is the PMC address and is passed through as text; parameter 1 must parse
            // as a ushort bit number, or "" is returned.
            return (ushort.TryParse(p_parameters[1], out ushort bit)) ? m_wrapper.ReadPMCSingleAddressBit(p_parameters[0], bit).ToString() : "";
        }

        private string getSpindleOverride(List<string> p_lstParameters)
        {
            SFocasHelper.ValidateParameters(p_lstParameters, 1, FocasVariable.spindle_override);
            return (int.TryParse(p_lstParameters[0], out int spindle)) ? m_wrapper.GetSpindleOverride(spindle) : "";
        }

        private string getMacroVariable(List<string> p_parameters)
        {
            SFocasHelper.ValidateParameters(p_parameters, 1, FocasVariable.macro_variable);
            // An unparsable variable number gives "", which GetValue turns into an exception.
            return (int.TryParse(p_parameters[0], out int variable)) ? m_wrapper.GetMacro(variable) : "";       // supports only one macro variable per call
        }

        private string getPmacroVariable(List<string> p_parameters)
        {
            SFocasHelper.ValidateParameters(p_parameters, 1, FocasVariable.pmacro_variable);
            string retVal = "";
            if (short.TryParse(p_parameters[0], out short variable))
            {
                int[] values = m_wrapper.cnc_rdpmacro(variable);
                // values[0] holds the digits and values[1] the count of decimal places; the digits
                // are zero-padded to nine places so that the point can be inserted counting back
                // from the end.
                retVal = values[0].ToString("d9");
                // Example: {12345, 3} gives "000012345", the point goes in at index 6 to give
                // "000012.345", and parsing yields 12.345.
                if (values[1] > 0) retVal = retVal.Insert(retVal.Length - values[1], ".");
                // The text is parsed with the invariant culture, but the final ToString uses the
                // current culture, so the decimal separator follows the host settings.
                retVal = Convert.ToDouble(retVal, CultureInfo.InvariantCulture).ToString();
            }
            return retVal;
        }

        private string getPartNumber(string p_parameter)
        {
            return CNCProgramHelper.GetPartNumberFromNCLines(p_parameter, m_wrapper.ReadLinesFromNC());
        }

        #endregion // Get Value Methods

        #endregion // Get Value

        #region Variable Methods

        public string ReadProgramFirstLine()
        {
            // Keeps only the text before the first newline and then passes it to StringHelper with
            // "\0" so that null characters left in the read buffer are removed.
            return StringHelper.RemoveLastOccurrencesOfString(ReturnFirstLineBreak(m_wrapper.ReadLinesFromNC()), "\0");
        }

        public Dictionary<short, string> ReadProgramFirstLineFromPaths(short p_minPath = 1, short p_maxPath = 1, IFocusWrapper p_wrapper = null)
        {
            if (p_wrapper == null) p_wrapper = m_wrapper;
            // Reads every path from p_minPath to p_maxPath in one wrapper call and keys each first
            // line by its path number; unlike ReadProgramFirstLine, no null-character removal is
            // done here.
            return p_wrapper.ReadLinesFromNCForPaths(p_minPath, p_maxPath).Select(x => new KeyValuePair<short, string>(x.Key, ReturnFirstLineBreak(x.Value))).ToDictionary(x => x.Key, x => x.Value);
        }

        // Remove the current line count at the beginning of the programm line - ex. N224 S01200M210
        public string RemoveCurrentBlockLineNumber(string p_value)
        {
            string output = p_value.Trim();
            // Example: "N224 S01200M210" drops the N to give "224 S01200M210", the loop counts 3
            // digits, and Substring plus Trim leave "S01200M210"; text not starting with N is only
            // trimmed.
            if (!string.IsNullOrWhiteSpace(output) && output.Substring(0, 1).ToUpper() == "N")      // should start with N+number, but check if line number is found first
            {
                output = output.Substring(1);
                int index = 0;
                char[] charValues = output.ToCharArray();
                foreach (char c in charValues)
                {
                    if (!char.IsDigit(c)) break;
                    index++;
                }
                output = output.Substring(index).Trim();
            }
            return output;
        }

        // Remove all text between the FIRST occurence of '(' and ')' - ex. X539.530Y169.009Z(A) => X539.530Y169.009Z
        public string RemoveValueInParentesis(string result)
        {
            // Null and empty input are returned as they are.
            if (string.IsNullOrEmpty(result)) return result;

            string newResult = string.Empty;
            int startIndex = result.IndexOf('(');
            int endIndex = result.IndexOf(')');

            // startIndex > 0 leaves text whose '(' is the first character unchanged, as it does
            // when the first ')' comes before the first '('; for example "X1(A)Y2" becomes "X1Y2".
            if (startIndex > 0 && startIndex < endIndex)
            {
                newResult = result.Substring(0, startIndex);
                if (endIndex < result.Length - 1) newResult += result.Substring(endIndex + 1, result.Length - (endIndex + 1));
            }
            else
            {
                newResult = result;
            }

            return newResult;
        }

        /// <summary>
        /// Returns the leading N and its digits, for example "N224 S01200" gives "N224"; blank
        /// input or text not starting with N gives "NONE", and a lone "N" is returned as "N".
        /// </summary>
        public string GetLineNumberFromCurrentBlock(string p_value)
        {
            if (!string.IsNullOrWhiteSpace(p_value))
            {
                string result = p_value.Trim();
                if (result.Substring(0, 1).ToUpper() == "N")      // should start with N+number, but check if line number is found first
                {
                    int index = 1;
                    char[] charValues = result.Substring(index).ToCharArray();
                    foreach (char c in charValues)
                    {
                        if (!char.IsDigit(c)) break;
                        index++;
                    }
                    return result.Substring(0, index);
                }
            }
            return "NONE";
        }

        public string ReturnFirstLineBreak(string p_value)
        {
            if (!string.IsNullOrWhiteSpace(p_value))
            {
                Match match = SRegExUtil.NewLineRegEx.Match(p_value);
                // The text is cut before the first NewLineRegEx match and trimmed; text with no
                // match is returned as it is, untrimmed.
                if (match.Success) p_value = p_value.Substring(0, match.Index).Trim();
            }
            return p_value;
        }

        private string getTitleInfo()
        {
            ODBPMCTITLE pmc_title = m_wrapper.pmc_rdpmctitle();
            // Each title field is trimmed and the three are joined into one semicolon-separated
            // log line.
            return $"tool builder: {pmc_title.mtb.Trim()}; tool: {pmc_title.machine.Trim()}; NC & PMC type: {pmc_title.type.Trim()}; ";
        }

        private string getLogSysInfo()
        {
            var info = m_wrapper.GetCNCType();
            // The tool-management value is an int read from the wrapper and logged under the
            // K0015.2 label.
            int fmuFunction = m_wrapper.DMGMoriToolManagementFunction();
            return $"current controlled axes: {info.CurrentControlledAxes}; CNC type: {info.CNCType}; M/T/TT type: {info.MTTypeDescription}; K0015.2 - Tool Management System is set to '{fmuFunction}'";
        }

        private string getMaxPaths()
        {
            // Returns the raw path count text from the wrapper with a label; hasDowntimeCode
            // parses the same call as a short.
            string result = m_wrapper.cnc_getpath(false);
            return $"max paths: {result}";
        }

        #endregion //Variable Methods
        #endregion //Focas1
    }
}
