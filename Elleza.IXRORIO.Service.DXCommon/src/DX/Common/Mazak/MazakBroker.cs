/*
 * Reads one value from a Mazak controller through an IMazakWrapper and returns it as a string.
 * MazakBroker.GetValue stores the wrapper it is given, then runs four switches on the requested
 * variable: fetch alarms or run status, fetch running info or modal data, pick one path or spindle
 * entry, then format the result. Part-number and program-comment requests go to a
 * MazakStateDependentRequest, which the broker creates once on first use and then keeps.
 * Unsupported variables raise VariableAssignmentException.
 */
using Elleza.DX.Common.Mazak.Interfaces;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elleza.DX.Common.Mazak
{
    public class MazakBroker : IMazakBroker
    {

        /// <summary>
        /// Replaced on every GetValue call, so it holds the wrapper from the latest request.
        /// </summary>
        private IMazakWrapper m_wrapper;
        /// <summary>
        /// Cached helper, built once by the StateDependentRequest getter.
        /// </summary>
        private MazakStateDependentRequest m_stateDependentRequest;

        private readonly string m_parentName;
        private readonly string m_parentGuid;

        public IMazakWrapper Wrapper
        {
            get
            {
                return m_wrapper;
            }
        }

        /// <summary>
        /// Builds the helper on first access from the wrapper stored at that moment. Later GetValue
        /// calls that pass a different wrapper still reuse this same instance.
        /// </summary>
        public MazakStateDependentRequest StateDependentRequest
        {
            get
            {
                if (m_stateDependentRequest == null)
                {
                    m_stateDependentRequest = new MazakStateDependentRequest(m_wrapper, m_parentName, m_parentGuid);
                }

                return m_stateDependentRequest;
            }
        }

        /// <summary>
        /// The parent name and GUID are only handed on to the state-dependent helper.
        /// </summary>
        public MazakBroker(string p_parentName = "", string p_parentGuid = "")
        {
            m_parentName = p_parentName;
            m_parentGuid = p_parentGuid;
        }

        /// <summary>
        /// Returns Constants.NO_VALUE when there is nothing to report, for example no alarms or no
        /// usable common-variable index. Throws VariableAssignmentException for unsupported
        /// variables and for an "all" path the variable cannot take.
        /// </summary>
        public string GetValue(MazakVariable p_enumMazak, CVPLCVariable p_var, List<string> p_parameters, IMazakWrapper p_wrapper)
        {
            m_wrapper = p_wrapper;

            string _strValue = Constants.NO_VALUE;
            bool _blnAll = false;
            // Turns the one-based path text into a zero-based index. Path "2" gives 1, and "1"
            // gives 0. Empty or non-numeric text, including "all", gives 0.
            ushort _path = !string.IsNullOrEmpty(p_var.Path) && ushort.TryParse(p_var.Path, out _path) ? _path -= 1 : (ushort)0;
            MazakRunningInfo _oMRI = null;
            int ParameterInt = 0;
            
            IModal _oModal = null;
            MazakStatus _oStatus = MazakStatus.AutomaticOperationHasNotStarted;
            IEnumerable<IAlarm> _oAlarms = null;
            IEnumerable<MazakRunningInfo> _oRunningInfo = null;
            IEnumerable<ISpindleInfo> _oSpindles = null;
            ISpindleInfo _oSpindle = null;
            StringBuilder _sb = new StringBuilder();

            //if parameter is all when function supports it
            if (p_var.Path.ToLower().Equals("all"))
            {
                if (MazakHelper.GetCanBeAllPaths(p_enumMazak))
                {
                    _blnAll = true;
                }
                else
                {
                    throw new VariableAssignmentException(string.Format("All Mazak paths not supported by {0}", p_enumMazak));
                }
            }

            //first collect things always required
            switch (p_enumMazak)
            {
                // The alarm filter is deferred, so each Any and foreach below enumerates it again
                // over the single GetAlarm result.
                case MazakVariable.alarm_code:
                case MazakVariable.alarm_detail:
                case MazakVariable.alarm_status:
                case MazakVariable.alarms:
                    // Warnings are filtered out here except for alarm_status, so the other alarm
                    // cases see only real alarms while alarm_status can still report "2".
                    _oAlarms = m_wrapper.GetAlarm().Where(x => p_enumMazak == MazakVariable.alarm_status || x.IsWarning == false);
                    break;

                case MazakVariable.cycle_status:
                case MazakVariable.feed_hold:
                case MazakVariable.program_stop:
                case MazakVariable.optional_stop:
                    // The run status drives cycle_status, feed_hold, program_stop and
                    // optional_stop. For the last three it is combined with running-info or modal
                    // data fetched in the next switch.
                    _oStatus = m_wrapper.GetRunningSts(_blnAll, _path);
                    break;
            }

            //then collect things sometimes required
            switch (p_enumMazak)
            {
                case MazakVariable.feed_hold:
                case MazakVariable.feedrate_override:
                case MazakVariable.mode:
                case MazakVariable.rapid_override:
                case MazakVariable.spindle_override:
                case MazakVariable.tool_number:
                    // Running info is read for all paths at once, and one entry is chosen in the
                    // next switch.
                    _oRunningInfo = m_wrapper.GetRunningInfo();
                    break;

                case MazakVariable.optional_stop:
                case MazakVariable.program_stop:
                    // Modal data is read only for the selected path. Its ModalM value tells a
                    // program stop (0) from an optional stop (1).
                    _oModal = m_wrapper.GetModal(_path);
                    break;
            }

            switch (p_enumMazak)
            {
                case MazakVariable.feed_hold:
                case MazakVariable.feedrate_override:
                case MazakVariable.mode:
                case MazakVariable.rapid_override:
                case MazakVariable.tool_number:
                    // Index 0 and ElementAt(0) give the same entry, so this test only skips the
                    // positional lookup for the first path.
                    if (_path > 0)
                        _oMRI = _oRunningInfo.ElementAt(_path);
                    else
                        _oMRI = _oRunningInfo.First();
                    break;

                case MazakVariable.spindle_speed:
                case MazakVariable.spindle_load:
                    _oSpindles = m_wrapper.GetSpindleInfo();
                    // The spindle number comes from the first parameter and is one-based. For
                    // example, parameter "2" with three spindles gives ElementAt(1). A missing or
                    // non-numeric parameter, or a number above the spindle count, falls back to
                    // the first spindle.
                    if (p_parameters.Count > 0 && int.TryParse(p_parameters[0], out ParameterInt) && _oSpindles.Count() >= ParameterInt)
                        _oSpindle = _oSpindles.ElementAt(ParameterInt - 1);
                    else
                        _oSpindle = _oSpindles.First();
                    break;
                case MazakVariable.spindle_override:
                    // Spindle override ignores the variable's path and picks the running-info
                    // entry from the first parameter. It uses the same one-based rule and the same
                    // fallback to the first entry as the spindle lookup above.
                    var _pathTemp = 0;
                    if (p_parameters.Count > 0 && int.TryParse(p_parameters[0], out _pathTemp) && _oRunningInfo.Count() >= _pathTemp)
                        _oMRI = _oRunningInfo.ElementAt(_pathTemp - 1);
                    else
                        _oMRI = _oRunningInfo.First();
                    break;

                // The prev_ variables gather nothing here, and the final switch has no case for
                // them, so they reach its default branch.
                case MazakVariable.prev_feed_hold:
                case MazakVariable.prev_feedrate_override:
                case MazakVariable.prev_rapid_override:
                case MazakVariable.prev_spindle_override:
                case MazakVariable.prev_spindle_speed:
                case MazakVariable.prev_spindle_load:
                    break;
            }

            switch (p_enumMazak)
            {
                // Entries are joined with no separator between alarms, then wrapped in |'...'|.
                // For example, alarm 100 with message "X" and alarm 200 with no message give
                // |'100: X200'|.
                case MazakVariable.alarms:
                    if (_oAlarms.Any())
                    {
                        foreach (var _oAlarm in _oAlarms)
                        {
                            _sb.Append(_oAlarm.AlarmNumber);
                            if (string.IsNullOrEmpty(_oAlarm.Message) == false)
                            {
                                _sb.Append(": " + _oAlarm.Message);
                            }
                        }

                        _strValue = string.Format("|'{0}'|", _sb);
                    }
                    else
                    {
                        _strValue = Constants.NO_VALUE;
                    }
                    break;

                case MazakVariable.alarm_code:
                    if (_oAlarms.Any())
                    {
                        // Only the first non-warning alarm is reported.
                        _strValue = _oAlarms.First().AlarmNumber.ToString();
                    }
                    else
                    {
                        _strValue = Constants.NO_VALUE;
                    }
                    break;

                // Builds the same text as alarms but without the |'...'| wrapper.
                case MazakVariable.alarm_detail:
                    if (_oAlarms.Any())
                    {
                        foreach (var _oAlarm in _oAlarms)
                        {
                            _sb.Append(_oAlarm.AlarmNumber);
                            if (string.IsNullOrEmpty(_oAlarm.Message) == false)
                            {
                                _sb.Append(": " + _oAlarm.Message);
                            }
                        }

                        _strValue = _sb.ToString();
                    }
                    else
                    {
                        _strValue = Constants.NO_VALUE;
                    }
                    break;

                // The result is "1" if any real alarm is present, "2" if only warnings are
                // present, and "0" if the list is empty.
                case MazakVariable.alarm_status:
                    if (_oAlarms.Any(x => x.IsWarning == false))
                    {
                        _strValue = "1";
                    }
                    else
                    {
                        if (_oAlarms.Any(x => x.IsWarning))
                        {
                            _strValue = "2";
                        }
                        else
                        {
                            _strValue = "0";
                        }
                    }
                    break;

                case MazakVariable.common_variable:
                    short _intIndex;

                    // The first parameter is the common-variable number. A range from that number
                    // to itself is requested, and the value of the first returned pair is used.
                    if (string.IsNullOrEmpty(p_var.Path) == false && p_parameters.Count > 0 && short.TryParse(p_parameters[0], out _intIndex))
                    {
                        var _kvp = m_wrapper.GetRangedCmnVar(_path, _intIndex, _intIndex).First();
                        var _dblValue = _kvp.Value;
                        _strValue = _dblValue.ToString();
                    }
                    else
                    {
                        _strValue = Constants.NO_VALUE;
                    }
                    break;

                case MazakVariable.cycle_status:
                    _strValue = _oStatus == MazakStatus.RunningInAutomaticOperation ? "1" : "0";
                    break;

                case MazakVariable.emergency_status:
                    // Reads a single PLC device signal, takes the entry keyed by the same address
                    // from the returned collection, and tests bit 15 of it.
                    var _emergInPlcDevSignal = m_wrapper.GetRangedPLCDevSignal(1, 656, 1)[656];
                    var _boolEmergInPlcDevSignal = _emergInPlcDevSignal.GetBit(15);
                    _strValue = _boolEmergInPlcDevSignal ? "1" : "0";
                    break;

                case MazakVariable.feed_hold:
                    // Feed hold is reported only when the run status is StoppingDueToAlarm and the
                    // selected running-info entry has alarm number 0.
                    _strValue = _oStatus == MazakStatus.StoppingDueToAlarm && _oMRI.AlarmNumber == 0 ? "1" : "0";
                    break;

                case MazakVariable.feedrate_override:
                    _strValue = _oMRI.FeedOverride.ToString();
                    break;

                case MazakVariable.mode:
                    _strValue = _oMRI.NcMode.ToString();
                    break;

                case MazakVariable.optional_stop:
                    _strValue = _oStatus == MazakStatus.StoppingInAutomaticOperation && _oModal.ModalM == 1 ? "1" : "0";
                    break;

                case MazakVariable.part_count:
                    _strValue = m_wrapper.GetPartsCount(_path).ToString();
                    break;

                case MazakVariable.part_number_fep:
                case MazakVariable.part_number_fmp:
                case MazakVariable.program_comment:
                    // These values are handled by the cached state-dependent helper, which
                    // receives the variable and the parameters but not the path.
                    _strValue = StateDependentRequest.GetValue(p_enumMazak, p_parameters);
                    break;

                case MazakVariable.path_feed_rate:
                    // The axis info list is indexed directly by the zero-based path.
                    m_wrapper.GetAxisInfo(out List<IAxisPathInfo> _lstAPI);
                    _strValue = _lstAPI[_path].FeedRate.ToString();
                    break;

                case MazakVariable.program_executing:
                    // Only the returned program name is used. Both out values are discarded.
                    _strValue = m_wrapper.GetRunningPro2(_path, out _, out _);
                    break;

                case MazakVariable.program_main:
                    _strValue = m_wrapper.GetMainPro(_path).Key;
                    break;

                case MazakVariable.program_stop:
                    _strValue = _oStatus == MazakStatus.StoppingInAutomaticOperation && _oModal.ModalM == 0 ? "1" : "0";
                    break;

                case MazakVariable.rapid_override:
                    _strValue = _oMRI.RapidFeedOverride.ToString();
                    break;

                case MazakVariable.spindle_load:
                    _strValue = _oSpindle.Load.ToString();
                    break;

                case MazakVariable.spindle_override:
                    _strValue = _oMRI.SpindleOverride.ToString();
                    break;

                case MazakVariable.spindle_speed:
                    _strValue = _oSpindle.RotationSpeed.ToString();
                    break;

                case MazakVariable.tool_number:
                    _strValue = _oMRI.ToolId.ToString();
                    break;

                case MazakVariable.MACHINE_TYPE:
                    _strValue = m_wrapper.GetMachineType().Value;
                    break;

                default:
                    // The message uses the enum name when no variable is given, and otherwise the
                    // variable's formatted text.
                    if (p_var == null)
                    {
                        throw new VariableAssignmentException(String.Concat("Mazak function not supported: ", p_enumMazak, "."));
                    }
                    else
                    {
                        throw new VariableAssignmentException(String.Concat("Mazak function not supported: ", p_var.GetFormattedVariable(), "."));
                    }
            }

            return _strValue;
        }
    }
}
