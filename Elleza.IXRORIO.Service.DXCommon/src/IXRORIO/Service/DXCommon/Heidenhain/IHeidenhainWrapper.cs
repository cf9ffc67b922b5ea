using System.Collections.Generic;
using Elleza.DX.Common;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    /// <summary>
    /// Connection and read operations for one Heidenhain controller, with every value returned as a
    /// string or list.
    /// </summary>
    public interface IHeidenhainWrapper
    {
        /// <summary>
        /// Check this before reading, because the read methods expect an open connection to an
        /// existing machine.
        /// </summary>
        bool MachineExists { get; }

        /// <summary>
        /// Method to initialize the connection
        /// </summary>
        /// <param name="p_sCNCType">the CNC type</param>
        /// <param name="p_sProtocol">tcp or spst</param>
        /// <param name="p_sHost">the host name or ip address</param>
        /// <param name="p_ushPort">the port</param>
        bool Connect(string p_sCNCType, string p_sProtocol, string p_sHost, ushort p_ushPort);

        /// <summary>
        /// Method to free resources
        /// </summary>
        /// <param name="p_bIsFinalRelease">provide static resources true</param>
        void Disconnect(bool p_bIsFinalRelease = false);

        /// <summary>
        /// Callers that also call Disconnect should not expect Dispose to run the final release
        /// that Disconnect(true) does.
        /// </summary>
        void Dispose();

        ////------------------------------ Read methods -----------------    
        List<AxisPositions> GetCutterLocation(int p_nChannelNumber);

        /// <summary>
        /// Get the axes
        /// </summary>
        List<HeidenhainAxisInfo> GetAxes();

        /// <summary>
        /// Get the channel ids
        /// </summary>
        List<int> GetChannelIds();

        /// <summary>
        /// The path must be one the controller understands, such as one returned by
        /// GetCNCProgramPath.
        /// </summary>
        string GetCNCProgramFileContents(string p_sPathToHeidenhainFile);

        /// <summary>
        /// With no name given, the path comes from the controller's own current state rather than a
        /// named program.
        /// </summary>
        string GetCNCProgramPath(string p_sProgramName = null);

        /// <summary>
        /// Returns a list, so a controller with several channels can report one entry for each.
        /// </summary>
        List<HeidenhainProgramInfo> GetExecutionPoint();

        /// <summary>
        /// Returns one entry for each software component the control reports.
        /// </summary>
        List<HeidenhainNcSoftwareInfo> GetNcSoftwareInfo();

        /// <summary>
        /// Get the override info
        /// </summary>
        Dictionary<string, string> GetOverrideInfo();

        /// <summary>
        /// Each flag turns off one group of status reads, so a caller can skip the ones it does not
        /// need and make fewer controller queries.
        /// </summary>
        Dictionary<HeidenhainWrapper.StatusInfoMembers, string> GetStatusInfoValues(bool p_bGetControllerMode = true, bool p_bEstopState = true, bool p_bGetProgramStatus = true);

        /// <summary>
        /// Returns the errors the controller currently reports, which may be an empty list.
        /// </summary>
        List<HeidenhainErrorEntryInfo> GetErrors();

        /// <summary>
        /// The dictionary key is the signal, and its value is the signal's state as text.
        /// </summary>
        Dictionary<HeidenhainWrapper.Signals, string> GetSignals();

        /// <summary>
        /// Returns the tool number as an integer.
        /// </summary>
        int GetActiveTool();

        /// <summary>
        /// Returns the status as text and not as an enum.
        /// </summary>
        string GetProgramStatus();

        /// <summary>
        /// The table name is passed through to the controller, so it must match a table name there.
        /// </summary>
        List<string> GetTableRowData(string p_sTableName);

        /// <summary>
        /// Reads the preset (basis transformation) entries.
        /// </summary>
        List<HeidenhainBasisTransInfo> GetPresets();

        /// <summary>
        /// Reads the tool table entries.
        /// </summary>
        List<HeidenhainToolInfo> GetTools();

        /// <summary>
        /// Returns the coolant state as text.
        /// </summary>
        string GetCoolantOnOffStatus();

        /// <summary>
        /// Path 0 is the default path, and the list holds one direction for each spindle.
        /// </summary>
        List<string> GetSpindleDirections(short p_iPath = 0);

        /// <summary>
        /// Use this count to bound the spindle number passed to the per-spindle reads.
        /// </summary>
        short ReadNumberOfSpindles(short p_iPath = 0);

        /// <summary>
        /// The spindle number should lie within the count returned by ReadNumberOfSpindles.
        /// </summary>
        string GetSpindleSpeed(int p_nSpindleNumber);

        /// <summary>
        /// The spindle load is given as a percentage, formatted as text.
        /// </summary>
        string GetSpindleLoadMeterPercent(int p_nSpindleNumber);

        /// <summary>
        /// Path 0 is the default path.
        /// </summary>
        string GetPathFeedRate(short p_iPath = 0);
    }
}
