/*
 * Defines the integer-valued enumerations the DX common code shares: variable catalogues for CARON
 * TMAC, Dornier, FOCAS, Haas NGC, HEIDENHAIN, MTConnect, OPC UA, Mazak, Okuma and the TCP and data
 * listeners, plus Mazak and FANUC unit, type and mode kinds, command kinds, mappings and
 * onboarding providers. In most variable catalogues a current item and a prev_ item share one
 * quantity, with some single members such as CYCLING or mode names. The NONE sentinel is -1 in
 * some enums and 0 in others, so no caller can assume one sentinel value. The enums carry no
 * logic; the only extra data is DescriptionAttribute display text and MinValue/MaxValue range
 * attributes.
 */
namespace Elleza.DX.Common {
    
    
    /// <summary>
    /// Members take implicit values from 0 in declaration order: None 0, Both 1,
    /// EquipmentStatusEventOnly 2, ActiveRecord 3. Inserting a member above ActiveRecord would
    /// renumber it, so any integer already stored for these names would then map to a different
    /// member.
    /// </summary>
    public enum ByPassEquipmentStatusNotes {
        
        None,
        
        Both,
        
        EquipmentStatusEventOnly,
        
        ActiveRecord,
    }
    
    /// <summary>Variable of CARON TMAC</summary>
    public enum CaronTMACVariable {
        
        /// <summary>
        /// NONE is -1, so default(CaronTMACVariable), which is 0, is all_dataitems rather than
        /// NONE, and a field that is never assigned reads as a real item. Values run without gaps
        /// from 0 to 46.
        /// </summary>
        NONE = -1,
        
        all_dataitems = 0,
        
        alarm_state = 1,
        
        monitor_state = 2,
        
        expired_tools = 3,
        
        job = 4,
        
        partid = 5,
        
        /// <summary>
        /// The prev_ block 6 to 11 repeats items 0 to 5 in the same order at an offset of 6:
        /// all_dataitems 0 pairs with 6, and partid 5 pairs with 11.
        /// </summary>
        prev_all_dataitems = 6,
        
        prev_alarm_state = 7,
        
        prev_monitor_state = 8,
        
        prev_expired_tools = 9,
        
        prev_job = 10,
        
        prev_partid = 11,
        
        alarm_state_time = 12,
        
        monitor_state_time = 13,
        
        /// <summary>
        /// Later pairs sit next to each other instead: connect_time 14 with prev_connect_time 15,
        /// and connected_time 28 with prev_connected_time 29. No single offset therefore finds
        /// every prev_ item.
        /// </summary>
        connect_time = 14,
        
        prev_connect_time = 15,
        
        /// <summary>
        /// Values 16 to 27 are single members, and none of them has a prev_ counterpart.
        /// </summary>
        no_alarm = 16,
        
        soft_alarm = 17,
        
        extreme_alarm = 18,
        
        idle = 19,
        
        monitor = 20,
        
        learn = 21,
        
        adaptive = 22,
        
        calibrate = 23,
        
        delay = 24,
        
        disabled = 25,
        
        comm_error = 26,
        
        monitor_hold = 27,
        
        connected_time = 28,
        
        prev_connected_time = 29,
        
        Machine_status = 30,
        
        tmchyd = 31,
        
        tmchyt = 32,
        
        tmchyt2 = 33,
        
        tmchyd2 = 34,
        
        /// <summary>
        /// The four _default members 35 to 38 follow items 31 to 34 in the same name order (tmchyd,
        /// tmchyt, tmchyt2, tmchyd2), each at +4: tmchyd 31 pairs with tmchyd_default 35. tmchyt3
        /// to tmchyt10 (39 to 46) have no _default member.
        /// </summary>
        tmchyd_default = 35,
        
        tmchyt_default = 36,
        
        tmchyt2_default = 37,
        
        tmchyd2_default = 38,
        
        tmchyt3 = 39,
        
        tmchyt4 = 40,
        
        tmchyt5 = 41,
        
        tmchyt6 = 42,
        
        tmchyt7 = 43,
        
        tmchyt8 = 44,
        
        tmchyt9 = 45,
        
        tmchyt10 = 46,
    }
    
    /// <summary>
    /// Numbering starts at 1 and no member has 0, so default(CommandTypes) is an unnamed value:
    /// Enum.IsDefined returns false for it and ToString gives "0". Values 1 to 3 are the three
    /// equipment status kinds, and 5 and 6 are the two part count kinds.
    /// </summary>
    public enum CommandTypes {
        
        Equipment_Status_Cycle = 1,
        
        Equipment_Status_Planned_Downtime = 2,
        
        Equipment_Status_Unplanned_Downtime = 3,
        
        Part_Number = 4,
        
        Part_Count_Good_Part = 5,
        
        Part_Count_Scrap_Part = 6,
        
        Custom_Command = 7,
        
        User = 8,
    }
    
    /// <summary>
    /// NONE is -1 and the other members run 0 to 8 with no gaps, so default(DataListenerVariable)
    /// is data, not NONE. Unlike the controller catalogues, no member here has a prev_ counterpart.
    /// </summary>
    public enum DataListenerVariable {
        
        NONE = -1,
        
        data = 0,
        
        equipment_status_notes_data = 1,
        
        scrap_part_notes_data = 2,
        
        custom_command_notes_data = 3,
        
        IS_EMPTY = 4,
        
        Equipment = 5,
        
        BarcodeString = 6,
        
        FromBarcodeUntilCharacterInString = 7,
        
        RFIDString = 8,
    }
    
    /// <summary>Variable of Mikron Dornier</summary>
    public enum DornierVariable {
        
        /// <summary>
        /// Here NONE is 0, so default(DornierVariable) is NONE, unlike the catalogues that use -1.
        /// Current and prev_ items alternate from 1 to 14, with the current item on the odd value:
        /// cycle_status 1 with 2, and connected_time 13 with 14.
        /// </summary>
        NONE = 0,
        
        cycle_status = 1,
        
        prev_cycle_status = 2,
        
        stop_code = 3,
        
        prev_stop_code = 4,
        
        stop_description = 5,
        
        prev_stop_description = 6,
        
        loom_speed = 7,
        
        prev_loom_speed = 8,
        
        pick_counter = 9,
        
        prev_pick_counter = 10,
        
        piece_length = 11,
        
        prev_piece_length = 12,
        
        connected_time = 13,
        
        prev_connected_time = 14,
        
        /// <summary>
        /// CYCLING 15 and IDLE 16 end the list and have no prev_ member.
        /// </summary>
        CYCLING = 15,
        
        IDLE = 16,
    }
    
    /// <summary>Variable of FOCAS(FANUC)</summary>
    public enum FocasVariable {
        
        /// <summary>
        /// NONE is 0. Pairs run current-then-prev_ from 1 to 32, with the current item on the odd
        /// value: spindle_speed 1 with prev_spindle_speed 2, and feed_hold_status 31 with 32.
        /// </summary>
        NONE = 0,
        
        spindle_speed = 1,
        
        prev_spindle_speed = 2,
        
        spindle_1_load_meter = 3,
        
        prev_spindle_1_load_meter = 4,
        
        spindle_2_load_meter = 5,
        
        prev_spindle_2_load_meter = 6,
        
        spindle_3_load_meter = 7,
        
        prev_spindle_3_load_meter = 8,
        
        spindle_4_load_meter = 9,
        
        prev_spindle_4_load_meter = 10,
        
        /// <summary>
        /// spindle_load_meter 11 is a member of its own, separate from the numbered spindle_1 to
        /// spindle_4 load meters (3 to 10) and from spindle_load_meter_percent 92.
        /// </summary>
        spindle_load_meter = 11,
        
        prev_spindle_load_meter = 12,
        
        cycle_status = 13,
        
        prev_cycle_status = 14,
        
        program_number = 15,
        
        prev_program_number = 16,
        
        program_number_executing = 17,
        
        prev_program_number_executing = 18,
        
        program_filename = 19,
        
        prev_program_filename = 20,
        
        program_filename_executing = 21,
        
        prev_program_filename_executing = 22,
        
        alarm_status = 23,
        
        prev_alarm_status = 24,
        
        axis_feed_rate = 25,
        
        prev_axis_feed_rate = 26,
        
        part_count = 27,
        
        prev_part_count = 28,
        
        single_block_status = 29,
        
        prev_single_block_status = 30,
        
        feed_hold_status = 31,
        
        prev_feed_hold_status = 32,
        
        /// <summary>
        /// Values 33 to 36 are four single members, so the next pair, pmc_address_value 37 with
        /// prev_pmc_address_value 38, again starts on an odd value.
        /// </summary>
        CYCLING = 33,
        
        IDLE = 34,
        
        send_on_bit = 35,
        
        send_off_bit = 36,
        
        pmc_address_value = 37,
        
        prev_pmc_address_value = 38,
        
        /// <summary>
        /// The three singles 39 to 41 flip the parity: from alarm_code 42 with prev_alarm_code 43
        /// onward, the current item sits on an even value. Code must not find a prev_ item by
        /// testing whether a number is odd or even.
        /// </summary>
        nc_downtime_code = 39,
        
        has_nc_downtime_code = 40,
        
        pmc_address_bit_value = 41,
        
        alarm_code = 42,
        
        prev_alarm_code = 43,
        
        alarm_detail = 44,
        
        prev_alarm_detail = 45,
        
        alarms = 46,
        
        prev_alarms = 47,
        
        spindle_override = 48,
        
        prev_spindle_override = 49,
        
        feedrate_override = 50,
        
        prev_feedrate_override = 51,
        
        active_tool = 52,
        
        prev_active_tool = 53,
        
        mode_selection = 54,
        
        prev_mode_selection = 55,
        
        emergency_status = 56,
        
        prev_emergency_status = 57,
        
        rapid_override = 58,
        
        prev_rapid_override = 59,
        
        program_stop = 60,
        
        prev_program_stop = 61,
        
        optional_stop = 62,
        
        prev_optional_stop = 63,
        
        macro_variable = 64,
        
        prev_macro_variable = 65,
        
        pmacro_variable = 66,
        
        prev_pmacro_variable = 67,
        
        part_number = 68,
        
        prev_part_number = 69,
        
        part_number_fmp = 70,
        
        prev_part_number_fmp = 71,
        
        part_number_fep = 72,
        
        prev_part_number_fep = 73,
        
        comments = 74,
        
        prev_comments = 75,
        
        /// <summary>
        /// MDI, MEM, EDIT and JOG (76 to 79) are single members between pairs, and the pairs after
        /// them, such as connect_time 80 with 81, still start on even values.
        /// </summary>
        MDI = 76,
        
        MEM = 77,
        
        EDIT = 78,
        
        JOG = 79,
        
        connect_time = 80,
        
        prev_connect_time = 81,
        
        current_block = 82,
        
        prev_current_block = 83,
        
        connected_time = 84,
        
        prev_connected_time = 85,
        
        current_block_rln = 86,
        
        prev_current_block_rln = 87,
        
        /// <summary>
        /// title_info, sys_info, send_macro_variable and max_paths (88 to 91) have no prev_ member;
        /// pairs resume at spindle_load_meter_percent 92 with 93.
        /// </summary>
        title_info = 88,
        
        sys_info = 89,
        
        send_macro_variable = 90,
        
        max_paths = 91,
        
        spindle_load_meter_percent = 92,
        
        prev_spindle_load_meter_percent = 93,
        
        current_line_number = 94,
        
        prev_current_line_number = 95,
        
        auto_status = 96,
        
        prev_auto_status = 97,
        
        path_feed_rate = 98,
        
        prev_path_feed_rate = 99,
        
        /// <summary>
        /// The four bit members 100 to 103 close the list with no prev_ members, so a member
        /// appended after CornerTurnBitOn leaves every existing value unchanged.
        /// </summary>
        CoolantBitOff = 100,
        
        CoolantBitOn = 101,
        
        CornerRetractBitOn = 102,
        
        CornerTurnBitOn = 103,
    }
    
    /// <summary>
    /// Implicit values are mm 0, inch 1 and degree 2, with no NONE member, so the default is mm.
    /// MazakPositionUnit uses the same numbers 0 to 2 but names the third deg, so converting
    /// between the two by name fails for that member, while an integer cast maps it.
    /// </summary>
    public enum FocasPositionUnit {
        
        mm,
        
        inch,
        
        degree,
    }
    
    /// <summary>
    /// Only NONE has an explicit value, and each later member takes the previous value plus one, so
    /// Byte is 0, Word is 1 and Long is 2. default(FanucAddressDataType) is therefore Byte, not
    /// NONE.
    /// </summary>
    public enum FanucAddressDataType {
        
        NONE = -1,
        
        Byte,
        
        Word,
        
        Long,
    }
    
    /// <summary>
    /// CNC is 0 and PMC is 1, so a field of this type that is never assigned reads as CNC.
    /// </summary>
    public enum FocasFunctionType {
        
        CNC,
        
        PMC,
    }
    
    /// <summary>Variable of HaasNGC</summary>
    public enum HaasNGCVariable {
        
        /// <summary>
        /// NONE is -1, so the default is availability (0). Pairs start on even values: availability
        /// 0 with prev_availability 1, up to connected_time 28 with 29.
        /// </summary>
        NONE = -1,
        
        availability = 0,
        
        prev_availability = 1,
        
        controller_mode = 2,
        
        prev_controller_mode = 3,
        
        cycle_status = 4,
        
        prev_cycle_status = 5,
        
        program_number = 6,
        
        prev_program_number = 7,
        
        part_count_1 = 8,
        
        prev_part_count_1 = 9,
        
        part_count_2 = 10,
        
        prev_part_count_2 = 11,
        
        estop = 12,
        
        prev_estop = 13,
        
        rapid_override = 14,
        
        prev_rapid_override = 15,
        
        feedrate_override = 16,
        
        prev_feedrate_override = 17,
        
        spindle_speed = 18,
        
        prev_spindle_speed = 19,
        
        spindle_override = 20,
        
        prev_spindle_override = 21,
        
        macro_variable_1 = 22,
        
        prev_macro_variable_1 = 23,
        
        macro_variable_2 = 24,
        
        prev_macro_variable_2 = 25,
        
        connect_time = 26,
        
        prev_connect_time = 27,
        
        connected_time = 28,
        
        prev_connected_time = 29,
        
        /// <summary>
        /// CYCLING 30 has no prev_ member and breaks the even start, so the alarm pairs after it
        /// begin on odd values: alarm_code 31 with 32, and alarms 35 with 36.
        /// </summary>
        CYCLING = 30,
        
        alarm_code = 31,
        
        prev_alarm_code = 32,
        
        alarm_detail = 33,
        
        prev_alarm_detail = 34,
        
        alarms = 35,
        
        prev_alarms = 36,
    }
    
    /// <summary>Variable of HEIDENHAIN</summary>
    public enum HeidenhainVariable {
        
        /// <summary>
        /// NONE is 0. Every quantity is a pair, with the current item on the odd value and prev_ at
        /// +1, from active_tool 1 with 2 through spindle_load_meter_percent 45 with 46, and no
        /// singles among them.
        /// </summary>
        NONE = 0,
        
        active_tool = 1,
        
        prev_active_tool = 2,
        
        alarm_code = 3,
        
        prev_alarm_code = 4,
        
        alarm_detail = 5,
        
        prev_alarm_detail = 6,
        
        alarm_status = 7,
        
        prev_alarm_status = 8,
        
        alarms = 9,
        
        prev_alarms = 10,
        
        connected_time = 11,
        
        prev_connected_time = 12,
        
        connect_time = 13,
        
        prev_connect_time = 14,
        
        controller_mode = 15,
        
        prev_controller_mode = 16,
        
        coolant = 17,
        
        prev_coolant = 18,
        
        current_line_number = 19,
        
        prev_current_line_number = 20,
        
        cycle_status = 21,
        
        prev_cycle_status = 22,
        
        emergency_status = 23,
        
        prev_emergency_status = 24,
        
        feedrate_override = 25,
        
        prev_feedrate_override = 26,
        
        path_feed_rate = 27,
        
        prev_path_feed_rate = 28,
        
        program_filename = 29,
        
        prev_program_filename = 30,
        
        program_filename_executing = 31,
        
        prev_program_filename_executing = 32,
        
        program_stop = 33,
        
        prev_program_stop = 34,
        
        rapid_override = 35,
        
        prev_rapid_override = 36,
        
        single_block_status = 37,
        
        prev_single_block_status = 38,
        
        spindle_override = 39,
        
        prev_spindle_override = 40,
        
        spindle_speed = 41,
        
        prev_spindle_speed = 42,
        
        current_block = 43,
        
        prev_current_block = 44,
        
        spindle_load_meter_percent = 45,
        
        prev_spindle_load_meter_percent = 46,
        
        /// <summary>
        /// Values 47 to 54 are single members placed after all pairs. Names here are shared with
        /// other catalogues but not their values: MDI is 52 here, 76 in FocasVariable, 55 in
        /// MazakVariable and 93 in OkumaVariable.
        /// </summary>
        CYCLING = 47,
        
        IDLE = 48,
        
        AUTOMATIC = 49,
        
        JOG = 50,
        
        MANUAL = 51,
        
        MDI = 52,
        
        REF_POINT = 53,
        
        SINGLE_BLOCK = 54,
    }
    
    /// <summary>Variable of ListenerTCP</summary>
    public enum ListenerTCPVariable {
        
        /// <summary>
        /// NONE is -1, so a value that is never assigned reads as tcp_data (0). tcp_data pairs with
        /// prev_tcp_data 1, while tcp_data_time 2 has no prev_ member.
        /// </summary>
        NONE = -1,
        
        tcp_data = 0,
        
        prev_tcp_data = 1,
        
        tcp_data_time = 2,
    }
    
    /// <summary>Variable of MTConnect</summary>
    public enum MTConnectVariable {
        
        /// <summary>
        /// NONE is -1. Pairs start on even values up to program_number 6 with 7. CYCLING 8 has no
        /// prev_ member, and every pair after it starts on an odd value, from alarm_code 9 with 10
        /// to part_number 45 with 46.
        /// </summary>
        NONE = -1,
        
        cycle_status = 0,
        
        prev_cycle_status = 1,
        
        alarm_status = 2,
        
        prev_alarm_status = 3,
        
        part_count = 4,
        
        prev_part_count = 5,
        
        program_number = 6,
        
        prev_program_number = 7,
        
        CYCLING = 8,
        
        alarm_code = 9,
        
        prev_alarm_code = 10,
        
        alarm_detail = 11,
        
        prev_alarm_detail = 12,
        
        spindle_override = 13,
        
        prev_spindle_override = 14,
        
        feedrate_override = 15,
        
        prev_feedrate_override = 16,
        
        spindle_speed = 17,
        
        prev_spindle_speed = 18,
        
        spindle_load = 19,
        
        prev_spindle_load = 20,
        
        connect_time = 21,
        
        prev_connect_time = 22,
        
        x_axis_feedrate = 23,
        
        prev_x_axis_feedrate = 24,
        
        y_axis_feedrate = 25,
        
        prev_y_axis_feedrate = 26,
        
        z_axis_feedrate = 27,
        
        prev_z_axis_feedrate = 28,
        
        door_state = 29,
        
        prev_door_state = 30,
        
        estop = 31,
        
        prev_estop = 32,
        
        path_feedrate = 33,
        
        prev_path_feedrate = 34,
        
        rapid_override = 35,
        
        prev_rapid_override = 36,
        
        controller_mode = 37,
        
        prev_controller_mode = 38,
        
        availability = 39,
        
        prev_availability = 40,
        
        alarms = 41,
        
        prev_alarms = 42,
        
        connected_time = 43,
        
        prev_connected_time = 44,
        
        part_number = 45,
        
        prev_part_number = 46,
    }
    
    /// <summary>
    /// Values 0 to 6 are explicit, and NONE 0 is the default. SiemensOPCUA 6 is its own member,
    /// distinct from OPCUA 3.
    /// </summary>
    public enum Mappings {
        
        NONE = 0,
        
        MTConnect = 1,
        
        Caron_TMAC = 2,
        
        OPCUA = 3,
        
        HaasNGC = 4,
        
        DCIDataItems = 5,
        
        SiemensOPCUA = 6,
    }
    
    /// <summary>Variable of MAZAK</summary>
    public enum MazakVariable {
        
        /// <summary>
        /// Items pair with prev_ at value + 1; values 51 to 57 are mode and state names.
        /// </summary>
        NONE = 0,
        
        /// <summary>
        /// default(MazakVariable) is NONE (0). The +1 pairing holds for every item from alarm_code
        /// 1 with prev_alarm_code 2 to tool_number 49 with prev_tool_number 50, with the current
        /// item always on the odd value.
        /// </summary>
        alarm_code = 1,
        
        prev_alarm_code = 2,
        
        alarm_detail = 3,
        
        prev_alarm_detail = 4,
        
        alarm_status = 5,
        
        prev_alarm_status = 6,
        
        alarms = 7,
        
        prev_alarms = 8,
        
        common_variable = 9,
        
        prev_common_variable = 10,
        
        connected_time = 11,
        
        prev_connected_time = 12,
        
        cycle_status = 13,
        
        prev_cycle_status = 14,
        
        emergency_status = 15,
        
        prev_emergency_status = 16,
        
        feed_hold = 17,
        
        prev_feed_hold = 18,
        
        feedrate_override = 19,
        
        prev_feedrate_override = 20,
        
        mode = 21,
        
        prev_mode = 22,
        
        part_count = 23,
        
        prev_part_count = 24,
        
        part_number_fep = 25,
        
        prev_part_number_fep = 26,
        
        part_number_fmp = 27,
        
        prev_part_number_fmp = 28,
        
        path_feed_rate = 29,
        
        prev_path_feed_rate = 30,
        
        program_comment = 31,
        
        prev_program_comment = 32,
        
        program_executing = 33,
        
        prev_program_executing = 34,
        
        program_main = 35,
        
        prev_program_main = 36,
        
        program_stop = 37,
        
        prev_program_stop = 38,
        
        optional_stop = 39,
        
        prev_optional_stop = 40,
        
        rapid_override = 41,
        
        prev_rapid_override = 42,
        
        spindle_override = 43,
        
        prev_spindle_override = 44,
        
        spindle_speed = 45,
        
        prev_spindle_speed = 46,
        
        spindle_load = 47,
        
        prev_spindle_load = 48,
        
        tool_number = 49,
        
        prev_tool_number = 50,
        
        AUTO = 51,
        
        CYCLING = 52,
        
        IDLE = 53,
        
        TAPE = 54,
        
        MDI = 55,
        STATUS_SETUP = 56,
        STATUS_STOPPED = 57,
        /// <summary>
        /// MACHINE_TYPE is 58, one past the 51-to-57 range named above NONE. OkumaDataItem has a
        /// member with the same name but the value 113, so the two cannot be matched by integer.
        /// </summary>
        MACHINE_TYPE = 58,
    }
    
    /// <summary>
    /// Linear is 0 and Rotary is 1, so a value that is never assigned reads as Linear.
    /// </summary>
    public enum MazakAxisType {
        
        Linear = 0,
        
        Rotary = 1,
    }
    
    /// <summary>Provides common variable data types</summary>
    public enum MazakCommonVariablesType {
        
        /// <summary>
        /// TypeA to TypeD run 0 to 3 here, while MazakToolOffsetInfoType gives the same names 1 to
        /// 4. Casting an integer from one enum to the other therefore shifts the letter by one: 1
        /// is TypeB here but TypeA there.
        /// </summary>
        TypeA = 0,
        
        TypeB = 1,
        
        TypeC = 2,
        
        TypeD = 3,
    }
    
    /// <summary>Machine type</summary>
    public enum MazakMachineType {
        
        /// <summary>
        /// MachiningCenter is 0 and Lathe is 1. The DescriptionAttribute text, read through
        /// reflection, shows "Machining Center" with a space, while ToString still returns the
        /// member name.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Machining Center")]
        MachiningCenter,
        
        [System.ComponentModel.DescriptionAttribute("Lathe")]
        Lathe,
    }
    
    /// <summary>Execution mode information</summary>
    public enum MazakNcMode {
        
        /// <summary>
        /// Rapid, manual or JOG mode
        /// </summary>
        Rapid = 1,
        
        /// <summary>
        /// Handle mode
        /// </summary>
        Handle = 2,
        
        /// <summary>
        /// HOME mode
        /// </summary>
        Home = 16,
        
        /// <summary>
        /// Automatic mode
        /// </summary>
        Automatic = 256,
        
        /// <summary>
        /// Tape mode
        /// </summary>
        Tape = 512,
        
        /// <summary>
        /// MDI mode
        /// </summary>
        MDI = 2048,
    }
    
    /// <summary>NC time types to read</summary>
    public enum MazakNcTimeType {
        
        /// <summary>
        /// Consumed time after power-on
        /// </summary>
        PowerOn = 0,
        
        /// <summary>
        /// Consumed automatic operation time
        /// </summary>
        AutoOpe = 1,
        
        /// <summary>
        /// Consumed cutting time
        /// </summary>
        AutoCut = 2,
        
        /// <summary>
        /// Cumulative cutting time
        /// </summary>
        TotalCut = 3,
        
        /// <summary>
        /// Cumulative NC on time
        /// </summary>
        TotalTime = 4,
    }
    
    /// <summary>MAZAK NC type</summary>
    public enum MazakNcType {
        
        /// <summary>
        /// MATRIX is 0, SMART 1 and SMOOTH 2, so a value that is never assigned reads as MATRIX.
        /// </summary>
        MATRIX = 0,
        
        SMART = 1,
        
        SMOOTH = 2,
    }
    
    /// <summary>
    /// Each value encodes two choices: value / 2 gives the width (0 one byte, 1 two, 2 four), and
    /// value % 2 gives WithCode (1) or WithoutCode (0). For FourByteWithCode 5, 5 / 2 = 2 means
    /// four bytes and 5 % 2 = 1 means with code.
    /// </summary>
    public enum MazakParameterDataType {
        
        OneByteWithoutCode = 0,
        
        OneByteWithCode = 1,
        
        TwoByteWithoutCode = 2,
        
        TwoByteWithCode = 3,
        
        FourByteWithoutCode = 4,
        
        FourByteWithCode = 5,
    }
    
    /// <summary>
    /// Members take implicit values 0 to 2 in declaration order, so Decimal is the default.
    /// </summary>
    public enum MazakParameterInputType {
        
        Decimal,
        
        Binary,
        
        Hecadecimal,
    }
    
    /// <summary>
    /// NONE -1 is explicit and mm, inch and deg are 0 to 2, so default(MazakPositionUnit) is mm,
    /// not NONE. A cast to FocasPositionUnit works for 0 to 2, but -1 has no member there.
    /// </summary>
    public enum MazakPositionUnit {
        
        NONE = -1,
        
        mm = 0,
        
        inch = 1,
        
        deg = 2,
    }
    
    /// <summary>Program type information</summary>
    public enum MazakProgramType {
        
        /// <summary>
        /// File type is not specified
        /// </summary>
        None = 0,
        
        /// <summary>
        /// EIA/ISO Program File
        /// </summary>
        EIA_ISO = 1,
        
        /// <summary>
        /// MAZATROL Program File
        /// </summary>
        MAZATROL = 2,
    }
    
    /// <summary>MAZAK spindle Type</summary>
    public enum MazakSpindleType {
        
        /// <summary>
        /// Mill is 0 and Turning is 1, so a value that is never assigned reads as Mill.
        /// </summary>
        Mill = 0,
        
        Turning = 1,
    }
    
    /// <summary>Execution status information</summary>
    public enum MazakStatus {
        
        /// <summary>
        /// Automatic operation has not started.
        /// </summary>
        AutomaticOperationHasNotStarted = 0,
        
        /// <summary>
        /// Running in automatic operation
        /// </summary>
        RunningInAutomaticOperation = 1,
        
        /// <summary>
        /// Stopping due to alarm occurrence
        /// </summary>
        StoppingDueToAlarm = 2,
        
        /// <summary>
        /// Stopping in automatic operation
        /// </summary>
        StoppingInAutomaticOperation = 3,
    }
    
    /// <summary>
    /// Starting at TypeA = 1 leaves 0 unnamed, so default(MazakToolOffsetInfoType) is none of TypeA
    /// to TypeD, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum MazakToolOffsetInfoType {
        
        TypeA = 1,
        
        TypeB = 2,
        
        TypeC = 3,
        
        TypeD = 4,
    }
    
    /// <summary>
    /// Geometry is 0 and Wear is 1, and their DescriptionAttribute text matches the member names.
    /// </summary>
    public enum MazakToolOffsetMeasurement {
        
        [System.ComponentModel.DescriptionAttribute("Geometry")]
        Geometry,
        
        [System.ComponentModel.DescriptionAttribute("Wear")]
        Wear,
    }
    
    /// <summary>
    /// Members run 0 to 5 in declaration order. The DescriptionAttribute text differs from the
    /// name, for example AxisX shows as "X Axis" and ImaginaryToolNose (5) as "Imaginary tool
    /// nose", so a lookup by display text and a lookup by member name are not interchangeable.
    /// </summary>
    public enum MazakToolOffsetType {
        
        [System.ComponentModel.DescriptionAttribute("X Axis")]
        AxisX,
        
        [System.ComponentModel.DescriptionAttribute("Y Axis")]
        AxisY,
        
        [System.ComponentModel.DescriptionAttribute("Z Axis")]
        AxisZ,
        
        [System.ComponentModel.DescriptionAttribute("Nose radius")]
        NoseRadius,
        
        [System.ComponentModel.DescriptionAttribute("Tool length")]
        ToolLength,
        
        [System.ComponentModel.DescriptionAttribute("Imaginary tool nose")]
        ImaginaryToolNose,
    }
    
    /// <summary>Version information</summary>
    public enum MazakVersionInfoType {
        
        /// <summary>
        /// Main program version A
        /// </summary>
        MainA = 0,
        
        /// <summary>
        /// Main program version B
        /// </summary>
        MainB = 1,
        
        /// <summary>
        /// Ladder program version
        /// </summary>
        Ladder = 2,
        
        /// <summary>
        /// Machine name
        /// </summary>
        UnitName = 3,
        
        /// <summary>
        /// NC serial
        /// </summary>
        NcSerial = 4,
        
        /// <summary>
        /// NC model
        /// </summary>
        NcModel = 5,
        
        /// <summary>
        /// NC type
        /// </summary>
        NcType = 6,
    }
    
    /// <summary>
    /// Each action carries its index bounds as MinValueAttribute and MaxValueAttribute strings that
    /// repeat the ranges in the member summaries. CoordinateShift is the only action whose range
    /// starts at 0, so index 0 lies inside its range but outside Standard 1 to 6, Extended 1 to 300
    /// and Extended2 1 to 8. No member has 0, so the default is unnamed.
    /// </summary>
    public enum MazakWorkOffsetType {
        
        /// <summary>
        /// specify the action to read the work offset variables(1 - 6).
        /// </summary>
        [Elleza.IXRORIO.Core.MinValueAttribute("1")]
        [Elleza.IXRORIO.Core.MaxValueAttribute("6")]
        Standard = 1,
        
        /// <summary>
        /// specify the action to read the work coordinate variables(1 - 300).
        /// </summary>
        [Elleza.IXRORIO.Core.MinValueAttribute("1")]
        [Elleza.IXRORIO.Core.MaxValueAttribute("300")]
        Extended = 2,
        
        /// <summary>
        /// specify the action to read the coordinate shift amount (0 - 1).
        /// </summary>
        [Elleza.IXRORIO.Core.MinValueAttribute("0")]
        [Elleza.IXRORIO.Core.MaxValueAttribute("1")]
        CoordinateShift = 3,
        
        /// <summary>
        /// specify the action to read the work offset variables(1 - 8).
        /// </summary>
        [Elleza.IXRORIO.Core.MinValueAttribute("1")]
        [Elleza.IXRORIO.Core.MaxValueAttribute("8")]
        Extended2 = 4,
    }
    
    /// <summary>Type of modbus variable</summary>
    public enum ModbusDataType {
        
        /// <summary>
        /// NONE is 0 and the six data types run 1 to 6; Int 3 and Int2 4 are separate members.
        /// </summary>
        NONE = 0,
        
        Bit = 1,
        
        Float = 2,
        
        Int = 3,
        
        Int2 = 4,
        
        Hex = 5,
        
        Text = 6,
    }
    
    /// <summary>
    /// NONE is 0, send_coil 1 and send_register 2, and neither send member has a prev_ counterpart.
    /// </summary>
    public enum ModbusTCPVariable {
        
        NONE = 0,
        
        send_coil = 1,
        
        send_register = 2,
    }
    
    /// <summary>
    /// Implicit values run from None 0 to Custom 4, so None is also the default.
    /// </summary>
    public enum ODICommandType {
        
        None,
        
        Message,
        
        Flash,
        
        Alarm,
        
        Custom,
    }
    
    /// <summary>Variable of OPC UA</summary>
    public enum OPCUAVariable {
        
        /// <summary>
        /// NONE is -1. Pairs start on even values, from cycle_status 0 with 1 through alarms 18
        /// with 19, and PHAlarm 20 and HepaVOCAlarm 21 are singles at the end.
        /// </summary>
        NONE = -1,
        
        cycle_status = 0,
        
        prev_cycle_status = 1,
        
        alarm_status = 2,
        
        prev_alarm_status = 3,
        
        part_count = 4,
        
        prev_part_count = 5,
        
        program_number = 6,
        
        prev_program_number = 7,
        
        alarm_code = 8,
        
        prev_alarm_code = 9,
        
        alarm_detail = 10,
        
        prev_alarm_detail = 11,
        
        estop = 12,
        
        prev_estop = 13,
        
        connect_time = 14,
        
        prev_connect_time = 15,
        
        connected_time = 16,
        
        prev_connected_time = 17,
        
        alarms = 18,
        
        prev_alarms = 19,
        
        PHAlarm = 20,
        
        HepaVOCAlarm = 21,
    }
    
    /// <summary>Okuma Data item</summary>
    public enum OkumaDataItem {
        
        /// <summary>
        /// NONE 0 is the default. Mixed-case items fill 1 to 95 with no gaps, and this catalogue
        /// has no prev_ members at all.
        /// </summary>
        NONE = 0,
        
        Active_Axes = 1,
        
        Active_Program_Name = 2,
        
        Actual_Feedrate = 3,
        
        Actual_Spindle_Rate = 4,
        
        Actual_Position_Command_Coord = 5,
        
        Actual_Position_Machine_Coord = 6,
        
        Actual_Position_Program_Coord = 7,
        
        Axis_Load = 8,
        
        Axis_Name = 9,
        
        Axis_Type = 10,
        
        Bit_IO = 11,
        
        B_Spec_Code = 12,
        
        Chip_Flush_Condition = 13,
        
        Command_Feed_Rate = 14,
        
        Command_Spindle_Rate = 15,
        
        Common_Variable_Count = 16,
        
        Common_Variable_Value = 17,
        
        Common_Variable_Values = 18,
        
        Control_Type = 19,
        
        Coolant = 20,
        
        Current_Active_Program_File_Path = 21,
        
        Current_Active_Program_Name = 22,
        
        Current_Alarm_Code = 23,
        
        Current_Alarm_Message = 24,
        
        Current_Alarm_Number = 25,
        
        Current_Block_Number = 26,
        
        Current_Tool_Diameter_Offset_Number = 27,
        
        Current_Tool_Length_Offset_Number = 28,
        
        Current_Tool_Number = 29,
        
        Current_Zero_Offset_Number = 30,
        
        Cycle_Complete = 31,
        
        Dry_Run_State = 32,
        
        Emergency_Stop = 33,
        
        Execute_Block = 34,
        
        Executed_Sequence_Number = 35,
        
        Execution_Mode = 36,
        
        Feed_Hold = 37,
        
        Feedrate_Override = 38,
        
        Feedrate_Type = 39,
        
        G_Codes = 40,
        
        Home_Position = 41,
        
        Is_Two_Sides_Machine = 42,
        
        Is_Valid_A_Turret = 43,
        
        Is_Valid_B_Turret = 44,
        
        Is_Valid_C_Turret = 45,
        
        Long_Word_IO = 46,
        
        Machine_Name = 47,
        
        Machine_Operation_Mode = 48,
        
        Max_Pots = 49,
        
        Max_Tool_Offset = 50,
        
        M_Codes = 51,
        
        NC_Optional_Parameter_Bit = 52,
        
        NC_Optional_Parameter_LongWord = 53,
        
        NC_Optional_Parameter_Word = 54,
        
        NC_Status_Alarm = 55,
        
        NC_Status_Limit = 56,
        
        NC_Status_ProgramStop = 57,
        
        NC_Status_Run = 58,
        
        NC_Status_SlideHold = 59,
        
        NC_Status_STM = 60,
        
        Operation_Unit_System_Display = 61,
        
        Optional_Block_Skip = 62,
        
        Optional_Stop = 63,
        
        Option_Common_Variable_Count = 64,
        
        Option_Common_Variable_Value = 65,
        
        Option_Common_Variable_Values = 66,
        
        Panel_Mode = 67,
        
        Paths = 68,
        
        PLC_Spec_Code = 69,
        
        PLC_Spec_Code_2 = 70,
        
        PLC_Spec_Code_3 = 71,
        
        Program_File_Name = 72,
        
        Program_Stop = 73,
        
        Rapid_Feedrate_Override = 74,
        
        Rotary_Axis_Name = 75,
        
        Running_Program_Name = 76,
        
        Running_Program = 77,
        
        Single_Block = 78,
        
        Spec_Code = 79,
        
        Spindle_Count = 80,
        
        Spindle_Load = 81,
        
        Spindle_Rate_Override = 82,
        
        Spindle_State = 83,
        
        Spindle_Surface_Speed = 84,
        
        Tool_Diameter = 85,
        
        Tool_List = 86,
        
        Tool_Names = 87,
        
        Tool_Offsets = 88,
        
        Turret_Count = 89,
        
        Word_IO = 90,
        
        Workpiece_Counter_A = 91,
        
        Workpiece_Counter_B = 92,
        
        Workpiece_Counter_C = 93,
        
        Workpiece_Counter_D = 94,
        
        Zero_Offsets = 95,

        /// <summary>
        /// The upper-case gateway items the DCI strategy reads follow, in alphabetical order of their own.
        /// </summary>
        ABSOLUTE_COORDINATE_VALUES = 96,
        
        AUX_COOLANT = 97,
        
        BLOCK_NUMBER = 98,
        
        BLOCK_SKIP = 99,
        
        CS_OVERRIDE = 100,
        
        CYCLE_STATUS_READY = 101,
        
        DIFFERENCE_COORDINATE_VALUES = 102,
        
        DISPLAY_COORDINATE_VALUES = 103,
        
        DRY_RUN = 104,
        
        EMG_STOP = 105,
        
        F_COMMAND = 106,
        
        F_OVERRIDE = 107,
        
        LOAD_METER = 108,
        
        LOAD_SPEED = 109,
        
        MACHINE_COORDINATE_VALUES = 110,
        
        MACHINE_MODEL = 111,
        
        MACHINE_SERIALNO = 112,
        
        /// <summary>
        /// MACHINE_TYPE is 113 here, which differs from MazakVariable.MACHINE_TYPE (58).
        /// Machine_Name 47 in the mixed-case block is a different member.
        /// </summary>
        MACHINE_TYPE = 113,
        
        MACRO_VARIABLE = 114,
        
        MAIN_BLOCK_LOCATION = 115,
        
        MAIN_BLOCK_NO = 116,
        
        MAIN_PROGRAM_DISPLAYINNER = 117,
        
        MODAL_INFO = 118,
        
        M_CODE_VALUE = 119,
        
        OPERATION_MODE = 120,
        
        OPERATION_STATE = 121,
        
        OPTIONAL_SKIP = 122,
        
        PATH1 = 123,
        
        POPUP_COMMENT = 124,
        
        POPUP_PROGRAM = 125,
        
        POPUP_PROGRAM_SHORT = 126,
        
        POPUP_SIGNAL = 127,
        
        PROGRAMNAME_DISPLAYPATH = 128,
        
        RPD_OVERRIDE = 129,
        
        RUN_HOLD = 130,
        
        RUN_RESET = 131,
        
        R_START_COMMAND = 132,
        
        SINGLEBLOCK_STATE = 133,
        
        TOOLDATA = 134,
        
        TOOL_DIAMETER_OFFSET = 135,
        
        TOOL_LENGTH_OFFSET = 136,
        
        WORKCOORD = 137,
        
        /// <summary>
        /// WORK_OFFSET 138 is the highest value, so a member added after it can take 139 without
        /// moving any existing number.
        /// </summary>
        WORK_OFFSET = 138,
    }
    
    /// <summary>Variable of OKUMA</summary>
    public enum OkumaVariable {
        
        /// <summary>
        /// Unlike the other catalogues, current and prev_ items are not adjacent. Current items
        /// fill 1 to 31 and 76 to 88, prev_ items fill 32 to 75, and the pairing has no fixed
        /// offset: active_tool 1 pairs with prev_active_tool 32 (+31), but spindle_speed 86 pairs
        /// with prev_spindle_speed 73 (-13). Finding a prev_ item therefore needs the name, not
        /// arithmetic.
        /// </summary>
        NONE = 0,
        
        active_tool = 1,
        
        alarm_code = 2,
        
        alarm_detail = 3,
        
        alarm_status = 4,
        
        alarms = 5,
        
        auto_status = 6,
        
        bit_io = 7,
        
        comments = 8,
        
        common_variable = 9,
        
        connect_time = 10,
        
        connected_time = 11,
        
        coolant = 12,
        
        current_block = 13,
        
        current_block_rln = 14,
        
        current_line_number = 15,
        
        cycle_status = 16,
        
        dry_run = 17,
        
        emergency_status = 18,
        
        feedrate_override = 19,
        
        feed_hold_status = 20,
        
        long_word_io = 21,
        
        mode_selection = 22,
        
        optional_stop = 23,
        
        optional_block_skip = 24,
        
        part_count_1 = 25,
        
        part_count_2 = 26,
        
        part_count_3 = 27,
        
        part_count_4 = 28,
        
        part_number_fep = 29,
        
        part_number_fmp = 30,
        
        path_feed_rate = 31,
        
        prev_active_tool = 32,
        
        prev_alarm_code = 33,
        
        prev_alarm_detail = 34,
        
        prev_alarm_status = 35,
        
        prev_alarms = 36,
        
        prev_auto_status = 37,
        
        prev_axis_feed_rate = 38,
        
        prev_bit_io = 39,
        
        prev_comments = 40,
        
        prev_common_variable = 41,
        
        prev_connect_time = 42,
        
        prev_connected_time = 43,
        
        prev_coolant = 44,
        
        prev_current_block = 45,
        
        prev_current_block_rln = 46,
        
        prev_current_line_number = 47,
        
        prev_cycle_status = 48,
        
        prev_dry_run = 49,
        
        prev_emergency_status = 50,
        
        prev_feedrate_override = 51,
        
        prev_feed_hold_status = 52,
        
        prev_long_word_io = 53,
        
        prev_mode_selection = 54,
        
        prev_optional_block_skip = 55,
        
        prev_optional_stop = 56,
        
        prev_part_count_1 = 57,
        
        prev_part_count_2 = 58,
        
        prev_part_count_3 = 59,
        
        prev_part_count_4 = 60,
        
        prev_part_number_fep = 61,
        
        prev_part_number_fmp = 62,
        
        prev_path_feed_rate = 63,
        
        prev_program_filename = 64,
        
        prev_program_number = 65,
        
        prev_program_number_executing = 66,
        
        prev_program_stop = 67,
        
        prev_rapid_override = 68,
        
        prev_single_block_status = 69,
        
        prev_spindle_1_load_meter = 70,
        
        prev_spindle_2_load_meter = 71,
        
        prev_spindle_load_meter_percent = 72,
        
        prev_spindle_speed = 73,
        
        prev_spindle_override = 74,
        
        prev_word_io = 75,
        
        program_filename = 76,
        
        program_number = 77,
        
        program_number_executing = 78,
        
        program_stop = 79,
        
        rapid_override = 80,
        
        send_macro_variable = 81,
        
        single_block_status = 82,
        
        spindle_1_load_meter = 83,
        
        spindle_2_load_meter = 84,
        
        spindle_load_meter_percent = 85,
        
        spindle_speed = 86,
        
        spindle_override = 87,
        
        word_io = 88,
        
        /// <summary>
        /// AUTO to MDI (89 to 93) are single mode names; MDI is 93 here, 76 in FocasVariable and 55
        /// in MazakVariable.
        /// </summary>
        AUTO = 89,
        
        CYCLING = 90,
        
        IDLE = 91,
        
        MANUAL = 92,
        
        MDI = 93,
        
        /// <summary>
        /// The three ReadMacroVariableSingleStatus members 94 to 96 end the list and have no prev_
        /// counterpart.
        /// </summary>
        ReadMacroVariableSingleStatusCyclingStopped = 94,
        
        ReadMacroVariableSingleStatusCurrentRuntime = 95,
        
        ReadMacroVariableSingleStatusCurrentCycleTime = 96,
    }
    
    /// <summary>
    /// Implicit values from None 0 to Other 10 follow declaration order, so Heidenhain640,
    /// Heidenhain530 and Heidenhain7 are 4, 5 and 6. Inserting a provider before Other renumbers
    /// Other.
    /// </summary>
    public enum OnboardingCommunicationProvider {
        
        None,
        
        Focas,
        
        OkumaTHINC,
        
        SiemensOPCUA,
        
        Heidenhain640,
        
        Heidenhain530,
        
        Heidenhain7,
        
        HaasNGC,
        
        SRCE,
        
        Mazak,
        
        Other,
    }
}
