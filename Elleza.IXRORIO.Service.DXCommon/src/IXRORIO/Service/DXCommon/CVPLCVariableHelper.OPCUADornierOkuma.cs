/*
 * Builds the lists of selectable variables for three communication providers: OPC UA, the Dornier
 * provider tagged DWM, and Okuma THINC. Each static method walks every value of its provider's
 * enum and uses a switch to give the member a display name and a description. It wraps each
 * recognised member in a CVPLCVariable that carries the provider, the enum member name as its key,
 * a constant flag and a Source, Target or Both type. Members the switch does not name are left
 * out, so a list can be shorter than its enum. The methods share no state, can be called in any
 * order, and each call returns a new list.
 */
namespace Elleza.IXRORIO.Service.DXCommon
{
    using Elleza.DX.Common;
    using Elleza.DX.Common.WCF.DataContracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    public partial class CVPLCVariableHelper
    {
        /// <summary>
        /// Returns one CVPLCVariable for each OPCUAVariable member the switch recognises, all
        /// tagged with the OPCUA provider. In this method every entry keeps type Both and a
        /// constant flag of false, because no case changes either value.
        /// </summary>
        public static List<CVPLCVariable> GetOPCUAVariables()
        {
            // A fresh list is created on each call, so callers may change the returned list
            // without affecting later calls.
            List<CVPLCVariable> items = new List<CVPLCVariable>();
            // These are declared outside the loop, so they keep their values between iterations
            // unless each pass clears them.
            string name = string.Empty;
            string description = string.Empty;

            // Enum.GetValues yields the members in ascending order of their underlying values, so
            // the returned list follows the enum's numeric order rather than the order of the
            // cases below.
            foreach (OPCUAVariable var in Enum.GetValues(typeof(OPCUAVariable)))
            {
                CVPLCVariable item = null;
                // Clearing the name here is required. Without it, a member with no case would
                // inherit the previous member's name, pass the IsNullOrEmpty test and be added
                // under a label that belongs to another variable.
                name = string.Empty;
                description = string.Empty;
                // Type is declared inside the loop, so each member starts from Both. No OPC UA
                // case assigns a different type, so Both is what every OPC UA entry gets.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // No OPC UA case sets this flag, so every OPC UA entry is created as a
                // non-constant.
                bool isConstant = false;

                // Each case only fills in the name and description. A member with no matching case
                // leaves the name empty, and the check after the switch then skips it.
                switch (var)
                {
                    //Single Variables
                    case OPCUAVariable.cycle_status:
                        // Every OPC UA variable here comes in a pair. The current reading is
                        // followed by a prev_ member whose display name adds "(Previous)" and
                        // whose description speaks of the earlier value.
                        name = "Cycle Status";
                        description = "The cycle status of the OPC UA device. ";
                        break;
                    case OPCUAVariable.prev_cycle_status:
                        name = "Cycle Status (Previous)";
                        description = "The previous cycle status of the OPC UA device. ";
                        break;
                    case OPCUAVariable.alarm_status:
                        name = "Alarm Status";
                        description = "The alarm status of the OPC UA device. ";
                        break;
                    case OPCUAVariable.prev_alarm_status:
                        name = "Alarm Status (Previous)";
                        description = "The previous alarm status of the OPC UA device. ";
                        break;
                    case OPCUAVariable.part_count:
                        name = "Part Count";
                        description = "The part count on the OPC UA device. ";
                        break;
                    case OPCUAVariable.prev_part_count:
                        name = "Part Count (Previous)";
                        description = "The previous part count on the OPC UA device. ";
                        break;
                    case OPCUAVariable.program_number:
                        name = "Program Number";
                        description = "The program number on the OPC UA device. ";
                        break;
                    case OPCUAVariable.prev_program_number:
                        name = "Program Number (Previous)";
                        description = "The previous program number on the OPC UA device. ";
                        break;
                    case OPCUAVariable.alarm_code:
                        name = "Alarm Code";
                        // According to the descriptions, alarm_code carries only the alarm number,
                        // alarm_detail adds the alarm text, and alarms below holds the whole list
                        // of active alarms.
                        description = "The active alarm number reported by the control without the description";
                        break;
                    case OPCUAVariable.prev_alarm_code:
                        name = "Alarm Code (Previous)";
                        description = "Previous Value for the active alarm number reported by the control without the description";
                        break;
                    case OPCUAVariable.alarm_detail:
                        name = "Alarm Detail";
                        description = "The active alarm number and alarm description reported by the control";
                        break;
                    case OPCUAVariable.prev_alarm_detail:
                        name = "Alarm Detail (Previous)";
                        description = "Previous Value for the active alarm number and alarm description reported by the control";
                        break;
                    case OPCUAVariable.estop:
                        name = "Estop";
                        description = "The estop.";
                        break;
                    case OPCUAVariable.prev_estop:
                        name = "Estop (Previous)";
                        description = "The previous estop.";
                        break;
                    // By the descriptions, connect_time relates to the current poll, while
                    // connected_time counts seconds since a successful connection to the source.
                    // The two are kept as separate keys.
                    case OPCUAVariable.connect_time:
                        name = "Connect Time";
                        description = "The connect time for current poll.";
                        break;
                    case OPCUAVariable.prev_connect_time:
                        name = "Connect Time (Previous)";
                        description = "The previous connect time.";
                        break;
                    case OPCUAVariable.connected_time:
                        name = "Connected Time";
                        // The description fixes the unit of connected_time as seconds.
                        description = "Returns the amount of time in seconds since a successful connection to the Source.";
                        break;
                    case OPCUAVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        description = "The Previous connected time.";
                        break;
                    case OPCUAVariable.alarms:
                        name = "Alarms";
                        // This entry describes a list of alarms, not a single value. Unlike the
                        // single alarm_code and alarm_detail entries, its description covers
                        // several numbers and descriptions.
                        description = "The list of active alarms numbers and descriptions reported by the control.";
                        break;
                    case OPCUAVariable.prev_alarms:
                        name = "Alarms (Previous)";
                        description = "The previous list of active alarms numbers and descriptions reported by the control.";
                        break;
                }

                // A non-empty name is the only test for inclusion. For example, a member with no
                // case reaches this line with an empty name and adds nothing, so the list simply
                // gets shorter.
                if (!string.IsNullOrEmpty(name))
                {
                    // The key passed to the constructor is var.ToString(), which is the enum
                    // member's name. For example, OPCUAVariable.prev_part_count yields the key
                    // "prev_part_count" and the display name "Part Count (Previous)".
                    item = new CVPLCVariable(VPLCCommunicationProvider.OPCUA, var.ToString(), name, description, isConstant);
                    // Type is set through the property after construction, because the constructor
                    // used here does not take a type argument.
                    item.Type = type;

                    items.Add(item);
                }
            }

            // If the enum had no members, or none matched a case, the list comes back empty rather
            // than null.
            return items;
        }

        /// <summary>
        /// Returns one CVPLCVariable for each recognised DornierVariable member, tagged with the
        /// DWM provider. This includes the loom readings, their previous values and the CYCLING and
        /// IDLE entries. Unlike the OPC UA and Okuma methods, it keeps no per-member type or flag
        /// variables: every entry gets type Source after construction.
        /// </summary>
        public static List<CVPLCVariable> GetDornierVariables()
        {
            // A new list is built on each call, so the result can be changed freely by the caller.
            List<CVPLCVariable> items = new List<CVPLCVariable>();
            string name = string.Empty;
            string description = string.Empty;

            // The loop visits the Dornier members in ascending order of their underlying values,
            // and the list is built in that order.
            foreach (DornierVariable var in Enum.GetValues(typeof(DornierVariable)))
            {
                // Both strings are cleared on every pass. Otherwise an unmatched member would be
                // added under the name and description left over from the member before it.
                name = string.Empty;
                description = string.Empty;

                // This switch only picks the labels. The provider, the constant argument and the
                // type are the same for every entry and are applied after the switch.
                switch (var)
                {
                    // The live loom readings each pair with a prev_ member whose name adds
                    // "(Previous)". For example, cycle_status and prev_cycle_status become "Cycle
                    // Status" and "Cycle Status (Previous)".
                    case DornierVariable.cycle_status:
                        name = "Cycle Status";
                        description = "The cycle status of the loom. ";
                        break;
                    case DornierVariable.prev_cycle_status:
                        name = "Cycle Status (Previous)";
                        description = "The previous cycle status of the loom. ";
                        break;
                    case DornierVariable.stop_code:
                        // In the descriptions, stop_code is the code alone, and stop_description
                        // below is the text that goes with that code.
                        name = "Stop Code";
                        description = "The stop code of the loom. ";
                        break;
                    case DornierVariable.prev_stop_code:
                        name = "Stop Code  (Previous)";
                        description = "The previous stop code of the loom. ";
                        break;
                    case DornierVariable.stop_description:
                        name = "Stop Description";
                        description = "The description for the stop code. ";
                        break;
                    case DornierVariable.prev_stop_description:
                        name = "Stop Description (Previous)";
                        description = "The previous description for the stop code. ";
                        break;
                    case DornierVariable.loom_speed:
                        // The loom speed and pick counter entries, like the others, only give
                        // labels here. The values they describe are not produced by this method.
                        name = "Loom Speed";
                        description = "The speed of the loom. ";
                        break;
                    case DornierVariable.prev_loom_speed:
                        name = "Loom Speed (Previous)";
                        description = "The previous speed of the loom. ";
                        break;
                    case DornierVariable.pick_counter:
                        name = "Pick Counter";
                        description = "The value of the pick counter. ";
                        break;
                    case DornierVariable.prev_pick_counter:
                        name = "Pick Counter (Previous)";
                        description = "The previous value of the pick counter. ";
                        break;
                    case DornierVariable.piece_length:
                        name = "Piece Length";
                        // The description gives the unit of piece_length as centimetres. Its
                        // previous-value counterpart repeats that unit.
                        description = "The value of the piece length in centimeters. ";
                        break;
                    case DornierVariable.prev_piece_length:
                        name = "Piece Length (Previous)";
                        description = "The previous value of the piece length in centimeters. ";
                        break;
                    case DornierVariable.connected_time:
                        name = "Connected Time";
                        // This wording matches the Connected Time description used for OPC UA and
                        // Okuma, so the three providers present this variable in the same way.
                        description = "Returns the amount of time in seconds since a successful connection to the Source. ";
                        break;
                    case DornierVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        description = "The previous connected time. ";
                        break;
                    //Constants
                    case DornierVariable.CYCLING:
                        // Under the Constants comment sit the CYCLING and IDLE entries. Their
                        // descriptions give the DWM status values they stand for, 0 for in cycle
                        // and 1 for idle, as text inside the description string.
                        name = "Cycling";
                        description = "A constant referencing the DWM In Cycle status (0). ";
                        break;
                    case DornierVariable.IDLE:
                        name = "Idle";
                        description = "A constant referencing the DWM Idle status (1). ";
                        break;
                }

                // As in the other methods, an empty name means the member had no case and is left
                // out of the list.
                if (!string.IsNullOrEmpty(name))
                {
                    // The key is the member name from var.ToString(), for example "pick_counter"
                    // or "CYCLING". The provider is always DWM, and false is passed as the
                    // constructor's last argument for every member.
                    CVPLCVariable item = new CVPLCVariable(VPLCCommunicationProvider.DWM, var.ToString(), name, description, false);
                    // Every Dornier entry is set to Source, including the two constants. This
                    // differs from the OPC UA default of Both.
                    item.Type = CVPLCVariable.VariableType.Source;
                    items.Add(item);
                }
            }

            // The list holds only the recognised Dornier members and is empty if none matched.
            return items;
        }

        /// <summary>
        /// Returns one CVPLCVariable for each recognised OkumaVariable member, tagged with the
        /// OkumaTHINC provider. It has the largest set of cases and is the only method in this file
        /// that varies both the type and the constant flag from member to member. Each case can
        /// override the defaults of type Both and non-constant that are set at the top of every
        /// loop pass.
        /// </summary>
        public static List<CVPLCVariable> GetOkumaTHINCVariables()
        {
            // A new list is created on every call.
            List<CVPLCVariable> items = new List<CVPLCVariable>();
            string name = string.Empty;
            string description = string.Empty;

            // Members are visited in ascending order of their underlying enum values, which sets
            // the order of the returned list.
            foreach (OkumaVariable var in Enum.GetValues(typeof(OkumaVariable)))
            {
                CVPLCVariable item = null;
                // Clearing the strings on each pass keeps an unmatched member from being added
                // under the previous member's labels.
                name = string.Empty;
                description = string.Empty;
                // Type is declared inside the loop, so a type set by one case never carries over
                // to the next member. Cases that do not assign a type get Both.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // Only the cases under Constants set this flag to true. Every other Okuma entry is
                // created as a non-constant.
                bool isConstant = false;

                // Each case sets the name and description and may also set the type or the
                // constant flag. A member without a case leaves the name empty and is skipped
                // after the switch.
                switch (var)
                {
                    //Single Variables
                    case OkumaVariable.active_tool:
                        // Most Okuma variables come in pairs: a current value and a prev_ member
                        // labelled "(Previous)". Where a case sets a type, its prev_ partner sets
                        // the same type. send_macro_variable has no prev_ partner.
                        name = "Active Tool";
                        description = "The active tool number reported by the control. ";
                        break;
                    case OkumaVariable.prev_active_tool:
                        name = "Active Tool (Previous)";
                        description = "The previous active tool number reported by the control. ";
                        break;
                    case OkumaVariable.alarm_code:
                        name = "Alarm Code";
                        description = "The active alarm number reported by the control without the description. ";
                        break;
                    case OkumaVariable.prev_alarm_code:
                        name = "Alarm Code (Previous)";
                        description = "The previous active alarm number reported by the control without the description. ";
                        break;
                    case OkumaVariable.alarm_detail:
                        name = "Alarm Detail";
                        description = "The active alarm number and alarm description reported by the control. ";
                        break;
                    case OkumaVariable.prev_alarm_detail:
                        name = "Alarm Detail (Previous)";
                        description = "The previous active alarm number and alarm description reported by the control. ";
                        break;
                    case OkumaVariable.alarm_status:
                        name = "Alarm Status";
                        // For some variables the description carries the meaning of the raw
                        // values. Here 0 stands for no alarm, and cycle_status, feed_hold_status
                        // and single_block_status below give their 0 and 1 meanings the same way.
                        description = "0 = No Alarm. ";
                        break;
                    case OkumaVariable.prev_alarm_status:
                        name = "Alarm Status (Previous)";
                        description = "The previous alarm status. ";
                        break;
                    case OkumaVariable.alarms:
                        name = "Alarms";
                        description = "The list of active alarm numbers and descriptions reported by the control. ";
                        break;
                    case OkumaVariable.prev_alarms:
                        name = "Alarms (Previous)";
                        description = "The list of previous active alarm numbers and descriptions reported by the control. ";
                        break;
                    case OkumaVariable.bit_io:
                        // A "{}" in the display name marks a variable that needs an argument. The
                        // description shows the expected form, here {Index#, Bit#}. The same
                        // marker appears on the long word, word, common variable, macro and
                        // spindle entries.
                        name = "Bit Input/Output data {}";
                        description = "Bit Input/Output data from the PLC I/O. {Index#, Bit#}";
                        break;
                    case OkumaVariable.prev_bit_io:
                        name = "Bit Input/Output data {} (Previous)";
                        description = "The previous Bit Input/Output data from the PLC I/O. {Index#, Bit#}";
                        break;
                    case OkumaVariable.comments:
                        name = "Program Comment";
                        // The descriptions mark the search key for comments as optional. Both the
                        // current and the previous comment entries are described against that key.
                        description = "Program comment matching the optional search key.";
                        break;
                    case OkumaVariable.prev_comments:
                        name = "Program Comment (Previous)";
                        description = "Previous program comment matching the optional search key.";
                        break;
                    case OkumaVariable.connect_time:
                        name = "Connect Time";
                        description = "The connect time for current poll.";
                        // connect_time is one of the entries set to Source instead of the default
                        // Both. The others are connected_time, current_block_rln,
                        // current_line_number, emergency_status, mode_selection, optional_stop,
                        // path_feed_rate, program_stop, rapid_override and their prev_ partners.
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_connect_time:
                        name = "Connect Time (Previous)";
                        description = "The previous connect time.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.connected_time:
                        name = "Connected Time";
                        // connected_time is given in seconds since a successful connection, the
                        // same wording as in the OPC UA and Dornier lists.
                        description = "Returns the amount of time in seconds since a successful connection to the Source.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        description = "The previous connected time.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.coolant:
                        name = "Coolant";
                        description = "The current state of coolant (on or off).";
                        break;
                    case OkumaVariable.prev_coolant:
                        name = "Coolant (Previous)";
                        description = "The previous state of coolant (on or off).";
                        break;
                    case OkumaVariable.current_block:
                        name = "Current Executing Block";
                        // The description caps the block at the whole line or 500 characters. The
                        // RLN variant below uses the same cap but describes the line with its line
                        // numbers removed.
                        description = "The line of code that is currently executing. This is the entire line of code or 500 characters.";
                        break;
                    case OkumaVariable.prev_current_block:
                        name = "Current Executing Block (Previous)";
                        description = "The previous line of code that was executing. This is the entire line of code or 500 characters.";
                        break;
                    case OkumaVariable.current_block_rln:
                        name = "Current Executing Block RLN";
                        description = "The line of code that is currently executing with the line numbers removed. This is the entire line of code or 500 characters. ";
                        // Unlike current_block, which keeps the default Both, the RLN form and the
                        // line number entries are set to Source.
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_current_block_rln:
                        name = "Current Executing Block RLN (Previous)";
                        description = "The previous line of code that was executing with hte line numbers removed. This is the entire line of code or 500 characters.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.current_line_number:
                        name = "Current Executing Line Number";
                        description = "The line number of the code that is currently executing.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_current_line_number:
                        name = "Current Executing Line Number (Previous)";
                        description = "The previous line number of the code that is currently executing.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.cycle_status:
                        name = "Cycle Status";
                        description = "0 = Idle. 1 = Cycling. ";
                        break;
                    case OkumaVariable.prev_cycle_status:
                        name = "Cycle Status (Previous)";
                        description = "The previous cycle status. ";
                        break;
                    case OkumaVariable.dry_run:
                        name = "Dry Run";
                        description = "Whether dry run is currently active.";
                        break;
                    case OkumaVariable.prev_dry_run:
                        name = "Dry Run (Previous)";
                        description = "Whether dry run was previously active.";
                        break;
                    case OkumaVariable.emergency_status:
                        name = "Emergency Status";
                        description = "Whether or not the machine is in Emergency Stop.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_emergency_status:
                        name = "Emergency Status (Previous)";
                        description = "The previous setting for whether or not the machine was in Emergency Stop the last time the control was polled";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.feed_hold_status:
                        name = "Feed Hold Status";
                        description = "0 = Not holding. 1 = Holding. ";
                        break;
                    case OkumaVariable.prev_feed_hold_status:
                        name = "Feed Hold Status (Previous)";
                        description = "The previous feed hold status. ";
                        break;
                    case OkumaVariable.feedrate_override:
                        name = "Feed Rate Override";
                        description = "The active feed rate override setting as a percentage. ";
                        break;
                    case OkumaVariable.prev_feedrate_override:
                        name = "Feed Rate Override (Previous)";
                        description = "The previous active feed rate override setting as a percentage. ";
                        break;
                    case OkumaVariable.long_word_io:
                        name = "Long Word Input/Output data {}";
                        // The word I/O entries take an index only, {Index#}, while bit_io above
                        // takes an index and a bit number.
                        description = "Long Word Input/Output data from the PLC I/O. {Index#}";
                        break;
                    case OkumaVariable.prev_long_word_io:
                        name = "Long Word Input/Output data {} (Previous)";
                        description = "The previous Long Word Input/Output data from the PLC I/O. {Index#}";
                        break;
                    case OkumaVariable.common_variable:
                        name = "Common Variable {}";
                        // common_variable is a "{}" entry, so its name shows that a specific
                        // variable has to be given. Its previous form is described as the value
                        // from the last poll of the control.
                        description = "The current value held by a specific common variable.";
                        break;
                    case OkumaVariable.prev_common_variable:
                        name = "Common Variable {} (Previous)";
                        description = "The previous value held by a specific common variable the last time the control was polled";
                        break;
                    case OkumaVariable.mode_selection:
                        name = "Mode Selection";
                        description = "The current setting for the mode selection.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_mode_selection:
                        name = "Mode Selection (Previous)";
                        description = "The previous setting for the mode selection the last time the control was polled";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.optional_block_skip:
                        name = "Optional Block Skip";
                        description = "The current state of an optional block skip.";
                        break;
                    case OkumaVariable.prev_optional_block_skip:
                        name = "Optional Block Skip (Previous)";
                        description = "The previous state of an optional block skip.";
                        break;
                    case OkumaVariable.optional_stop:
                        name = "Optional Stop State";
                        description = "The current state of the optional stop setting.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_optional_stop:
                        name = "Optional Stop State (Previous)";
                        description = "The previous state of the optional stop setting.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.part_count_1:
                        name = "Part Counter 1";
                        description = "The current value of Part Counter #1.";
                        break;
                    case OkumaVariable.prev_part_count_1:
                        name = "Part Counter 1 (Previous)";
                        description = "The previous value of Part Counter #1.";
                        break;
                    case OkumaVariable.part_count_2:
                        name = "Part Counter 2";
                        description = "The current value of Part Counter #2.";
                        break;
                    case OkumaVariable.prev_part_count_2:
                        name = "Part Counter 2 (Previous)";
                        description = "The previous value of Part Counter #2.";
                        break;
                    case OkumaVariable.part_count_3:
                        name = "Part Counter 3";
                        description = "The current value of Part Counter #3.";
                        break;
                    case OkumaVariable.prev_part_count_3:
                        name = "Part Counter 3 (Previous)";
                        description = "The previous value of Part Counter #3.";
                        break;
                    case OkumaVariable.part_count_4:
                        name = "Part Counter 4";
                        description = "The current value of Part Counter #4.";
                        break;
                    case OkumaVariable.prev_part_count_4:
                        name = "Part Counter 4 (Previous)";
                        description = "The previous value of Part Counter #4.";
                        break;
                    case OkumaVariable.part_number_fep:
                        name = "Part Number Executing Program";
                        // The fep and fmp entries differ only in the source the part number comes
                        // from: a comment read from the full executing program or from the full
                        // main program.
                        description = "The part number read from a comment when reading the full executing program.";
                        break;
                    case OkumaVariable.prev_part_number_fep:
                        name = "Part Number Executing Program (Previous)";
                        description = "The previous part number read from a comment when reading the full executing program.";
                        break;
                    case OkumaVariable.part_number_fmp:
                        name = "Part Number Main Program";
                        description = "The part number read from a comment when reading the full main program.";
                        break;
                    case OkumaVariable.prev_part_number_fmp:
                        name = "Part Number Main Program (Previous)";
                        description = "The previous part number read from a comment when reading the full main program.";
                        break;
                    case OkumaVariable.path_feed_rate:
                        name = "Path Feed Rate";
                        description = "Relevant feed rate information for the current path.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_path_feed_rate:
                        name = "Path Feed Rate (Previous)";
                        description = "The previous relevant feed rate information for the current path.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.program_filename:
                        name = "Program File Name";
                        description = "The program file name currently in the control.";
                        break;
                    case OkumaVariable.prev_program_filename:
                        name = "Program File Name (Previous)";
                        description = "The program file name previously in the control.";
                        break;
                    case OkumaVariable.program_number:
                        name = "Program Number Main";
                        // program_number is described as the main program, while
                        // program_number_executing below may be the main program or a subprogram.
                        description = "The main program number currently in the control. ";
                        break;
                    case OkumaVariable.prev_program_number:
                        name = "Program Number Main (Previous)";
                        description = "The main program number previously in the control. ";
                        break;
                    case OkumaVariable.program_number_executing:
                        name = "Program Number Executing";
                        description = "The program number, main or sub, currently executing in the control. ";
                        break;
                    case OkumaVariable.prev_program_number_executing:
                        name = "Program Number Executing (Previous)";
                        description = "The program number, main or sub, previously executing in the control. ";
                        break;
                    case OkumaVariable.program_stop:
                        name = "Program Stop (M0)";
                        description = "The program has stopped due to an M0 code.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_program_stop:
                        name = "Program Stop (M0) (Previous)";
                        description = "The program had stopped due to an M0 code the last time the control was polled";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.rapid_override:
                        name = "Rapid Override";
                        description = "The percentage of the rapid traverse override.";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.prev_rapid_override:
                        name = "Rapid Override (Previous)";
                        description = "The percentage of the rapid traverse override the last time the control was polled";
                        type = CVPLCVariable.VariableType.Source;
                        break;
                    case OkumaVariable.send_macro_variable:
                        name = "Send Macro Variable {}";
                        description = "Write to a macro variable.";
                        // send_macro_variable is the only Okuma entry set to Target, and it has no
                        // previous-value partner. For example, it becomes key
                        // "send_macro_variable", name "Send Macro Variable {}" and type Target.
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case OkumaVariable.single_block_status:
                        name = "Single Block Status";
                        description = "0 = Single Block Off. 1 = Single Block On. ";
                        break;
                    case OkumaVariable.prev_single_block_status:
                        name = "Single Block Status (Previous)";
                        description = "The previous single block status. ";
                        break;
                    case OkumaVariable.spindle_load_meter_percent:
                        name = "Spindle Load Meter Percent {}";
                        description = "Spindle Load in percent for the specified spindle.";
                        // This assignment repeats the default Both that the loop already set for
                        // this member, so the spindle load entries are typed the same as the
                        // entries that set no type.
                        type = CVPLCVariable.VariableType.Both;
                        break;
                    case OkumaVariable.prev_spindle_load_meter_percent:
                        name = "Spindle Load Meter Percent {} (Previous)";
                        description = "The previous Spindle Load in percent for the specified spindle.";
                        type = CVPLCVariable.VariableType.Both;
                        break;
                    case OkumaVariable.spindle_override:
                        name = "Spindle Override {}";
                        description = "The active spindle override setting as a percentage. ";
                        break;
                    case OkumaVariable.prev_spindle_override:
                        name = "Spindle Override {} (Previous)";
                        description = "The previous active spindle override setting as a percentage. ";
                        break;
                    case OkumaVariable.spindle_speed:
                        name = "Spindle Speed {}";
                        description = "Relevant spindle speed information of the specified spindle. ";
                        break;
                    case OkumaVariable.prev_spindle_speed:
                        name = "Spindle Speed {} (Previous)";
                        description = "The previous relevant spindle speed information of the specified spindle. ";
                        break;
                    case OkumaVariable.word_io:
                        name = "Word Input/Output data {}";
                        description = "Word Input/Output data from the PLC I/O. {Index#}";
                        break;
                    case OkumaVariable.prev_word_io:
                        name = "Word Input/Output data {} (Previous)";
                        description = "The previous Word Input/Output data from the PLC I/O. {Index#}";
                        break;
                    //Constants
                    case OkumaVariable.CYCLING:
                        // The Constants cases are the only ones that set isConstant to true. They
                        // set no type, so they keep Both. For example, OkumaVariable.AUTO becomes
                        // key "AUTO", name "Auto", constant true and type Both.
                        name = "Cycling";
                        description = "A constant referencing the Running state of the control.";
                        isConstant = true;
                        break;
                    case OkumaVariable.IDLE:
                        name = "Idle";
                        description = "A constant referencing the Idle state of the control.";
                        isConstant = true;
                        break;
                    case OkumaVariable.AUTO:
                        name = "Auto";
                        description = "A constant referencing the Auto mode of the control.";
                        isConstant = true;
                        break;
                    case OkumaVariable.MDI:
                        name = "MDI";
                        description = "A constant referencing the MDI mode of the control.";
                        isConstant = true;
                        break;
                    case OkumaVariable.MANUAL:
                        name = "Manual";
                        description = "A constant referencing the Manual mode of the control.";
                        isConstant = true;
                        break;
                }

                // The empty-name test drops every member that has no case, in the same way as the
                // other two methods.
                if (!string.IsNullOrEmpty(name))
                {
                    // Unlike the Dornier method, this call passes the per-member constant flag.
                    // The key is again the enum member name, for example "prev_connect_time".
                    item = new CVPLCVariable(VPLCCommunicationProvider.OkumaTHINC, var.ToString(), name, description, isConstant);
                    // This applies the type chosen in the switch. For example, connect_time is
                    // added as Source, while coolant, which sets no type, is added as Both.
                    item.Type = type;
                    items.Add(item);
                }
            }

            // The list holds every recognised Okuma member in enum value order, and it is empty if
            // none matched.
            return items;
        }
    }
}
