/*
 * Declares the shared enums of the DX layer: communication providers and their roles, connection
 * setting keys, startup types, connection states, subscription events, command requests, variable
 * sets per source (system, Siemens, Vericut, script, SRC, SRCE, PCSDB), Predator data types, read
 * and write function types, SRC TCP setting groups and protocols. None of them holds logic; their
 * meaning lies in names and numbers. Since most values are implicit, inserting a member renumbers
 * every later member of that enum.
 */
using Elleza.IXRORIO.Core;
using System.ComponentModel;

namespace Elleza.DX.Common
{
    /// <summary>
    /// Values are mostly implicit, counting up from the last explicit one: NONE 0 through SRC 4,
    /// then explicit anchors reset the count. Any integer stored or compared for a provider
    /// therefore depends on the member order inside each implicit run.
    /// </summary>
    public enum VPLCCommunicationProvider
    {
        NONE,

        Focas,
        MTC,
        PCSDB,
        SRC,
        /// <summary>
        /// System = 7 leaves 5 and 6 unnamed. Listener = 9 skips 8, and the members after it count
        /// on from 10, with ListenerTCP 10 up to ModbusTCP 22.
        /// </summary>
        System = 7,
        Listener = 9,
        ListenerTCP,
        ListenerSerial,
        identifier,
        DataEntry,
        EmailTarget,
        TMAC,
        Script,
        OPCUA,
        HaasNGC,
        DWM,
        SRCE,
        TeamsChannelTarget,
        ModbusTCP,
        /// <summary>
        /// DCI = 26 leaves 23–25 unnamed. Inserting a member between Listener and ModbusTCP
        /// renumbers everything up to ModbusTCP, while DCI stays at 26 and OkumaTHINC and
        /// Heidenhain stay at 27 and 28.
        /// </summary>
        DCI = 26,
        OkumaTHINC,
        Heidenhain,
        /// <summary>
        /// SiemensOPCUA = 30 skips 29, and Vericut and Mazak follow as 31 and 32.
        /// </summary>
        SiemensOPCUA = 30,
        Vericut,
        Mazak,
    }

    /// <summary>
    /// All values are implicit, from NONE = 0 to SIEMENSOPCUAOPTIONALFIELDS = 59; for example, host
    /// is 1 and timeout is 19. Names mix cases (host, IsHexMode, PLCSecurityMode,
    /// SIEMENSOPCUAAPPNAME), and Enum.Parse without ignoreCase matches only the exact spelling.
    /// </summary>
    public enum VPLCConnectionKey
    {
        NONE,

        host,
        port,
        initialcatalog,
        datasource,
        userid,
        password,
        databasetype,
        machineid,
        cycleendtimeout,
        pmcstartaddress,
        pmcendaddress,
        fanucseriestype,
        fanucaddressdatatype,
        fanucaddressidcode,
        fanucaddressbit,
        name,
        appendstring,
        terminationstring,
        timeout,
        IsHexMode,
        deviceid,
        devicename,
        cnctype,
        protocol,
        route,
        username,
        uri,
        securitylevel,
        securitymode,
        securitypolicyuri,
        transportprofileuri,
        useridentitytokens,
        servercertificate,
        applicationname,
        applicationtype,
        applicationuri,
        gatewayserveruri,
        producturi,
        /// <summary>
        /// The PLC- and AA-prefixed keys take 39 to 45, between producturi at 38 and the
        /// SIEMENSOPCUA keys, which start at 46.
        /// </summary>
        PLCSecurityMode,
        PLCSecurityPolicyId,
        PLCRequestedSecurityPolicy,
        PLCEndpointDescription,
        PLCEndpointPassword,
        AAUse,
        AAPassword,
        SIEMENSOPCUASWLGCLOCATION,
        SIEMENSOPCUAAPPNAME,
        SIEMENSOPCUASERVERURI,
        SIEMENSOPCUAAPPURI,
        SIEMENSOPCUASERVERDISCOVERYURL,
        SIEMENSOPCUATRUSTEDCERTLOCATION,
        SIEMENSOPCUATRUSTEDISSUERCERTLOCATION,
        SIEMENSOPCUATRUSTLIST,
        SIEMENSOPCUAREJECTLIST,
        SIEMENSOPCUAMESSAGESL,
        SIEMENSOPCUALOADTYPES,
        SIEMENSOPCUASTRUCTUREDTYPES,
        SIEMENSOPCUAENUMERATEDTYPES,
        SIEMENSOPCUAOPTIONALFIELDS
    }

    /// <summary>
    /// TargetAndSource (3) equals Target | Source (1 | 2) numerically. The enum isn't marked
    /// [Flags], so ToString of 3 gives TargetAndSource, and HasFlag checks work only because of
    /// that arithmetic.
    /// </summary>
    public enum VPLCCommunicationProviderRole
    {
        NONE,

        Target,
        Source,
        TargetAndSource
    }

    /// <summary>
    /// Every member except NONE carries a ResourceKey. Disabled uses "Status.Disabled" rather than
    /// its own name, so a lookup built from the member name would not match that key.
    /// </summary>
    public enum VPLCStartupType
    {
        NONE,

        [ResourceKey("Automatic")]
        Automatic,

        [ResourceKey("Manual")]
        Manual,

        [ResourceKey("Status.Disabled")]
        Disabled,

        [ResourceKey("AutomaticRestart")]
        AutomaticRestart
    }

    /// <summary>
    /// Members after NONE are declared alphabetically, so their numbers (Closed 1 through Opening
    /// 6) don't follow any lifecycle order. Comparisons with &lt; or &gt; carry no meaning, e.g.
    /// Faulted (4) &lt; Opened (5).
    /// </summary>
    public enum VPLCCommunicationState
    {
        NONE,

        Closed,
        Closing,
        Created,
        Faulted,
        Opened,
        Opening,
    }

    /// <summary>
    /// Values run from NONE 0 to Verbose 7 with no [Flags] marker. OR-ing members gives another
    /// member rather than a combination: Error | Info is 1 | 4 = 5, which is Polling.
    /// </summary>
    public enum VPLCSubscriptionEvent
    {
        NONE,

        Error,
        CommandStateChange,
        Expression,
        Info,
        Polling,
        Message,
        Verbose
    }

    /// <summary>
    /// Start is 1, StartAll 2, Stop 3, StopAll 4 and StopStart 5, and an unset request is NONE (0).
    /// </summary>
    public enum VPLCCommandRequest
    {
        NONE,

        Start,
        StartAll,
        Stop,
        StopAll,
        StopStart
    }

    /// <summary>
    /// Time is 1, and an unset value is NONE (0).
    /// </summary>
    public enum SystemVariable 
    {    
        NONE,
        Time
    }

    /// <summary>
    /// NONE is -1, so active_tool (0) is the default value. Each current member from active_tool to
    /// variable (0–26) has a prev_ twin in the same order exactly 27 higher, e.g. part_count 16 and
    /// prev_part_count 43. Adding a member to one block but not the other breaks that offset.
    /// </summary>
    public enum SiemensVariable
    {
        NONE = -1,
        active_tool,
        alarm_code,
        alarm_status,
        alarms,
        axis_feed_rate,
        connect_time,
        connected_time,
        coolant,
        current_block,
        cycle_status,
        dry_run,
        emergency_status,
        feed_hold_status,
        feedrate_override,
        mode_selection,
        optional_stop,
        part_count,
        path_feedrate,
        program_filename,
        program_filename_executing,
        program_stop,
        rapid_override,
        single_block_status,
        spindle_load_meter_percent,
        spindle_override,
        spindle_speed,
        variable,
        prev_active_tool,
        prev_alarm_code,
        prev_alarm_status,
        prev_alarms,
        prev_axis_feed_rate,
        prev_connect_time,
        prev_connected_time,
        prev_coolant,
        prev_current_block,
        prev_cycle_status,
        prev_dry_run,
        prev_emergency_status,
        prev_feed_hold_status,
        prev_feedrate_override,
        prev_mode_selection,
        prev_optional_stop,
        prev_part_count,
        prev_path_feedrate,
        prev_program_filename,
        prev_program_filename_executing,
        prev_program_stop,
        prev_rapid_override,
        prev_single_block_status,
        prev_spindle_load_meter_percent,
        prev_spindle_override,
        prev_spindle_speed,
        prev_variable,
        /// <summary>
        /// The mode and model members follow the prev_ block, running from AUTO = 54 to
        /// IsOpcUARunning = 61.
        /// </summary>
        AUTO,
        CYCLING,
        IDLE,
        JOG,
        MDI,
        HCModelCRC,
        HCModelRev,
        IsOpcUARunning,
    }

    /// <summary>
    /// Result states and variable names share one enum. FAIL is 0 and so is the default value, and
    /// the precheck members count on from NOT_CHECKED, with precheck_status_location 3 up to
    /// prev_precheck_status_timestamp 14.
    /// </summary>
    public enum VericutVariable
    {
        NONE  = -1,

        FAIL = 0,
        PASS = 1,
        NOT_CHECKED = 2,
        precheck_status_location,
        precheck_status_nc_program,
        precheck_status_overall,
        precheck_status_parameters,
        precheck_status_work_offsets,
        precheck_status_time,
        precheck_status_timestamp,
        precheck_status_tool_offsets,
        precheck_status_program_number,
        precheck_status_project_file_name,
        prev_precheck_status_time,
        prev_precheck_status_timestamp
    }

    /// <summary>
    /// Only NONE (-1) is declared, so default(ScriptVariable) is an unnamed 0, and any other
    /// integer casts to an unnamed value.
    /// </summary>
    public enum ScriptVariable
    {
        NONE = -1
    }

    /// <summary>
    /// NONE is -1, so HIGH (0) is the default value. The prefix casing varies: Prev_X001 to
    /// Prev_part_count start with a capital P while prev_connect_time and later members don't, so
    /// case-sensitive name matching must use each spelling as declared.
    /// </summary>
    public enum SRCVariable
    {
        NONE = -1,

        HIGH,
        LOW,
        ALTERNATING,
        LATCHHIGH,
        LATCHLOW,
        X001,
        X002,
        X003,
        X004,
        X005,
        X006,
        X007,
        X008,
        part_count,
        connect_time,
        /// <summary>
        /// Each Prev_ member sits 10 above its current twin, e.g. X001 5 and Prev_X001 15,
        /// part_count 13 and Prev_part_count 23.
        /// </summary>
        Prev_X001,
        Prev_X002,
        Prev_X003,
        Prev_X004,
        Prev_X005,
        Prev_X006,
        Prev_X007,
        Prev_X008,
        Prev_part_count,
        prev_connect_time,
        /// <summary>
        /// CY001–CY006 take 25–30 and PY001–PY006 take 31–36, with no prev_ twins.
        /// </summary>
        CY001,
        CY002,
        CY003,
        CY004,
        CY005,
        CY006,
        PY001,
        PY002,
        PY003,
        PY004,
        PY005,
        PY006,
        /// <summary>
        /// counter_X001 is 37 and prev_counter_X001 is 45, so this block's twins are 8 apart.
        /// </summary>
        counter_X001,
        counter_X002,
        counter_X003,
        counter_X004,
        counter_X005,
        counter_X006,
        counter_X007,
        counter_X008,
        prev_counter_X001,
        prev_counter_X002,
        prev_counter_X003,
        prev_counter_X004,
        prev_counter_X005,
        prev_counter_X006,
        prev_counter_X007,
        prev_counter_X008,
        /// <summary>
        /// X101 is 53 and prev_X101 is 61. AI01 follows at 69 with prev_AI01 at 73, and integer and
        /// connected_time close the enum at 77 to 80.
        /// </summary>
        X101,
        X102,
        X103,
        X104,
        X105,
        X106,
        X107,
        X108,
        prev_X101,
        prev_X102,
        prev_X103,
        prev_X104,
        prev_X105,
        prev_X106,
        prev_X107,
        prev_X108,
        AI01,
        AI02,
        AI03,
        AI04,
        prev_AI01,
        prev_AI02,
        prev_AI03,
        prev_AI04,
        integer,
        prev_integer,
        connected_time,
        prev_connected_time
    }

    /// <summary>
    /// Unlike SRCVariable, NONE is 0 here and so is the default value, and the shared names carry
    /// different numbers: HIGH is 2 here but 0 there. Casting between the two by value is therefore
    /// wrong by name, e.g. (SRCEVariable)(int)SRCVariable.HIGH is NONE.
    /// </summary>
    public enum SRCEVariable
    {
        NONE,

        ALTERNATING,
        HIGH,
        LOW,
        LATCHHIGH,
        /// <summary>
        /// connect_time is 6, counter_1 8 and DI_1 12. Their prev_ twins sit 10 higher
        /// (prev_connect_time 16, prev_counter_1 18, prev_DI_1 22).
        /// </summary>
        connect_time,
        connected_time,
        counter_1,
        counter_2,
        counter_3,
        counter_4,
        DI_1,
        DI_2,
        DI_3,
        DI_4,
        prev_connect_time,
        prev_connected_time,
        prev_counter_1,
        prev_counter_2,
        prev_counter_3,
        prev_counter_4,
        prev_DI_1,
        prev_DI_2,
        prev_DI_3,
        prev_DI_4,
        /// <summary>
        /// ex_counter_1 is 26 and ex_DI_1 34. Their prev_ twins are 16 higher (prev_ex_counter_1
        /// 42, prev_ex_DI_1 50).
        /// </summary>
        ex_counter_1,
        ex_counter_2,
        ex_counter_3,
        ex_counter_4,
        ex_counter_5,
        ex_counter_6,
        ex_counter_7,
        ex_counter_8,
        ex_DI_1,
        ex_DI_2,
        ex_DI_3,
        ex_DI_4,
        ex_DI_5,
        ex_DI_6,
        ex_DI_7,
        ex_DI_8,
        prev_ex_counter_1,
        prev_ex_counter_2,
        prev_ex_counter_3,
        prev_ex_counter_4,
        prev_ex_counter_5,
        prev_ex_counter_6,
        prev_ex_counter_7,
        prev_ex_counter_8,
        prev_ex_DI_1,
        prev_ex_DI_2,
        prev_ex_DI_3,
        prev_ex_DI_4,
        prev_ex_DI_5,
        prev_ex_DI_6,
        prev_ex_DI_7,
        prev_ex_DI_8,
        /// <summary>
        /// Each analog channel takes five consecutive members (value, avg, min, max, stddev), so
        /// AI_AD1 is 58 and AI_AD2 is 63. Every prev_ analog member is 40 above its twin, e.g.
        /// prev_AI_AD1 98 and prev_ex_AI_CH1 118.
        /// </summary>
        AI_AD1,
        AI_AD1_avg,
        AI_AD1_min,
        AI_AD1_max,
        AI_AD1_stddev,
        AI_AD2,
        AI_AD2_avg,
        AI_AD2_min,
        AI_AD2_max,
        AI_AD2_stddev,
        AI_AD3,
        AI_AD3_avg,
        AI_AD3_min,
        AI_AD3_max,
        AI_AD3_stddev,
        AI_AD4,
        AI_AD4_avg,
        AI_AD4_min,
        AI_AD4_max,
        AI_AD4_stddev,
        ex_AI_CH1,
        ex_AI_CH1_avg,
        ex_AI_CH1_min,
        ex_AI_CH1_max,
        ex_AI_CH1_stddev,
        ex_AI_CH2,
        ex_AI_CH2_avg,
        ex_AI_CH2_min,
        ex_AI_CH2_max,
        ex_AI_CH2_stddev,
        ex_AI_CH3,
        ex_AI_CH3_avg,
        ex_AI_CH3_min,
        ex_AI_CH3_max,
        ex_AI_CH3_stddev,
        ex_AI_CH4,
        ex_AI_CH4_avg,
        ex_AI_CH4_min,
        ex_AI_CH4_max,
        ex_AI_CH4_stddev,
        prev_AI_AD1,
        prev_AI_AD1_avg,
        prev_AI_AD1_min,
        prev_AI_AD1_max,
        prev_AI_AD1_stddev,
        prev_AI_AD2,
        prev_AI_AD2_avg,
        prev_AI_AD2_min,
        prev_AI_AD2_max,
        prev_AI_AD2_stddev,
        prev_AI_AD3,
        prev_AI_AD3_avg,
        prev_AI_AD3_min,
        prev_AI_AD3_max,
        prev_AI_AD3_stddev,
        prev_AI_AD4,
        prev_AI_AD4_avg,
        prev_AI_AD4_min,
        prev_AI_AD4_max,
        prev_AI_AD4_stddev,
        prev_ex_AI_CH1,
        prev_ex_AI_CH1_avg,
        prev_ex_AI_CH1_min,
        prev_ex_AI_CH1_max,
        prev_ex_AI_CH1_stddev,
        prev_ex_AI_CH2,
        prev_ex_AI_CH2_avg,
        prev_ex_AI_CH2_min,
        prev_ex_AI_CH2_max,
        prev_ex_AI_CH2_stddev,
        prev_ex_AI_CH3,
        prev_ex_AI_CH3_avg,
        prev_ex_AI_CH3_min,
        prev_ex_AI_CH3_max,
        prev_ex_AI_CH3_stddev,
        prev_ex_AI_CH4,
        prev_ex_AI_CH4_avg,
        prev_ex_AI_CH4_min,
        prev_ex_AI_CH4_max,
        prev_ex_AI_CH4_stddev,
        /// <summary>
        /// The Y members take 138 to 149, three per output number.
        /// </summary>
        Y1h,
        Y1l,
        Y1p,
        Y2h,
        Y2l,
        Y2p,
        Y3h,
        Y3l,
        Y3p,
        Y4h,
        Y4l,
        Y4p,

        /// <summary>
        /// The blank line above doesn't affect numbering: AD1I_4_20_mA_DirectionValue continues at
        /// 150. Each AD and CH group has four members, and Status_Running ends the enum at 196.
        /// </summary>
        AD1I_4_20_mA_DirectionValue,
        AD1I_4_20_mA_FeedbackValue,
        AD1I_4_20_mA_ScaledValue,
        AD1I_4_20_mA_StatusValue,
        AD2I_4_20_mA_DirectionValue,
        AD2I_4_20_mA_FeedbackValue,
        AD2I_4_20_mA_ScaledValue,
        AD2I_4_20_mA_StatusValue,
        AD3I_0_20_mA_DirectionValue,
        AD3I_0_20_mA_FeedbackValue,
        AD3I_0_20_mA_ScaledValue,
        AD3I_0_20_mA_StatusValue,
        AD4I_0_20_mA_DirectionValue,
        AD4I_0_20_mA_FeedbackValue,
        AD4I_0_20_mA_ScaledValue,
        AD4I_0_20_mA_StatusValue,
        CH1_DirectionValue,
        CH1_FeedbackValue,
        CH1_ScaledValue,
        CH1_StatusValue,
        CH2_DirectionValue,
        CH2_FeedbackValue,
        CH2_ScaledValue,
        CH2_StatusValue,
        CH3_DirectionValue,
        CH3_FeedbackValue,
        CH3_ScaledValue,
        CH3_StatusValue,
        CH4_DirectionValue,
        CH4_FeedbackValue,
        CH4_ScaledValue,
        CH4_StatusValue,
        Direction_Status,
        Feedback_Status,
        Input1_ChangeMode_DirectionForced,
        Input1_ChangeMode_FeedbackForced,
        Input1_ChangeMode_InputMode,
        Input2_ChangeMode_DirectionForced,
        Input2_ChangeMode_FeedbackForced,
        Input2_ChangeMode_InputMode,
        Input3_ChangeMode_DirectionForced,
        Input3_ChangeMode_FeedbackForced,
        Input3_ChangeMode_InputMode,
        Input4_ChangeMode_DirectionForced,
        Input4_ChangeMode_FeedbackForced,
        Input4_ChangeMode_InputMode,
        Status_Running

    }

    /// <summary>
    /// NONE is -1, so general_equipment_status (0) is the default value. In the opening block each
    /// prev_ member directly follows its current one, one apart, from general_equipment_status 0/1
    /// to cycle_status_code_time 14/15.
    /// </summary>
    public enum PCSDBVariable
    {
        NONE = -1,

        general_equipment_status,
        prev_general_equipment_status,
        current_cycle_status_code,
        prev_current_cycle_status_code,
        current_cycle_status_description,
        prev_current_cycle_status_description,
        has_cycle_status_code,
        prev_has_cycle_status_code,
        general_equipment_status_time,
        prev_general_equipment_status_time,
        specific_equipment_status_time,
        prev_specific_equipment_status_time,
        current_cycle_status_code_time,
        prev_current_cycle_status_code_time,
        cycle_status_code_time,
        prev_cycle_status_code_time,
        /// <summary>
        /// The send_ members take 16 to 30 and the SI_ members 31 to 36, none with prev_ twins.
        /// </summary>
        send_start_cycle,
        send_start_cycle_historical,
        send_end_cycle,
        send_end_cycle_historical,
        send_planned_DT_start,
        send_planned_DT_start_historical,
        send_planned_DT_end,
        send_planned_DT_end_historical,
        send_planned_DT_end_any,
        send_unplanned_DT_start,
        send_unplanned_DT_start_historical,
        send_unplanned_DT_end,
        send_unplanned_DT_end_historical,
        send_unplanned_DT_end_any,
        send_DT_end_any,
        SI_Cycle_Start,
        SI_Cycle_End,
        SI_Planned_DT_Start,
        SI_Planned_DT_End,
        SI_Unplanned_DT_Start,
        SI_Unplanned_DT_End,
        current_pdt_status_code,
        prev_current_pdt_status_code,
        current_pdt_status_description,
        prev_current_pdt_status_description,
        current_updt_status_code,
        prev_current_updt_status_code,
        current_updt_status_description,
        prev_current_updt_status_description,
        current_pdt_status_code_time,
        prev_current_pdt_status_code_time,
        current_updt_status_code_time,
        prev_current_updt_status_code_time,
        pdt_status_code_time,
        prev_pdt_status_code_time,
        updt_status_code_time,
        prev_updt_status_code_time,
        current_time,
        current_timestamp,
        in_shift,
        prev_in_shift,
        active_shift,
        prev_active_shift,
        in_shift_break,
        prev_in_shift_break,
        shift_break_DT_identifier,
        prev_shift_break_DT_identifier,
        shift_break_DT_name,
        prev_shift_break_DT_name,
        /// <summary>
        /// Here the prev_ members are grouped after the send_ ones rather than placed next to their
        /// twins, e.g. custom_variable_value is 65 and prev_custom_variable_value 72.
        /// </summary>
        custom_variable_value,
        custom_variable_time,
        custom_variable_indicator,
        send_custom_variable_value,
        send_custom_variable_indicator,
        send_save_custom_variable_value,
        send_save_custom_variable_indicator,
        prev_custom_variable_value,
        prev_custom_variable_time,
        prev_custom_variable_indicator,
        send_part_start,
        send_part_start_historical,
        send_part_end,
        send_part_end_historical,
        send_add_good_part,
        send_subtract_good_part,
        PI_part_start,
        PI_part_end,
        PCI_add_good_part,
        PCI_subtract_good_part,
        current_part_number,
        prev_current_part_number,
        current_part_number_time,
        prev_current_part_number_time,
        send_scrap_start,
        send_scrap_end,
        send_add_scrap_part,
        send_subtract_scrap_part,
        PCI_add_scrap_part,
        PCI_subtract_scrap_part,
        Planned_Downtime,
        Unplanned_Downtime,
        /// <summary>
        /// Names shared with SiemensVariable don't share numbers: CYCLING is 97 here but 55 there,
        /// and alarms is 104 here but 3 there.
        /// </summary>
        CYCLING,
        UNKNOWN_DOWNTIME,
        send_all_tmac_dataitems,
        plant,
        ideal_setup_time,
        ideal_cycle_time,
        ideal_operation_time,
        alarms,
        prev_alarms,
        send_alarms,
        send_data,
        send_data_hs,
        send_user_start,
        send_user_end,
        UI_user_start,
        UI_user_end,
        current_logged_on_user,
        prev_current_logged_on_user,
        user_logged_on_time,
        prev_user_logged_on_time,
        pph_plan,
        pph_percent,
        send_custom_command_notes,
        equipment_status_notes,
        prev_equipment_status_notes,
        scrap_part_notes,
        prev_scrap_part_notes,
        custom_command_notes,
        prev_custom_command_notes,
        /// <summary>
        /// IS_EMPTY is 126. The list runs on without gaps to GenericSPOutputNumericValue at 176, so
        /// appending after it is the only change that keeps existing values.
        /// </summary>
        IS_EMPTY,
        WI_wo_start,
        WI_wo_end,
        WI_wo_closed,
        WI_wo_build_qty,
        WI_wo_confirmed_part_counts,
        current_work_order,
        prev_current_work_order,
        current_wo_operation,
        prev_current_wo_operation,
        wo_build_qty,
        send_wo_part_op_start,
        send_wo_start,
        send_wo_end,
        send_wo_closed,
        send_wo_build_qty,
        send_wo_confirmed_part_counts,
        ideal_setup_time_update,
        ideal_cycle_time_update,
        ideal_operation_time_update,
        connectivity,
        prev_connectivity,
        send_connectivity_start,
        send_connectivity_end,
        send_odi_flash,
        current_odi_flashing,
        scheduled_planned_downtime_code,
        prev_scheduled_planned_downtime_code,
        in_scheduled_downtime,
        prev_in_scheduled_downtime,
        constant,
        connectivity_status,
        prev_connectivity_status,
        poll_count,
        current_program_number,
        prev_current_program_number,
        send_program_number_start,
        send_program_start_historical,
        send_program_number_end,
        send_program_end_historical,
        unknown_downtime_start_time,
        part_number_active,
        work_order_active,
        user_active,
        PG_START,
        PG_END,
        PartSpecificStart,
        PartSpecificEnd,
        GenericSPOutputString,
        GenericSPOutputDateTime,
        GenericSPOutputNumericValue,
    }

    /// <summary>
    /// Department is 1, Location 2, Group 3 and Machine 4, and an unset value is NONE (0).
    /// </summary>
    public enum PredatorDataType
    {
        NONE,

        Department,
        Location,
        Group,
        Machine
    }

    /// <summary>
    /// The implicit values 1 to 4 equal the standard Modbus function codes for these same reads
    /// (0x01 Read Coils to 0x04 Read Input Registers). Each member also carries Description text.
    /// </summary>
    public enum ReadFunctionTypes
    {
        [Description("NONE")]
        NONE,

        [Description("Read Coils")]
        ReadCoils,

        [Description("Read Discrete Inputs")]
        ReadDiscreteInputs,

        [Description("Read Holding Registers")]
        ReadHoldingRegisters,

        [Description("Read Input Registers")]
        ReadInputRegisters
    }

    /// <summary>
    /// WriteCoil is 1 and WriteRegister 2. These are positions only and don't equal the Modbus
    /// single-write function codes, which are 5 and 6.
    /// </summary>
    public enum WriteFunctionTypes
    {
        NONE,

        WriteCoil,
        WriteRegister
    }

    /// <summary>
    /// Both values are explicit and no member is 0, so default(SRCTCPSettingNames) is an unnamed
    /// value.
    /// </summary>
    public enum SRCTCPSettingNames
    {
        ConnectionSettings = 1,
        SRCProperties = 2
    }

    /// <summary>
    /// A separate type from Elleza.DX.Common.Dornier.SupportedProtocol, which has only None and
    /// Dornier. Values 0 and 1 line up between the two, so a cast keeps the name, but casting DCI
    /// (2) to the other enum gives an unnamed value.
    /// </summary>
    public enum SupportedProtocol
    {
        None = 0,
        Dornier = 1,
        DCI = 2
    }
}
