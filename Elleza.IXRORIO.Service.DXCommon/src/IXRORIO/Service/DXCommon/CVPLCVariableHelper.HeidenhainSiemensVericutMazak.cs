/*
 * Builds the lists of selectable controller variables for four providers: Heidenhain, Siemens,
 * VERICUT and Mazak. Each method walks every member of its provider's enum with Enum.GetValues and
 * uses a switch to map the member to a display name and description. It adds an entry only when
 * the switch left a non-empty name. The member's own identifier becomes the entry's key, and
 * reference constants are flagged through isRefVariable. The methods share no state apart from the
 * VERICUT prefix constant, can be called in any order, and build a fresh list on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.IXRORIO.Service.DXCommon
{
    public partial class CVPLCVariableHelper
    {
        /// <summary>Start of the display name of every VERICUT precheck variable.</summary>
        private const string VERICUT_PRECHECK_PREFIX = "Precheck ";

        /// <summary>
        /// Returns one CVPLCVariable for each HeidenhainVariable member that has a case below. The
        /// order is the one Enum.GetValues yields, which is sorted by underlying value rather than
        /// by declaration order. A member with no case is dropped without any error.
        /// </summary>
        public static List<CVPLCVariable> GetHeidenhainVariables()
        {
            // Filled in the loop below; if no member has a case, the result is an empty list,
            // never null.
            List<CVPLCVariable> list = new List<CVPLCVariable>();

            // Declared outside the loop but reset at the top of every pass, as explained below.
            string name = string.Empty;
            string description = string.Empty;

            // Enum.GetValues returns boxed values, and the foreach casts each one back to
            // HeidenhainVariable before it reaches the switch.
            foreach (HeidenhainVariable hVar in Enum.GetValues(typeof(HeidenhainVariable)))
            {
                // Stays null for a skipped member; it is only assigned inside the non-empty-name
                // branch.
                CVPLCVariable variable = null;
                // This reset stops a member without a case from reusing the previous member's name
                // and being added under it. Without it, an unhandled member that follows
                // active_tool in value order would be listed as a second "Active Tool".
                name = string.Empty;
                description = string.Empty;
                // Default kind for every entry. Only the cases that assign VariableType.Source
                // change it: the Current Executing Line Number, Connected Time, Emergency Status,
                // Path Feed Rate, Program Stop (M0) and Rapid Override pairs.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // Set only by the cases under REFERENCE VALUES, marking those entries as named
                // constants.
                bool isRefVariable = false;

                // Each live variable here has a prev_ partner whose display name adds
                // "(Previous)". Unlike the Mazak method, which derives the previous entry from its
                // live partner, this switch spells out both members of every pair case by case.
                switch (hVar)
                {
                    // The description strings keep their trailing spaces as written; nothing in
                    // this method trims them.
                    case HeidenhainVariable.active_tool: name = "Active Tool"; description = "The active tool number reported by the control. "; break;
                    case HeidenhainVariable.prev_active_tool: name = "Active Tool (Previous)"; description = "The previous active tool number reported by the control. "; break;
                    case HeidenhainVariable.alarm_code: name = "Alarm Code"; description = "The active alarm number reported by the control without the description. "; break;
                    case HeidenhainVariable.prev_alarm_code: name = "Alarm Code (Previous)"; description = "The previous active alarm number reported by the control without the description. "; break;
                    case HeidenhainVariable.alarm_detail: name = "Alarm Detail"; description = "The active alarm number and alarm description reported by the control. "; break;
                    case HeidenhainVariable.prev_alarm_detail: name = "Alarm Detail (Previous)"; description = "The previous active alarm number and alarm description reported by the control. "; break;
                    case HeidenhainVariable.alarm_status: name = "Alarm Status"; description = "0 = No Alarm. "; break;
                    case HeidenhainVariable.prev_alarm_status: name = "Alarm Status (Previous)"; description = "The previous alarm status. "; break;
                    case HeidenhainVariable.alarms: name = "Alarms"; description = "The list of active alarm numbers and descriptions reported by the control. "; break;
                    case HeidenhainVariable.prev_alarms: name = "Alarms (Previous)"; description = "The list of previous active alarm numbers and descriptions reported by the control. "; break;

                    // The 500-character limit appears only in the description text; this method
                    // does not enforce it.
                    case HeidenhainVariable.current_block: name = "Current Executing Block"; description = "The line of code that is currently executing. This is the entire line of code or 500 characters."; break;
                    case HeidenhainVariable.prev_current_block: name = "Current Executing Block (Previous)"; description = "The previous line of code that was executing. This is the entire line of code or 500 characters."; break;
                    case HeidenhainVariable.current_line_number: name = "Current Executing Line Number"; description = "The line number of the code that is currently executing."; type = CVPLCVariable.VariableType.Source; break;
                    case HeidenhainVariable.prev_current_line_number: name = "Current Executing Line Number (Previous)"; description = "The previous line number of the code that is currently executing."; type = CVPLCVariable.VariableType.Source; break;

                    case HeidenhainVariable.coolant: name = "Coolant"; description = "The current state of coolant (on or off)."; break;
                    case HeidenhainVariable.prev_coolant: name = "Coolant (Previous)"; description = "The previous state of coolant (on or off)."; break;

                    // Connect Time keeps the default Both kind for Heidenhain, whereas the Siemens
                    // method marks the same pair as Source.
                    case HeidenhainVariable.connect_time: name = "Connect Time"; description = "The connect time for current poll."; break;
                    case HeidenhainVariable.prev_connect_time: name = "Connect Time (Previous)"; description = "The previous connect time."; break;

                    case HeidenhainVariable.connected_time: name = "Connected Time"; description = "Returns the amount of time in seconds since a successful connection to the Source."; type = CVPLCVariable.VariableType.Source; break;
                    case HeidenhainVariable.prev_connected_time: name = "Connected Time (Previous)"; description = "The previous connected time."; type = CVPLCVariable.VariableType.Source; break;

                    case HeidenhainVariable.controller_mode: name = "Controller Mode"; description = "The current setting for the mode selection."; break;
                    case HeidenhainVariable.prev_controller_mode: name = "Controller Mode (Previous)"; description = "The previous setting for the mode selection."; break;

                    case HeidenhainVariable.cycle_status: name = "Cycle Status"; description = "0 = Idle. 1 = Cycling. "; break;
                    case HeidenhainVariable.prev_cycle_status: name = "Cycle Status (Previous)"; description = "The previous cycle status. "; break;

                    case HeidenhainVariable.emergency_status: name = "Emergency Status"; description = "Whether or not the machine is in Emergency Stop."; type = CVPLCVariable.VariableType.Source; break;
                    case HeidenhainVariable.prev_emergency_status: name = "Emergency Status (Previous)"; description = "The previous setting for whether or not the machine was in Emergency Stop the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    case HeidenhainVariable.feedrate_override: name = "Feed Rate Override"; description = "The active feed rate override setting as a percentage. "; break;
                    case HeidenhainVariable.prev_feedrate_override: name = "Feed Rate Override (Previous)"; description = "The previous active feed rate override setting as a percentage. "; break;

                    case HeidenhainVariable.path_feed_rate: name = "Path Feed Rate"; description = "Relevant feed rate information for the current path."; type = CVPLCVariable.VariableType.Source; break;
                    case HeidenhainVariable.prev_path_feed_rate: name = "Path Feed Rate (Previous)"; description = "The previous relevant feed rate information for the current path."; type = CVPLCVariable.VariableType.Source; break;

                    case HeidenhainVariable.program_filename: name = "Program File Name"; description = "The program file name currently in the control."; break;
                    case HeidenhainVariable.prev_program_filename: name = "Program File Name (Previous)"; description = "The program file name previously in the control."; break;

                    case HeidenhainVariable.program_filename_executing: name = "Program File Name Executing"; description = "The program file name, main or sub, currently executing in the control."; break;
                    case HeidenhainVariable.prev_program_filename_executing: name = "Program File Name Executing (Previous)"; description = "The program file name, main or sub, previously executing in the control."; break;

                    case HeidenhainVariable.program_stop: name = "Program Stop (M0)"; description = "The program has stopped due to an M0 code."; type = CVPLCVariable.VariableType.Source; break;
                    case HeidenhainVariable.prev_program_stop: name = "Program Stop (M0) (Previous)"; description = "The program had stopped due to an M0 code the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    case HeidenhainVariable.rapid_override: name = "Rapid Override"; description = "The percentage of the rapid traverse override."; type = CVPLCVariable.VariableType.Source; break;
                    case HeidenhainVariable.prev_rapid_override: name = "Rapid Override (Previous)"; description = "The percentage of the rapid traverse override the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    // The "{}" in the name is stored as literal text; this method fills in no
                    // spindle index.
                    case HeidenhainVariable.spindle_override: name = "Spindle Override {}"; description = "The active spindle override setting as a percentage. "; break;
                    case HeidenhainVariable.prev_spindle_override: name = "Spindle Override {} (Previous)"; description = "The previous active spindle override setting as a percentage. "; break;

                    case HeidenhainVariable.single_block_status: name = "Single Block Status"; description = "0 = Single Block Off. 1 = Single Block On. "; break;
                    case HeidenhainVariable.prev_single_block_status: name = "Single Block Status (Previous)"; description = "The previous single block status. "; break;

                    case HeidenhainVariable.spindle_speed: name = "Spindle Speed {}"; description = "Relevant spindle speed information of the specified spindle. "; break;
                    case HeidenhainVariable.prev_spindle_speed: name = "Spindle Speed {} (Previous)"; description = "The previous relevant spindle speed information of the specified spindle. "; break;

                    // Both is assigned explicitly here, which matches the default set above, so
                    // these two entries end up the same kind as cases that leave type alone.
                    case HeidenhainVariable.spindle_load_meter_percent: name = "Spindle Load Meter Percent {}"; description = "Spindle Load in percent for the specified spindle."; type = CVPLCVariable.VariableType.Both; break;
                    case HeidenhainVariable.prev_spindle_load_meter_percent: name = "Spindle Load Meter Percent {} (Previous)"; description = "The previous Spindle Load in percent for the specified spindle."; type = CVPLCVariable.VariableType.Both; break;

                    // *** REFERENCE VALUES ***

                    case HeidenhainVariable.CYCLING: name = "Cycling"; description = "A constant referencing the Focus In Cycle status (1). "; isRefVariable = true; break;
                    // The bracketed numbers live only in the description text; the entry itself
                    // carries just the key, name, description and reference flag.
                    case HeidenhainVariable.IDLE: name = "Idle"; description = "A constant referencing the Focus not In Cycle status (0). "; isRefVariable = true; break;

                    // The Heidenhain mode constants follow; the Controller Mode pair above has no
                    // case that links it to them.
                    case HeidenhainVariable.AUTOMATIC: name = "Automatic"; description = "A constant referencing the Heidenhain Automatic mode. "; isRefVariable = true; break;
                    // Key and display name use different words here: the key is "JOG" while the
                    // name is "HandWheel".
                    case HeidenhainVariable.JOG: name = "HandWheel"; description = "A constant referencing the Heidenhain Handwheel (Jog) mode. "; isRefVariable = true; break;
                    case HeidenhainVariable.MANUAL: name = "Manual"; description = "A constant referencing the Heidenhain Manual mode. "; isRefVariable = true; break;
                    case HeidenhainVariable.MDI: name = "MDI"; description = "A constant referencing the Heidenhain MDI mode. "; isRefVariable = true; break;
                    case HeidenhainVariable.REF_POINT: name = "ReferencePoint"; description = "A constant referencing the Heidenhain Reference Point mode. "; isRefVariable = true; break;
                    case HeidenhainVariable.SINGLE_BLOCK: name = "SingleBlock"; description = "A constant referencing the Heidenhain Single Block mode. "; isRefVariable = true; break;
                }

                // An empty name means the switch had no case for this member, so no entry is
                // created for it.
                if (!string.IsNullOrEmpty(name))
                {
                    // The second argument is the enum identifier from ToString, such as
                    // "prev_active_tool", and the third is the display text. The provider tag is
                    // fixed to Heidenhain, and the reference flag is passed last.
                    variable = new CVPLCVariable(VPLCCommunicationProvider.Heidenhain, hVar.ToString(), name, description, isRefVariable);
                    // Type is assigned after construction, so the kind chosen in the switch
                    // replaces whatever the constructor set.
                    variable.Type = type;

                    // Entries are appended in enum value order, and skipped members leave no gap.
                    list.Add(variable);
                }
            }

            // The caller receives a new list and new entry objects on each call.
            return list;
        }

        /// <summary>
        /// Follows the same shape as the Heidenhain method, over SiemensVariable and tagged
        /// SiemensOPCUA. It adds entries the Heidenhain method lacks, such as Dry Run, Feed Hold
        /// Status, Part Count, Axis Feed Rate {} and Variable {}, and has its own reference
        /// constants.
        /// </summary>
        public static List<CVPLCVariable> GetSiemensVariables()
        {
            List<CVPLCVariable> list = new List<CVPLCVariable>();

            // Left unassigned here; the loop assigns both before any read, which satisfies the
            // compiler's definite-assignment rule.
            string name;
            string description;

            foreach (SiemensVariable sVar in Enum.GetValues(typeof(SiemensVariable)))
            {
                CVPLCVariable variable = null;
                // Per-pass reset, so an unhandled member is skipped instead of taking the previous
                // member's name.
                name = string.Empty;
                description = string.Empty;
                // Default kind. The Source cases here are the Connect Time, Connected Time,
                // Emergency Status, Mode Selection, Optional Stop State, Program Stop (M0) and
                // Rapid Override pairs.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                bool isRefVariable = false;

                switch (sVar)
                {
                    case SiemensVariable.active_tool: name = "Active Tool"; description = "The active tool number reported by the control. "; break;
                    case SiemensVariable.prev_active_tool: name = "Active Tool (Previous)"; description = "The previous active tool number reported by the control. "; break;
                    case SiemensVariable.alarm_code: name = "Alarm Code"; description = "The active alarm number reported by the control without the description. "; break;
                    case SiemensVariable.prev_alarm_code: name = "Alarm Code (Previous)"; description = "The previous active alarm number reported by the control without the description. "; break;
                    // Unlike the Heidenhain entry, this alarm status description gives no numeric
                    // meaning, and this switch has no Alarm Detail pair.
                    case SiemensVariable.alarm_status: name = "Alarm Status"; description = "The alarm status of the control."; break;
                    case SiemensVariable.prev_alarm_status: name = "Alarm Status (Previous)"; description = "The previous alarm status of the control."; break;
                    case SiemensVariable.alarms: name = "Alarms"; description = "The list of active alarm numbers reported by the control. "; break;
                    case SiemensVariable.prev_alarms: name = "Alarms (Previous)"; description = "The list of previous active alarm numbers reported by the control. "; break;
                    // The "{}" is kept verbatim, as with the spindle entries; no axis name is
                    // filled in here.
                    case SiemensVariable.axis_feed_rate: name = "Axis Feed Rate {}"; description = "Relevant axis feed rate information of the controlled axis."; break;
                    case SiemensVariable.prev_axis_feed_rate: name = "Axis Feed Rate {} (Previous)"; description = "The previous relevant axis feed rate information of the controlled axis."; break;

                    case SiemensVariable.connect_time: name = "Connect Time"; description = "The connect time for current poll."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_connect_time: name = "Connect Time (Previous)"; description = "The previous connect time."; type = CVPLCVariable.VariableType.Source; break;

                    case SiemensVariable.connected_time: name = "Connected Time"; description = "Returns the amount of time in seconds since a successful connection to the Source."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_connected_time: name = "Connected Time (Previous)"; description = "The previous connected time."; type = CVPLCVariable.VariableType.Source; break;

                    case SiemensVariable.coolant: name = "Coolant"; description = "The current state of coolant (on or off)."; break;
                    case SiemensVariable.prev_coolant: name = "Coolant (Previous)"; description = "The previous state of coolant (on or off)."; break;

                    case SiemensVariable.current_block: name = "Current Executing Block"; description = "The line of code that is currently executing. This is the entire line of code or 500 characters."; break;
                    case SiemensVariable.prev_current_block: name = "Current Executing Block (Previous)"; description = "The previous line of code that was executing. This is the entire line of code or 500 characters."; break;

                    case SiemensVariable.cycle_status: name = "Cycle Status"; description = "0 = Idle. 1 = Cycling. "; break;
                    case SiemensVariable.prev_cycle_status: name = "Cycle Status (Previous)"; description = "The previous cycle status."; break;

                    case SiemensVariable.dry_run: name = "Dry Run"; description = "Whether dry run is currently active."; break;
                    case SiemensVariable.prev_dry_run: name = "Dry Run (Previous)"; description = "Whether dry run was previously active."; break;

                    case SiemensVariable.emergency_status: name = "Emergency Status"; description = "Whether or not the machine is in Emergency Stop."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_emergency_status: name = "Emergency Status (Previous)"; description = "The previous setting for whether or not the machine was in Emergency Stop the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    // Only the numeric meanings in the description text tie these values to
                    // states; the entry itself holds no mapping.
                    case SiemensVariable.feed_hold_status: name = "Feed Hold Status"; description = "0 = Not holding. 1 = Holding. "; break;
                    case SiemensVariable.prev_feed_hold_status: name = "Feed Hold Status (Previous)"; description = "The previous feed hold status. "; break;

                    case SiemensVariable.feedrate_override: name = "Feed Rate Override"; description = "The active feed rate override setting as a percentage."; break;
                    case SiemensVariable.prev_feedrate_override: name = "Feed Rate Override (Previous)"; description = "The previous active feed rate override setting as a percentage."; break;

                    // Mode Selection is marked Source here, while the similar Heidenhain
                    // Controller Mode pair keeps the default Both.
                    case SiemensVariable.mode_selection: name = "Mode Selection"; description = "The current setting for the mode selection."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_mode_selection: name = "Mode Selection (Previous)"; description = "The previous setting for the mode selection the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    case SiemensVariable.optional_stop: name = "Optional Stop State"; description = "The current state of the optional stop setting."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_optional_stop: name = "Optional Stop State (Previous)"; description = "The previous state of the optional stop setting."; type = CVPLCVariable.VariableType.Source; break;

                    case SiemensVariable.part_count: name = "Part Count"; description = "The current part count."; break;
                    case SiemensVariable.prev_part_count: name = "Part Count (Previous)"; description = "The previous part count."; break;

                    case SiemensVariable.path_feedrate: name = "Path Feedrate"; description = "The path feedrate."; break;
                    case SiemensVariable.prev_path_feedrate: name = "Path Feedrate (Previous)"; description = "The previous path feedrate."; break;

                    case SiemensVariable.program_filename: name = "Program File Name"; description = "The program file name currently in the control."; break;
                    case SiemensVariable.prev_program_filename: name = "Program File Name (Previous)"; description = "The program file name previously in the control."; break;

                    case SiemensVariable.program_filename_executing: name = "Program File Name Executing"; description = "The program file name, main or sub, currently executing in the control."; break;
                    case SiemensVariable.prev_program_filename_executing: name = "Program File Name Executing (Previous)"; description = "The program file name, main or sub, previously executing in the control."; break;

                    case SiemensVariable.program_stop: name = "Program Stop (M0)"; description = "The program has stopped due to an M0 code."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_program_stop: name = "Program Stop (M0) (Previous)"; description = "The program had stopped due to an M0 code the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    case SiemensVariable.rapid_override: name = "Rapid Override"; description = "The percentage of the rapid traverse override."; type = CVPLCVariable.VariableType.Source; break;
                    case SiemensVariable.prev_rapid_override: name = "Rapid Override (Previous)"; description = "The percentage of the rapid traverse override the last time the control was polled"; type = CVPLCVariable.VariableType.Source; break;

                    case SiemensVariable.single_block_status: name = "Single Block Status"; description = "0 = Single Block Off. 1 = Single Block On. "; break;
                    case SiemensVariable.prev_single_block_status: name = "Single Block Status (Previous)"; description = "The previous single block status. "; break;

                    case SiemensVariable.spindle_load_meter_percent: name = "Spindle Load Meter Percent {}"; description = "Spindle Load in percent for the specified spindle."; type = CVPLCVariable.VariableType.Both; break;
                    case SiemensVariable.prev_spindle_load_meter_percent: name = "Spindle Load Meter Percent {} (Previous)"; description = "The previous Spindle Load in percent for the specified spindle."; type = CVPLCVariable.VariableType.Both; break;

                    case SiemensVariable.spindle_override: name = "Spindle Override {}"; description = "The active spindle override setting as a percentage. "; break;
                    case SiemensVariable.prev_spindle_override: name = "Spindle Override {} (Previous)"; description = "The previous active spindle override setting as a percentage. "; break;

                    case SiemensVariable.spindle_speed: name = "Spindle Speed {}"; description = "Relevant spindle speed information of the specified spindle. "; break;
                    case SiemensVariable.prev_spindle_speed: name = "Spindle Speed {} (Previous)"; description = "The previous relevant spindle speed information of the specified spindle. "; break;

                    // The section list appears only in the description, and this method does not
                    // fill in the "{}" placeholder.
                    case SiemensVariable.variable: name = "Variable {}"; description = "A variable value from a user variable in one of the sections (R, GUD, MGUD, SGUD, LUD). "; break;
                    case SiemensVariable.prev_variable: name = "Variable {} (Previous)"; description = "A previous variable value from a user variable in one of the sections (R, GUD, MGUD, SGUD, LUD). "; break;

                    // *** REFERENCE VALUES ***

                    case SiemensVariable.CYCLING: name = "Cycling"; description = "A constant referencing the Running state of the control."; isRefVariable = true; break;
                    // The Siemens CYCLING and IDLE descriptions name control states without the
                    // bracketed numbers used by the Heidenhain and Mazak constants.
                    case SiemensVariable.IDLE: name = "Idle"; description = "A constant referencing the Idle state of the control."; isRefVariable = true; break;
                    // The mode constant keys here are AUTO, MDI and JOG, different from the
                    // Heidenhain set, so keys are only meaningful together with the provider tag.
                    case SiemensVariable.AUTO: name = "Auto"; description = "A constant referencing the Auto mode of the control."; isRefVariable = true; break;
                    case SiemensVariable.MDI: name = "MDI"; description = "A constant referencing the MDI mode of the control."; isRefVariable = true; break;
                    case SiemensVariable.JOG: name = "Jog"; description = "A constant referencing the Jog mode of the control."; isRefVariable = true; break;
                }

                // Same rule as the Heidenhain method: no case means an empty name, and the member
                // gets no entry.
                if (!string.IsNullOrEmpty(name))
                {
                    // The provider tag is SiemensOPCUA, and the key is again the enum identifier.
                    variable = new CVPLCVariable(VPLCCommunicationProvider.SiemensOPCUA, sVar.ToString(), name, description, isRefVariable);
                    variable.Type = type;

                    list.Add(variable);
                }
            }

            // Entries come back in SiemensVariable value order.
            return list;
        }

        /// <summary>
        /// Builds the VERICUT precheck entries. Unlike the other methods, it assembles each display
        /// name in a StringBuilder with the "Precheck " prefix first, so each case supplies only
        /// the tail. No case assigns VariableType, so every entry here gets Both.
        /// </summary>
        public static List<CVPLCVariable> GetVericutVariables()
        {
            List<CVPLCVariable> list = new List<CVPLCVariable>();

            string name;
            string description;

            foreach (VericutVariable vVar in Enum.GetValues(typeof(VericutVariable)))
            {
                // A fresh builder for each member keeps the previous member's text from carrying
                // over.
                System.Text.StringBuilder sbName = new System.Text.StringBuilder();

                // NONE is the only member denied the prefix; since it also has no case, its name
                // stays empty and it is skipped at the check below.
                if (vVar != VericutVariable.NONE)
                {
                    // The constant ends in a space, so "Precheck " followed by "Initial Location"
                    // gives "Precheck Initial Location".
                    sbName.Append(VERICUT_PRECHECK_PREFIX);
                }

                CVPLCVariable variable = null;
                // Name needs no reset here because it is overwritten from the builder after the
                // switch.
                description = string.Empty;
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Both;
                // Set only for FAIL, PASS and NOT_CHECKED.
                bool isRefVariable = false;

                switch (vVar)
                {
                    // Yields the display name "Precheck FAIL", while the key stays "FAIL".
                    case VericutVariable.FAIL: sbName.Append("FAIL"); description = "A constant representing the Fail state of a VERICUT Precheck."; isRefVariable = true; break;
                    case VericutVariable.PASS: sbName.Append("PASS"); description = "A constant representing the Pass state of a VERICUT Precheck."; isRefVariable = true; break;
                    // The display text has a space where the key has an underscore: the key is
                    // "NOT_CHECKED" and the name is "Precheck NOT CHECKED".
                    case VericutVariable.NOT_CHECKED: sbName.Append("NOT CHECKED"); description = "A constant representing the Not Checked state of a VERICUT Precheck."; isRefVariable = true; break;

                    case VericutVariable.precheck_status_location: sbName.Append("Initial Location"); description = "The pass / fail status of the machine initial location from a VERICUT precheck"; break;
                    case VericutVariable.precheck_status_nc_program: sbName.Append("NC Program"); description = "The pass / fail status of the machine NC program from a VERICUT precheck"; break;
                    case VericutVariable.precheck_status_overall: sbName.Append("Overall Pass/Fail Status"); description = "The overall pass / fail status of a VERICUT precheck"; break;
                    case VericutVariable.precheck_status_parameters: sbName.Append("Parameters"); description = "The pass / fail status of the machine parameters from a VERICUT precheck"; break;
                    // This member and the project file one describe what was checked rather than a
                    // pass/fail state, though they share the precheck_status_ key prefix.
                    case VericutVariable.precheck_status_program_number: sbName.Append("Program Number"); description = "The main CNC program used within VERICUT for the precheck"; break;
                    case VericutVariable.precheck_status_project_file_name: sbName.Append("Project File Name"); description = "The VERICUT project file used for the precheck"; break;
                    case VericutVariable.precheck_status_time: sbName.Append("Time Elapsed"); description = "The time elapsed in seconds since the most recent VERICUT precheck"; break;
                    // Only the time and timestamp entries have previous partners in this switch,
                    // written out case by case.
                    case VericutVariable.prev_precheck_status_time: sbName.Append("Time Elapsed (Previous)"); description = "The time elapsed in seconds since the previous VERICUT precheck"; break;
                    case VericutVariable.precheck_status_timestamp: sbName.Append("Timestamp"); description = "The timestamp of the most recent VERICUT precheck"; break;
                    case VericutVariable.prev_precheck_status_timestamp: sbName.Append("Timestamp (Previous)"); description = "The timestamp of the most recent VERICUT precheck during the previous poll"; break;
                    case VericutVariable.precheck_status_tool_offsets: sbName.Append("Tool Offsets"); description = "The pass / fail status of the machine tool offsets from a VERICUT precheck"; break;
                    case VericutVariable.precheck_status_work_offsets: sbName.Append("Work Offsets"); description = "The pass / fail status of the machine work offsets from a VERICUT precheck"; break;
                }

                // Read once after the switch, so the prefix and tail are joined before the
                // emptiness test.
                name = sbName.ToString();

                // The prefix is appended for every member except NONE, so this test passes for any
                // other member. That includes one with no case, which would be listed as just
                // "Precheck " with an empty description; NONE is the only member that can be
                // skipped here.
                if (!string.IsNullOrEmpty(name))
                {
                    // Tagged with the Vericut provider, with the enum identifier as the key.
                    variable = new CVPLCVariable(VPLCCommunicationProvider.Vericut, vVar.ToString(), name, description, isRefVariable);
                    variable.Type = type;

                    list.Add(variable);
                }
            }

            // Entries come back in VericutVariable value order.
            return list;
        }

        /// <summary>
        /// Builds one entry for each MazakVariable member that has a case below, tagged with the
        /// Mazak provider. A prev_ member takes its live partner's case, with "(Previous)" added.
        /// </summary>
        public static List<CVPLCVariable> GetMazakVariables()
        {
            // A new list on each call; it stays empty rather than null if no case matches.
            List<CVPLCVariable> list = new List<CVPLCVariable>();

            foreach (MazakVariable mVar in Enum.GetValues(typeof(MazakVariable)))
            {
                // The test works on the identifier text, so only members whose names begin exactly
                // with "prev_" count as previous values. The upper-case reference members such as
                // CYCLING never match, so they reach the switch unchanged.
                bool isPrevious = mVar.ToString().StartsWith("prev_");
                // This relies on each prev_ member having an underlying value exactly one above
                // its live partner. For example, if alarm_code were 10 and prev_alarm_code 11, the
                // cast gives 10 and the alarm_code case runs. If the value one below matches no
                // case or is not a defined member, the switch falls through, the name stays empty
                // and the prev_ member is skipped.
                MazakVariable liveVar = isPrevious ? (MazakVariable)((int)mVar - 1) : mVar;
                // Declared inside the loop, so each member starts with empty text without an
                // explicit reset.
                string name = string.Empty;
                string description = string.Empty;
                bool isRefVariable = false;

                // Switching on liveVar rather than mVar lets one case serve both members of a
                // pair.
                switch (liveVar)
                {
                    case MazakVariable.alarm_code: name = "Alarm Code"; description = "The active alarm number reported by the control without the description. "; break;
                    case MazakVariable.alarm_detail: name = "Alarm Detail"; description = "The active alarm number and alarm description reported by the control. "; break;
                    case MazakVariable.alarm_status: name = "Alarm Status"; description = "0 = No Alarm. 1 = Alarm. "; break;
                    case MazakVariable.alarms: name = "Alarms"; description = "The list of active alarm numbers and descriptions reported by the control. "; break;
                    // The parameter the description refers to is not part of the entry; only the
                    // name and description are stored.
                    case MazakVariable.common_variable: name = "Common Variable"; description = "The value of the common variable given as parameter. "; break;
                    case MazakVariable.cycle_status: name = "Cycle Status"; description = "0 = Idle. 1 = Cycling. "; break;
                    case MazakVariable.emergency_status: name = "Emergency Status"; description = "Whether or not the machine is in Emergency Stop."; break;
                    case MazakVariable.feed_hold: name = "Feed Hold"; description = "Whether or not the machine is in feed hold."; break;
                    case MazakVariable.feedrate_override: name = "Feed Rate Override"; description = "The active feed rate override setting as a percentage. "; break;
                    // The key "mode" is shown to users as "Mode Selection".
                    case MazakVariable.mode: name = "Mode Selection"; description = "The current setting for the mode selection."; break;
                    case MazakVariable.optional_stop: name = "Optional Stop (M1)"; description = "The program has stopped due to an M1 code."; break;
                    case MazakVariable.part_count: name = "Part Count"; description = "The part count reported by the control. "; break;
                    case MazakVariable.part_number_fep: name = "Part Number FEP"; description = "The part number taken from the executing program. "; break;
                    case MazakVariable.part_number_fmp: name = "Part Number FMP"; description = "The part number taken from the main program. "; break;
                    case MazakVariable.path_feed_rate: name = "Path Feed Rate"; description = "Relevant feed rate information for the current path."; break;
                    case MazakVariable.program_comment: name = "Program Comment"; description = "The comment of the program currently in the control."; break;
                    case MazakVariable.program_executing: name = "Program Executing"; description = "The program, main or sub, currently executing in the control."; break;
                    case MazakVariable.program_main: name = "Main Program"; description = "The main program currently in the control."; break;
                    case MazakVariable.program_stop: name = "Program Stop (M0)"; description = "The program has stopped due to an M0 code."; break;
                    case MazakVariable.rapid_override: name = "Rapid Override"; description = "The percentage of the rapid traverse override."; break;
                    case MazakVariable.spindle_load: name = "Spindle Load {}"; description = "Spindle Load of the specified spindle."; break;
                    case MazakVariable.spindle_override: name = "Spindle Override {}"; description = "The active spindle override setting as a percentage. "; break;
                    case MazakVariable.spindle_speed: name = "Spindle Speed {}"; description = "Relevant spindle speed information of the specified spindle. "; break;
                    // The key "tool_number" is shown as "Active Tool", the same display name the
                    // Heidenhain and Siemens methods give their active_tool entries.
                    case MazakVariable.tool_number: name = "Active Tool"; description = "The active tool number reported by the control. "; break;

                    // *** REFERENCE VALUES ***

                    case MazakVariable.CYCLING: name = "Cycling"; description = "A constant referencing the In Cycle status (1). "; isRefVariable = true; break;
                    case MazakVariable.IDLE: name = "Idle"; description = "A constant referencing the not In Cycle status (0). "; isRefVariable = true; break;
                    case MazakVariable.STATUS_SETUP: name = "Setup"; description = "A constant referencing the Setup status (1). "; isRefVariable = true; break;
                    case MazakVariable.STATUS_STOPPED: name = "Stopped"; description = "A constant referencing the Stopped status (2). "; isRefVariable = true; break;
                }

                // A prev_ member is listed only when its live partner's case set a name.
                if (!string.IsNullOrEmpty(name))
                {
                    // The decoration happens after the switch, so the shared case text stays plain
                    // for the live member and changes only for the previous one.
                    if (isPrevious)
                    {
                        // For example, prev_spindle_speed gets "Spindle Speed {} (Previous)" and
                        // the description "The previous value. Relevant spindle speed information
                        // of the specified spindle. ".
                        name += " (Previous)";
                        description = "The previous value. " + description;
                    }
                    // The key is mVar, the member's own identifier such as "prev_alarm_code", not
                    // liveVar, so the live and previous entries stay distinct by key. Type is
                    // never assigned in this method, so every Mazak entry keeps the kind the
                    // constructor gives it.
                    list.Add(new CVPLCVariable(VPLCCommunicationProvider.Mazak, mVar.ToString(), name, description, isRefVariable));
                }
            }

            // Entries come back in MazakVariable value order, each live entry and its previous
            // partner adjacent when their values are consecutive.
            return list;
        }
    }
}
