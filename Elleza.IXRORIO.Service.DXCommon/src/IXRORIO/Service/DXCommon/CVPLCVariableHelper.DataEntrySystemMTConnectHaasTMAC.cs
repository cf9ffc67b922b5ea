/*
 * Builds the lists of variables that can be picked for five sources: listener data, system values,
 * MTConnect machines, Haas NGC controls and TMAC units. Each static method walks every value of
 * its own enum through Enum.GetValues and uses a switch to give known members a display name and
 * description. A variable is added only when a name was set, so enum members with no case are left
 * out of the result. Each variable carries the method's provider, the enum member's name as its
 * key, the display text and a boolean flag that the code sets true only for chosen members. The
 * methods share no state and each returns a new list, so they can be called in any order.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXCommon
{
    public partial class CVPLCVariableHelper
    {
        /// <summary>
        /// Returns the variables offered by the data listener provider, one for each
        /// DataListenerVariable member that has a case below. Any other member of that enum is
        /// skipped. The boolean passed to every variable here is false.
        /// </summary>
        public static List<CVPLCVariable> GetDataEntryVariables()
        {
            // A new list is built on each call, so the caller owns it and may change it without
            // affecting later calls.
            List<CVPLCVariable> vars = new List<CVPLCVariable>();

            // Enum.GetValues gives the members ordered by their underlying values, so the returned
            // list follows that order rather than the order of the cases in the switch.
            var items = Enum.GetValues(typeof(DataListenerVariable));
            foreach (DataListenerVariable item in items)
            {
                // These locals are declared inside the loop, so every member starts with an empty
                // name; a member with no case keeps it empty and is filtered out by the check
                // further down.
                string name = string.Empty;
                string desc = string.Empty;
                // Every listener variable is given the type Both. No case in this method changes
                // it.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;

                // Only the five members below get a name. A member added to DataListenerVariable
                // later stays invisible to callers until a case is written for it here.
                switch (item)
                {
                    case DataListenerVariable.data:
                        name = "Listener Data";
                        desc = "The current value of the data received from the Data Lister. ";
                        break;
                    case DataListenerVariable.equipment_status_notes_data:
                        name = "Equipment Status Notes";
                        desc = "The current Equipment Status Notes of the data received from the Data Listner. ";
                        break;
                    case DataListenerVariable.scrap_part_notes_data:
                        name = "Scrap Part Notes";
                        desc = "The current Scrap Part Notes of the data received from the Data Listner. ";
                        break;
                    case DataListenerVariable.custom_command_notes_data:
                        name = "Custom Command Notes";
                        desc = "The current Custom Command Notes of the data received from the Data Listner. ";
                        break;

                    // IS_EMPTY is listed next to the data members with its own key "IS_EMPTY", so
                    // a caller can pick it in the same way as a data value.
                    case DataListenerVariable.IS_EMPTY:
                        name = "Is Empty Value";
                        desc = "A constant referencing to an empty string value. ";
                        break;
                }

                // The empty name marks a member as unsupported. A case that set only a description
                // and no name would also be dropped here.
                if (!string.IsNullOrEmpty(name))
                {
                    // The key is the enum member's name, for example "scrap_part_notes_data",
                    // while name and desc hold the display text. The type is applied through an
                    // object initializer, after the constructor has run.
                    CVPLCVariable plcVar = new CVPLCVariable(VPLCCommunicationProvider.Listener,item.ToString(), name, desc, false) { Type = type };
                    vars.Add(plcVar);
                }
            }
            // If none of the members matched, the result is an empty list, not null.
            return vars;
        }

        /// <summary>
        /// Returns the system provider variables. Of the SystemVariable members, only Time has a
        /// name, so the list holds at most that one entry and all other members are skipped.
        /// </summary>
        public static List<CVPLCVariable> GetSystemVariables()
        {
            List<CVPLCVariable> vars = new List<CVPLCVariable>();
            // name and desc are declared outside the loop, so they are cleared again at the start
            // of each pass.
            string name = string.Empty;
            string desc = string.Empty;

            var items = Enum.GetValues(typeof(SystemVariable));
            foreach (SystemVariable item in items)
            {
                // commVar is only assigned when the member gets a name. Each variable is used only
                // inside its own pass.
                CVPLCVariable commVar = null;

                // This reset is needed because the locals outlive each pass; without it, a member
                // after Time would inherit the text "Time" and be added under the wrong label.
                name = string.Empty;
                desc = string.Empty;
                // rel is never set to true in this method, so the system variable is built with
                // false.
                bool rel = false;


                // An if statement is used here in place of the switch used by the other methods;
                // the effect is the same for this single member.
                if (item == SystemVariable.Time)
                {
                    name = "Time";
                    desc = "Time in minutes";
                }

                // Any SystemVariable member other than Time reaches this point with an empty name
                // and is not added.
                if (!string.IsNullOrEmpty(name))
                {
                    // Unlike the other methods, Type is not assigned here, so the variable keeps
                    // whatever type the constructor gives it.
                    commVar = new CVPLCVariable(VPLCCommunicationProvider.System, item.ToString(), name, desc, rel);
                    vars.Add(commVar);
                }
            }
            // Returns a list of zero or one entries, depending on whether Time is a member of
            // SystemVariable.
            return vars;
        }

        /// <summary>
        /// Returns the variables of the MTConnect provider. Most entries come in pairs, a current
        /// value and a prev_ member with "(Previous)" added to its display name, and each pair is
        /// given its own key.
        /// </summary>
        public static List<CVPLCVariable> GetMTConnectVariables()
        {
            List<CVPLCVariable> vars = new List<CVPLCVariable>();
            string name = string.Empty;
            string desc = string.Empty;

            // As in the other methods, the order of the result follows the order of the
            // MTConnectVariable values, not the order of the cases below.
            var items = Enum.GetValues(typeof(MTConnectVariable));
            foreach (MTConnectVariable item in items)
            {
                CVPLCVariable commVar = null;

                // Clearing name and desc at the top of each pass stops text from the previous
                // member from being attached to a member that has no case.
                name = string.Empty;
                desc = string.Empty;
                // type is Both for every MTConnect variable. No case overrides it.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // rel starts false for every member. Only the CYCLING case sets it to true.
                bool rel = false;

                // Members of MTConnectVariable without a case are skipped. Adding a new enum
                // member therefore requires a matching case here before it shows up in the list.
                switch (item)
                {
                    // Example trace: cycle_status gives the key "cycle_status", the name "Cycle
                    // Status", the provider MTC and the flag false.
                    case MTConnectVariable.cycle_status:
                        name = "Cycle Status";
                        desc = "The cycle status of the MTConnect machine. ";
                        break;
                    case MTConnectVariable.prev_cycle_status:
                        name = "Cycle Status (Previous)";
                        desc = "The previous cycle status of the MTConnect machine. ";
                        break;
                    case MTConnectVariable.alarm_status:
                        name = "Alarm Status";
                        desc = "The alarm status of the MTConnect machine. ";
                        break;
                    case MTConnectVariable.prev_alarm_status:
                        name = "Alarm Status (Previous)";
                        desc = "The previous alarm status of the MTConnect machine. ";
                        break;
                    case MTConnectVariable.part_count:
                        name = "Part Count";
                        desc = "The part count on the MTConnect machine. ";
                        break;
                    case MTConnectVariable.prev_part_count:
                        name = "Part Count (Previous)";
                        desc = "The previous part count on the MTConnect machine. ";
                        break;
                    case MTConnectVariable.program_number:
                        name = "Program Number";
                        desc = "The program number on the MTConnect machine. ";
                        break;
                    case MTConnectVariable.prev_program_number:
                        name = "Program Number (Previous)";
                        desc = "The previous program number on the MTConnect machine. ";
                        break;
                    // CYCLING is the only MTConnect member built with the flag set to true, and it
                    // has no prev_ twin.
                    case MTConnectVariable.CYCLING:
                        name = "Cycling";
                        desc = "The status indicating the MTConnect machine is cycling. ";
                        rel = true;
                        break;
                    // The alarm_code and alarm_detail pairs differ in their descriptions: one
                    // gives the number alone, the other the number together with its text.
                    case MTConnectVariable.alarm_code:
                        name = "Alarm Code";
                        desc = "The active alarm number reported by the control without the description";
                        break;
                    case MTConnectVariable.prev_alarm_code:
                        name = "Alarm Code (Previous)";
                        desc = "Previous Value for the active alarm number reported by the control without the description";
                        break;
                    case MTConnectVariable.alarm_detail:
                        name = "Alarm Detail";
                        desc = "The active alarm number and alarm description reported by the control";
                        break;
                    case MTConnectVariable.prev_alarm_detail:
                        name = "Alarm Detail (Previous)";
                        desc = "Previous Value for the active alarm number and alarm description reported by the control";
                        break;
                    case MTConnectVariable.spindle_override:
                        name = "Spindle Override";
                        desc = "The active spindle override setting as a percentage{}";
                        break;
                    case MTConnectVariable.prev_spindle_override:
                        name = "Spindle Override (Previous)";
                        desc = "Previous Value for the active spindle override setting as a percentage{}";
                        break;
                    case MTConnectVariable.feedrate_override:
                        name = "Feed Rate Override";
                        desc = "The active feed rate override setting as a percentage";
                        break;
                    case MTConnectVariable.prev_feedrate_override:
                        name = "Feed Rate Override (Previous)";
                        desc = "Previous Value for the active feed rate override setting as a percentage";
                        break;
                    case MTConnectVariable.spindle_speed:
                        name = "Spindle Speed";
                        desc = "The current spindle speed for the mapped spindle{}";
                        break;
                    case MTConnectVariable.prev_spindle_speed:
                        name = "Spindle Speed (Previous)";
                        desc = "The previous current spindle speed for the mapped spindle";
                        break;
                    case MTConnectVariable.spindle_load:
                        name = "Spindle Load";
                        desc = "The current spindle load for the mapped spindle";
                        break;
                    case MTConnectVariable.prev_spindle_load:
                        name = "Spindle Load (Previous)";
                        desc = "The previous current spindle load for the mapped spindle";
                        break;
                    // connect_time describes the current poll, while connected_time below counts
                    // seconds since a successful connection; these are separate keys.
                    case MTConnectVariable.connect_time:
                        name = "Connect Time";
                        desc = "The connect time for current poll.";
                        break;
                    case MTConnectVariable.prev_connect_time:
                        name = "Connect Time (Previous)";
                        desc = "The previous connect time.";
                        break;
                    case MTConnectVariable.connected_time:
                        name = "Connected Time";
                        desc = "Returns the amount of time in seconds since a successful connection to the Source.";
                        break;
                    case MTConnectVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        desc = "The Previous connected time.";
                        break;
                    case MTConnectVariable.x_axis_feedrate:
                        name = "X Axis Feedrate";
                        desc = "The X axis feedrate.";
                        break;
                    case MTConnectVariable.prev_x_axis_feedrate:
                        name = "X Axis Feedrate (Previous)";
                        desc = "The previous X axis feedrate.";
                        break;
                    case MTConnectVariable.y_axis_feedrate:
                        name = "Y Axis Feedrate";
                        desc = "The Y axis feedrate.";
                        break;
                    case MTConnectVariable.prev_y_axis_feedrate:
                        name = "Y Axis Feedrate (Previous)";
                        desc = "The previous Y axis feedrate.";
                        break;
                    case MTConnectVariable.z_axis_feedrate:
                        name = "Z Axis Feedrate";
                        desc = "The Z axis feedrate.";
                        break;
                    case MTConnectVariable.prev_z_axis_feedrate:
                        name = "Z Axis Feedrate (Previous)";
                        desc = "The previous Z axis feedrate.";
                        break;
                    case MTConnectVariable.door_state:
                        name = "Door State";
                        desc = "The door state.";
                        break;
                    case MTConnectVariable.prev_door_state:
                        name = "Door State (Previous)";
                        desc = "The previous door state.";
                        break;
                    case MTConnectVariable.estop:
                        name = "Estop";
                        desc = "The estop.";
                        break;
                    case MTConnectVariable.prev_estop:
                        name = "Estop (Previous)";
                        desc = "The previous estop.";
                        break;
                    case MTConnectVariable.path_feedrate:
                        name = "Path Feedrate";
                        desc = "The path feedrate.";
                        break;
                    case MTConnectVariable.prev_path_feedrate:
                        name = "Path Feedrate (Previous)";
                        desc = "The previous path feedrate.";
                        break;
                    case MTConnectVariable.rapid_override:
                        name = "Rapid Override";
                        desc = "The rapid override.";
                        break;
                    case MTConnectVariable.prev_rapid_override:
                        name = "Rapid Override (Previous)";
                        desc = "The previous rapid override.";
                        break;
                    case MTConnectVariable.controller_mode:
                        name = "Controller Mode";
                        desc = "The controller mode.";
                        break;
                    case MTConnectVariable.prev_controller_mode:
                        name = "Controller Mode (Previous)";
                        desc = "The previous controller mode.";
                        break;
                    case MTConnectVariable.availability:
                        name = "Availability";
                        desc = "The availability.";
                        break;
                    case MTConnectVariable.prev_availability:
                        name = "Availability (Previous)";
                        desc = "The previous availability.";
                        break;
                    // alarms is described as a list of all active alarms, unlike alarm_code and
                    // alarm_detail above, which name one active alarm.
                    case MTConnectVariable.alarms:
                        name = "Alarms";
                        desc = "The list of active alarm numbers and descriptions reported by the control. ";
                        break;
                    case MTConnectVariable.prev_alarms:
                        name = "Alarms (Previous)";
                        desc = "The list of previous active alarm numbers and descriptions reported by the control. ";
                        break;
                    // part_number is described as read from a comment.
                    case MTConnectVariable.part_number:
                        name = "Part Number";
                        desc = "The part number read from a comment.";
                        break;
                    case MTConnectVariable.prev_part_number:
                        name = "Part Number (Previous)";
                        desc = "The previous part number read from a comment the last time the control was polled";
                        break;
                }

                // Members left unnamed by the switch are dropped here. A case that set only desc
                // would also be skipped.
                if (!string.IsNullOrEmpty(name))
                {
                    // Example trace: prev_part_count gives the key "prev_part_count", the name
                    // "Part Count (Previous)" and the flag false.
                    commVar = new CVPLCVariable(VPLCCommunicationProvider.MTC, item.ToString(), name, desc, rel);
                    // Type is set after construction, so it replaces whatever the constructor
                    // assigned.
                    commVar.Type = type;
                    vars.Add(commVar);
                }
            }
            // Returns a new list. If the enum has no matched members, the list is empty.
            return vars;
        }

        /// <summary>
        /// Returns the variables of the Haas NGC provider. It uses the same pattern as the
        /// MTConnect method: a switch on HaasNGCVariable, with most members paired as current and
        /// prev_ values.
        /// </summary>
        public static List<CVPLCVariable> GetHaasNGCVariables()
        {
            List<CVPLCVariable> vars = new List<CVPLCVariable>();
            string name = string.Empty;
            string desc = string.Empty;

            // The result is in HaasNGCVariable value order. Members without a case, if any, are
            // not added.
            var items = Enum.GetValues(typeof(HaasNGCVariable));
            foreach (HaasNGCVariable item in items)
            {
                CVPLCVariable haasVar = null;

                // name and desc are shared across passes, so this reset keeps an unmatched member
                // from being added with the previous member's text.
                name = string.Empty;
                desc = string.Empty;
                // Every Haas variable is given the type Both.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // rel is true only for the CYCLING case; every other Haas member passes false.
                bool rel = false;

                // The cases repeat many of the MTConnect keys, such as availability, cycle_status,
                // estop and alarms. They stay apart because each variable is built with the
                // HaasNGC provider, not MTC.
                switch (item)
                {
                    case HaasNGCVariable.availability:
                        name = "Availability";
                        desc = "Whether or not the Source is currently available.";
                        break;
                    case HaasNGCVariable.prev_availability:
                        name = "Availability (Previous)";
                        desc = "Whether or not the Source was previously available..";
                        break;
                    case HaasNGCVariable.controller_mode:
                        name = "Controller Mode";
                        desc = "The current setting for the mode selection.";
                        break;
                    case HaasNGCVariable.prev_controller_mode:
                        name = "Controller Mode (Previous)";
                        desc = "The previous setting for the mode selection.";
                        break;
                    case HaasNGCVariable.cycle_status:
                        name = "Cycle Status";
                        desc = "The running state of the machine. ";
                        break;
                    case HaasNGCVariable.prev_cycle_status:
                        name = "Cycle Status (Previous)";
                        desc = "The previous running state of the machine. ";
                        break;
                    case HaasNGCVariable.program_number:
                        name = "Program Number";
                        desc = "The current CNC program number.";
                        break;
                    case HaasNGCVariable.prev_program_number:
                        name = "Program Number (Previous)";
                        desc = "The previous CNC program number.";
                        break;
                    // The two counters have their own keys, part_count_1 and part_count_2, and
                    // each has its own prev_ key; there is no single part_count key here.
                    case HaasNGCVariable.part_count_1:
                        name = "Part Counter 1";
                        desc = "Part Counter #1 increments on an M30.";
                        break;
                    case HaasNGCVariable.prev_part_count_1:
                        name = "Part Counter 1 (Previous)";
                        desc = "Previous Part Counter #1 increments on an M30.";
                        break;
                    case HaasNGCVariable.part_count_2:
                        name = "Part Counter 2";
                        desc = "Part Counter #2 increments on an M30.";
                        break;
                    case HaasNGCVariable.prev_part_count_2:
                        name = "Part Counter 2 (Previous)";
                        desc = "Previous Part Counter #2 increments on an M30.";
                        break;
                    case HaasNGCVariable.estop:
                        name = "Estop";
                        desc = "Whether or not the machine is currently in an Emergency Stop.";
                        break;
                    case HaasNGCVariable.prev_estop:
                        name = "Estop (Previous)";
                        desc = "Whether or not the machine was previously in an Emergency Stop.";
                        break;
                    case HaasNGCVariable.rapid_override:
                        name = "Rapid Override";
                        desc = "The current percentage of the rapid override.";
                        break;
                    case HaasNGCVariable.prev_rapid_override:
                        name = "Rapid Override (Previous)";
                        desc = "The previous percentage of the rapid override.";
                        break;
                    case HaasNGCVariable.feedrate_override:
                        name = "Feedrate Override";
                        desc = "The current percentage of the feedrate override.";
                        break;
                    case HaasNGCVariable.prev_feedrate_override:
                        name = "Feedrate Override (Previous)";
                        desc = "The previous percentage of the feedrate override.";
                        break;
                    case HaasNGCVariable.spindle_speed:
                        name = "Spindle Speed";
                        desc = "The current speed of the spindle.";
                        break;
                    case HaasNGCVariable.prev_spindle_speed:
                        name = "Spindle Speed (Previous)";
                        desc = "The previous speed of the spindle.";
                        break;
                    case HaasNGCVariable.spindle_override:
                        name = "Spindle Override";
                        desc = "The current percentage of the spindle override.";
                        break;
                    case HaasNGCVariable.prev_spindle_override:
                        name = "Spindle Override (Previous)";
                        desc = "The previous percentage of the spindle override.";
                        break;
                    // Two macro variable slots are offered, each with a current and a previous
                    // key. No further slots are built.
                    case HaasNGCVariable.macro_variable_1:
                        name = "Macro Variable 1";
                        desc = "The current value held by the first macro variable.";
                        break;
                    case HaasNGCVariable.prev_macro_variable_1:
                        name = "Macro Variable 1 (Previous)";
                        desc = "The previous value held by the first macro variable.";
                        break;
                    case HaasNGCVariable.macro_variable_2:
                        name = "Macro Variable 2";
                        desc = "The current value held by the second macro variable.";
                        break;
                    case HaasNGCVariable.prev_macro_variable_2:
                        name = "Macro Variable 2 (Previous)";
                        desc = "The previous value held by the second macro variable.";
                        break;
                    case HaasNGCVariable.connect_time:
                        name = "Connect Time";
                        desc = "The connect time for current poll.";
                        break;
                    case HaasNGCVariable.prev_connect_time:
                        name = "Connect Time (Previous)";
                        desc = "The previous connect time.";
                        break;
                    case HaasNGCVariable.connected_time:
                        name = "Connected Time";
                        desc = "Returns the amount of time in seconds since a successful connection to the Source.";
                        break;
                    case HaasNGCVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        desc = "The Previous connected time.";
                        break;
                    // CYCLING gets the flag set to true and has no prev_ twin, like its MTConnect
                    // counterpart.
                    case HaasNGCVariable.CYCLING:
                        name = "Cycling";
                        desc = "The constant indicating the Haas NGC is in cycle ";
                        rel = true;
                        break;
                    case HaasNGCVariable.alarm_code:
                        name = "Alarm Code";
                        desc = "The active alarm number reported by the control without the description";
                        break;
                    case HaasNGCVariable.prev_alarm_code:
                        name = "Alarm Code (Previous)";
                        desc = "Previous Value for the active alarm number reported by the control without the description";
                        break;
                    case HaasNGCVariable.alarm_detail:
                        name = "Alarm Detail";
                        desc = "The active alarm number and alarm description reported by the control";
                        break;
                    case HaasNGCVariable.prev_alarm_detail:
                        name = "Alarm Detail (Previous)";
                        desc = "Previous Value for the active alarm number and alarm description reported by the control";
                        break;
                    // alarms and prev_alarms are described as lists, while alarm_code and
                    // alarm_detail above describe the single active alarm.
                    case HaasNGCVariable.alarms:
                        name = "Alarms";
                        desc = "The list of active alarm numbers and descriptions reported by the control. ";
                        break;
                    case HaasNGCVariable.prev_alarms:
                        name = "Alarms (Previous)";
                        desc = "The list of previous active alarm numbers and descriptions reported by the control. ";
                        break;
                }

                // The name check is the only filter: any member that got a name is added, whatever
                // its description.
                if (!string.IsNullOrEmpty(name))
                {
                    // Example trace: macro_variable_2 gives the key "macro_variable_2", the name
                    // "Macro Variable 2", the provider HaasNGC and the flag false.
                    haasVar = new CVPLCVariable(VPLCCommunicationProvider.HaasNGC, item.ToString(), name, desc, rel);
                    // Assigning Type after the constructor makes it Both, whatever the
                    // constructor's default is.
                    haasVar.Type = type;
                    vars.Add(haasVar);
                }
            }
            // The list is new on each call and may be empty if no members match.
            return vars;
        }

        /// <summary>
        /// Returns the variables of the TMAC provider. Unlike the other sources, these include both
        /// read values and the named values that alarm state and monitor state can hold, and many
        /// cases set the boolean flag.
        /// </summary>
        public static List<CVPLCVariable> GetCaronTMACVariables()
        {
            List<CVPLCVariable> vars = new List<CVPLCVariable>();
            string name = string.Empty;
            string desc = string.Empty;

            // The order of the result follows the CaronTMACVariable values, not the case order
            // below, where prev_ members are grouped after the current ones.
            var items = Enum.GetValues(typeof(CaronTMACVariable));
            foreach (CaronTMACVariable item in items)
            {
                CVPLCVariable commVar = null;

                // Clearing name and desc here is needed because both are declared outside the
                // loop; a member without a case would otherwise reuse the last label.
                name = string.Empty;
                desc = string.Empty;
                // Type stays Both for all TMAC variables.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // rel starts false. The cases for all_dataitems, the two state time members and
                // the alarm and monitor value members set it to true.
                bool rel = false;

                // Any CaronTMACVariable member without a case is left out of the list.
                switch (item)
                {
                    // all_dataitems is built with the flag set to true, while its twin
                    // prev_all_dataitems below keeps false. The two are therefore handled
                    // differently by whatever reads the flag.
                    case CaronTMACVariable.all_dataitems:
                        name = "All Data Items";
                        desc = "All data items of the TMAC machine. ";
                        rel = true;
                        break;
                    case CaronTMACVariable.alarm_state:
                        name = "Alarm State";
                        desc = "The alarm state of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.monitor_state:
                        name = "Monitor State";
                        desc = "The monitor state of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.expired_tools:
                        name = "Expired Tools";
                        desc = "The expired tools of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.job:
                        name = "Job";
                        desc = "The job of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.partid:
                        name = "Part Id";
                        desc = "The part id of the TMAC machine. ";
                        break;
                    // The prev_ cases here keep the flag false, including prev_all_dataitems.
                    case CaronTMACVariable.prev_all_dataitems:
                        name = "All Data Items (Previous)";
                        desc = "Previous all data items of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.prev_alarm_state:
                        name = "Alarm State (Previous)";
                        desc = "The previous alarm state of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.prev_monitor_state:
                        name = "Monitor State (Previous)";
                        desc = "The previous monitor state of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.prev_expired_tools:
                        name = "Expired Tools (Previous)";
                        desc = "The previous expired tools of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.prev_job:
                        name = "Job (Previous)";
                        desc = "The previous job of the TMAC machine. ";
                        break;
                    case CaronTMACVariable.prev_partid:
                        name = "Part Id (Previous)";
                        desc = "The previous part id of the TMAC machine. ";
                        break;
                    // Both state time members set the flag to true. They share the description
                    // text about the alarm state but have separate keys and names.
                    case CaronTMACVariable.alarm_state_time:
                        name = "Alarm State Time";
                        desc = "Returns the amount of time the alarm state has been active. ";
                        rel = true;
                        break;
                    case CaronTMACVariable.monitor_state_time:
                        name = "Monitor State Time";
                        desc = "Returns the amount of time the alarm state has been active. ";
                        rel = true;
                        break;
                    // The connect and connected time pairs keep the flag false and match the keys
                    // used by the MTConnect and Haas methods.
                    case CaronTMACVariable.connect_time:
                        name = "Connect Time";
                        desc = "The connect time for current poll.";
                        break;
                    case CaronTMACVariable.prev_connect_time:
                        name = "Connect Time (Previous)";
                        desc = "The previous connect time.";
                        break;
                    case CaronTMACVariable.connected_time:
                        name = "Connected Time";
                        desc = "Returns the amount of time in seconds since a successful connection to the Source.";
                        break;
                    case CaronTMACVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        desc = "The previous connected time.";
                        break;
                    // no_alarm, soft_alarm and extreme_alarm are described as values of the alarm
                    // state, not as readings, and all three pass true.
                    case CaronTMACVariable.no_alarm:
                        name = "No Alarm";
                        desc = "The no alarm value for alarm state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.soft_alarm:
                        name = "Soft Alarm";
                        desc = "The soft alarm value for alarm state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.extreme_alarm:
                        name = "Extreme Alarm";
                        desc = "The extreme alarm value for alarm state.";
                        rel = true;
                        break;
                    // From idle down to monitor_hold, each member is described as a value of the
                    // monitor state and is built with the flag set to true. The display name for
                    // idle is all upper case, "IDLE".
                    case CaronTMACVariable.idle:
                        name = "IDLE";
                        desc = "The idle value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.monitor:
                        name = "Monitor";
                        desc = "The monitor value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.learn:
                        name = "Learn";
                        desc = "The learn value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.adaptive:
                        name = "Adaptive";
                        desc = "The Adaptive value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.calibrate:
                        name = "Calibrate";
                        desc = "The calibrate value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.delay:
                        name = "Delay";
                        desc = "The delay value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.disabled:
                        name = "Disabled";
                        desc = "The disabled value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.comm_error:
                        name = "Comm Error";
                        desc = "The comm error value for monitor state.";
                        rel = true;
                        break;
                    case CaronTMACVariable.monitor_hold:
                        name = "Monitor Hold";
                        desc = "The monitor hold value for monitor state.";
                        rel = true;
                        break;
                }

                // Only members that got a name in the switch pass this check.
                if (!string.IsNullOrEmpty(name))
                {
                    // Example trace: soft_alarm gives the key "soft_alarm", the name "Soft Alarm",
                    // the provider TMAC and the flag true; prev_job gives "prev_job", "Job
                    // (Previous)" and false.
                    commVar = new CVPLCVariable(VPLCCommunicationProvider.TMAC, item.ToString(), name, desc, rel);
                    // Type is set after construction, the same way as in the MTConnect and Haas
                    // methods.
                    commVar.Type = type;
                    vars.Add(commVar);
                }
            }
            // Returns a new list; it is empty only if no CaronTMACVariable member matched a case.
            return vars;
        }
    }
}
