/*
 * Declares a CNC wrapper that connects over Ethernet and disconnects, and in between reads and
 * writes programs, tool data, offsets, common variables, registers, parameters and running status.
 * Many reads return strings; others return typed lists, dictionaries or key-value pairs built from
 * the neighbouring interfaces. Writes take single Ntif structures or arrays of them and return a
 * string. Members ending in 2 repeat a base call with an extra p_shArea argument; GetRunningPro2
 * instead adds out numbers. The machine unit and the unit factors are get-only properties, while
 * Interval can also be set.
 */
using Elleza.DX.Common.Mazak;
using System;
using System.Collections.Generic;

namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IMazakWrapper
    {
        /// <summary>
        /// This overload takes only the address, the port and a ushort timeout. The one below adds
        /// vendor code, application name and password strings.
        /// </summary>
        bool ConnectEthernet(
            string p_sIP,
            ushort p_ushPort,
            ushort p_nTimeoutMilliseconds);

        bool ConnectEthernet(
            string p_sIP,
            ushort p_ushPort,
            ushort p_nTimeoutMilliseconds,
            string p_sVendorCode,
            string p_sAppName,
            string p_sPassword);

        string DeleteAllProgram(short p_shArea);

        string DeleteAllToolFile();

        string DeleteAllToolOffset();

        string DeleteProgram(
            string p_sWno);

        /// <summary>
        /// Same as DeleteProgram plus a short area. SearchProgram2, SendProgram2, ReceiveProgram2,
        /// GetProgramDirInfo2 and GetProgramFileList2 follow the same pattern.
        /// </summary>
        string DeleteProgram2(
            string p_sWno,
            short p_shArea);

        string DeleteToolData(
            ushort p_ushHead,
            ushort p_ushTno);

        bool Disconnect();

        Dictionary<MazakNcTimeType, TimeSpan> GetAccumulatedTime(
            ushort p_ushHead);

        short GetAddWorkCoordSysNum();

        IEnumerable<IAlarm> GetAlarm();

        string GetAlarmHis();

        string GetAllCutCondition();

        List<MazakToolOffset> GetAllToolData(
            ushort p_ushHead,
            int p_iNum);

        /// <summary>
        /// Returns one entry per axis and also fills pathInfos with per-path feed rates, so one
        /// call yields both lists.
        /// </summary>
        List<IAxisPositions> GetAxisInfo(out List<IAxisPathInfo> pathInfos);

        string GetAxisLoad();

        string GetAxisName();

        string GetClientVer();

        MazakCommonVariablesType GetCmnVarInfo();

        /// <summary>
        /// Returns the current work coordinate system as a pair of its offset type and a string.
        /// </summary>
        KeyValuePair<
            MazakWorkOffsetType,
            string> GetCurWorkCoordSys(ushort p_ushHead);

        string GetCurrentPos();

        string GetCurrentSpindleRev(
            ushort p_ushSpindle);

        string GetCurrentTool(ushort p_ushHead);

        double GetFeed(ushort p_ushHead);

        string GetFeedOverRide(ushort p_ushHead);

        string GetMachinePos();

        string GetMachineSerialNum();

        KeyValuePair<int, string> GetMachineType();

        MazakPositionUnit GetMachineUnit();

        string GetMagazineToolNum(ushort p_ushHead);

        /// <summary>
        /// Returns the main program as a pair of its name string and its program type.
        /// </summary>
        KeyValuePair<
            string,
            MazakProgramType> GetMainPro(ushort p_ushHead);

        string GetMainteCheck();

        IModal GetModal(
            ushort p_ushHead);

        Dictionary<MazakVersionInfoType, string> GetNCVersionInfo();

        string GetNcPowerOnTime();

        string GetOrderSpindleRev(ushort p_ushHead);

        int GetPartsCount(ushort p_ushHead);

        List<string> GetPaths();

        string GetPositionInfo();

        string GetPreparationTime(ushort p_ushHead);

        string GetProgramContents(
            string p_sProgramName);

        string GetProTime(ushort p_ushHead);

        string GetProgramDirInfo();

        string GetProgramDirInfo2(short p_shArea);

        string GetProgramFileList(uint p_uiProNum);

        string GetProgramFileList2(
            uint p_uiProNum,
            short p_shArea);

        string GetProgramInfo();

        string GetRangedAddWPC(
            ushort p_ushWpcno,
            ushort p_ushNum);

        /// <summary>
        /// Results are keyed by short variable number. The range is given as a top and an end,
        /// whereas most ranged calls here take a start plus a count such as p_ushNum or p_shNum,
        /// and the register calls take a top plus a range.
        /// </summary>
        Dictionary<short,double> GetRangedCmnVar(
            ushort p_ushHead,
            short p_shCnmVarTop,
            short p_shCnmVarEnd);

        string GetRangedDRegister(
            int p_iTop,
            int p_iRange);

        string GetRangedJawData(
            ushort p_ushJawNo,
            ushort p_ushNum);

        /// <summary>
        /// Returns int keys mapped to short signal values. The range is given as p_iStart plus a
        /// count p_iNum within device p_shSDevID.
        /// </summary>
        Dictionary<int,short> GetRangedPLCDevSignal(
            short p_shSDevID,
            int p_iStart,
            int p_iNum);

        /// <summary>
        /// Parameters can be read two ways: by string address with a count and an optional axis, or
        /// by short ID, type, address and count. Both return typed parameter values.
        /// </summary>
        List<IParameterValue> GetRangedParam(
            string p_sAddress,
            short p_shNum,
            string p_sAxis = "");

        List<IParameterValue> GetRangedParam(
            short p_shId,
            short p_shType,
            short p_shAddress,
            short p_shNum);

        Dictionary<int,short> GetRangedRRegister(
            int p_iIRegTop,
            int p_iIRange);

        string GetRangedSpAttachPara(
            ushort p_ushAttachNo,
            ushort p_ushNum);

        string GetRangedToolFile(
            ushort p_ushTname,
            ushort p_ushNum);

        List<MazakToolOffset> GetRangedToolOffsetComp(
            ushort p_ushHead,
            short p_shCompNo,
            short p_shNum);

        string GetRangedWPEC(
            ushort p_ushWpecno,
            ushort p_ushNum);

        List<IWorkOffset> GetRangedWorkCoordSys(
            sbyte p_cWofsType,
            short p_shWofsNum,
            short p_shNum);

        string GetRangedZRRegister(
            int p_iIRegTop,
            int p_iIRange);

        ushort GetRapidOverRide(ushort p_ushHead);

        string GetRemain();

        string GetRotAxisComp();

        string GetRunMode(ushort p_ushHead);

        List<MazakRunningInfo> GetRunningInfo();

        string GetRunningPro(ushort p_ushHead);

        /// <summary>
        /// Returns the running program name and passes out two ints, p_bno and p_sno.
        /// </summary>
        string GetRunningPro2(
            ushort p_ushHead,
            out int p_bno,
            out int p_sno);

        MazakStatus GetRunningSts(
            ushort p_ushHead);

        /// <summary>
        /// This overload adds a p_allPaths flag ahead of the head number.
        /// </summary>
        MazakStatus GetRunningSts(
            bool p_allPaths,
            ushort p_ushHead);

        string GetRunningTime(ushort p_ushHead);

        string GetServerVer();

        int GetSkipSts();

        List<ISpindleInfo> GetSpindleInfo();

        string GetSpindleLoad(
            ushort p_ushSpindle);

        ushort GetSpindleOverRide(
            ushort p_ushSpindle);

        string GetToolData(
            ushort p_ushHead,
            ushort p_ushTno);

        string GetToolDataComp(
            ushort p_ushHead,
            short p_shTno);

        int GetToolDataNum(
            ushort p_ushHead);

        string GetToolFileInfo();

        string GetToolLife(
            ushort p_ushHead,
            short p_shTno);

        string GetToolOffsetComp(
            ushort p_ushHead,
            short p_shCompNo);

        MazakToolOffsetInfo GetToolOffsetInfo();

        string GetWorkCoordSys(
            sbyte p_cWofsType,
            short p_shWofsNum);

        string ReceivePCFile(
            string p_sTarget,
            string p_sDir,
            short p_shOverwrite);

        string ReceiveProgram(
            string p_sWno,
            string p_sDir,
            short p_shOverwrite);

        string ReceiveProgram2(
            string p_sWno,
            string p_sDir,
            short p_shOverwrite,
            short p_shArea);

        string SearchProgram(
            string p_sWno);

        string SearchProgram2(
            string p_sWno,
            short p_shArea);

        string SendProgram(
            string p_sWno,
            string p_sDir,
            short p_shOverwrite);

        string SendProgram2(
            string p_sWno,
            string p_sDir,
            short p_shOverwrite,
            short p_shArea);

        string SetAllCutCondition(
            Ntif.MAZ_CUT_CDT oCutCdt);

        string SetMainPro(
            ushort p_ushHead,
            string p_sWno);

        string SetProgramName(
            string p_sWno,
            short p_shArea,
            string p_sName);

        string SetRangedAddWPC(
            ushort p_ushWpcno,
            ushort p_ushNum,
            Ntif.MAZ_ADD_WPC[] p_oAddWpc);

        /// <summary>
        /// p_dMcrData supplies the doubles for the top-to-end range, mirroring the bounds of
        /// GetRangedCmnVar.
        /// </summary>
        string SetRangedCmnVar(
            ushort p_ushHead,
            short p_shCnmVarTop,
            short p_shCnmVarEnd,
            double[] p_dMcrData);

        string SetRangedJawData(
            ushort p_ushJawNo,
            ushort p_ushNum,
            Ntif.MAZ_JAW_DATA[] p_arrJawData);

        string SetRangedRRegisterEx(
            int p_iIRegTop,
            int p_iIRange,
            short[] p_shPData);

        string SetRangedSpAttachPara(
            ushort p_ushAttachNo,
            ushort p_ushNum,
            Ntif.MAZ_SP_ATCH_PARA[] p_oSpAtchPara);

        /// <summary>
        /// Unlike the other ranged setters, this one takes no count; the array is the only size
        /// given.
        /// </summary>
        string SetRangedToolFile(
            ushort p_ushTname,
            Ntif.MAZ_TFILE[] p_arrTfile);

        string SetRangedToolOffsetComp(
            ushort p_ushHead,
            short p_shCompNo,
            short p_shNum,
            Ntif.MAZ_TOFFCOMP[] p_arrToffcomp);

        string SetRangedWPEC(
            ushort p_ushWpecno,
            ushort p_ushNum,
            Ntif.MAZ_WPEC[] p_oWpec);

        string SetRangedWorkCoordSys(
            sbyte p_cWofsType,
            short p_shWofsNum,
            short p_shNum,
            Ntif.MAZ_WOFS_DATA[] p_oWofsData);

        /// <summary>
        /// Takes a ushort timeout and reports back as a string, like the setters.
        /// </summary>
        string SetTimeout(ushort p_ushTimeout);

        string SetToolData(
            ushort p_ushHead,
            ushort p_ushTno,
            Ntif.MAZ_TDALL p_oTdAll);

        string SetToolOffsetComp(
            ushort p_ushHead,
            short p_shCompNo,
            Ntif.MAZ_TOFFCOMP p_oToffcomp);

        string SetWorkCoordSys(
            sbyte p_cWofsType,
            short p_shWofsNum,
            Ntif.MAZ_WOFS_DATA p_oWofsData);

        bool SetupDCI();

        /// <summary>
        /// LibraryHandle and the unit factors are get-only; Interval is the only settable property.
        /// </summary>
        ushort LibraryHandle {get;}

        int Interval {get;set;}

        decimal UnitFactorLength {get;}

        decimal UnitFactorRotation {get;}

        decimal UnitFactorJawData {get;}

        /// <summary>
        /// Exposes the same unit type that GetMachineUnit returns.
        /// </summary>
        MazakPositionUnit MachineUnit {get;}
    }
}
