/*
 * Builds the lists of selectable variables for two communication providers. Each method walks
 * every member of an enum and gives the members that its switch knows a display name, a
 * description, a direction type and a constant flag. GetFocasVariables does this for the
 * FocasVariable enum. GetDataListenerVariables does it for ListenerTCPVariable and then appends
 * the list from GetDataEntryVariables, and DataListenerVariablesCount only counts that combined
 * list. Every call allocates a new list and new CVPLCVariable objects, and enum members with no
 * case are left out of the result without raising an error.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;

using static Elleza.DX.Common.WCF.DataContracts.CVPLCVariable;

namespace Elleza.IXRORIO.Service.DXCommon
{
    public partial class CVPLCVariableHelper
    {
        /// <summary>
        /// Returns one CVPLCVariable for each FocasVariable member that the switch below names. The
        /// list follows Enum.GetValues order, which is sorted by underlying value, so reordering
        /// the case labels does not change the output order. For example, send_on_bit produces a
        /// variable keyed "send_on_bit", shown as "Send On Bit {}", with Type Target and isConstant
        /// false.
        /// </summary>
        public static List<CVPLCVariable> GetFocasVariables()
        {
            // A new list is built on each call and nothing is cached, so each caller gets its own
            // objects.
            var returnList = new List<CVPLCVariable>();
            // name and desc are declared outside the loop, so they must be reset at the top of
            // every pass (see below).
            var name = String.Empty;
            var desc = String.Empty;
            // Enum.GetValues yields every declared member, including any alias that shares a value
            // with another member. Such an alias would match the same case, and ToString gives the
            // same text for the same value, so it would be added again under the same key.
            foreach (FocasVariable variable in Enum.GetValues(typeof(FocasVariable)))
            {
                // Stays null unless the member is recognised; only then is an object built and
                // added to the list.
                CVPLCVariable CVPLCvariable = null;
                // This reset is what makes unknown members drop out. Without it, a member that
                // falls to default would keep the previous member's name and description and be
                // added under its own key with that stale text.
                name = String.Empty;
                desc = String.Empty;
                // The direction starts as Both, and only the cases that assign varType change it,
                // to Source or to Target.
                var varType = CVPLCVariable.VariableType.Both;
                // Only the six constant members CYCLING, IDLE, MDI, MEM, EDIT and JOG set this to
                // true; every other member is built as non-constant.
                var isConstant = false;
                // Most cases come in pairs: a current value and a prev_ value for the same
                // reading. In this switch each prev_ case carries the same varType as its current
                // case, and its name is the current name with " (Previous)" appended, so keep both
                // halves in step when changing one.
                switch (variable)
                {
                    // These alarm, spindle, override and tool cases assign no varType, so they
                    // keep the default Both.
                    case FocasVariable.alarm_code:
                        name = "Alarm Code";
                        desc = "The active alarm number reported by the control without the description. ";
                        break;
                    case FocasVariable.prev_alarm_code:
                        name = "Alarm Code (Previous)";
                        desc = "The previous active alarm number reported by the control without the description. ";
                        break;
                    case FocasVariable.alarm_detail:
                        name = "Alarm Detail";
                        desc = "The active alarm number and alarm description reported by the control. ";
                        break;
                    case FocasVariable.prev_alarm_detail:
                        name = "Alarm Detail (Previous)";
                        desc = "The previous active alarm number and alarm description reported by the control. ";
                        break;
                    // Names containing "{}" are stored exactly as written; this method inserts
                    // nothing into the braces, so no spindle, bit, address or variable number
                    // becomes part of the stored display name.
                    case FocasVariable.spindle_speed:
                        name = "Spindle Speed {}";
                        desc = "Relevant spindle speed information of the specified spindle. ";
                        break;
                    case FocasVariable.prev_spindle_speed:
                        name = "Spindle Speed {} (Previous)";
                        desc = "The previous relevant spindle speed information of the specified spindle. ";
                        break;
                    case FocasVariable.spindle_override:
                        name = "Spindle Override {}";
                        desc = "The active spindle override setting as a percentage. ";
                        break;
                    case FocasVariable.prev_spindle_override:
                        name = "Spindle Override {} (Previous)";
                        desc = "TThe previous active spindle override setting as a percentage. ";
                        break;
                    case FocasVariable.feedrate_override:
                        name = "Feed Rate Override";
                        desc = "The active feed rate override setting as a percentage. ";
                        break;
                    case FocasVariable.prev_feedrate_override:
                        name = "Feed Rate Override (Previous)";
                        desc = "The previous active feed rate override setting as a percentage. ";
                        break;
                    case FocasVariable.active_tool:
                        name = "Active Tool";
                        desc = "The active tool number reported by the control. ";
                        break;
                    case FocasVariable.prev_active_tool:
                        name = "Active Tool (Previous)";
                        desc = "The previous active tool number reported by the control. ";
                        break;
                    case FocasVariable.spindle_load_meter:
                        name = "Spindle Load Meter {}";
                        desc = "Relevant spindle load meter information of the specified spindle. ";
                        break;
                    case FocasVariable.prev_spindle_load_meter:
                        name = "Spindle Load Meter {} (Previous)";
                        desc = "The previous relevant spindle load meter information of the specified spindle. ";
                        break;
                    case FocasVariable.axis_feed_rate:
                        name = "Axis Feed Rate";
                        desc = "Relevant axis feed rate information of the controlled axis. ";
                        break;
                    case FocasVariable.prev_axis_feed_rate:
                        name = "Axis Feed Rate (Previous)";
                        desc = "The previous relevant axis feed rate information of the controlled axis. ";
                        break;
                    // The status entries give their 0 and 1 meanings only inside the description
                    // text; their prev_ entries describe themselves by pointing back to the
                    // current status.
                    case FocasVariable.cycle_status:
                        name = "Cycle Status";
                        desc = "0 = Idle. 1 = Cycling. ";
                        break;
                    case FocasVariable.prev_cycle_status:
                        name = "Cycle Status (Previous)";
                        desc = "The previous cycle status. ";
                        break;
                    case FocasVariable.feed_hold_status:
                        name = "Feed Hold Status";
                        desc = "0 = Not holding. 1 = Holding. ";
                        break;
                    case FocasVariable.prev_feed_hold_status:
                        name = "Feed Hold Status (Previous)";
                        desc = "The previous feed hold status. ";
                        break;
                    case FocasVariable.single_block_status:
                        name = "Single Block Status";
                        desc = "0 = Single Block Off. 1 = Single Block On. ";
                        break;
                    case FocasVariable.prev_single_block_status:
                        name = "Single Block Status (Previous)";
                        desc = "The previous single block status. ";
                        break;
                    // Two kinds of program entries follow: the main program pair and, per the
                    // descriptions, an executing pair that may hold either a main or a sub
                    // program. The file name entries below follow the same split.
                    case FocasVariable.program_number:
                        name = "Program Number Main";
                        desc = "The main program number currently in the control. ";
                        break;
                    case FocasVariable.prev_program_number:
                        name = "Program Number Main (Previous)";
                        desc = "The main program number previously in the control. ";
                        break;
                    case FocasVariable.program_number_executing:
                        name = "Program Number Executing";
                        desc = "The program number, main or sub, currently executing in the control. ";
                        break;
                    case FocasVariable.prev_program_number_executing:
                        name = "Program Number Executing (Previous)";
                        desc = "The program number, main or sub, previously executing in the control. ";
                        break;
                    case FocasVariable.program_filename:
                        name = "Program File Name Main";
                        desc = "The main program file name currently in the control. ";
                        break;
                    case FocasVariable.prev_program_filename:
                        name = "Program File Name Main (Previous)";
                        desc = "The main program file name previously in the control. ";
                        break;
                    case FocasVariable.program_filename_executing:
                        name = "Program File Name Executing";
                        desc = "The program file name, main or sub, currently executing in the control. ";
                        break;
                    case FocasVariable.prev_program_filename_executing:
                        name = "Program File Name Executing (Previous)";
                        desc = "The program file name, main or sub, previously executing in the control. ";
                        break;
                    case FocasVariable.part_count:
                        name = "Part Count";
                        desc = "The current part count. ";
                        break;
                    case FocasVariable.prev_part_count:
                        name = "Part Count (Previous)";
                        desc = "The previous part count. ";
                        break;
                    case FocasVariable.alarm_status:
                        name = "Alarm Status";
                        desc = "0 = No Alarm. ";
                        break;
                    case FocasVariable.prev_alarm_status:
                        name = "Alarm Status (Previous)";
                        desc = "The previous alarm status. ";
                        break;
                    // For the constant entries only isConstant is set, and varType stays Both. The
                    // numbers in these descriptions are text only; nothing here passes them to the
                    // CVPLCVariable.
                    case FocasVariable.CYCLING:
                        name = "Cycling";
                        desc = "A constant referencing the Focus In Cycle status (1). ";
                        isConstant = true;
                        break;
                    case FocasVariable.IDLE:
                        name = "Idle";
                        desc = "A constant referencing the Focus not In Cycle status (0). ";
                        isConstant = true;
                        break;
                    // Both send_ bit entries, like send_macro_variable further down, are Target
                    // and have no prev_ entry, so each adds a single item.
                    case FocasVariable.send_on_bit:
                        name = "Send On Bit {}";
                        desc = "Send an on bit to the PMC. ";
                        varType = CVPLCVariable.VariableType.Target;
                        break;
                    case FocasVariable.send_off_bit:
                        name = "Send Off Bit {}";
                        desc = "Send an off bit to the PMC. ";
                        varType = CVPLCVariable.VariableType.Target;
                        break;
                    // pmc_address_value keeps Both even though the send entries above are Target;
                    // pmc_address_bit_value below is also Both and has no prev_ entry.
                    case FocasVariable.pmc_address_value:
                        name = "Read PMC Address {}";
                        desc = "Reads 1 or more PMC addresses. ";
                        break;
                    case FocasVariable.prev_pmc_address_value:
                        name = "Read PMC Address {} (Previous)";
                        desc = "Reads 1 or more previous PMC addresses. ";
                        break;
                    case FocasVariable.nc_downtime_code:
                        name = "Downtime Code";
                        desc = "Returns the downtime code from the current NC program comment. ";
                        break;
                    case FocasVariable.has_nc_downtime_code:
                        name = "Has Downtime Code ";
                        desc = "Returns True is a downtime code exist in the current NC program comment. ";
                        break;

                    case FocasVariable.pmc_address_bit_value:
                        name = "Reads a Bit Value of an Address {}";
                        desc = "Reads the specified bit value of the specified address. ";
                        break;

                    // Many of the entries from here on are marked Source. The exceptions are the
                    // macro variable, part number, comment, alarm list, current block and spindle
                    // load percent pairs and the four mode constants, which stay Both, and
                    // send_macro_variable, which is Target.
                    case FocasVariable.mode_selection:
                        name = "Mode Selection";
                        desc = "The current setting for the mode selection.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_mode_selection:
                        name = "Mode Selection (Previous)";
                        desc = "The previous setting for the mode selection the last time the control was polled";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.emergency_status:
                        name = "Emergency Status";
                        desc = "Whether or not the machine is in Emergency Stop.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_emergency_status:
                        name = "Emergency Status (Previous)";
                        desc = "The previous setting for whether or not the machine was in Emergency Stop the last time the control was polled";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.rapid_override:
                        name = "Rapid Override";
                        desc = "The percentage of the rapid traverse override.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_rapid_override:
                        name = "Rapid Override (Previous)";
                        desc = "The percentage of the rapid traverse override the last time the control was polled";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.program_stop:
                        name = "Program Stop (M0)";
                        desc = "The program has stopped due to an M0 code.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_program_stop:
                        name = "Program Stop (M0) (Previous)";
                        desc = "The program had stopped due to an M0 code the last time the control was polled";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.optional_stop:
                        name = "Optional Stop (M1)";
                        desc = "The program has stopped due to an M1 code.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_optional_stop:
                        name = "Optional Stop (M1) (Previous)";
                        desc = "The program had stopped due to an M1 code the last time the control was polled";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    // macro_variable keeps Both while the p-code pair below is Source, so the two
                    // kinds of macro entries differ in direction.
                    case FocasVariable.macro_variable:
                        name = "Macro Variable {}";
                        desc = "The current value held by a specific macro variable.";
                        break;
                    case FocasVariable.prev_macro_variable:
                        name = "Macro Variable {} (Previous)";
                        desc = "The previous value held by a specific macro variable the last time the control was polled";
                        break;
                    case FocasVariable.pmacro_variable:
                        name = "P Code Macro Variable {}";
                        desc = "The current value held by a specific p-code macro variable.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_pmacro_variable:
                        name = "P Code Macro Variable {} (Previous)";
                        desc = "The previous value held by a specific p-code macro variable.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.part_number:
                        name = "Part Number";
                        desc = "The part number read from a comment.";
                        break;
                    case FocasVariable.prev_part_number:
                        name = "Part Number (Previous)";
                        desc = "The previous part number read from a comment the last time the control was polled";
                        break;
                    // Three part number pairs come from comments; per the descriptions, the main
                    // program and executing program variants read the full program, while the
                    // plain pair above does not say so.
                    case FocasVariable.part_number_fmp:
                        name = "Part Number Main Program";
                        desc = "The part number read from a comment when reading the full main program.";
                        break;
                    case FocasVariable.prev_part_number_fmp:
                        name = "Part Number Main Program (Previous)";
                        desc = "The previous part number read from a comment when reading the full main program.";
                        break;
                    case FocasVariable.part_number_fep:
                        name = "Part Number Executing Program";
                        desc = "The part number read from a comment when reading the full executing program.";
                        break;
                    case FocasVariable.prev_part_number_fep:
                        name = "Part Number Executing Program (Previous)";
                        desc = "The previous part number read from a comment when reading the full executing program.";
                        break;
                    case FocasVariable.comments:
                        name = "Program Comment";
                        desc = "Program comment matching the optional search key.";
                        break;
                    case FocasVariable.prev_comments:
                        name = "Program Comment (Previous)";
                        desc = "Previous program comment matching the optional search key.";
                        break;
                    // Four mode constants; like CYCLING and IDLE, they are flagged constant and
                    // keep the default Both.
                    case FocasVariable.MDI:
                        name = "Focas MDI";
                        desc = "A constant referencing the Focas MDI mode.";
                        isConstant = true;
                        break;
                    case FocasVariable.MEM:
                        name = "Focas Memory";
                        desc = "A constant referencing the Focas Memory mode.";
                        isConstant = true;
                        break;
                    case FocasVariable.EDIT:
                        name = "Focas Edit";
                        desc = "A constant referencing the Focas Edit mode.";
                        isConstant = true;
                        break;
                    case FocasVariable.JOG:
                        name = "Focas Jog";
                        desc = "A constant referencing the Focas Jog mode.";
                        isConstant = true;
                        break;
                    // Two time pairs, all Source. Per their descriptions, connect_time is for the
                    // current poll and connected_time counts seconds since a successful
                    // connection.
                    case FocasVariable.connect_time:
                        name = "Connect Time";
                        desc = "The connect time for current poll.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_connect_time:
                        name = "Connect Time (Previous)";
                        desc = "The previous connect time.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.connected_time:
                        name = "Connected Time";
                        desc = "Returns the amount of time in seconds since a successful connection to the Source.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        desc = "The previous connected time.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;

                    // Per its description, alarms is a list of alarms, unlike alarm_code and
                    // alarm_detail above, which describe a single active alarm; its type is still
                    // the default Both.
                    case FocasVariable.alarms:
                        name = "Alarms";
                        desc = "The list of active alarm numbers and descriptions reported by the control. ";
                        break;
                    case FocasVariable.prev_alarms:
                        name = "Alarms (Previous)";
                        desc = "The list of previous active alarm numbers and descriptions reported by the control. ";
                        break;
                    case FocasVariable.current_block:
                        name = "Current Executing Block";
                        desc = "The line of code that is currently executing. This is the entire line of code or 500 characters.";
                        break;
                    case FocasVariable.prev_current_block:
                        name = "Current Executing Block (Previous)";
                        desc = "The previous line of code that was executing. This is the entire line of code or 500 characters.";
                        break;

                    // The RLN pair differs from current_block by being Source. The 500-character
                    // figure in the text is only description; this method enforces no length.
                    case FocasVariable.current_block_rln:
                        name = "Current Executing Block RLN";
                        desc = "The line of code that is currently executing with the line numbers removed. This is the entire line of code or 500 characters. ";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_current_block_rln:
                        name = "Current Executing Block RLN (Previous)";
                        desc = "The previous line of code that was executing with hte line numbers removed. This is the entire line of code or 500 characters.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;


                    // Per its description, this entry writes to a macro variable. It is Target and
                    // has no prev_ entry, so it adds a single item.
                    case FocasVariable.send_macro_variable:
                        name = "Send Macro Variable {}";
                        desc = "Write to a macro variable.";
                        varType = CVPLCVariable.VariableType.Target;
                        break;

                    // Assigning Both here matches the value varType already holds, so these two
                    // entries come out the same as if these lines were absent.
                    case FocasVariable.spindle_load_meter_percent:
                        name = "Spindle Load Meter Percent {}";
                        desc = "Spindle Load in percent for the specified spindle.";
                        varType = CVPLCVariable.VariableType.Both;
                        break;
                    case FocasVariable.prev_spindle_load_meter_percent:
                        name = "Spindle Load Meter Percent {} (Previous)";
                        desc = "The previous Spindle Load in percent for the specified spindle.";
                        varType = CVPLCVariable.VariableType.Both;
                        break;

                    case FocasVariable.current_line_number:
                        name = "Current Executing Line Number";
                        desc = "The line number of the code that is currently executing.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_current_line_number:
                        name = "Current Executing Line Number (Previous)";
                        desc = "The previous line number of the code that is currently executing.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;

                    // The description names the three text results 'PAUSED', 'RESET' and 'RUN';
                    // this method only stores that text and does not compute any status.
                    case FocasVariable.auto_status:
                        name = "Auto Status";
                        desc = "This will return 'PAUSED' if in hold or stop, 'RESET' if in reset, and 'RUN' otherwise";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_auto_status:
                        name = "Auto Status (Previous)";
                        desc = "The previous run value. This will return 'PAUSED' if in hold or stop, 'RESET' if in reset, and 'RUN' otherwise";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.path_feed_rate:
                        name = "Path Feed Rate";
                        desc = "Relevant feed rate information for the current path.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    case FocasVariable.prev_path_feed_rate:
                        name = "Path Feed Rate (Previous)";
                        desc = "The previous relevant feed rate information for the current path.";
                        varType = CVPLCVariable.VariableType.Source;
                        break;
                    // Any FocasVariable member not listed above, including any new member of the
                    // enum, leaves name empty and is skipped below. A member must get a case here
                    // to appear in the list.
                    default:
                        break;
                }
                // The empty-name test is the only filter. desc is not checked, so a case that set
                // a name but no description would still be added with an empty description.
                if (!String.IsNullOrEmpty(name))
                {

                    // The key is the enum member's own name from ToString, for example
                    // "prev_part_count", while name is the readable label. The provider is Focas
                    // for every entry built in this method.
                    CVPLCvariable = new CVPLCVariable(VPLCCommunicationProvider.Focas, variable.ToString(), name, desc, isConstant);
                    // Type is set after construction because the constructor call here takes no
                    // direction argument.
                    CVPLCvariable.Type = varType;
                    returnList.Add(CVPLCvariable);
                }
            }
            // Holds only recognised members; if no member matched, the list would be empty rather
            // than null.
            return returnList;
        }

        /// <summary>
        /// Builds the TCP listener entries the same way as GetFocasVariables, then appends the
        /// data-entry list. Callers get one combined list with the TCP entries first, in enum-value
        /// order, followed by the entries from GetDataEntryVariables.
        /// </summary>
        public static List<CVPLCVariable> GetDataListenerVariables()
        {
            var returnList = new List<CVPLCVariable>();
            // name, desc and varType are declared inside the loop here, so each pass starts clean
            // without the explicit reset that GetFocasVariables needs.
            foreach (ListenerTCPVariable variable in Enum.GetValues(typeof(ListenerTCPVariable)))
            {
                var name = String.Empty;
                var desc = String.Empty;
                // No case changes varType, so every TCP entry is Both, and isConstant is passed as
                // false below.
                var varType = CVPLCVariable.VariableType.Both;
                switch (variable)
                {
                    // Same current/prev_ pattern as the Focas list. tcp_data_time has no prev_
                    // entry and, per its description, reports the seconds since data was last
                    // received.
                    case ListenerTCPVariable.tcp_data:
                        name = "TCP Data";
                        desc = "The current value of the data received by the TCP data listener. ";
                        break;
                    case ListenerTCPVariable.prev_tcp_data:
                        name = "TCP Data (Previous)";
                        desc = "The previous value of the data received by the TCP data listener. ";
                        break;
                    case ListenerTCPVariable.tcp_data_time:
                        name = "TCP Data Time";
                        desc = "Returns the amount of time in seconds since TCP Data was last received by the listener. ";
                        break;                    
                    // Other ListenerTCPVariable members leave name empty and are omitted from the
                    // list.
                    default:
                        break;
                }
                if (!String.IsNullOrEmpty(name))
                {

                    // The provider is ListenerTCP and the key is the enum member name, for example
                    // "tcp_data".
                    CVPLCVariable CVPLCvariable = new CVPLCVariable(VPLCCommunicationProvider.ListenerTCP, variable.ToString(), name, desc, false);
                    CVPLCvariable.Type = varType;
                    returnList.Add(CVPLCvariable);
                }
            }

            // The data-entry variables go after the TCP entries, keeping the order of the list
            // they come from. A null result from GetDataEntryVariables would make AddRange throw
            // ArgumentNullException.
            returnList.AddRange(GetDataEntryVariables());
            return returnList;
        }

        /// <summary>
        /// Counts the combined listener list by building it in full, so each call allocates every
        /// CVPLCVariable and calls GetDataEntryVariables again. With each of the three TCP members
        /// declared once, the result is three plus the length of the data-entry list.
        /// </summary>
        public static int DataListenerVariablesCount()
        {
            // Nothing is kept from the built list; only its Count leaves the method.
            return GetDataListenerVariables().Count;
        }
    }
}
