/*
 * Declares status, program, I/O and macro reads for a CNC, plus one macro write. Most reads take a
 * list of path names and return a string. GetEmergencyStatus, GetFeedHold, GetMachineName and
 * GetPing take no arguments.
 */
using System.Collections.Generic;

namespace Elleza.DX.Common.OkumaTHINC
{
    public interface IOkumaTHINCWrapper
    {
        string GetActiveAlarmCode(List<string> p_lstPaths);

        string GetActiveAlarmDetail(List<string> p_lstPaths);

        string GetActiveProgramName(List<string> p_lstPaths);

        string GetActiveTool(List<string> p_lstPaths);

        string GetAutoStatus(List<string> p_lstPaths);

        /// <summary>
        /// None of the I/O reads take paths: GetBitIO takes an address and a bit, while GetWordIO
        /// and GetLongWordIO take only an address.
        /// </summary>
        string GetBitIO(int p_iAddress, int p_iBit);

        string GetBlockSkip(List<string> p_lstPaths);

        string GetControlType(List<string> p_lstPaths);

        string GetCoolantOnOff(List<string> p_lstPaths);

        string GetCycling(List<string> p_lstPaths);

        string GetDryRun(List<string> p_lstPaths);

        string GetEmergencyStatus();

        string GetExecuteBlock(List<string> p_lstPaths);

        string GetExecutedSequenceNumber(List<string> p_lstPaths);

        string GetFeedrateOverride(List<string> p_lstPaths);

        string GetFeedHold();

        string GetLongWordIO(int p_iAddress);

        string GetMachineName();

        string GetMacroVariable(List<string> p_lstPaths, int p_iVarIndex);

        string GetModeSelection(List<string> p_lstPaths);

        string GetNCStatusProgramStop(List<string> p_lstPaths);

        string GetNCStatusRun(List<string> p_lstPaths);

        string GetOptionalStop(List<string> p_lstPaths);

        /// <summary>
        /// Four separate part counters are exposed, each read with the same path list.
        /// </summary>
        string GetPartCount1(List<string> p_lstPaths);

        string GetPartCount2(List<string> p_lstPaths);

        string GetPartCount3(List<string> p_lstPaths);

        string GetPartCount4(List<string> p_lstPaths);

        string GetPathFeedrate(List<string> p_lstPaths);

        string GetPing();

        string GetProgram(List<string> p_lstPaths, string p_sProgramFileName);

        string GetProgramFileName(List<string> p_lstPaths);

        string GetProgramStop(List<string> p_lstPaths);

        string GetRapidOverride(List<string> p_lstPaths);

        string GetRunningProgramName(List<string> p_lstPaths);

        string GetSingleBlockStatus(List<string> p_lstPaths);

        string GetSpindleLoad(List<string> p_lstPaths, int p_iSpindleNumber);

        /// <summary>
        /// Unlike GetSpindleLoad and GetSpindleSpeed, this read takes only the spindle number and
        /// no path list.
        /// </summary>
        string GetSpindleRateOverride(int p_iSpindleNumber);

        string GetSpindleSpeed(List<string> p_lstPaths, int p_iSpindleNumber);

        string GetWordIO(int p_iAddress);

        /// <summary>
        /// The only write here: it takes a short macro number, an int value and a short count of
        /// places, and reports back as a string.
        /// </summary>
        string WriteMacroVariable(short p_macroNumber, int p_value, short p_numPlaces);
    }
}
