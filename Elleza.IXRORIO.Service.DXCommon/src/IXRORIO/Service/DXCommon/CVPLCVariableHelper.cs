/*
 * Builds the catalogue of variables that the PCSDB communication provider exposes, one
 * CVPLCVariable per PCSDBVariable enum member that has a case in the switch. The method walks
 * every enum value. For each one it picks a display name, a description, a Source/Target/Both type
 * and a system-variable flag, then keeps the entry only if a display name was chosen. An enum
 * member with no case keeps the empty default name and is silently left out of the list. The
 * method has no inputs and keeps no state between calls, so each call rebuilds the same list in
 * the same order.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;

using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXCommon
{
    public partial class CVPLCVariableHelper
    {
        /// <summary>
        /// Gets PCSDB Variables
        /// </summary>
        public static List<CVPLCVariable> GetPCSDBVariables()
        {
            // A new list is created on every call, so each caller gets its own list and its own
            // CVPLCVariable objects. If no enum member matched a case, the caller would get an
            // empty list rather than null.
            List<CVPLCVariable> result = new List<CVPLCVariable>();

            // Enum.GetValues returns the members sorted by their underlying numeric values, so the
            // result list follows that numeric order, not the order of the case labels below. The
            // loop variable is typed as PCSDBVariable, so each boxed array element is unboxed back
            // to the enum before it reaches the switch and the ToString call further down.
            foreach (PCSDBVariable ixrorioDBVariable in System.Enum.GetValues(typeof(PCSDBVariable)))
            {
                // The empty string is both the default and the marker for "no case matched". The
                // check after the switch drops any member whose name is still empty. Every case
                // must therefore assign a non-empty display name, or its variable vanishes from
                // the catalogue without any error.
                string COMMVariableDisplayNameValue = string.Empty;
                // The description stays empty only for members with no case, and those are dropped
                // anyway. Every listed variable therefore carries the description chosen by its
                // case.
                string COMMDescriptionDisplayNameValue = string.Empty;
                // Both is the fallback type. The four system-constant cases (Planned_Downtime,
                // Unplanned_Downtime, CYCLING, UNKNOWN_DOWNTIME) never assign a type, so they rely
                // on this default and always come out as Both. Every other case sets the type
                // explicitly, even where it repeats Both.
                CVPLCVariable.VariableType VarriableTypeValue = CVPLCVariable.VariableType.Both;
                // This flag is reset for each enum value because the variables are declared inside
                // the loop. A true value from one iteration cannot leak into the next. Only the
                // four system-constant cases set it to true.
                bool isSystemVariable = false;
                // The switch has no default branch. An enum member without a case leaves all four
                // locals at their defaults, and the empty display name then keeps it out of the
                // result. To expose a new PCSDBVariable member, a maintainer must add a case here
                // that assigns at least a non-empty display name.
                switch (ixrorioDBVariable)
                {
                    // The equipment-status and cycle-status readings in this first run of cases
                    // are all typed Source. Their descriptions speak of returning the current
                    // state rather than sending anything. For example, general_equipment_status
                    // yields display name "DX General Equipment Status" with type Source and the
                    // system flag false.
                    case PCSDBVariable.general_equipment_status:
                        COMMVariableDisplayNameValue = "DX General Equipment Status";
                        COMMDescriptionDisplayNameValue = "Returns the General Equipment Status";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_cycle_status_code:
                        COMMVariableDisplayNameValue = "DX Current Cycle Status Code";
                        COMMDescriptionDisplayNameValue = "Returns the most recent cycle status code that became active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_cycle_status_description:
                        COMMVariableDisplayNameValue = "DX Current Cycle Status Description";
                        COMMDescriptionDisplayNameValue = "Returns the most recent cycle status description that became active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // Some display names in this switch contain a literal "{}" marker, as here.
                    // This method copies the text as it stands into the CVPLCVariable and does
                    // nothing with the marker. Whatever the marker means is decided by whatever
                    // code later reads the display name, so keep the exact characters when you
                    // edit such strings.
                    case PCSDBVariable.has_cycle_status_code:
                        COMMVariableDisplayNameValue = "DX Has Cycle Status Code {}";
                        COMMDescriptionDisplayNameValue = "Returns True if the selected cycle status code is active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The time-valued equipment and cycle-status readings follow the same pattern
                    // as the status readings above: Source type, no system flag. Only the
                    // "selected cycle status code" variant carries the "{}" marker in its display
                    // name.
                    case PCSDBVariable.general_equipment_status_time:
                        COMMVariableDisplayNameValue = "DX General Equipment Status Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time in the current General Equipment Status";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.specific_equipment_status_time:
                        COMMVariableDisplayNameValue = "DX Specific Equipment Status Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time in the current Specific Equipment Status";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_cycle_status_code_time:
                        COMMVariableDisplayNameValue = "DX Current Cycle Status Code Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the most recent cycle status code has been active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.cycle_status_code_time:
                        COMMVariableDisplayNameValue = "DX Cycle Status Code Time {}";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the selected cycle status code has been active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The prev_ members mirror the current readings above one for one and are also
                    // Source. Their descriptions tie each value to the last time the equipment was
                    // polled. Each pair is built independently, so renaming or retyping a current
                    // entry does not change its prev_ counterpart.
                    case PCSDBVariable.prev_general_equipment_status:
                        COMMVariableDisplayNameValue = "DX Previous General Equipment Status";
                        COMMDescriptionDisplayNameValue = "Returns the General Equipment Status the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_cycle_status_code:
                        // Display names are stored verbatim, including any trailing space as in
                        // this one. The emptiness check later uses string.IsNullOrEmpty, not
                        // IsNullOrWhiteSpace, so a name made of spaces alone would still pass and
                        // be listed.
                        COMMVariableDisplayNameValue = "DX Previous Current Cycle Status Code ";
                        COMMDescriptionDisplayNameValue = "Returns the most recent cycle status code that became active the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_cycle_status_description:
                        COMMVariableDisplayNameValue = "DX Previous Current Cycle Status Description";
                        COMMDescriptionDisplayNameValue = "Returns the most recent cycle status description that became active the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_has_cycle_status_code:
                        COMMVariableDisplayNameValue = "DX Previous Has Cycle Status Code {}";
                        COMMDescriptionDisplayNameValue = "Returns True if the selected cycle status code was active the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_general_equipment_status_time:
                        COMMVariableDisplayNameValue = "DX Previous General Equipment Status Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time in the current General Equipment Status the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_specific_equipment_status_time:
                        COMMVariableDisplayNameValue = "DX Previous Specific Equipment Status Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time in the current Specific Equipment Status the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_cycle_status_code_time:
                        COMMVariableDisplayNameValue = "DX Previous Current Cycle Status Code Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the most recent cycle status code had been active the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_cycle_status_code_time:
                        COMMVariableDisplayNameValue = "DX Previous Cycle Status Code Time {}";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the selected cycle status code had been active the last time the equipment was polled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The SI_ members are Source entries whose display names all carry the "{}"
                    // marker. They come in start/end pairs for cycles, planned downtime and
                    // unplanned downtime, and each pair keeps its own description text.
                    case PCSDBVariable.SI_Cycle_Start:
                        COMMVariableDisplayNameValue = "Status Identifier for Cycle Start {}";
                        COMMDescriptionDisplayNameValue = "The status Identifier for a cycle start signal";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.SI_Cycle_End:
                        COMMVariableDisplayNameValue = "Status Identifier for Cycle End {}";
                        COMMDescriptionDisplayNameValue = "The status Identifier for a cycle end signal";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.SI_Planned_DT_Start:
                        COMMVariableDisplayNameValue = "Status Identifier for Planned Downtime Start {}";
                        COMMDescriptionDisplayNameValue = "The status Identifier for a planned downtime start signal";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.SI_Planned_DT_End:
                        COMMVariableDisplayNameValue = "Status Identifier for Planned Downtime End {}";
                        COMMDescriptionDisplayNameValue = "The status Identifier for a planned downtime end signal";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.SI_Unplanned_DT_Start:
                        COMMVariableDisplayNameValue = "Status Identifier for Unplanned Downtime Start {}";
                        COMMDescriptionDisplayNameValue = "The status Identifier for a unplanned downtime end signal";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.SI_Unplanned_DT_End:
                        COMMVariableDisplayNameValue = "Status Identifier for Unplanned Downtime End {}";
                        COMMDescriptionDisplayNameValue = "The status Identifier for a unplanned downtime end signal";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The planned (pdt) and unplanned (updt) downtime status codes and
                    // descriptions come in current and prev_ forms, all typed Source. The
                    // unplanned prev_ descriptions speak of the last evaluation, while the planned
                    // prev_ descriptions speak of the last poll. The strings are passed through
                    // unchanged either way.
                    case PCSDBVariable.current_pdt_status_code:
                        COMMVariableDisplayNameValue = "DX Current Planned Downtime Status Code";
                        COMMDescriptionDisplayNameValue = "Returns the current Planned Downtime Status Code ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_pdt_status_description:
                        COMMVariableDisplayNameValue = "DX Current Planned Downtime Status Description";
                        COMMDescriptionDisplayNameValue = "Returns the current Planned Downtime Status Description ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_pdt_status_code:
                        COMMVariableDisplayNameValue = "DX Previous Current Planned Downtime Status Code ";
                        COMMDescriptionDisplayNameValue = "Returns the current Planned Downtime Status Code the last time the equipment was polled ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_pdt_status_description:
                        COMMVariableDisplayNameValue = "DX Previous Current Planned Downtime Status Description";
                        COMMDescriptionDisplayNameValue = "Returns the current Planned Downtime Status Description the last time the equipment was polled ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_updt_status_code:
                        COMMVariableDisplayNameValue = "DX Current Unplanned Downtime Status Code ";
                        COMMDescriptionDisplayNameValue = "Returns the current Unplanned Downtime Status Code ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_updt_status_description:
                        COMMVariableDisplayNameValue = "DX Current Unplanned Downtime Status Description ";
                        COMMDescriptionDisplayNameValue = "Returns the current Unplanned Downtime Status Description ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_updt_status_code:
                        COMMVariableDisplayNameValue = "DX Previous Current Unplanned Downtime Status Code ";
                        COMMDescriptionDisplayNameValue = "Returns the current Unplanned Downtime Status Code the last time it was evaluated ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_updt_status_description:
                        COMMVariableDisplayNameValue = "DX Previous Current Unplanned Downtime Status Description ";
                        COMMDescriptionDisplayNameValue = "Returns the current Unplanned Downtime Status Description the last time it was evaluated ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // These are the time counterparts of the current downtime status codes just
                    // above. They are typed Source and carry no "{}" marker, because they refer to
                    // whichever code is current rather than to a chosen one.
                    case PCSDBVariable.current_pdt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Current Planned Downtime Status Code Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current PDT status code has been active ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_pdt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Previous Current Planned Downtime Status Code Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current PDT status code was active the last time it was evaluated ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_updt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Current Unplanned Downtime Status Code Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current UPDT status code has been active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_updt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Previous Current Unplanned Downtime Status Code Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current UPDT status code was active the last time it was evaluated";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // These per-code downtime timers differ from the "current" timers above. Their
                    // display names carry "{}", and their descriptions refer to a specified status
                    // code. Both the live and prev_ forms are Source.
                    case PCSDBVariable.pdt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Planned Downtime Status Code Time {}";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the specified PDT status code has been active ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_pdt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Previous Planned Downtime Status Code Time {}";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the specified PDT status code had been active the last time it was evaluated ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.updt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Unplanned Downtime Status Code Time {}";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the specified UPDT status code has been active ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_updt_status_code_time:
                        COMMVariableDisplayNameValue = "DX Previous Unplanned Downtime Status Code Time {}";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the specified UPDT status code had been active the last time it was evaluated ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // current_time is Source while current_timestamp in the next case is Both. The
                    // type is set separately per member, so two closely related readings can be
                    // classed differently.
                    case PCSDBVariable.current_time:
                        COMMVariableDisplayNameValue = "Current Time";
                        COMMDescriptionDisplayNameValue = "The time at which the expression is evaluated";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_timestamp:
                        COMMVariableDisplayNameValue = "Current Time Stamp";
                        COMMDescriptionDisplayNameValue = "The time stamp at which the expression is evaluated";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    // The send_ members that follow are mostly Target. Their descriptions describe
                    // actions such as starting or ending a cycle, rather than returning a value.
                    // Each action has a plain and a _historical variant, built as separate
                    // entries, so both appear in the result as distinct variables.
                    case PCSDBVariable.send_start_cycle:
                        COMMVariableDisplayNameValue = "Send Cycle Start to DX {} ";
                        COMMDescriptionDisplayNameValue = "Starts a general or specific cycle";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_start_cycle_historical:
                        COMMVariableDisplayNameValue = "Send Historical Cycle Start to DX {} ";
                        COMMDescriptionDisplayNameValue = "Starts a general or specific historical cycle";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_end_cycle:
                        COMMVariableDisplayNameValue = "Send Cycle End to DX {}";
                        COMMDescriptionDisplayNameValue = "Ends a general or specific cycle";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_end_cycle_historical:
                        COMMVariableDisplayNameValue = "Send Historical Cycle End to DX {}";
                        COMMDescriptionDisplayNameValue = "Ends a general or specific historical cycle";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_planned_DT_start:
                        COMMVariableDisplayNameValue = "Send Planned Downtime Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Starts a general or specific planned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_planned_DT_start_historical:
                        COMMVariableDisplayNameValue = "Send Historical Planned Downtime Start to DX {} ";
                        COMMDescriptionDisplayNameValue = "Starts a general or specific planned Downtime historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_planned_DT_end:
                        COMMVariableDisplayNameValue = "Send Planned Downtime End to DX {}";
                        COMMDescriptionDisplayNameValue = "Ends a general or specific planned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_planned_DT_end_historical:
                        COMMVariableDisplayNameValue = "Send Historical Planned Downtime End to DX {}";
                        COMMDescriptionDisplayNameValue = "Ends a general or specific planned downtime historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // Unlike the start/end entries around it, this "end any" action has no "{}"
                    // marker in its display name. Its description says it ends any active planned
                    // downtime rather than a selected one.
                    case PCSDBVariable.send_planned_DT_end_any:
                        COMMVariableDisplayNameValue = "Send Planned Downtime End Any to DX";
                        COMMDescriptionDisplayNameValue = "Ends any active planned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_unplanned_DT_start:
                        COMMVariableDisplayNameValue = "Send Unplanned Downtime Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Starts a general or specific unplanned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_unplanned_DT_start_historical:
                        COMMVariableDisplayNameValue = "Send Historical Unplanned Downtime Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Starts a general or specific unplanned downtime historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_unplanned_DT_end:
                        COMMVariableDisplayNameValue = "Send Unplanned Downtime End to DX {}";
                        COMMDescriptionDisplayNameValue = "Ends a general or specific unplanned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_unplanned_DT_end_historical:
                        COMMVariableDisplayNameValue = "Send Historical Unplanned Downtime End to DX {}";
                        COMMDescriptionDisplayNameValue = "Ends a general or specific unplanned downtime historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // Here the description is assigned before the display name. This has no effect
                    // on the result, because both locals are only read after the switch ends.
                    case PCSDBVariable.send_unplanned_DT_end_any:
                        COMMDescriptionDisplayNameValue = "Ends any active unplanned downtime";
                        COMMVariableDisplayNameValue = "Send Unplanned Downtime End Any to DX";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // This combined "end any" action is listed as a separate Target variable,
                    // alongside the planned and unplanned variants above. Choosing one does not
                    // involve the others in this method.
                    case PCSDBVariable.send_DT_end_any:
                        COMMVariableDisplayNameValue = "Send Downtime End Any to DX";
                        COMMDescriptionDisplayNameValue = "Ends any active planned or unplanned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // The shift-state readings (in_shift, active_shift and their prev_ forms) are
                    // all Source. Their display names have no "{}" marker.
                    case PCSDBVariable.in_shift:
                        COMMVariableDisplayNameValue = "In Shift";
                        COMMDescriptionDisplayNameValue = "True if the equipment is currently in an active shift";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_in_shift:
                        COMMVariableDisplayNameValue = "Previous In Shift";
                        COMMDescriptionDisplayNameValue = "Previous In Shift if the equipment is currently was an active shift";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.active_shift:
                        COMMVariableDisplayNameValue = "Active Shift";
                        COMMDescriptionDisplayNameValue = "The active shift if the equipment is currently in an active shift";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_active_shift:
                        COMMVariableDisplayNameValue = "Previous Active Shift";
                        COMMDescriptionDisplayNameValue = "The previous active shift if the equipment was in an active shift";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The shift-break flag's description refers to a scheduled planned downtime,
                    // even though the name speaks of a shift break. Both the current and prev_
                    // forms are Source. The display names keep their trailing space.
                    case PCSDBVariable.in_shift_break:
                        COMMVariableDisplayNameValue = "In Shift Break ";
                        COMMDescriptionDisplayNameValue = "True if a planned downtime is currently scheduled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_in_shift_break:
                        COMMVariableDisplayNameValue = "Previous In Shift Break ";
                        COMMDescriptionDisplayNameValue = "Previous In Shift Break if a planned downtime was scheduled";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The current shift-break downtime identifier and name are typed Both, but
                    // their prev_ forms a few cases below are Source. The current and previous
                    // entries therefore differ in type even though they describe the same data.
                    case PCSDBVariable.shift_break_DT_identifier:
                        COMMVariableDisplayNameValue = "Shift Break DT Identifier";
                        COMMDescriptionDisplayNameValue = "The downtime identifier that is assigned in the active shift break";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.prev_shift_break_DT_identifier:
                        COMMVariableDisplayNameValue = "Previous Shift Break DT Identifier";
                        COMMDescriptionDisplayNameValue = "The Previous downtime identifier that is assigned in the active shift break";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.shift_break_DT_name:
                        COMMVariableDisplayNameValue = "Shift Break DT Name";
                        COMMDescriptionDisplayNameValue = "The downtime name that is assigned in the active shift break";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.prev_shift_break_DT_name:
                        COMMVariableDisplayNameValue = "Previous Shift Break DT Name";
                        COMMDescriptionDisplayNameValue = "The Previous downtime name that is assigned in the active shift break";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The custom-variable readings come in four families (value, time, indicator,
                    // and each one's "(Previous)" form), all Source, and every display name
                    // carries "{}". The previous forms describe the value at the last poll.
                    case PCSDBVariable.custom_variable_value:
                        COMMVariableDisplayNameValue = "Custom Variable Value {}";
                        COMMDescriptionDisplayNameValue = "A custom variable to store custom information";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_custom_variable_value:
                        COMMVariableDisplayNameValue = "Custom Variable Value (Previous) {}";
                        COMMDescriptionDisplayNameValue = "The value of the custom variable the last time a poll took place";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.custom_variable_time:
                        COMMVariableDisplayNameValue = "Custom Variable Time {}";
                        COMMDescriptionDisplayNameValue = "Stores the amount of time the custom variable has had the current value";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_custom_variable_time:
                        COMMVariableDisplayNameValue = "Custom Variable Time (Previous) {}";
                        COMMDescriptionDisplayNameValue = "The amount of time the custom variable had the current value the last time a poll took place";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.custom_variable_indicator:
                        COMMVariableDisplayNameValue = "Custom Variable Indicator {}";
                        COMMDescriptionDisplayNameValue = "Stores a user definable color code";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_custom_variable_indicator:
                        COMMVariableDisplayNameValue = "Custom Variable Indicator (Previous) {}";
                        COMMDescriptionDisplayNameValue = "The color code assigned to the custom variable the last time a poll took place";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // These are the write-side counterparts of the custom-variable readings. The
                    // send_save_ forms describe setting and saving, while the plain send_ forms
                    // describe only setting the current value. All four are Target and carry "{}".
                    case PCSDBVariable.send_save_custom_variable_value:
                        COMMVariableDisplayNameValue = "Send and Save Custom Variable Value {}";
                        COMMDescriptionDisplayNameValue = "Set and save the value for a custom variable to store custom information";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_save_custom_variable_indicator:
                        COMMVariableDisplayNameValue = "Send and Save Custom Variable Indicator {}";
                        COMMDescriptionDisplayNameValue = "Set and save the value for a custom variable to store a user definable color code";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_custom_variable_value:
                        COMMVariableDisplayNameValue = "Send Custom Variable Current Value {}";
                        COMMDescriptionDisplayNameValue = "Set the value for custom variable to store custom information";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_custom_variable_indicator:
                        COMMVariableDisplayNameValue = "Send Custom Variable Current Indicator {}";
                        COMMDescriptionDisplayNameValue = "Set the current value to store a user definable color code";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // send_data and send_data_hs are Target actions that differ only in their
                    // text, which mentions ordinary versus high-speed acquired data. Both include
                    // the "{}" marker.
                    case PCSDBVariable.send_data:
                        COMMVariableDisplayNameValue = "Send Acquired Data Value {}";
                        COMMDescriptionDisplayNameValue = "Send the value of the data acquired the last time a poll took place";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_data_hs:
                        COMMVariableDisplayNameValue = "Send High Speed Acquired Data Value {}";
                        COMMDescriptionDisplayNameValue = "Send the value of the high speed data acquired the last time a poll took place";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // The part start and end actions each have a plain and a _historical variant,
                    // all Target with "{}". The add and subtract good-part actions that follow are
                    // also Target and are kept as separate entries, not combined into a signed
                    // count.
                    case PCSDBVariable.send_part_start:
                        COMMVariableDisplayNameValue = "Send Part Number Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected part as active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_part_start_historical:
                        COMMVariableDisplayNameValue = "Send Historical Part Start to DX {} ";
                        COMMDescriptionDisplayNameValue = "Starts a part number historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_part_end:
                        COMMVariableDisplayNameValue = "Send Part Number End to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected part as not active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_part_end_historical:
                        COMMVariableDisplayNameValue = "Send Historical Part End to DX {} ";
                        COMMDescriptionDisplayNameValue = "Ends a part number historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_add_good_part:
                        COMMVariableDisplayNameValue = "Send Add Good Part to DX {}";
                        COMMDescriptionDisplayNameValue = "Increments the quantity of good parts";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_subtract_good_part:
                        COMMVariableDisplayNameValue = "Send Subtract Good Part to DX {}";
                        COMMDescriptionDisplayNameValue = "Decrements the quantity of good parts";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // The PI_ and PCI_ members are Source identifiers that pair with the part
                    // send_ actions. Their display names have no "{}" marker, unlike the Target
                    // actions they relate to.
                    case PCSDBVariable.PI_part_start:
                        COMMVariableDisplayNameValue = "Part Identifier for Part Start";
                        COMMDescriptionDisplayNameValue = "Returns all valid part start identifiers for the plant the equipment is in";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.PI_part_end:
                        COMMVariableDisplayNameValue = "Part Identifier for Part End";
                        COMMDescriptionDisplayNameValue = "Returns the Part End identifier";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.PCI_add_good_part:
                        COMMVariableDisplayNameValue = "Part Count Identifier for Add Good Part";
                        COMMDescriptionDisplayNameValue = "Returns the Part Count Identifier for Adding a Good Part";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.PCI_subtract_good_part:
                        COMMVariableDisplayNameValue = "Part Count Identifier for Subtract Good Part";
                        COMMDescriptionDisplayNameValue = "Returns the Part Count Identifier for Subtracting a Good Part";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The current part number and its time come with "(Previous)"/"Previous"
                    // forms, all typed Source. The display-name wording for the previous forms
                    // varies, for example "Time Previous" without parentheses, and is passed on
                    // exactly as written.
                    case PCSDBVariable.current_part_number:
                        COMMVariableDisplayNameValue = "DX Current Part Number";
                        COMMDescriptionDisplayNameValue = "Returns the current active part number on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_part_number:
                        COMMVariableDisplayNameValue = "DX Current Part Number (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the Previous active part number on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_part_number_time:
                        COMMVariableDisplayNameValue = "DX Current Part Number Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current part number has been active on Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_part_number_time:
                        COMMVariableDisplayNameValue = "DX Current Part Number Time Previous";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the previous part number has been active on Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The scrap-part identifiers (Source) and scrap-part actions (Target) follow
                    // the same add/subtract split as the good-part entries above.
                    case PCSDBVariable.PCI_add_scrap_part:
                        COMMVariableDisplayNameValue = "Part Count Identifier for Add Scrap Part";
                        COMMDescriptionDisplayNameValue = "Returns the Part Count Identifier for Adding a Scrap Part";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.PCI_subtract_scrap_part:
                        COMMVariableDisplayNameValue = "Part Count Identifier for Subtract Scrap Part";
                        COMMDescriptionDisplayNameValue = "Returns the Part Count Identifier for Subtracting a Scrap Part";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.send_add_scrap_part:
                        COMMVariableDisplayNameValue = "Send Add Scrap Part to DX {}";
                        COMMDescriptionDisplayNameValue = "Increments the quantity of scrap parts";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_subtract_scrap_part:
                        COMMVariableDisplayNameValue = "Send Subtract Scrap Part to DX {}";
                        COMMDescriptionDisplayNameValue = "Decrements the quantity of scrap parts";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // This case and the next three are the system constants. They set
                    // isSystemVariable to true and never assign a type, so each keeps the Both
                    // default. For example, CYCLING becomes a variable named "CYCLING" with
                    // display name "General Cycling in DX ", type Both and system flag true.
                    case PCSDBVariable.Planned_Downtime:
                        COMMVariableDisplayNameValue = "General Planned Downtime in DX";
                        COMMDescriptionDisplayNameValue = "A constant to reference General Planned Downtime";
                        isSystemVariable = true;
                        break;
                    case PCSDBVariable.Unplanned_Downtime:
                        COMMVariableDisplayNameValue = "General Unplanned Downtime in DX {}";
                        COMMDescriptionDisplayNameValue = "A constant to reference General Unplanned Downtime";
                        isSystemVariable = true;
                        break;
                    case PCSDBVariable.CYCLING:
                        COMMVariableDisplayNameValue = "General Cycling in DX ";
                        COMMDescriptionDisplayNameValue = "A constant to reference General Cycling ";
                        isSystemVariable = true;
                        break;
                    case PCSDBVariable.UNKNOWN_DOWNTIME:
                        COMMVariableDisplayNameValue = "General Unknown Downtime in DX";
                        COMMDescriptionDisplayNameValue = "A constant to reference General Unknown Downtime ";
                        isSystemVariable = true;
                        break;
                    // This is a Target action without a "{}" marker. Its description speaks of
                    // storing all TMAC data items.
                    case PCSDBVariable.send_all_tmac_dataitems:
                        COMMVariableDisplayNameValue = "Send all TMAC data items";
                        COMMDescriptionDisplayNameValue = "Send to store all TMAC data items.";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // The plant name is a Source reading with no parameter marker.
                    case PCSDBVariable.plant:
                        COMMVariableDisplayNameValue = "Current Plant Name";
                        COMMDescriptionDisplayNameValue = "Returns the Current Plant Name";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;

                    // The ideal setup, cycle and operation times are Source readings. Their
                    // "_update" counterparts further down are Target entries with "{}" in the
                    // name. The read and write sides are separate members with separate cases.
                    case PCSDBVariable.ideal_setup_time:
                        COMMVariableDisplayNameValue = "Ideal Setup Time";
                        COMMDescriptionDisplayNameValue = "Returns the Ideal Setup Time on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.ideal_cycle_time:
                        COMMVariableDisplayNameValue = "Ideal Cycle Time";
                        COMMDescriptionDisplayNameValue = "Returns the Ideal Cycle Time for the active part number on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.ideal_operation_time:
                        COMMVariableDisplayNameValue = "Ideal Operation Time";
                        COMMDescriptionDisplayNameValue = "Returns the Ideal Operation Time for the active part number on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The alarms reading is Source, and the send_alarms case next to it is the
                    // matching Target action, whose display name carries "{}".
                    case PCSDBVariable.alarms:
                        COMMVariableDisplayNameValue = "Alarms";
                        COMMDescriptionDisplayNameValue = "Active Alarm Numbers and Descriptions";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.send_alarms:
                        COMMVariableDisplayNameValue = "Send Active Alarms to DX {}";
                        COMMDescriptionDisplayNameValue = "Send Active Alarms information to DataXchange";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // The user start and end actions are Target, and the UI_ identifiers just
                    // after them are Source. This mirrors the part start/end and PI_ identifier
                    // layout above.
                    case PCSDBVariable.send_user_start:
                        COMMVariableDisplayNameValue = "Send User Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected user as active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_user_end:
                        COMMVariableDisplayNameValue = "Send User End to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected user as not active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.UI_user_start:
                        COMMVariableDisplayNameValue = "User Identifier for User Start";
                        COMMDescriptionDisplayNameValue = "Returns the User Start Identifier";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.UI_user_end:
                        COMMVariableDisplayNameValue = "User Identifier for User End";
                        COMMDescriptionDisplayNameValue = "Returns the User End Identifier";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The logged-on user and its "(Previous)" form are both typed Both, unlike
                    // most prev_ entries, which are Source. The logged-on time entries that follow
                    // go back to Source.
                    case PCSDBVariable.current_logged_on_user:
                        COMMVariableDisplayNameValue = "Current Logged on User";
                        COMMDescriptionDisplayNameValue = "Returns the username of the current logged on user";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.prev_current_logged_on_user:
                        COMMVariableDisplayNameValue = "Current Logged on User (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the username of the previous logged on user";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.user_logged_on_time:
                        COMMVariableDisplayNameValue = "Current Logged on User Time";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current user has been logged on";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_user_logged_on_time:
                        COMMVariableDisplayNameValue = "Current Logged on User Time (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the amount of time the current user was previously logged on";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The parts-per-hour plan and percent are plain Source readings without
                    // parameters.
                    case PCSDBVariable.pph_plan:
                        COMMVariableDisplayNameValue = "Parts Per Hour Plan";
                        COMMDescriptionDisplayNameValue = "Returns Parts Per Hour Plan";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.pph_percent:
                        COMMVariableDisplayNameValue = "Parts Per Hour Percent";
                        COMMDescriptionDisplayNameValue = "Returns Parts Per Hour Percent";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // send_custom_command_notes is Target, while custom_command_notes and its
                    // previous form further down are Both. The notes entries in this block,
                    // including the equipment-status and scrap-part notes, are all typed Both,
                    // current and previous alike.
                    case PCSDBVariable.send_custom_command_notes:
                        COMMVariableDisplayNameValue = "Send Custom Command Notes";
                        COMMDescriptionDisplayNameValue = "Set and save the notes to store custom command information";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.equipment_status_notes:
                        COMMVariableDisplayNameValue = "Equipment Status Notes";
                        COMMDescriptionDisplayNameValue = "Returns current equipment status notes";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.prev_equipment_status_notes:
                        COMMVariableDisplayNameValue = "Equipment Status Notes (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns previous equipment status notes";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.scrap_part_notes:
                        COMMVariableDisplayNameValue = "Scrap Part Notes";
                        COMMDescriptionDisplayNameValue = "Returns current scrap part notes";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.prev_scrap_part_notes:
                        COMMVariableDisplayNameValue = "Scrap Part Notes (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns previous scrap part notes";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.custom_command_notes:
                        COMMVariableDisplayNameValue = "Custom Command Notes";
                        COMMDescriptionDisplayNameValue = "Returns current custom command notes";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    case PCSDBVariable.prev_custom_command_notes:
                        COMMVariableDisplayNameValue = "Custom Command Notes (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns previous custom command notes";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    // IS_EMPTY is described as a constant for an empty string value. Unlike the
                    // four system constants, it sets its type explicitly to Both and leaves
                    // isSystemVariable false, so it is not flagged as a system variable.
                    case PCSDBVariable.IS_EMPTY:
                        COMMVariableDisplayNameValue = "Is Empty Value";
                        COMMDescriptionDisplayNameValue = "A constant referencing to an empty string value. ";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    // The WI_ members are Source identifiers, one for each work-order action
                    // (start, end, closed, build quantity, confirmed part counts). Each pairs with
                    // a send_wo_ Target action below.
                    case PCSDBVariable.WI_wo_start:
                        COMMVariableDisplayNameValue = "Work Order Identifier for Work Order Start";
                        COMMDescriptionDisplayNameValue = "Returns the Work Order Identifier to start a work order";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.WI_wo_end:
                        COMMVariableDisplayNameValue = "Work Order Identifier for Work Order End";
                        COMMDescriptionDisplayNameValue = "Returns the Work Order Identifier to end a work order";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.WI_wo_closed:
                        COMMVariableDisplayNameValue = "Work Order Identifier for Work Order Closed";
                        COMMDescriptionDisplayNameValue = "Returns the Work Order Identifier to closed a work order";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.WI_wo_build_qty:
                        COMMVariableDisplayNameValue = "Work Order Identifier for Update Work Order build quantity";
                        COMMDescriptionDisplayNameValue = "Returns the Work Order Identifier to build quantity a work order";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.WI_wo_confirmed_part_counts:
                        COMMVariableDisplayNameValue = "Work Order Identifier for Confirm Work Order Part Counts";
                        COMMDescriptionDisplayNameValue = "Returns the Work Order Identifier to confirm work order part counts";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The current work order, its operation and their "(Previous)" forms are
                    // Source readings. wo_build_qty is also Source, while send_wo_build_qty below
                    // is its Target counterpart.
                    case PCSDBVariable.current_work_order:
                        COMMVariableDisplayNameValue = "DX Current Work Order";
                        COMMDescriptionDisplayNameValue = "Returns the current active work order on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_work_order:
                        COMMVariableDisplayNameValue = "DX Current Work Order (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the value from the previous poll for the current active work order on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.current_wo_operation:
                        COMMVariableDisplayNameValue = "DX Current Work Order Operation";
                        COMMDescriptionDisplayNameValue = "Returns the current active work order operation on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_wo_operation:
                        COMMVariableDisplayNameValue = "DX Current Work Order Operation (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the value from the previous poll for the current active work order operation on the Equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.wo_build_qty:
                        COMMVariableDisplayNameValue = "DX Current Work Order Build Quantity";
                        COMMDescriptionDisplayNameValue = "Returns the build quantity for the current active work order";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The work-order actions are Target. Most carry "{}", but send_wo_end does
                    // not, and send_wo_confirmed_part_counts has "{}" with no space before it.
                    // These strings are copied unchanged into the variable's display name.
                    case PCSDBVariable.send_wo_part_op_start:
                        COMMVariableDisplayNameValue = "Send Work Order, Part and Operation Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected work order part number and operation as active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_wo_start:
                        COMMVariableDisplayNameValue = "Send Work Order Start to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected work order as active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_wo_end:
                        COMMVariableDisplayNameValue = "Send Work Order End to DX";
                        COMMDescriptionDisplayNameValue = "Marks the selected work order as inactive";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_wo_closed:
                        COMMVariableDisplayNameValue = "Send Work Order Closed to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected work order as closed";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_wo_build_qty:
                        COMMVariableDisplayNameValue = "Send Work Order Build Quantity to DX {}";
                        COMMDescriptionDisplayNameValue = "Update the selected work order build quantity";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_wo_confirmed_part_counts:
                        COMMVariableDisplayNameValue = "Send Work Order Confirmed Part Counts{}";
                        COMMDescriptionDisplayNameValue = "Updates the selected Work Order with confirmed good and scrap part counts";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // The "_update" members are the Target counterparts of the ideal setup, cycle
                    // and operation time readings defined earlier. Each has its own "{}" marker.
                    case PCSDBVariable.ideal_setup_time_update:
                        COMMVariableDisplayNameValue = "Ideal Setup Time Update {}";
                        COMMDescriptionDisplayNameValue = "Update Ideal Setup Time";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.ideal_cycle_time_update:
                        COMMVariableDisplayNameValue = "Ideal Cycle Time Update {}";
                        COMMDescriptionDisplayNameValue = "Update Ideal Cycle Time";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.ideal_operation_time_update:
                        COMMVariableDisplayNameValue = "Ideal Operation Time Update {}";
                        COMMDescriptionDisplayNameValue = "Update Ideal Operation Time";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // poll_count is a Source reading. Its description counts the polls made to the
                    // Source.
                    case PCSDBVariable.poll_count:
                        COMMVariableDisplayNameValue = "Poll Count";
                        COMMDescriptionDisplayNameValue = "The amount of polls to the Source that have taken place.";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The connectivity members split into two Source pairs (connectivity and
                    // connectivity_status, each with a "(Previous)" form) and two Target actions
                    // that start and end a connectivity period.
                    case PCSDBVariable.connectivity:
                        COMMVariableDisplayNameValue = "Connectivity";
                        COMMDescriptionDisplayNameValue = "Returns the state of the equipment connection as true or false after being set with an expression";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_connectivity:
                        COMMVariableDisplayNameValue = "Connectivity (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the previous state of the equipment connection as true or false after being set with an expression";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.connectivity_status:
                        COMMVariableDisplayNameValue = "Connectivity Status";
                        COMMDescriptionDisplayNameValue = "Returns the most recent connectivity status from PCSDB";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_connectivity_status:
                        COMMVariableDisplayNameValue = "Connectivity Status (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the previous connectivity status from PCSDB";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.send_connectivity_start:
                        COMMVariableDisplayNameValue = "Send Connectivity Start";
                        COMMDescriptionDisplayNameValue = "Starts a connectitivy time period";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_connectivity_end:
                        COMMVariableDisplayNameValue = "Send Connectivity End";
                        COMMDescriptionDisplayNameValue = "Ends a connectitivy time period";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // send_odi_flash is a Target action with "{}", while current_odi_flashing is
                    // typed Both, so the flashing state is both a Target action and a readable
                    // value.
                    case PCSDBVariable.send_odi_flash:
                        COMMVariableDisplayNameValue = "Send ODI Flash {}";
                        COMMDescriptionDisplayNameValue = "Send a flash to the ODI";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.current_odi_flashing:
                        COMMVariableDisplayNameValue = "DX ODI Flashing State";
                        COMMDescriptionDisplayNameValue = "Returns the current ODI Flashing state";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    // The scheduled-downtime code and the in-scheduled-downtime flag, with their
                    // previous-poll forms, are all Source readings without parameters.
                    case PCSDBVariable.scheduled_planned_downtime_code:
                        COMMVariableDisplayNameValue = "Scheduled Planned Downtime Code";
                        COMMDescriptionDisplayNameValue = "The currently active scheduled planned downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_scheduled_planned_downtime_code:
                        COMMVariableDisplayNameValue = "Scheduled Planned Downtime Code (Previous)";
                        COMMDescriptionDisplayNameValue = "The scheduled planned downtime that was active on the previous poll";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.in_scheduled_downtime:
                        COMMVariableDisplayNameValue = "In Scheduled Downtime";
                        COMMDescriptionDisplayNameValue = "True if the equipment is currently in an active scheduled downtime";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_in_scheduled_downtime:
                        COMMVariableDisplayNameValue = "In Scheduled Downtime (Previous)";
                        COMMDescriptionDisplayNameValue = "True if the equipment was in an active scheduled downtime on the previous poll";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // constant is an ordinary Source variable whose display name carries "{}".
                    // Unlike Planned_Downtime and the other system constants, it leaves
                    // isSystemVariable false.
                    case PCSDBVariable.constant:
                        COMMVariableDisplayNameValue = "Constant {}";
                        COMMDescriptionDisplayNameValue = "A constant that can be used in expressions";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    // The program-number readings are Source, and the program start and end
                    // actions are Target. As with parts, each action has a plain and a _historical
                    // variant.
                    case PCSDBVariable.current_program_number:
                        COMMVariableDisplayNameValue = "Current Program Number";
                        COMMDescriptionDisplayNameValue = "Returns the current active program number on the equipment";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.prev_current_program_number:
                        COMMVariableDisplayNameValue = "Current Program Number (Previous)";
                        COMMDescriptionDisplayNameValue = "Returns the active number on the equipment from the previous poll";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.send_program_number_start:
                        COMMVariableDisplayNameValue = "Send program number start to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected program as active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_program_start_historical:
                        COMMVariableDisplayNameValue = "Send Historical Program Number Start to DX {} ";
                        COMMDescriptionDisplayNameValue = "Starts a program number historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_program_number_end:
                        COMMVariableDisplayNameValue = "Send program number end to DX {}";
                        COMMDescriptionDisplayNameValue = "Marks the selected program as not active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    case PCSDBVariable.send_program_end_historical:
                        COMMVariableDisplayNameValue = "Send Historical Program Number End to DX {} ";
                        COMMDescriptionDisplayNameValue = "Ends a program number historical";
                        VarriableTypeValue = CVPLCVariable.VariableType.Target;
                        break;
                    // unknown_downtime_start_time is typed Both. Its description calls it the time
                    // when unknown downtime started.
                    case PCSDBVariable.unknown_downtime_start_time:
                        COMMVariableDisplayNameValue = "Unknown Downtime Start Time";
                        COMMDescriptionDisplayNameValue = "The time when unknown downtime started";
                        VarriableTypeValue = CVPLCVariable.VariableType.Both;
                        break;
                    // The three activity flags (part number, work order, user) are Source
                    // readings. Their descriptions say they return true when something of that
                    // kind is active.
                    case PCSDBVariable.part_number_active:
                        COMMVariableDisplayNameValue = "Part Number Active";
                        COMMDescriptionDisplayNameValue = "Returns True if a part number is active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.work_order_active:
                        COMMVariableDisplayNameValue = "Work Order Active";
                        COMMDescriptionDisplayNameValue = "Returns True if a work order is active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                    case PCSDBVariable.user_active:
                        COMMVariableDisplayNameValue = "User Active";
                        COMMDescriptionDisplayNameValue = "Returns True if a user is active";
                        VarriableTypeValue = CVPLCVariable.VariableType.Source;
                        break;
                }

                // This is the only filter on the output. An enum member is listed exactly when its
                // case assigned a non-null, non-empty display name, and an empty description or
                // any type value does not affect whether it is kept.
                if (!string.IsNullOrEmpty(COMMVariableDisplayNameValue))
                {
                    // Each entry is tagged with the PCSDB provider and uses the enum member's name
                    // from ToString as its identifier, alongside the chosen texts and system flag.
                    // For example, send_wo_end yields the identifier "send_wo_end" with display
                    // name "Send Work Order End to DX". Type is set in an object initializer,
                    // which runs after the constructor, so the switch's choice is the value the
                    // object ends up with.
                    CVPLCVariable cvPLCVariable = new CVPLCVariable(VPLCCommunicationProvider.PCSDB, ixrorioDBVariable.ToString(), COMMVariableDisplayNameValue, COMMDescriptionDisplayNameValue, isSystemVariable)
                    {
                        Type = VarriableTypeValue
                    };

                    // Entries are appended in enum-value order, because the list is filled
                    // directly inside the loop with no sorting afterwards.
                    result.Add(cvPLCVariable);
                }
            }

            // The list contains one entry for each enum member that had a case assigning a
            // non-empty display name. Members without such a case are absent, and the list is
            // never null.
            return result;
        }
    }
}
