/*
 * Assigns a fixed integer to each section of the application, from top-level areas such as Manage
 * (1), Charts (11) and Reports (14) down to finer items, many numbered from 95 upward. Every value
 * is written out, so the regions only group members for reading. No two members share a number,
 * values range from 1 to 322 with gaps, and declaration order often differs from numeric order.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AppSections
    {
#region User

        #region User

        User = 63,
        ApplicationOptions = 64,
        Logout = 67,
        ChangePassword = 68,
        Exit = 69,

        #endregion

        /// <summary>
        /// ApplicationSettings (65) and UserStatus (66) fill the numbers between ApplicationOptions
        /// (64) and Logout (67), though both are declared after Exit; Enum.GetValues, which sorts
        /// by value, lists them before Logout.
        /// </summary>
        ApplicationSettings = 65,
        AccountSettings = 70,
        AutoLogin = 71,
        Translation = 72,
        Reporting = 73,
        ModifyGroups = 74,
        /// <summary>
        /// Numbers 75 and 77 to 79 belong to no member; the next value used after 76 is
        /// ReportSettings at 80.
        /// </summary>
        AddScheduledReports = 76,
        ReportSettings = 80,
        UserStatus = 66,
        /// <summary>
        /// At 316 this member sorts among the 300s values declared in other regions, such as
        /// MessagingManage (317), rather than beside its neighbours here.
        /// </summary>
        UseObsoleteReporting = 316,
#endregion

#region Manage

        /// <summary>
        /// The lowest value is 1 and no member takes 0, so default(AppSections) names no section
        /// and its ToString gives "0".
        /// </summary>
        Manage = 1,
        ManageServices = 2,

        #region ManagePlantsAndEquipment

        ManagePlantsAndEquipment = 3,
        Plants = 95,
        Equipment = 96,
        EquipmentGroup = 111,
        EquipmentMI = 112,

        #region EquipmentStatus

        EquipmentStatus = 97,
        CycleStatuses = 113,
        PlannedDowntimeStatuses = 114,
        UnplannedDowntimeStatuses = 115,
        UnknownDowntimeStatus = 116,
        StatusGroups = 117,
        EquipmentStatusGroupAssignment = 118,
#endregion

        SchedulePlannedDowntime = 119,

        #region Parts
        /// <summary>
        /// Parts takes 42 although it is nested under ManagePlantsAndEquipment (3); its own
        /// children use 98 to 100 and 120 to 131.
        /// </summary>
        Parts = 42,

        #region PartCounts
        PartCounts = 98,
        GoodPartCountIdentifiers = 120,
        ScrapPartCountIdentifiers = 121, 
        ScrapReasonGroups = 122,
        ScrapReasonGroupAssignment = 123,
#endregion

        #region PartNumbers
        PartNumbers = 99, 
        PartNumberGroups = 124,
        /// <summary>
        /// PartNumbers2 (125) is a separate member from PartNumbers (99), just as WorkOrders2 (128)
        /// and Users2 (132) are separate from WorkOrders and Users.
        /// </summary>
        PartNumbers2 = 125,
        PartNumberFormats = 126,
        PartNumberIdentifiers = 127,
#endregion

        #region WorkOrders
        WorkOrders = 100, 
        WorkOrders2 = 128,
        WorkOrderFormats = 129,
        WorkOrderSettings = 130,
        WorkOrderTemplates = 131,
#endregion

#endregion

#endregion

#region ManageUsersAndSecurity

        ManageUsersAndSecurity = 4,

        UserGroups = 101,

        #region Users
        Users = 102,
        Users2 = 132,
        UserNameFormats = 133,
        UserNameIdentifiers = 134,
#endregion 

        #region Security
        /// <summary>
        /// ManageSecurity uses 29, far below the 101 to 134 run around it, so a numeric sort
        /// separates it from this group.
        /// </summary>
        ManageSecurity = 29,
        SecurityApp = 103,
        Resources = 104,
        
#endregion
#endregion

#region ManageSettings

        ManageSettings = 5,

        #region Translation
        Translations = 105,
        TranslationNames = 135,
        TranslationDefinitions = 136,
        TranslationAssignments = 137,
#endregion

        SettingsApp = 106,
        API = 138,
        Authentication = 139,

        #region ODI
        ODI = 140,
        ODIGeneralSettings = 301,
        ODIAssignEquipmentToDevices = 302,
        /// <summary>
        /// Declared between 302 and 303 yet valued 320, so a numeric listing puts it right after
        /// LogModbusTCPConnect (319).
        /// </summary>
        ODIAssignEquipmentGroupToDevice = 320,
        ODIAssignEquipmentToUsers = 303,
        ODILayouts = 311,
        ODILayoutAssignments = 313,
#endregion

        SMTP = 141,

#endregion 

#region Options
        ManageOptions = 21,
        OptionsReporting = 107,
        OptionsModifyGroups = 142,
        /// <summary>
        /// No member takes 143; values jump from OptionsModifyGroups (142) to this 144.
        /// </summary>
        OptionsAddSchedReports = 144,

        #region Metrics
        Metrics = 108,

        EquipmentDefaults = 145,
        PartDefaults = 146,
        IdealTimes = 147,
        MetricDefinitions = 148,
        MetricTargets = 149,
        PartNumberAndIdealTimeImport = 150,
#endregion
#endregion

#region ManageShifts

        ManageShifts = 39,

        #region Shift
        Shift = 109,
        ShiftGroups = 151,
        Shifts2 = 152,
        ShiftTimes = 153,
        ShiftAssignments = 110,
        ShiftBreaks = 154,
        ShiftEquipment = 155,
#endregion
#endregion

#endregion

#region DataXChange

        /// <summary>
        /// DataXChange (6) and DXService (7) are followed numerically by DXCommands (8), DXSetup
        /// (9) and DXLogging (10), which are declared further down.
        /// </summary>
        DataXChange = 6,

        DXService = 7,

        #region MessagingTemplate
        MessagingTemplate = 37,

        Messaging = 156,
        Templates = 307,
        Assignments = 308,
        MessagingManage = 317,

#endregion

        Data = 40,

        #region Modify
        Modify = 157,
        ModifyEquipmentStatus = 158,
        ModifyPartCounts = 159,
        ModifyPartNumberStatus = 304,
        ModifyWorkOrdersConfirmed = 160,
        ModifyWorkOrdersStatus = 305,
#endregion

        Custom = 41,
        Variable = 161,

        IXRORIOCustom = 162,
        IXRORIOData = 163,
        MTConnect = 164,
        Script = 165,
        OPCUA = 166,
        PCSDBConstants = 167,
        /// <summary>
        /// HaasNGC (297), SRCE (314) and ModbusTCP (318) break the 162 to 170 run around them.
        /// CustomVariableTypes uses several of these names with values 1 to 8, so a numeric cast
        /// between the two enums does not pair like-named members; OPCUA is 166 here but 5 there.
        /// </summary>
        HaasNGC = 297,
        SRCE = 314,
        ModbusTCP = 318,
        CustomDataEntry = 168,
        CustomCommands = 169,
        CustomCommandAssignment = 170,
        SharedScripts = 299,

        DXSetup = 9,

        #region Communication
        Communication = 171,
        Expressions = 172,
        ExpressionsAssign = 173,
        ExpressionsCreate = 174,
        ExpressionGroups = 175,
        Copy = 176,
        CopyAll = 177,
        CopyCommunication = 178,
        CopyExpression = 179,
        Paste = 180,
        PasteUnassign = 181,
        PasteClear = 182,
#endregion

        DXConfiguration = 26,

        #region Snapshot
        Snapshot = 183,
        ExportSnapshot = 312,
        Restore = 184,

#endregion

        DXCommands = 8,
        Start = 185,
        Stop = 186,
        Startup = 187,
        Automatic = 188,
        Manual = 189,
        /// <summary>
        /// This Disabled (190) is a section value and shares only its name with
        /// AccountStatusType.Disabled (0).
        /// </summary>
        Disabled = 190,

        DXLogging = 10,

        #region Log
        LogStart = 191,
        LogAll = 192,
        LogExpression = 193,
        LogInfo = 194,
        LogPolling = 195,
        LogMessaging = 196,
        LogStop = 197,
        LogMTConnect = 198,
        /// <summary>
        /// The log run 191 to 198 continues with LogFocasConnect (306), LogSRCEConnect (315) and
        /// LogModbusTCPConnect (319) from the 300s.
        /// </summary>
        LogFocasConnect = 306,
        LogSRCEConnect = 315,
        LogModbusTCPConnect = 319,

#endregion

#endregion

#region Charts

        Charts = 11,

        #region ChartsSavedCharts
        ChartsSavedCharts = 13,

        MyCharts = 199,
        AddorModifyCharts = 200,
        CustomizetheRibbonBar = 201,
#endregion

        Display = 202,
        ChartsEquipmentStatus = 12,
        Summary = 203,
        SummarySummary = 204,
        SummaryPerPeriod = 205,
        Trend = 206,
        Timeline = 207,
        TimelineTimeline = 208,
        TimelinePerPeriod = 209,


        DowntimeSummary = 210,
        DowntimePareto = 211,

        #region TargetUtilization
        TargetUtilization = 212,
        TargetUtilizationTU = 213,
        TargetUtilizationPerPeriod = 214,
        TargetUtilizationTrend = 215,
#endregion

        ChartParts = 43,
        ChartPartCounts = 216,
        ChartPartCountsPC = 217,
        PartCountPerDayPerShift = 218,
        ScrapPareto = 219,

        /// <summary>
        /// OperationTime is 220 here while APITypes.OperationTime is 14; the two enums number
        /// same-named members independently.
        /// </summary>
        OperationTime = 220,

        ChartsData = 54,

        ChartsDataCD = 221,
        TMACCharts = 222,

        
        AlarmPareto = 223,
        AlarmDetail = 224,
        ChartsCustomVariables = 53,

        Plot = 225,
        Histogram = 226,

        ChartsOEE = 55,

        ChartsSummary = 227,

        Customize = 228,
        Options = 229,
        Filter = 230,

        ChartsGroupConfiguration = 46,

        #region GroupCharts
        GroupCharts = 231,
        AddorModifyGroupCharts = 232,
        CustomizetheRibbonBarGroup = 233,
#endregion

#endregion

#region Reports

        Reports = 14,

        #region ReportsSavedReports
        ReportsSavedReports = 16,

        MyReports = 234,
        AddorModifyReports = 235,
        ReportsCustomizetheRibbonBar = 236,

#endregion

        ReportsDisplay = 237,
        ReportsEquipmentStatus = 15,
        Detail = 238,
        ReportsSummary = 239,
        PerPeriod = 240,
        Downtime = 241, 
        ReportsDowntimeSummary = 242,
        ScheduledDowntimes = 243,
        StatusModified = 244,
        ModifiedEquipmentStatus = 245,
        StatusPartCounts = 246,

        ReportsList = 36,

        General = 247,
        History = 248,

        ReportParts = 44,
        ReportPartCounts = 249,

        AverageOperationTime = 250,
        ReportsOperationTime = 251,

        ReportEvents = 56,

        Alarm = 252,
        ReportsAlarmDetail = 253,
        AlarmSummary = 254,

        ReportsMessaging = 255,
        DataEntryNotes = 256,

        ReportOEE = 81,
        OEEPerPeriod = 257,

        ExportData = 38,
        Excel = 258,
        ExportEquipmentStatus = 259,
        ProgramNumbers = 260,
        ExportPartNumbers = 261,
        ExportPartCounts = 262,
        CustomVariables = 263,
        ExportUser= 264,
        AlarmStatus = 265,
        WorkOrderStatus = 266,
        ConnectivityHealth = 267, 
        ExportOperationTime = 268,
        UtilizationByShift = 269,
        PartCountByShift = 270,
        EquipmentStatusPerDay = 271,
        /// <summary>
        /// EquipmentStatusDetail (321) and EfficiencyToDate (322) sit inside the 258 to 273 export
        /// run; 322 is the highest value in the enum.
        /// </summary>
        EquipmentStatusDetail = 321,
        EfficiencyToDate = 322,
        PPHReport = 272,
        WorkOrderSummary = 273,

        CSV = 274,
        CSVStatus = 275,
        CSVPartCounts = 276,
        CSVCustomVariables = 277,

        ReportsCustomize = 278,
        CustomizeOptions = 279,
        ReportsFilter = 280,

        ReportsGroupConfiguration = 57,

        #region GroupReports
        GroupReports = 281,
        GroupAddorModifyReports = 282,
        GroupCustomizetheRibbonBar = 283,
#endregion 

#endregion

#region RTV

        /// <summary>
        /// RTV through RTVNavigation take 17 to 20 in a row, while their items start at 284.
        /// </summary>
        RTV = 17,

        #region RTVConfiguration
        RTVConfiguration = 18,

        MyScreens = 284,
        AddandModifytheScreens = 285,
        RTVCustomizetheRibbonBar = 286,
        ShareAScreen = 287,

        RTVOptions = 288,
        AutoSettings = 289,

#endregion

        #region RTVScreens
        RTVScreens = 19,
        RTVDisplay = 290,

        #region RTVNavigation
        RTVNavigation = 20,

        Play = 291,
        RTVStop = 292,
        PreviousNext = 293,
#endregion
#endregion

        #region RTVGroupConfiguration
        RTVGroupConfiguration = 45,

        GroupScreens = 294,
        RTVAddandModifytheScreens = 295,
        RTVGroupCustomize = 296,
#endregion

        /// <summary>
        /// RealTimeList (298) lies between HaasNGC (297) and SharedScripts (299) from the
        /// DataXChange region, and EquipmentCards takes 309.
        /// </summary>
        RealTimeList = 298,
        EquipmentCards = 309,
#endregion

#region Data Entry

        DataEntry = 28,
        UnplannedDowntime = 30,
        PlannedDowntime = 31,
        Cycle = 32,
        DEPartNumber = 47,
        DEAddGoodPart = 48,
        DEAddScrapPart = 50,
        DECustomerCommand = 52,

        ModifyTimestamp = 34,
        /// <summary>
        /// Add and subtract members interleave by value: DEAddGoodPart 48, DESubGoodPart 49,
        /// DEAddScrapPart 50, DESubScrapPart 51, though the subtract members are declared after the
        /// add members.
        /// </summary>
        DESubGoodPart = 49,
        DESubScrapPart = 51,
        /// <summary>
        /// Configuration (33) is declared last but fills the slot between Cycle (32) and
        /// ModifyTimestamp (34); 35 belongs to no member.
        /// </summary>
        Configuration = 33
#endregion
    }
}
