/*
 * Defines named integer sets for controller events and data subscriptions, controller sources,
 * chart and report choices, filter keys, display options, device and integration settings, and
 * equipment status, plus one generic tree interface. Most members carry explicit numbers, so a
 * value cast to or from an int, or stored as one, depends on those numbers staying fixed. Some
 * enums attach strings through Description, ResourceKey or version attributes, and these can be
 * read only through reflection on the enum field. The types hold no state and need no call order;
 * each one stands alone.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Marked for DataContractSerializer. Each member has EnumMember with no Value, so it travels
    /// by its name, not its number. Renaming a member breaks exchange with any peer that still uses
    /// the old name, while renumbering does not. An integer that matches no member here cannot be
    /// serialized.
    /// </summary>
    [DataContract]
    public enum DCIKeyEventType
    {
        /// <summary>
        /// The Description texts sort the members into three groups. NONE stands alone, values 1
        /// through 12 are labelled "Fact", and 13 through 15 are labelled "Interpretation". Any
        /// code that groups by that text puts PartStart, PartEnd and PartCountIncrement together.
        /// </summary>
        [Description("None")]
        [EnumMember]
        NONE = 0,
        [Description("Fact")]
        [EnumMember]
        PrecheckStatusWithValues = 1,
        [Description("Fact")]
        [EnumMember]
        Alarm = 2,
        [Description("Fact")]
        [EnumMember]
        ControllerMode = 3,
        [Description("Fact")]
        [EnumMember]
        EmergencyStop = 4,
        [Description("Fact")]
        [EnumMember]
        FeedrateOverride = 5,
        [Description("Fact")]
        [EnumMember]
        SingleBlock = 6,
        [Description("Fact")]
        [EnumMember]
        SpindleOverrides = 7,
        [Description("Fact")]
        [EnumMember]
        ToolOffsetChange = 8,
        [Description("Fact")]
        [EnumMember]
        WorkOffsetChange = 9,
        [Description("Fact")]
        [EnumMember]
        MainProgramChange = 10,
        [Description("Fact")]
        [EnumMember]
        M0_M1 = 11,
        [Description("Fact")]
        [EnumMember]
        ToolChange = 12,
        [Description("Interpretation")]
        [EnumMember]
        PartStart = 13,
        [Description("Interpretation")]
        [EnumMember]
        PartEnd = 14,
        [Description("Interpretation")]
        [EnumMember]
        PartCountIncrement = 15,
    }
    /// <summary>
    /// None is 0, so a field of this type that is never assigned reads as None. The other five
    /// members run from 1 to 5 without gaps.
    /// </summary>
    public enum DCIPrecheckType
    {
        None = 0,
        Precheck = 1,
        OfflinePrecheck = 2,
        Approved = 3,
        Denied = 4,
        Manual = 5
    }
    /// <summary>
    /// FocasDCI holds 0, so a DCISources field left unassigned reads as FocasDCI. That is the same
    /// source that every member of DCIStreamedDataSubscription names in its DCISourceDefault
    /// attribute. Description supplies the display text, and EXTERN at 7 is the highest value.
    /// </summary>
    public enum DCISources
    {
        [Description("Fanuc Focas")]
        FocasDCI = 0,
        [Description("MTConnect")]
        MTCDCI = 1,
        [Description("Okuma THINC")]
        OkumaDCI = 2,
        [Description("Heidenhain")]
        HeidenhainDCI = 3,
        [Description("Siemens OPC UA")]
        SiemensOPCUADCI = 4,
        [Description("Haas NGC")]
        HaasNGC = 5,
        [Description("Mazak")]
        MazakDCI = 6,
        [Description("External")]
        EXTERN = 7,
    }
    /// <summary>
    /// Each member carries a display text, a default source, and a minimum and maximum version, all
    /// as attribute data. The versions are strings, so how "1.2" ranks against "9.9" depends on the
    /// code that reads them. Values run from 0 through 32 without gaps.
    /// </summary>
    public enum DCIStreamedDataSubscription
    {
        [Description("Line")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        Line = 0,
        [Description("Line Number")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        LineNumber = 1,
        [Description("Axis Positions")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        AxisPositions = 2,
        [Description("Axis Feedrates")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        AxisFeedRates = 3,
        [Description("Path Feedrates")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        PathFeedRates = 4,
        [Description("Feedrate Overrides")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        FeedRateOverrides = 5,
        [Description("Spindle Speeds")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        SpindleSpeeds = 6,
        [Description("Spindle Loads")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        SpindleLoads = 7,
        [Description("Spindle Overrides")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        SpindleOverrides = 8,
        [Description("Rapid Override")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        RapidOverride = 9,
        [Description("Controller Mode")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        ControllerMode = 10,
        [Description("Running State")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        RunningState = 11,
        [Description("Tool Id")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        ToolId = 12,
        [Description("Tool Offsets")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        ToolOffsets = 13,
        [Description("Main Program")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        MainProgram = 14,
        [Description("Sub Program")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        SubProgram = 15,
        [Description("Work Offsets")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        WorkOffsets = 16,
        [Description("Active Alarms")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        ActiveAlarms = 17,
        [Description("Estop State")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        EstopState = 18,
        [Description("Cycle Status")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        CycleStatus = 19,
        [Description("Spindle Directions")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        SpindleDirections = 20,
        [Description("Axis Feed Type")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        AxisFeedType = 21,
        [Description("Single Block")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        SingleBlock = 22,
        [Description("Block Skip")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        BlockSkip = 23,
        [Description("Coolant On/Off")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        CoolantOnOff = 24,
        /// <summary>
        /// This is the only member whose maximum is below "9.9". Its range "1.0" to "1.2" ends just
        /// where OptionalStopButtonEngaged and OptionalStopState begin at "1.3". If both bounds are
        /// treated as inclusive, no single version offers OptionalStop together with those two.
        /// </summary>
        [Description("Optional Stop")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("1.2")]
        OptionalStop = 25,
        [Description("Dry Run")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        DryRun = 26,
        [Description("Program Stop")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        ProgramStop = 27,
        [Description("Program Name")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.0")]
        [MaximumVersion("9.9")]
        ProgramName = 28,
        /// <summary>
        /// BlockNumber and SpindleLoadPercents start at "1.2" rather than "1.0". A filter on the
        /// minimum therefore leaves them out for a source reporting "1.0" or "1.1".
        /// </summary>
        [Description("Block Number")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.2")]
        [MaximumVersion("9.9")]
        BlockNumber = 29,
        [Description("Spindle Load Percents")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.2")]
        [MaximumVersion("9.9")]
        SpindleLoadPercents = 30,
        [Description("Opt Stop Btn Engaged")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.3")]
        [MaximumVersion("9.9")]
        OptionalStopButtonEngaged = 31,
        [Description("Opt Stop State")]
        [DCISourceDefault(DCISources.FocasDCI)]
        [MinimumVersion("1.3")]
        [MaximumVersion("9.9")]
        OptionalStopState = 32
    }
    /// <summary>
    /// ModifyCurrentStatus is 0, so it is also the value that an unassigned field of this type
    /// holds.
    /// </summary>
    public enum DataEntryOperationTypes
    {
        ModifyCurrentStatus = 0,
        ModifyCurrentRecord = 1,
        ModifyPreviousRecords = 2,
    }
    public enum DataTypeSelect
    {
        None = 0,
        All_Cycles = 1,
        First_Pass_Only = 2
    }
    /// <summary>
    /// Numbering starts at 1 and has no 0 member, so default(DefaultTabs) is the unnamed value 0.
    /// Enum.IsDefined reports false for it, and ToString returns "0" rather than a tab name.
    /// </summary>
    public enum DefaultTabs
    {
        User = 1,
        Manage = 2,
        DataXchange = 3,
        Charts = 4,
        Reports = 5,
        RTV = 6,
        DataEntry = 7,
        ODI = 8
    }
    /// <summary>
    /// This is a single member at 0 whose ResourceKey and Description strings both equal its name.
    /// </summary>
    public enum DefaultValues
    {
        [ResourceKey("Default")]
        [Description("Default")]
        Default = 0
    }
    public enum DevExChartType
    {
        LineChart = 1,
        BarChart = 2
    }
    /// <summary>
    /// The member named Default is 6, not 0. A field left unassigned holds None, so
    /// default(DeviceAssignmentTypes) is not the member called Default.
    /// </summary>
    public enum DeviceAssignmentTypes
    {
        None = 0,
        ODI_Equipment_Assigned_by_Device = 1,
        ODI_Equipment_Assigned_by_User = 2,
        ODI_EquipmentGroup_Assigned_by_Device = 3,
        autoLogin = 4,
        Multi = 5,
        Default = 6
    }
    public enum DevicePlatforms
    {
        Windows = 1,
        iOS = 2,
        Android = 3
    }
    public enum DisplayGroupingPareto
    {
        None = 0,
        ByEquipment = 1,
        ByStatus = 2
    }
    public enum DisplayGroupingPartNumber
    {
        None = 0,
        ByPartNumber = 1
    }
    /// <summary>
    /// None is -1, so the zero value that an unassigned field holds is ByEquipment, not None. A
    /// check for "no grouping" has to compare against -1 explicitly.
    /// </summary>
    public enum DisplayGroupingRK
    {
        None = -1,
        ByEquipment = 0,
        ByGroup = 1,
        ByPartNumber = 2,
        ByUser = 3,
        ByUserGroup = 4
    }
    public enum DisplayOrientation
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2
    }
    public enum DisplayShiftSelector
    {
        SingleSelect = 1,
        MultiSelect = 2
    }
    public enum DowntimeDetailChartTypes
    {
        None = 0,
        SideBySideBar = 1,
        StackedBar = 2
    }
    /// <summary>
    /// Planned_And_Unplanned is 3, which equals Planned | Unplanned bitwise, but the type has no
    /// Flags attribute. ToString of 3 returns the single name Planned_And_Unplanned.
    /// HasFlag(Planned) on 3 is true only because the bits overlap.
    /// </summary>
    public enum DowntimeTypes
    {
        None = 0,
        Planned = 1,
        Unplanned = 2,
        Planned_And_Unplanned = 3,
    }
    public enum DurationDisplayBy
    {
        Percent = 1,
        Time = 2
    }
    /// <summary>
    /// Each member carries a ResourceKey text that differs from its name; for example, Default
    /// carries "standard". Numbering starts at 1, so 0 is unnamed.
    /// </summary>
    public enum DurationDisplayFormat
    {
        [ResourceKey("standard")]
        Default = 1,
        [ResourceKey("hoursWithDecimal")]
        HoursWithDecimal = 2,
        [ResourceKey("minutesWithDecimal")]
        MinutesWithDecimal = 3
    }

    /// <summary>
    /// There is no None member, and AlarmStatusEvent takes 0. An unassigned field therefore reads
    /// as AlarmStatusEvent. Values run from 0 to 18 without gaps.
    /// </summary>
    public enum DxEventType
    {
        AlarmStatusEvent = 0,
        ConnectivityEvent = 1,
        CustomCommandNotes = 2,
        CustomVariableCurrent = 3,
        DCIPrecheckEvent = 4,
        MessagingTemplate = 5,
        EquipmentNotes = 6,
        EquipmentStatusEvent = 7,
        EquipmentStatusNote = 8,
        IdealTimeEvent = 9,
        PartCountEvent = 10,
        PartNumberStatusEvent = 11,
        PPHDowntimeEvent = 12,
        ProgramNumberStatusEvent = 13,
        TMACCurrentStatus = 14,
        UserEvent = 15,
        WorkOrderDataEvent = 16,
        WorkOrderEvent = 17,
        WorkOrderOperationEvent = 18,
    }
    /// <summary>
    /// Values run without gaps from None at 0 to Summation_List_View at 90. Appending after 90
    /// leaves every existing number unchanged. Inserting in the middle and renumbering would shift
    /// the meaning of any value already stored as an integer.
    /// </summary>
    public enum ECharts
    {
        None = 0,
        Equipment_Status_Summary = 1,
        Machine_Status_Trend = 2,
        Equipment_Status_Timeline = 3,
        Equipment_Status_Detail_Report = 4,
        Equipment_Status_Summary_Report = 5,
        Equipment_Status_Per_Period_Report = 6,
        RTV_Status_Summary = 7,
        Equipment_Status_Downtime_Summary_Report = 8,
        General_List_Report = 9,
        History_List_Report = 10,
        Equipment_Status_Downtime_Summary = 11,
        RTV_Downtime_Summary = 12,
        Equipment_Status_Downtime_Pareto = 13,
        RTV_Downtime_Pareto = 14,
        Export_To_Excel = 15,
        Export_To_CSV = 16,
        Data_Entry_Notes_Report = 17,
        Modified_Data_Report = 18,
        Part_Counts = 19,
        Part_Counts_Report = 20,
        RTV_Part_Counts = 21,
        RTV_Current_Part_Count_Per_Equipment = 22,
        Modified_Part_Counts_Data_Report = 23,
        Export_To_Excel_Part_Counts = 24,
        Export_To_CSV_Part_Counts = 25,
        Metric_Target_Utilization = 26,
        RTV_Metric_Target_Utilization = 27,
        TMAC_Idle = 28,
        TMAC_Peak = 29,
        TMAC_Learned = 30,
        TMAC_Data = 31,
        RTV_Equipment_Status_Grid = 32,
        RTV_Equipment_Status_Current = 33,
        RTV_Current_Scrap_Part_Count_Per_Equipment = 34,
        Custom_Variables_Plot = 35,
        Custom_Variables_Histogram = 36,
        Export_To_Excel_Custom_Variables = 37,
        Export_To_CSV_Custom_Variables = 38,
        Scrap_Pareto = 39,
        Equipment_OEE_Summary = 40,
        RTV_Equipment_OEE_Summary = 41,
        RTV_Equipment_OEE_Grid = 42,
        Equipment_OEE_Trend = 43,
        Equipment_OEE_Target = 44,
        Equipment_Status_Summary_Per_Period = 45,
        Equipment_Status_Timeline_Per_Period = 46,
        Metric_Target_Utilization_Per_Period = 47,
        Operation_Time = 48,
        Average_Operation_Time_Report = 49,
        Operation_Time_Report = 50,
        Export_To_Excel_Operation_Time = 51,
        Alarm_Pareto = 52,
        Alarm_Detail = 53,
        Alarm_Summary_Report = 54,
        Alarm_Detail_Report = 55,
        Message_Report = 56,
        Export_To_Excel_Utilization_By_Shift = 57,
        Export_To_Excel_Part_Count_By_Shift = 58,
        Export_To_Excel_Equipment_Status_Per_Day = 59,
        Part_Counts_Per_Day_Per_Shift = 60,
        RTV_Parts_Per_Hour = 61,
        Parts_Per_Hour_Single_Column = 62,
        Part_Number_And_Ideal_Time_Template = 63,
        Metric_Target_Utilization_Single_Column = 64,
        OEE_Per_Period_Report = 65,
        Metric_Target_Utilization_Trend = 66,
        Export_To_Excel_Parts_Per_Hour = 67,
        Export_To_Excel_Connectivity_Health = 68,
        Export_To_Excel_Program_Numbers = 69,
        Export_To_Excel_Part_Numbers = 70,
        Export_To_Excel_User_Event = 71,
        Export_To_Excel_Alarm_Status = 72,
        Export_To_Excel_Work_Order_Operation = 73,
        Work_Order_Operation_Time = 74,
        RTV_Alarm_Pareto = 75,
        Scheduled_Downtime_Report = 76,
        Connectivity_Timeline = 77,
        Export_To_Excel_Work_Order_Summary = 78,
        Equipment_Status_Timeline_With_Connectivity = 79,
        Work_Order_Operation_Timeline = 80,
        Equipment_Status_Summary_Per_Work_Order_Operation = 81,
        Equipment_Status_Downtime_Detail = 82,
        Snapshot_Export = 83,
        Timeline = 84,
        Export_To_Excel_Equipment_Status_Detail = 85,
        Export_To_Excel_Efficiency_To_Date = 86,
        Export_To_Excel_Work_Order_User_Status = 87,
        Export_To_Excel_Downtime_By_Shift = 88,
        Equipment_Shift_History = 89,
        Summation_List_View = 90
    }
    public enum EnumViewData
    {
        ViewName = 0,
        ViewTypeId = 1,
        ViewSettings = 2,
    }
    public enum EquipmentCardDataContainerType
    {
        None = 0,
        GeneralEquipmentStatusData = 1,
        SpecificEquipmentStatusData = 2,
        EquipmentStatusGeneralData = 3,
        EquipmentStatusSpecificData = 4,
        EquipmentStatusCurrentData = 5,
        UtilizationData = 6,
        UtilizationDataCurrentShift = 7,
        UtilizationDataPerHour = 8,
        PartsPerHourData = 9,
        EquipmentStatusGridData = 10,
        WorkOrderData = 11,
        TimelineData = 12,
        UtilizationDataCurrentShiftPerHour = 13,
        ShiftHistoryData = 14,
    }
    /// <summary>
    /// Show and Hide are 1 and 2, so a field left at 0 is neither.
    /// </summary>
    public enum EquipmentCardSectionStatus
    {
        Show = 1,
        Hide = 2
    }
    public enum EquipmentCardSections
    {
        Header = 1,
        CurrentData = 2,
        EquipmentStatuses = 3,
        Utilization = 4,
        ShiftHistory = 5,
        PartsPerHour = 6,
        WorkOrders = 7,
        Timeline = 8
    }
    /// <summary>
    /// Names keep their mixed case, so ToString gives "clientId" and "loginInfo" next to
    /// "SRCProperties". A case-sensitive Enum.Parse of "ClientId" fails, while the overload with
    /// ignoreCase set to true accepts it.
    /// </summary>
    public enum EquipmentCommunicationSettingNames
    {
        SRCProperties = 0,
        OPCUAProperties = 1,
        Maps = 2,
        ConnectionSettings = 3,
        SRCEProperties = 4,
        ModbusTCPProperties = 5,
        DCIProperties = 6,
        CommProtocol = 7,
        OPCUASecurityType = 8,
        General = 9,
        Endpoint = 10,
        AppUri = 11,
        clientId = 12,
        loginInfo = 13
    }
    public enum EquipmentDisplayType
    {
        None = 0,
        EquipmentList = 1,
        EquipmentGroup = 2,
    }
    /// <summary>
    /// ToolOffsetsOption carries a dotted ResourceKey text, while Default carries its own name.
    /// </summary>
    public enum EquipmentOptionValues
    {
        [ResourceKey("Default")]
        Default = 0,
        [ResourceKey("EquipmentOption.ToolOffsetsOption")]
        ToolOffsetsOption = 1
    }
    public enum EquipmentSettingMMC
    {
        MakeId = 0,
        ModelId = 1,
        ControlTypeId = 2,
        OptionId = 3,
        MakeOther = 4,
        ModelOther = 5,
        ControlTypeOther = 6,
    }
    /// <summary>
    /// The three option enums below give the same names different numbers. Here Hide is 3, in the
    /// general options it is 4, and in the specific options it is 3 again. Convert between them by
    /// name, not by casting the integer.
    /// </summary>
    public enum EquipmentStatusCurrentOptions
    {
        GeneralStatus = 1,
        SpecificStatus = 2,
        Hide = 3,
    }
    /// <summary>
    /// Pie is 2 here but 1 in EquipmentStatusSpecificOptions. Casting
    /// (EquipmentStatusSpecificOptions)(int)EquipmentStatusGeneralOptions.Pie therefore gives
    /// Donut, not Pie.
    /// </summary>
    public enum EquipmentStatusGeneralOptions
    {
        Cells = 1,
        Pie = 2,
        Donut = 3,
        Hide = 4,
    }
    public enum EquipmentStatusSpecificOptions
    {
        Pie = 1,
        Donut = 2,
        Hide = 3,
    }
    public enum EquipmentStatusTypes
    {
        None = 0,
        Cycle = 1,
        UnknownDowntime = 2,
        Planned_Downtime = 3,
        Unplanned_Downtime = 4,
        Abnormal = 5
    }
    public enum EquipmentStatusVisualizationChartType
    {
        None = 0,
        Bar = 1,
        Pie = 2,
        Donut = 3,
    }
    public enum EquipmentStatuses
    {
        None = 0,
        General = 1,
        Specific = 2
    }
    /// <summary>
    /// NONE is -1 and ERROR_SUCCESS is 0. An Errors field that was never assigned therefore reads
    /// as ERROR_SUCCESS, not as NONE.
    /// </summary>
    public enum Errors
    {
        NONE = -1,
        ERROR_SUCCESS = 0,
        ERROR_STRING_IS_NULL_OR_EMPTY = 1,
        ERROR_CONFIG = 2,
    }
    public enum EventOrder
    {
        Before = 1,
        Current = 2,
        After = 3
    }
    /// <summary>
    /// Codes start at 1, so a zero value matches no outcome.
    /// </summary>
    public enum FileUploadReturnCode
    {
        TransferFailure = 1,
        ProcessingFailure = 2,
        ProcessingSuccess = 3,
        EquipmentNotLicensed = 4
    }
    public enum FileUploadStatus
    {
        PreProcessed = 1,
        Uploaded = 2
    }
    public enum FileUploadType
    {
        TMAC = 1,
        Logs = 2
    }
    public enum FilterGroupingRK
    {
        Equipment = 0,
        UserGroups = 1,
        CompanyGroups = 2
    }
        /// <summary>
        /// Values run from None at 0 to DataPointOccurrences at 130, each one greater than the
        /// last.
        /// </summary>
        public enum FilterName
   {
      None = 0,
      MostRecentRecord = 1,
      StartDate = 2,
      StopDate = 3,
      StartTime = 4,
      StopTime = 5,
      ConnectionName = 6,
      ConnectionString = 7,
      MachineID = 8,
      MachineStatus = 9,
      ByGroup = 10,
      MachineType = 11,
      MasterData = 12,
      DataType = 13,
      SortOrder = 14,
      SortBy = 15,
      SoftwareType = 16,
      LimitOnParameter = 17,
      LimitOnParameterMinimum = 18,
      LimitOnParameterMaximum = 19,
      SerialNumberType = 20,
      SerialNumber = 21,
      SerialNumberID = 22,
      CustomerSerialNumber = 23,
      ReportType = 24,
      GroupBy = 25,
      QuickSelectDate = 26,
      FilterGroup = 27,
      CycleStatus = 28,
      SpecificStatusId = 29,
      PlannedDowntimeStatus = 30,
      PlannedDowntimeSpecificStatusId = 31,
      UnplannedDowntimeStatus = 32,
      UnplannedDowntimeSpecificStatusId = 33,
      AllSpecificStatus = 34,
      AllPlannedDowntimeSpecificStatus = 35,
      AllUnplannedDowntimeSpecificStatus = 36,
      SelectedGeneralStatuses = 37,
      SelectedSpecificStatuses = 38,
      ClientTimeZoneId = 39,
      ShowLegend = 40,
      PlannedDowntimeChecked = 41,
      UnplannedDowntimeChecked = 42,
      ListReportId = 43,
      UnknownDowntimeChecked = 44,
      FontSize = 45,
      CumulativeId = 46,
      CutOffId = 47,
      CutOffPercentage = 48,
      ExportToPath = 49,
      ZeroDowntimesId = 50,
      ShowOnlyStatusId = 51,
      ShiftIds = 52,
      ResetIntervalType = 53,
      ScaleLabelId = 54,
      IsSelectedGoodPart = 55,
      IsSelectedScrapPart = 56,
      IsSelectedRejectPart = 57,
      ScrapReasonsType = 58,
      ScrapReasonsSpecificId = 59,
      RejectReasonsType = 60,
      RejectReasonsSpecificId = 61,
      AppUsageAccountId = 62,
      AppUsagePlatform = 63,
      AppUsageVersion = 64,
      AppUsageLayout = 65,
      DefaultCycleStatusIdForActualTime = 66,
      DefaultPlannedDowntimeIdForActualTime = 67,
      DefaultUnplannedDowntimeIdForActualTime = 68,
      MetricUtilizationChartType = 69,
      OnTargetLevelValue = 70,
      FirstLevelValue = 71,
      SecondLevelValue = 72,
      SelectedCustomVariables = 73,
      NumberOfBins = 74,
      AppUsageFramework = 75,
      AvailabilityOptionChecked = 76,
      PerformanceOptionChecked = 77,
      QualityOptionChecked = 78,
      OEEOptionChecked = 79,
      TargetOptionChecked = 80,
      AxisIntervalId = 81,
      ShiftNames = 82,
      ShowValues = 83,
      ShiftStartDateTime = 84,
      ShiftStopDateTime = 85,
      ShiftMaxStopDateTime = 86,
      AllPartIds = 87,
      SelectedPartIds = 88,
      PartCountTypeId = 89,
      ExcludeGreaterThanValue = 90,
      ExcludeLessThanValue = 91,
      AllEquipmentIds = 92,
      SelectedEquipmentIds = 93,
      SelectedGeneralStatusesFilter = 94,
      SelectedSpecificStatusesFilter = 95,
      DisplayAverage = 96,
      AverageDurationPerEquipment = 97,
      OperationTimeChartType = 98,
      AverageDuration = 99,
      ParetoBy = 100,
      AlarmTypes = 101,
      OptionShiftBy = 102,
      OptionEquipmentBy = 103,
      NoteType = 104,
      UserIds = 105,
      UserGroupIds = 106,
      DevExChartType = 107,
      AverageId = 108,
      AverageTotalTime = 109,
      TrendCycleStatus = 110,
      TrendGroupBy = 111,
      TrendTargetUtilization = 112,
      TrendMovingAverage = 113,
      TrendMovingAverageSize = 114,
      MetricUtilizationSortBy = 115,
      PartNumberFilter = 116,
      WorkOrderFilter = 117,
      SavedName = 118,
      UnknownDowntimeId = 119,
      QuickSelectDay = 120,
      QuickSelectWeek = 121,
      SelectedStartDay = 122,
      DurationDisplayFormat = 123,
      DurationDisplayBy = 124,
      StartMyDayAt = 125,
      ReportMultiColumns = 126,
      DataPointDuration = 127,
      DataPointPercentageOfTotal = 128,
      DataPointCumulativePercentage = 129,
      DataPointOccurrences = 130
   }
    public enum FilterType
    {
        None = 0,
        Base = 1,
        Details = 2
    }
    public enum FontSizeTypes
    {
        Automatic = 1,
        Manual = 2
    }
    /// <summary>
    /// Each member's number equals the size in its name, so (int)FontSizes.FontSize14 is 14 and
    /// (FontSizes)16 is FontSize16. The list skips 13, 15 and 17, so (FontSizes)13 is an unnamed
    /// value that Enum.IsDefined rejects. From 18 to 45, every integer has a member.
    /// </summary>
    public enum FontSizes
    {
        FontSize10 = 10,
        FontSize11 = 11,
        FontSize12 = 12,
        FontSize14 = 14,
        FontSize16 = 16,
        FontSize18 = 18,
        FontSize19 = 19,
        FontSize20 = 20,
        FontSize21 = 21,
        FontSize22 = 22,
        FontSize23 = 23,
        FontSize24 = 24,
        FontSize25 = 25,
        FontSize26 = 26,
        FontSize27 = 27,
        FontSize28 = 28,
        FontSize29 = 29,
        FontSize30 = 30,
        FontSize31 = 31,
        FontSize32 = 32,
        FontSize33 = 33,
        FontSize34 = 34,
        FontSize35 = 35,
        FontSize36 = 36,
        FontSize37 = 37,
        FontSize38 = 38,
        FontSize39 = 39,
        FontSize40 = 40,
        FontSize41 = 41,
        FontSize42 = 42,
        FontSize43 = 43,
        FontSize44 = 44,
        FontSize45 = 45
    }
    public enum GeneralListReportRK
    {
        None = 0,
        Equipment = 1,
        Equipment_Status = 2,
        Users = 3,
        Shifts = 4
    }
    public enum GroupByResource
    {
        None = 0,
        Machine = 1,
        Part = 2
    }
    /// <summary>
    /// GroupByTime and GroupByTimeSingle share the numbers 0 through 4 in the same order. Casting
    /// (GroupByTimeSingle)(int)GroupByTime.Daily gives Day.
    /// </summary>
    public enum GroupByTime
    {
        None = 0,
        Hourly = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4
    }
    public enum GroupByTimeSingle
    {
        None = 0,
        Hour = 1,
        Day = 2,
        Week = 3,
        Month = 4
    }
    /// <summary>
    /// This enum and GroupingUserGroups have identical names and numbers. A cast between them maps
    /// each member to its namesake.
    /// </summary>
    public enum GroupingCompanyGroups
    {
        None = 0,
        EquipmentEquipmentGroup = 1,
        EquipmentEquipmentGroupPartNumber = 2,
        EquipmentEquipmentGroupNone = 3,
    }
    public enum GroupingEquipment
    {
        None = 0,
        EquipmentUserUserGroup = 1,
        EquipmentPartNumber = 2,
        EquipmentUserUserGroupPartNumber = 3,
        EquipmentNone = 4,
        EquipmentUser = 5,
        EquipmentUserGroup = 6,
    }
    public enum GroupingUserGroups
    {
        None = 0,
        EquipmentEquipmentGroup = 1,
        EquipmentEquipmentGroupPartNumber = 2,
        EquipmentEquipmentGroupNone = 3,
    }
    /// <summary>
    /// Its only member is 0, which is also the value of any unassigned field.
    /// </summary>
    public enum HeartbeatItem
    {
        CurrentDataRTVRefreshRate = 0
    }
    /// <summary>
    /// There is no None member, so an unassigned HeidenhainCNCTypes reads as iTNC530. Likewise, an
    /// unassigned HeidenhainProtocols reads as RPC.
    /// </summary>
    public enum HeidenhainCNCTypes
    {
        iTNC530 = 0,
        TNC640 = 1,
    }
    public enum HeidenhainProtocols
    {
        RPC = 0,
        TCP_IP = 1,
    }
    public enum HistoryListReportRK
    {
        None = 0,
        DXService = 1,
        Equipment = 2,
        EquipmentStatus = 3,
        Plant = 4,
        User = 5,
        Login = 6,
        AllLogins = 7,
        AllLoginAttempts = 8
    }
    /// <summary>
    /// Implementers must expose both a getter and a setter for Nodes. Assigning a new
    /// ObservableCollection swaps the instance without raising CollectionChanged on either
    /// collection. Anything subscribed to the old instance goes on watching the old one.
    /// </summary>
    public interface ITree<T>
    {
        System.Collections.ObjectModel.ObservableCollection<T> Nodes { get; set; }
    }
    /// <summary>
    /// Members run from None at 0 to Part at 6, each one greater than the last.
    /// </summary>
    public enum IdealLevel
    {
        None = 0,
        Root = 1,
        Plant = 2,
        EquipmentGroup = 3,
        PartGroup = 4,
        Equipment = 5,
        Part = 6
    }
    public enum IdealSourceType
    {
        Defaults = 1,
        Calculated = 2,
        Assigned = 3
    }
    public enum IdealType
    {
        SetupTime = 1,
        CycleTime = 2,
        Quality = 3,
        OperationTime = 4
    }
    public enum IntegrationEventType
    {
        None = 0,
        WorkOrderStatus = 1,
        WorkOrderConfirmEvent = 2
    }
    /// <summary>
    /// ReadAndWrite is 3, equal to ReadOnly | WriteOnly bitwise, but the type has no Flags
    /// attribute. A value of 3 prints as ReadAndWrite, and HasFlag(ReadOnly) is true for it only
    /// through the bits.
    /// </summary>
    public enum IntegrationLicenseFeatureValue
    {
        None = 0,
        ReadOnly = 1,
        WriteOnly = 2,
        ReadAndWrite = 3
    }
    public enum IntegrationQueueFlow
    {
        Upload = 1,
        Download = 2
    }
    public enum IntegrationQueueType
    {
        Event = 1
    }
    public enum IntegrationWorkOrderAdditionalData
    {
        None = 0,
        ActivateWorkOrders = 1,
        OneWOOPerEquipmentAvailable = 2,
        SetWorkOrderOperationStatus = 3,
        SyncOperatorStatusByWorkOrder = 4,
        IntegrationType = 5,
        IntegrationVersion = 6
    }
    public enum IntervalTimeFrames
    {
        CurrentShift = 1,
        Rolling = 2,
        PerHour = 3
    }
    public enum ItemTypes
    {
        None = 0,
        Part = 1,
        User = 2,
        WorkOrder = 3,
        PG = 4
    }
    public enum KeyValueCardType
    {
        Default = 0,
        CustomVariable = 1,
        EquipmentStatusSpecific = 2,
    }
    /// <summary>
    /// None is -1, so an unassigned field reads as Idle at 0. Planned_Downtime at 3 and
    /// Unplanned_Downtime at 4 have the same numbers as the like-named members of
    /// EquipmentStatusTypes. Other members do not line up: Cycling is 2 here, while Cycle there is
    /// 1.
    /// </summary>
    public enum MDCMachineStatus
    {
        None = -1,
        Idle = 0,
        Setup = 1,
        Cycling = 2,
        Planned_Downtime = 3,
        Unplanned_Downtime = 4,
        Teardown = 5
    }
    /// <summary>
    /// Names keep their exact case, so ToString yields "root", "VALUE" and "Device_XElement" as
    /// written. Numbering starts at 1.
    /// </summary>
    public enum MTConnectXElementItems
    {
        root = 1,
        qualifier = 2,
        nativeCode = 3,
        nativeSeverity = 4,
        content = 5,
        VALUE = 6,
        RESULTINPACKAGE = 7,
        Device_XElement = 8
    }
    /// <summary>
    /// None is -1 and All is 0, so a MachineFilter field left unassigned reads as All.
    /// </summary>
    public enum MachineFilter
    {
        None = -1,
        All = 0,
        Groups = 1,
        Machines_in_Group = 2
    }
    /// <summary>
    /// Values are sparse: 0, 1000, 3000, 4200 and 7300. Stepping by one from a member lands on
    /// unnamed values. Enum.GetValues yields just these five members, in ascending order.
    /// </summary>
    public enum MachineType
    {
        None = 0,
        Nut_Runner = 1000,
        PLC = 3000,
        BTI = 4200,
        VSR_Gen_3 = 7300,
    }
    public enum MasterDataSelect
    {
        None = 0,
        Do_Not_Include = 1,
        Include = 2,
        Only = 3
    }

    /// <summary>
    /// What a web report's equipment section groups by; stored by name.
    /// </summary>
    public enum DisplayGroupForEquipment
    {
        /// <summary>
        /// Enum.Parse("Company") gives 2 here. Where the name is the stored form, renaming a member
        /// changes what ToString writes and makes older text fail to parse, while changing a number
        /// does not.
        /// </summary>
        Equipment = 0,
        Users = 1,
        Company = 2
    }
    /// <summary>
    /// How the equipment of a mapping is picked; stored as the integer text ("0" report group).
    /// </summary>
    public enum EquipmentDisplayGroupingEnum
    {
        /// <summary>
        /// Enum.Parse on the text "2" yields ByPlantIncludeEquipmentNameSearch, and
        /// ((int)ByPlant).ToString() yields "1". Integer text therefore depends on these numbers,
        /// not on the names.
        /// </summary>
        ReportGroup = 0,
        ByPlant = 1,
        ByPlantIncludeEquipmentNameSearch = 2
    }
    /// <summary>
    /// This is a single member at 0, so any unassigned field already equals NoAction. Any other
    /// integer is unnamed.
    /// </summary>
    public enum SelectMultipleEquipmentsDefaultActionEnum
    {
        NoAction = 0
    }
    /// <summary>
    /// Only None exists, at 0, so every nonzero value is unnamed.
    /// </summary>
    public enum EquipmentGroupingEnum
    {
        None = 0
    }
}
