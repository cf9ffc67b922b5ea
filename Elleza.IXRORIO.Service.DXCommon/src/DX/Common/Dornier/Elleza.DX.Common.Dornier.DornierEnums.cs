/*
 * Defines Dornier numeric codes as enums: protocol, message types, machine types, ports, status
 * bits, stop and stop-error codes, telegram modes and piece-length units. Values are explicit and
 * often leave gaps. Where None is -1, zero is a real member and also the enum's default value.
 */
using System.ComponentModel;

namespace Elleza.DX.Common.Dornier
{
    /// <summary>
    /// Distinct from Elleza.DX.Common.SupportedProtocol, which adds DCI = 2. Code declared in this
    /// namespace that writes SupportedProtocol unqualified gets this type.
    /// </summary>
    public enum SupportedProtocol
    {
        None = 0,
        Dornier = 1
    }

    /// <summary>
    /// Declaration order isn't numeric: 15 follows 102. An undeclared value such as 12 still casts
    /// without error but has no name.
    /// </summary>
    public enum SupportedDornierMessageType
    {
        SolicitedMachineStatus = 10,
        RequestLoomSpeed = 42,
        MachineInformation = 102,
        UnsolicitedMachineStatus = 15,
        ReceiveStopMessages = 11,
        ProductionCounter = 34
    }

    /// <summary>
    /// No member is 0, so default(DornierMachineType) is an unnamed value whose ToString is "0".
    /// </summary>
    public enum DornierMachineType
    {
        [Description("UNKNOWN")]
        None = -1,

        [Description("AT-Rapier machine")]
        ATRapier = 1,

        [Description("AT-Airjet machine")]
        ATAirjet = 2
    }

    /// <summary>
    /// Both values need an (int) cast before they can be used as a port number.
    /// </summary>
    public enum DornierPort
    {
        SendToServer = 12200,
        ReceiveFromServer = 12201
    }

    /// <summary>
    /// Values 0 to 7 cover the bits of one byte; for example, 1 &lt;&lt; (int)HandStop is 16. None
    /// (-1) lies outside that range.
    /// </summary>
    public enum DornierMachineStatusBit
    {
        [Description("UNKNOWN")]
        None = -1,

        [Description("Declared Stop")]
        DeclaredStop = 0,

        [Description("Counted Stop")]
        CountedStop = 1,

        [Description("Pick Count")]
        PickCount = 2,

        [Description("Other Stop")]
        OtherStop = 3,

        [Description("Hand Stop")]
        HandStop = 4,

        [Description("Warp Stop")]
        WarpStop = 5,

        [Description("Filling Stop")]
        FillingStop = 6,

        [Description("Production Status")]
        ProductionStatus = 7,
    }

    /// <summary>
    /// Names overlap with DornierStopCode but the numbers don't: FillingStop is 351 here and 1
    /// there, so converting between the two by value loses the name.
    /// </summary>
    public enum EllezaDornierStopCode
    {
        [Description("UNKNOWN")]
        None = -1,

        [Description("NA")]
        NA = 0,

        [Description("Filling Stop")]
        FillingStop = 351,

        [Description("Warp Stop")]
        WarpStop = 352,

        [Description("Declared Stop")]
        DeclaredStop = 361,

        [Description("Counted Stop")]
        CountedStop = 362,
        
        [Description("Other Stop")]
        OtherStop = 363,
        
        [Description("Hand Stop")]
        HandStop = 364,
        
        /// <summary>
        /// Shares its Description with 366, so the text alone can't tell the two apart.
        /// </summary>
        [Description("Piece Length Reached Stop")]
        PieceLength1ReachedStop = 365,

        [Description("Piece Length Reached Stop")]
        PieceLength2ReachedStop = 366
    }

    /// <summary>
    /// 9 is unused, and the default value is NA (0), not None.
    /// </summary>
    public enum DornierStopCode
    {
        [Description("UNKNOWN")]
        None = -1,

        [Description("NA")]
        NA = 0,
        
        [Description("Filling Stop")]
        FillingStop = 1,
        
        [Description("Warp Stop")]
        WarpStop = 2,
        
        [Description("Manual Stop")]
        ManualStop = 3,
        
        [Description("Preselection Stop")]
        PreselectionStop = 4,
        
        [Description("Machine Error Stop")]
        MachineErrorStop = 5,
        
        [Description("Host Stop")]
        HostStop = 6,
        
        [Description("Warp End Stop")]
        WarpEndStop = 7,
        
        [Description("Pattern Stop")]
        PatternStop = 8,
        
        [Description("User Input 1 Stop")]
        UserInput1Stop = 10,
        
        [Description("User Input 2 Stop")]
        UserInput2Stop = 11
    }

    /// <summary>
    /// The gaps 4–9 and 11–14 have no member.
    /// </summary>
    public enum DornierStopErrorCode
    {
        [Description("UNKNOWN")]
        None = -1,

        [Description("NA")]
        NA = 0,

        [Description("Filling Stop Rapier")]
        FillingStopRapier = 1,

        [Description("Filling Stop airjet machine sensor 1")]
        FillingStopAirjetMachineSensor1 = 2,

        [Description("Filling Stop airjet machine sensor 2")]
        FillingStopAirjetMachineSensor2 = 3,

        [Description("Filling Stop before feeder")]
        FillingStopBeforeFeeder = 10,

        [Description("anti-2")]
        Anti2 = 15,
    }

    /// <summary>
    /// EDU is 0, so an unset mode reads as EDU rather than None.
    /// </summary>
    public enum DornierTelegramMode
    {
        [Description("UNKNOWN")]
        None = -1,

        [Description("EDU-mode")]
        EDU = 0,

        [Description("AT-mode")]
        AT = 1,
    }

    public enum DornierPieceLengthUnit
    {
        None = -1,

        Millimeters = 0,

        Centimeters = 1,

        Fillings = 3,

        Repeats = 4,
    }
}
