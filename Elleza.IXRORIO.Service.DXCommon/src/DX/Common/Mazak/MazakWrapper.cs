/*
 * Wraps the Ntif native library for one machine control and turns its return codes and filled
 * structs into .NET values or text. A connect call fills the shared handle field by ref and, on
 * success, reads the machine unit. Every later Ntif call passes that handle, and the length
 * factors derived from the unit scale feeds, offsets and positions. Reads pass their return code
 * through check and then either map the struct into typed objects or let MazakHelper print it.
 * Writes and deletes return the message text for their code instead of throwing, so a connect, or
 * SetupDCI after one, should come before any read that depends on MachineUnit.
 */
using Elleza.DX.Common.Mazak.Interfaces;
using Elleza.IXRORIO.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elleza.DX.Common.Mazak
{
    /// <summary>
    /// Talks to one Mazak machine through NTIFDLL (Ntif). Reads that return text give the machine's data as
    /// MazakHelper prints it, and writes give MazakHelper's message for the return code. Typed reads throw
    /// through MazakHelper.ThrowExceptionIfNecessary when the library reports an error.
    /// </summary>
    public class MazakWrapper : IMazakWrapper
    {
        /// <summary>
        /// The credentials MazConnect_s presents to the machine; the real values are not part of the sources.
        /// </summary>
        public const string MAZAK_VENDOR_CODE = "<MAZAK_VENDOR_CODE>";
        public const string MAZAK_APP_DATAXCHANGE_NAME = "<MAZAK_APP_DATAXCHANGE_NAME>";
        public const string MAZAK_APP_DATAXCHANGE_PWD = "<MAZAK_APP_DATAXCHANGE_PWD>";
        public const string MAZAK_APP_DXIQ_ONDEMAND_NAME = "<MAZAK_APP_DXIQ_ONDEMAND_NAME>";
        public const string MAZAK_APP_DXIQ_ONDEMAND_PWD = "<MAZAK_APP_DXIQ_ONDEMAND_PWD>";
        public const string MAZAK_APP_DXIQ_CONTINUOUS_NAME = "<MAZAK_APP_DXIQ_CONTINUOUS_NAME>";
        public const string MAZAK_APP_DXIQ_CONTINUOUS_PWD = "<MAZAK_APP_DXIQ_CONTINUOUS_PWD>";

        /// <summary>
        /// Used only in the temporary folder name that GetProgramContents builds.
        /// </summary>
        private readonly string m_sParentName;
        /// <summary>
        /// Filled by ref inside MazConnect or MazConnect_s and passed to every Ntif call
        /// afterwards. It is 0 until a connect call runs, and Disconnect does not reset it.
        /// </summary>
        private ushort m_ushHandle;

        public MazakWrapper(string p_sParentName)
        {
            m_sParentName = p_sParentName;
        }

        public ushort LibraryHandle { get { return m_ushHandle; } }
        public int Interval { get; set; }
        /// <summary>
        /// Stays NONE until afterConnect or SetupDCI reads it. While it is NONE, or any unit other
        /// than inch, UnitFactorLength uses the millimetre step.
        /// </summary>
        public MazakPositionUnit MachineUnit { get; private set; } = MazakPositionUnit.NONE;
        /// <summary>Lengths come in 0.0001 mm or 0.00001 inch steps, angles in 0.0001 degree.</summary>
        public decimal UnitFactorLength { get { return MachineUnit == MazakPositionUnit.inch ? 0.00001m : 0.0001m; } }
        /// <summary>
        /// The rotation factor does not depend on MachineUnit; for example, a raw 900000 becomes
        /// 90.0000.
        /// </summary>
        public decimal UnitFactorRotation { get { return 0.0001m; } }
        /// <summary>
        /// Jaw data is scaled like any length, so it follows the inch/millimetre switch in
        /// UnitFactorLength.
        /// </summary>
        public decimal UnitFactorJawData { get { return UnitFactorLength; } }

        /// <summary>
        /// Reads pass their return code here so that MazakHelper.ThrowExceptionIfNecessary decides
        /// whether to throw before the filled struct is used.
        /// </summary>
        private static void check(short p_shResult)
        {
            MazakHelper.ThrowExceptionIfNecessary(p_shResult);
        }

        /// <summary>
        /// Writes and deletes report through this instead of check. The short code is cast to
        /// Ntif.MazError and turned into text, so a failed write comes back as a message rather
        /// than an exception.
        /// </summary>
        private static string message(short p_shResult)
        {
            return MazakHelper.GetReturnMessage((Ntif.MazError)p_shResult);
        }

        /// <summary>
        /// Shared tail of both connect overloads. A failed connect returns false and leaves
        /// MachineUnit unchanged. On success the unit is read at once, because UnitFactorLength and
        /// every factor built on it depend on it.
        /// </summary>
        private bool afterConnect(int p_iResult)
        {
            if (p_iResult != (int)Ntif.MazError.MAZERR_OK)
            {
                return false;
            }
            // GetMachineUnit goes through check, so if this read fails the connect call throws
            // instead of returning false, even though the library reported the connect itself as
            // OK.
            MachineUnit = GetMachineUnit();
            return true;
        }

        /// <summary>
        /// Connects without credentials and hands the timeout to the library as given.
        /// </summary>
        public bool ConnectEthernet(string p_sIP, ushort p_ushPort, ushort p_nTimeoutMilliseconds)
        {
            return afterConnect(Ntif.MazConnect(ref m_ushHandle, p_sIP, p_ushPort, p_nTimeoutMilliseconds));
        }

        /// <summary>
        /// Certified connect: the three strings are packed into a MAZ_CERTIFY and passed to
        /// MazConnect_s. Callers can supply the vendor code and an application name/password pair
        /// from the constants above.
        /// </summary>
        public bool ConnectEthernet(string p_sIP, ushort p_ushPort, ushort p_nTimeoutMilliseconds, string p_sVendorCode, string p_sAppName, string p_sPassword)
        {
            var oCertify = new Ntif.MAZ_CERTIFY() { vendorCode = p_sVendorCode, appName = p_sAppName, userPasswd = p_sPassword };
            return afterConnect(Ntif.MazConnect_s(ref m_ushHandle, p_sIP, p_ushPort, p_nTimeoutMilliseconds, oCertify));
        }

        /// <summary>
        /// Reports only whether the library returned OK; the handle field keeps its value either
        /// way.
        /// </summary>
        public bool Disconnect()
        {
            return Ntif.MazDisconnect(m_ushHandle) == (short)Ntif.MazError.MAZERR_OK;
        }

        /// <summary>
        /// Refreshes the machine unit over an existing handle and reports whether at least one
        /// valid path exists. Both reads use check, so a library error throws instead of returning
        /// false.
        /// </summary>
        public bool SetupDCI()
        {
            MachineUnit = GetMachineUnit();
            // Goes through GetAxisInfo, so false here means that no composited_feedrate entry
            // passed GetAxisPathStatus.
            return GetPaths().Any();
        }

        /// <summary>
        /// Changes the library timeout on the open handle and returns the library's message rather
        /// than throwing.
        /// </summary>
        public string SetTimeout(ushort p_ushTimeout) { return message(Ntif.MazSetTimeout(m_ushHandle, p_ushTimeout)); }

        #region programs
        public string DeleteAllProgram(short p_shArea) { return message(Ntif.MazDeleteAllProgram(m_ushHandle, p_shArea)); }
        public string DeleteProgram(string p_sWno) { return message(Ntif.MazDeleteProgram(m_ushHandle, p_sWno)); }
        public string DeleteProgram2(string p_sWno, short p_shArea) { return message(Ntif.MazDeleteProgram2(m_ushHandle, p_sWno, p_shArea)); }
        public string ReceivePCFile(string p_sTarget, string p_sDir, short p_shOverwrite) { return message(Ntif.MazReceivePCFile(m_ushHandle, p_sTarget, p_sDir, p_shOverwrite)); }
        public string ReceiveProgram(string p_sWno, string p_sDir, short p_shOverwrite) { return message(Ntif.MazReceiveProgram(m_ushHandle, p_sWno, p_sDir, p_shOverwrite)); }
        public string ReceiveProgram2(string p_sWno, string p_sDir, short p_shOverwrite, short p_shArea) { return message(Ntif.MazReceiveProgram2(m_ushHandle, p_sWno, p_sDir, p_shOverwrite, p_shArea)); }
        public string SendProgram(string p_sWno, string p_sDir, short p_shOverwrite) { return message(Ntif.MazSendProgram(m_ushHandle, p_sWno, p_sDir, p_shOverwrite)); }
        public string SendProgram2(string p_sWno, string p_sDir, short p_shOverwrite, short p_shArea) { return message(Ntif.MazSendProgram2(m_ushHandle, p_sWno, p_sDir, p_shOverwrite, p_shArea)); }
        public string SetMainPro(ushort p_ushHead, string p_sWno) { return message(Ntif.MazSetMainPro(m_ushHandle, p_ushHead, p_sWno)); }
        public string SetProgramName(string p_sWno, short p_shArea, string p_sName) { return message(Ntif.MazSetProgramName(m_ushHandle, p_sWno, p_shArea, p_sName)); }

        /// <summary>
        /// The library sets a single byte, which is returned as its decimal text; for example, 1
        /// becomes "1". A non-OK return code throws before that happens.
        /// </summary>
        public string SearchProgram(string p_sWno)
        {
            byte byResult = 0;
            check(Ntif.MazSearchProgram(m_ushHandle, p_sWno, ref byResult));
            return byResult.ToString();
        }

        public string SearchProgram2(string p_sWno, short p_shArea)
        {
            byte byResult = 0;
            check(Ntif.MazSearchProgram2(m_ushHandle, p_sWno, p_shArea, ref byResult));
            return byResult.ToString();
        }

        /// <summary>
        /// Receives the program from the machine into a temporary folder and returns its text.
        /// </summary>
        public string GetProgramContents(string p_sProgramName)
        {
            // The name joins the parent name with a 32-hex-digit GUID (format "N"), so concurrent
            // calls for the same parent get separate folders.
            string sDir = Path.Combine(Path.GetTempPath(), "Mazak_" + m_sParentName + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            try
            {
                // Overwrite flag 1 is passed. If check throws, the finally block still removes the
                // folder.
                check(Ntif.MazReceiveProgram(m_ushHandle, p_sProgramName, sDir, 1));
                // string.Concat enumerates the lazy Select here, before the finally block deletes
                // the files. Every file the library wrote is read and joined with no separator, in
                // the order Directory.GetFiles returns them. An empty folder gives an empty
                // string.
                return string.Concat(Directory.GetFiles(sDir).Select(File.ReadAllText));
            }
            finally
            {
                // The recursive delete removes the folder and everything the library left in it,
                // on success and on failure alike.
                Directory.Delete(sDir, true);
            }
        }

        public KeyValuePair<string, MazakProgramType> GetMainPro(ushort p_ushHead)
        {
            var oPro = new Ntif.MAZ_PROINFO();
            check(Ntif.MazGetMainPro(m_ushHandle, p_ushHead, ref oPro));
            // Program number and type come straight from MAZ_PROINFO. The type is only cast, so a
            // code with no MazakProgramType member passes through as a bare number.
            return new KeyValuePair<string, MazakProgramType>(oPro.wno, (MazakProgramType)oPro.type);
        }

        public string GetRunningPro(ushort p_ushHead)
        {
            var oPro = new Ntif.MAZ_PROINFO();
            check(Ntif.MazGetRunningPro(m_ushHandle, p_ushHead, ref oPro));
            return MazakHelper.PrintProInfo(oPro);
        }

        /// <summary>
        /// Returns only wno and copies bno and sno into the out parameters, whereas GetRunningPro
        /// prints the whole struct.
        /// </summary>
        public string GetRunningPro2(ushort p_ushHead, out int p_bno, out int p_sno)
        {
            var oPro = new Ntif.MAZ_PROINFO2();
            check(Ntif.MazGetRunningPro2(m_ushHandle, p_ushHead, ref oPro));
            p_bno = oPro.bno;
            p_sno = oPro.sno;
            return oPro.wno;
        }

        public string GetProgramDirInfo()
        {
            var oInfo = new Ntif.MAZ_PRODIR_INFO();
            check(Ntif.MazGetProgramDirInfo(m_ushHandle, ref oInfo));
            return MazakHelper.PrintProDirInfo(oInfo);
        }

        public string GetProgramDirInfo2(short p_shArea)
        {
            var oInfo = new Ntif.MAZ_PRODIR_INFO();
            check(Ntif.MazGetProgramDirInfo2(m_ushHandle, p_shArea, ref oInfo));
            return MazakHelper.PrintProDirInfo(oInfo);
        }

        public string GetProgramFileList(uint p_uiProNum)
        {
            // The caller picks the array length. The whole array, sized by p_uiProNum, goes to
            // PrintProfileInfo, and a count of 0 gives an empty array.
            var arrFiles = new Ntif.MAZ_PROFILE_INFO[p_uiProNum];
            check(Ntif.MazGetProgramFileList(m_ushHandle, p_uiProNum, arrFiles));
            return MazakHelper.PrintProfileInfo(arrFiles);
        }

        public string GetProgramFileList2(uint p_uiProNum, short p_shArea)
        {
            var arrFiles = new Ntif.MAZ_PROFILE_INFO[p_uiProNum];
            check(Ntif.MazGetProgramFileList2(m_ushHandle, p_uiProNum, p_shArea, arrFiles));
            return MazakHelper.PrintProfileInfo(arrFiles);
        }

        public string GetProgramInfo()
        {
            var oInfo = new Ntif.MTC_PROGRAM_INFO();
            check(Ntif.MazGetProgramInfo(m_ushHandle, ref oInfo));
            return MazakHelper.PrintProgramInfo(oInfo);
        }
        #endregion

        #region state
        /// <summary>
        /// The raw short is cast to MazakPositionUnit without a range check. afterConnect and
        /// SetupDCI store the result in MachineUnit.
        /// </summary>
        public MazakPositionUnit GetMachineUnit()
        {
            short shUnit = 0;
            check(Ntif.MazGetMachineUnit(m_ushHandle, ref shUnit));
            return (MazakPositionUnit)shUnit;
        }

        public List<string> GetPaths()
        {
            // The axis positions are discarded here; only the path list is kept.
            GetAxisInfo(out List<IAxisPathInfo> lstPaths);
            // Paths are numbers as text ("1", "2", ...) built in GetAxisInfo, which is what lets
            // GetRunningSts parse them back into head numbers.
            return lstPaths.Select(x => x.Path).ToList();
        }

        public MazakStatus GetRunningSts(ushort p_ushHead)
        {
            short shStatus = 0;
            check(Ntif.MazGetRunningSts(m_ushHandle, p_ushHead, ref shStatus));
            return (MazakStatus)shStatus;
        }

        /// <summary>
        /// With p_allPaths the first path that is not idle gives the status.
        /// </summary>
        public MazakStatus GetRunningSts(bool p_allPaths, ushort p_ushHead)
        {
            if (!p_allPaths)
            {
                return GetRunningSts(p_ushHead);
            }
            // Each valid path's text is parsed as a head number and queried in order, and the
            // first status other than AutomaticOperationHasNotStarted wins. FirstOrDefault stops
            // the lazy Select, so later paths are not queried once one matches. If every path is
            // idle or no path is valid, the result is default(MazakStatus). Example: with paths
            // "1" and "2", where path 1 is idle and path 2 is running, the call returns path 2's
            // status.
            return GetPaths().Select(x => GetRunningSts(ushort.Parse(x))).FirstOrDefault(x => x != MazakStatus.AutomaticOperationHasNotStarted);
        }

        /// <summary>
        /// The run mode comes back as the raw short's decimal text.
        /// </summary>
        public string GetRunMode(ushort p_ushHead)
        {
            short shMode = 0;
            check(Ntif.MazGetRunMode(m_ushHandle, p_ushHead, ref shMode));
            return shMode.ToString();
        }

        public List<MazakRunningInfo> GetRunningInfo()
        {
            var oInfo = new Ntif.MTC_RUNNING_INFO();
            check(Ntif.MazGetRunningInfo(m_ushHandle, ref oInfo));
            // MazakHelper receives UnitFactorLength, so the lengths in the result are scaled by
            // whatever MachineUnit holds at the time of the call.
            return MazakHelper.GetMazakRunningInfos(oInfo, UnitFactorLength);
        }

        public IModal GetModal(ushort p_ushHead)
        {
            var oModal = new Ntif.MAZ_MODAL_INFO();
            check(Ntif.MazGetModal(m_ushHandle, p_ushHead, ref oModal));
            // HasDecimalPoint is bit 0 of sts after narrowing it to a byte. The other fields are
            // copied as the library returned them.
            return new MazakModal()
            {
                HasDecimalPoint = ((byte)oModal.sts).GetBit(0),
                AuxiliaryCode = oModal.aux,
                ModalS = oModal.modalS,
                ModalF = oModal.modalF,
                ModalM = oModal.modalM,
                ModalAuxiliaryCode = oModal.modalAux,
                ModalG = oModal.modalG
            };
        }

        public IEnumerable<IAlarm> GetAlarm()
        {
            var oAlarms = new Ntif.MAZ_ALARMALL();
            check(Ntif.MazGetAlarm(m_ushHandle, ref oAlarms));
            // Entries with eno 0 are dropped, so a struct with no nonzero eno gives an empty list.
            // ToList makes the result a snapshot rather than a lazy query over the struct.
            return oAlarms.alarm.Where(x => x.eno != 0).Select(x => new MazakAlarm() { AlarmNumber = x.eno, Message = x.message }).ToList();
        }

        public string GetAlarmHis()
        {
            var oHistory = new Ntif.MAZ_ALARMHIS();
            check(Ntif.MazGetAlarmHis(m_ushHandle, ref oHistory));
            return MazakHelper.PrintAlarmHis(oHistory);
        }

        public string GetMainteCheck()
        {
            var oCheck = new Ntif.MAZ_MAINTE_CHECK();
            check(Ntif.MazGetMainteCheck(m_ushHandle, ref oCheck));
            return MazakHelper.PrintMainteCheck(oCheck);
        }

        public int GetPartsCount(ushort p_ushHead)
        {
            int iCount = 0;
            check(Ntif.MazGetPartsCount(m_ushHandle, p_ushHead, ref iCount));
            return iCount;
        }

        public int GetSkipSts()
        {
            int iStatus = 0;
            check(Ntif.MazGetSkipSts(m_ushHandle, ref iStatus));
            return iStatus;
        }

        public Dictionary<MazakNcTimeType, TimeSpan> GetAccumulatedTime(ushort p_ushHead)
        {
            var oTime = new Ntif.MAZ_ACCUM_TIME();
            check(Ntif.MazGetAccumulatedTime(m_ushHandle, p_ushHead, ref oTime));
            // Each of the five counters goes through MazakHelper.ToTimeSpan. The keys are fixed,
            // so every successful call yields exactly these five entries.
            return new Dictionary<MazakNcTimeType, TimeSpan>()
            {
                { MazakNcTimeType.PowerOn, MazakHelper.ToTimeSpan(oTime.power_on) },
                { MazakNcTimeType.AutoOpe, MazakHelper.ToTimeSpan(oTime.auto_ope) },
                { MazakNcTimeType.AutoCut, MazakHelper.ToTimeSpan(oTime.auto_cut) },
                { MazakNcTimeType.TotalCut, MazakHelper.ToTimeSpan(oTime.total_cut) },
                { MazakNcTimeType.TotalTime, MazakHelper.ToTimeSpan(oTime.total_time) }
            };
        }

        public string GetNcPowerOnTime()
        {
            var oTime = new Ntif.MAZ_NCONTIME();
            check(Ntif.MazGetNcPowerOnTime(m_ushHandle, ref oTime));
            return MazakHelper.PrintNcContinue(oTime);
        }

        public string GetRunningTime(ushort p_ushHead)
        {
            var oTime = new Ntif.MAZ_NCTIME();
            check(Ntif.MazGetRunningTime(m_ushHandle, p_ushHead, ref oTime));
            return MazakHelper.PrintNcTime(oTime);
        }

        public string GetPreparationTime(ushort p_ushHead)
        {
            var oTime = new Ntif.MAZ_NCTIME();
            check(Ntif.MazGetPreparationTime(m_ushHandle, p_ushHead, ref oTime));
            return MazakHelper.PrintNcTime(oTime);
        }

        public string GetProTime(ushort p_ushHead)
        {
            var oTime = new Ntif.MAZ_WNOTIME_ALL();
            check(Ntif.MazGetProTime(m_ushHandle, p_ushHead, ref oTime));
            return MazakHelper.PrintWnotimeAll(oTime);
        }
        #endregion

        #region machine
        public string GetClientVer()
        {
            var oVersion = new Ntif.MAZ_VERINFO();
            check(Ntif.MazGetClientVer(m_ushHandle, ref oVersion));
            return MazakHelper.PrintVerInfo(oVersion);
        }

        public string GetServerVer()
        {
            var oVersion = new Ntif.MAZ_VERINFO();
            check(Ntif.MazGetServerVer(m_ushHandle, ref oVersion));
            return MazakHelper.PrintVerInfo(oVersion);
        }

        public Dictionary<MazakVersionInfoType, string> GetNCVersionInfo()
        {
            var oVersion = new Ntif.MAZ_NC_VERINFO();
            check(Ntif.MazGetNCVersionInfo(m_ushHandle, ref oVersion));
            // ncType is the only non-string field and is turned into text with ToString.
            return new Dictionary<MazakVersionInfoType, string>()
            {
                { MazakVersionInfoType.MainA, oVersion.szMainA },
                { MazakVersionInfoType.MainB, oVersion.szMainB },
                { MazakVersionInfoType.Ladder, oVersion.szLadder },
                { MazakVersionInfoType.UnitName, oVersion.szUnitName },
                { MazakVersionInfoType.NcSerial, oVersion.szNCSerial },
                { MazakVersionInfoType.NcModel, oVersion.szNCModel },
                { MazakVersionInfoType.NcType, oVersion.ncType.ToString() }
            };
        }

        public KeyValuePair<int, string> GetMachineType()
        {
            var oType = new Ntif.MAZ_MAC_TYPE();
            check(Ntif.MazGetMachineType(m_ushHandle, ref oType));
            // The key is the raw ttpcMacType number, and the value is MazakHelper's printed form
            // of the whole struct.
            return new KeyValuePair<int, string>(oType.ttpcMacType, MazakHelper.PrintMacType(oType));
        }

        public string GetMachineSerialNum()
        {
            int iSerial = 0;
            check(Ntif.MazGetMachineSerialNum(m_ushHandle, ref iSerial));
            return iSerial.ToString();
        }

        public string GetAxisName()
        {
            var oNames = new Ntif.MAZ_AXISNAME();
            check(Ntif.MazGetAxisName(m_ushHandle, ref oNames));
            return MazakHelper.PrintAxisName(oNames);
        }

        public string GetAxisLoad()
        {
            var oLoad = new Ntif.MAZ_AXISLOAD();
            check(Ntif.MazGetAxisLoad(m_ushHandle, ref oLoad));
            return MazakHelper.PrintAxisLoad(oLoad);
        }

        public string GetCurrentPos()
        {
            var oPosition = new Ntif.MAZ_NCPOS();
            check(Ntif.MazGetCurrentPos(m_ushHandle, ref oPosition));
            return MazakHelper.PrintNcPos(oPosition);
        }

        public string GetMachinePos()
        {
            var oPosition = new Ntif.MAZ_NCPOS();
            check(Ntif.MazGetMachinePos(m_ushHandle, ref oPosition));
            return MazakHelper.PrintNcPos(oPosition);
        }

        public string GetRemain()
        {
            var oPosition = new Ntif.MAZ_NCPOS();
            check(Ntif.MazGetRemain(m_ushHandle, ref oPosition));
            return MazakHelper.PrintNcPos(oPosition);
        }

        public string GetPositionInfo()
        {
            var oInfo = new Ntif.MAZ_POSITION_INFO();
            check(Ntif.MazGetPositionInfo(m_ushHandle, ref oInfo));
            return MazakHelper.PrintPositionInfo(oInfo);
        }

        /// <summary>
        /// One entry per valid axis; pathInfos holds the composite feedrate of each valid path.
        /// </summary>
        public List<IAxisPositions> GetAxisInfo(out List<IAxisPathInfo> pathInfos)
        {
            var oInfo = new Ntif.MTC_AXIS_INFO();
            check(Ntif.MazGetAxisInfo(m_ushHandle, ref oInfo));
            // Each composited_feedrate entry is paired with its array index before filtering, so a
            // path's name is its slot index plus 1 even when earlier slots are invalid. Example:
            // if only slots 0 and 2 pass GetAxisPathStatus, pathInfos holds paths "1" and "3".
            pathInfos = oInfo.composited_feedrate.Select((x, i) => new { x, i }).Where(y => MazakHelper.GetAxisPathStatus(y.x.sts))
                .Select(y => (IAxisPathInfo)new MazakAxisPathInfo() { Path = (y.i + 1).ToString(), FeedRate = y.x.feed }).ToList();
            var lstAxes = new List<IAxisPositions>();
            // Axes whose status is not IsValid are skipped. The status is decoded again below to
            // read the axis type and unit.
            foreach (var oAxis in oInfo.axis.Where(x => MazakHelper.GetAxisStatus(x.sts).IsValid))
            {
                MazakAxisStatus oStatus = MazakHelper.GetAxisStatus(oAxis.sts);
                // Rotary axes are reported in degrees whatever unit their status gives; other axes
                // keep the unit from their status.
                MazakPositionUnit eUnit = oStatus.AxisType == MazakAxisType.Rotary ? MazakPositionUnit.deg : oStatus.Unit;
                // Name and path are both split out of axis_name by MazakHelper. pos and mc_pos are
                // stored raw, each paired with the chosen unit.
                MazakHelper.GetAxisNameAndPath(oAxis.axis_name, out string sName, out string sPath);
                lstAxes.Add(new MazakAxisPositions()
                {
                    Name = sName,
                    Path = sPath,
                    Feed = oAxis.feed,
                    Load = oAxis.load,
                    AbsolutePosition = new MazakPosition() { Data = oAxis.pos, Unit = eUnit },
                    MachinePosition = new MazakPosition() { Data = oAxis.mc_pos, Unit = eUnit }
                });
            }
            return lstAxes;
        }

        public List<ISpindleInfo> GetSpindleInfo()
        {
            var oInfo = new Ntif.MTC_SPINDLE_INFO();
            check(Ntif.MazGetSpindleInfo(m_ushHandle, ref oInfo));
            // As with paths, invalid spindle slots are dropped only after indexing, so Number
            // keeps the slot position. Slots 0 and 2 valid give spindles 1 and 3.
            return oInfo.sp_info.Select((x, i) => new { x, i }).Where(y => MazakHelper.GetSpindleStatus(y.x.sts).IsValid)
                .Select(y => (ISpindleInfo)new MazakSpindleInfo()
                {
                    // Path and Type are both decoded from the same type field by different
                    // MazakHelper methods.
                    Number = y.i + 1,
                    Path = MazakHelper.GetSpindlePath(y.x.type),
                    Type = MazakHelper.GetSpindleType(y.x.type),
                    RotationSpeed = y.x.rot,
                    Load = y.x.load,
                    Temperature = y.x.temp
                }).ToList();
        }

        public string GetRotAxisComp()
        {
            var oComp = new Ntif.MAZ_ROTAXISCOMP();
            check(Ntif.MazGetRotAxisComp(m_ushHandle, ref oComp));
            return MazakHelper.PrintRotaxiscomp(oComp);
        }
        #endregion

        #region feeds and spindles
        public double GetFeed(ushort p_ushHead)
        {
            var oFeed = new Ntif.MAZ_FEED();
            check(Ntif.MazGetFeed(m_ushHandle, p_ushHead, ref oFeed));
            // fmin is scaled by UnitFactorLength and then converted to double. For example,
            // 5000000 gives 500 in millimetre mode and 50 with the inch factor.
            return (double)(oFeed.fmin * UnitFactorLength);
        }

        public string GetFeedOverRide(ushort p_ushHead)
        {
            ushort ushOverride = 0;
            check(Ntif.MazGetFeedOverRide(m_ushHandle, p_ushHead, ref ushOverride));
            return ushOverride.ToString();
        }

        public ushort GetRapidOverRide(ushort p_ushHead)
        {
            ushort ushOverride = 0;
            check(Ntif.MazGetRapidOverRide(m_ushHandle, p_ushHead, ref ushOverride));
            return ushOverride;
        }

        public ushort GetSpindleOverRide(ushort p_ushSpindle)
        {
            ushort ushOverride = 0;
            check(Ntif.MazGetSpindleOverRide(m_ushHandle, p_ushSpindle, ref ushOverride));
            return ushOverride;
        }

        public string GetSpindleLoad(ushort p_ushSpindle)
        {
            ushort ushLoad = 0;
            check(Ntif.MazGetSpindleLoad(m_ushHandle, p_ushSpindle, ref ushLoad));
            return ushLoad.ToString();
        }

        public string GetCurrentSpindleRev(ushort p_ushSpindle)
        {
            int iRevolutions = 0;
            check(Ntif.MazGetCurrentSpindleRev(m_ushHandle, p_ushSpindle, ref iRevolutions));
            return iRevolutions.ToString();
        }

        public string GetOrderSpindleRev(ushort p_ushHead)
        {
            int iRevolutions = 0;
            check(Ntif.MazGetOrderSpindleRev(m_ushHandle, p_ushHead, ref iRevolutions));
            return iRevolutions.ToString();
        }
        #endregion

        #region tools
        public string GetCurrentTool(ushort p_ushHead)
        {
            var oTool = new Ntif.MAZ_TOOLINFO();
            check(Ntif.MazGetCurrentTool(m_ushHandle, p_ushHead, ref oTool));
            return MazakHelper.PrintToolInfo(oTool);
        }

        public string GetMagazineToolNum(ushort p_ushHead)
        {
            int iNumber = 0;
            check(Ntif.MazGetMagazineToolNum(m_ushHandle, p_ushHead, ref iNumber));
            return iNumber.ToString();
        }

        public int GetToolDataNum(ushort p_ushHead)
        {
            int iNumber = 0;
            check(Ntif.MazGetToolDataNum(m_ushHandle, p_ushHead, ref iNumber));
            return iNumber;
        }

        /// <summary>
        /// One entry per tool; the tool data carries no offset entries.
        /// </summary>
        public List<MazakToolOffset> GetAllToolData(ushort p_ushHead, int p_iNum)
        {
            var arrTools = new Ntif.MAZ_TD[p_iNum];
            check(Ntif.MazGetAllToolData(m_ushHandle, p_ushHead, p_iNum, arrTools));
            // The tool number comes from td_common.tno, and Path is the head number as text. The
            // array length is p_iNum, so the result always has p_iNum entries whatever the library
            // fills.
            return arrTools.Select(x => new MazakToolOffset() { Number = x.td_common.tno, Path = p_ushHead.ToString(), Data = new List<IToolOffsetData>() }).ToList();
        }

        public string GetToolData(ushort p_ushHead, ushort p_ushTno)
        {
            var oTool = new Ntif.MAZ_TDALL();
            check(Ntif.MazGetToolData(m_ushHandle, p_ushHead, p_ushTno, ref oTool));
            return MazakHelper.PrintTdall(oTool);
        }

        public string SetToolData(ushort p_ushHead, ushort p_ushTno, Ntif.MAZ_TDALL p_oTdAll)
        {
            var oError = new Ntif.MAZ_TD_ERRORALL();
            return message(Ntif.MazSetToolData(m_ushHandle, p_ushHead, p_ushTno, ref p_oTdAll, ref oError));
        }

        public string DeleteToolData(ushort p_ushHead, ushort p_ushTno) { return message(Ntif.MazDeleteToolData(m_ushHandle, p_ushHead, p_ushTno)); }

        public string GetToolDataComp(ushort p_ushHead, short p_shTno)
        {
            var oComp = new Ntif.MAZ_TDCOMPALL();
            check(Ntif.MazGetToolDataComp(m_ushHandle, p_ushHead, p_shTno, ref oComp));
            return MazakHelper.PrintTdCompAll(oComp);
        }

        public string GetToolLife(ushort p_ushHead, short p_shTno)
        {
            var oLife = new Ntif.MAZ_TLIFEALL();
            check(Ntif.MazGetToolLife(m_ushHandle, p_ushHead, p_shTno, ref oLife));
            return MazakHelper.PrintTilfeall(oLife);
        }

        public string GetToolOffsetComp(ushort p_ushHead, short p_shCompNo)
        {
            var oComp = new Ntif.MAZ_TOFFCOMP();
            check(Ntif.MazGetToolOffsetComp(m_ushHandle, p_ushHead, p_shCompNo, ref oComp));
            // This printed read is scaled by UnitFactorLength, so it follows MachineUnit.
            return MazakHelper.PrintTOffComp(oComp, UnitFactorLength);
        }

        public string SetToolOffsetComp(ushort p_ushHead, short p_shCompNo, Ntif.MAZ_TOFFCOMP p_oToffcomp)
        {
            return message(Ntif.MazSetToolOffsetComp(m_ushHandle, p_ushHead, p_shCompNo, ref p_oToffcomp));
        }

        /// <summary>
        /// One entry per compensation number; the offsets carry no typed entries.
        /// </summary>
        public List<MazakToolOffset> GetRangedToolOffsetComp(ushort p_ushHead, short p_shCompNo, short p_shNum)
        {
            var arrComps = new Ntif.MAZ_TOFFCOMP[p_shNum];
            check(Ntif.MazGetRangedToolOffsetComp(m_ushHandle, p_ushHead, p_shCompNo, p_shNum, arrComps));
            // Numbers run upward from the starting compensation number: p_shCompNo 10 with p_shNum
            // 3 gives 10, 11 and 12.
            return arrComps.Select((x, i) => new MazakToolOffset() { Number = p_shCompNo + i, Path = p_ushHead.ToString(), Data = new List<IToolOffsetData>() }).ToList();
        }

        public string SetRangedToolOffsetComp(ushort p_ushHead, short p_shCompNo, short p_shNum, Ntif.MAZ_TOFFCOMP[] p_arrToffcomp)
        {
            return message(Ntif.MazSetRangedToolOffsetComp(m_ushHandle, p_ushHead, p_shCompNo, p_shNum, p_arrToffcomp));
        }

        public string DeleteAllToolOffset() { return message(Ntif.MazDeleteAllToolOffset(m_ushHandle)); }

        public MazakToolOffsetInfo GetToolOffsetInfo()
        {
            var oInfo = new Ntif.MAZ_TOFFINFO();
            check(Ntif.MazGetToolOffsetInfo(m_ushHandle, ref oInfo));
            // The four counts are keyed "1" to "4", and the next line keeps only counts above 0.
            // For example, counts 200, 200, 0, 0 leave keys "1" and "2".
            var dicCounts = new Dictionary<string, int>() { { "1", oInfo.toffNum1 }, { "2", oInfo.toffNum2 }, { "3", oInfo.toffNum3 }, { "4", oInfo.toffNum4 } };
            return new MazakToolOffsetInfo() { Type = (MazakToolOffsetInfoType)oInfo.type, OffsetCountsPerPath = dicCounts.Where(x => x.Value > 0).ToDictionary(x => x.Key, x => x.Value) };
        }

        public string GetToolFileInfo()
        {
            var oInfo = new Ntif.MAZ_TFILE_INFO();
            check(Ntif.MazGetToolFileInfo(m_ushHandle, ref oInfo));
            return MazakHelper.PrintTfileInfo(oInfo);
        }

        public string GetRangedToolFile(ushort p_ushTname, ushort p_ushNum)
        {
            var arrFiles = new Ntif.MAZ_TFILE[p_ushNum];
            // The count goes in by ref. Afterwards only as many entries as the value it then holds
            // are printed, so a smaller count coming back trims the array.
            check(Ntif.MazGetRangedToolFile(m_ushHandle, p_ushTname, ref p_ushNum, arrFiles));
            return MazakHelper.PrintTfile(arrFiles.Take(p_ushNum).ToArray());
        }

        public string SetRangedToolFile(ushort p_ushTname, Ntif.MAZ_TFILE[] p_arrTfile)
        {
            // The count sent is the array's own length. It is passed by ref, and the value it
            // holds after the call is not used.
            ushort ushNum = (ushort)p_arrTfile.Length;
            return message(Ntif.MazSetRangedToolFile(m_ushHandle, p_ushTname, ref ushNum, p_arrTfile));
        }

        public string DeleteAllToolFile() { return message(Ntif.MazDeleteAllToolFile(m_ushHandle)); }

        public string GetAllCutCondition()
        {
            var oCondition = new Ntif.MAZ_CUT_CDT();
            check(Ntif.MazGetAllCutCondition(m_ushHandle, ref oCondition));
            return MazakHelper.PrintCutCdt(oCondition);
        }

        public string SetAllCutCondition(Ntif.MAZ_CUT_CDT oCutCdt) { return message(Ntif.MazSetAllCutCondition(m_ushHandle, ref oCutCdt)); }
        #endregion

        #region work coordinates
        public short GetAddWorkCoordSysNum()
        {
            short shNumber = 0;
            check(Ntif.MazGetAddWorkCoordSysNum(m_ushHandle, ref shNumber));
            return shNumber;
        }

        public KeyValuePair<MazakWorkOffsetType, string> GetCurWorkCoordSys(ushort p_ushHead)
        {
            var oInfo = new Ntif.MAZ_WOFS_INFO();
            check(Ntif.MazGetCurWorkCoordSys(m_ushHandle, p_ushHead, ref oInfo));
            // wofsType is cast to the enum and used both as the key and, together with wofsNum, to
            // build the offset's display name.
            var eType = (MazakWorkOffsetType)oInfo.wofsType;
            return new KeyValuePair<MazakWorkOffsetType, string>(eType, MazakHelper.GetWorkOffsetName(eType, oInfo.wofsNum));
        }

        public string GetWorkCoordSys(sbyte p_cWofsType, short p_shWofsNum)
        {
            var oData = new Ntif.MAZ_WOFS_DATA();
            check(Ntif.MazGetWorkCoordSys(m_ushHandle, p_cWofsType, p_shWofsNum, ref oData));
            return MazakHelper.PrintWofsData(oData, UnitFactorLength);
        }

        public string SetWorkCoordSys(sbyte p_cWofsType, short p_shWofsNum, Ntif.MAZ_WOFS_DATA p_oWofsData)
        {
            return message(Ntif.MazSetWorkCoordSys(m_ushHandle, p_cWofsType, p_shWofsNum, ref p_oWofsData));
        }

        /// <summary>
        /// One entry per valid axis of each work offset; axes are numbered from 1.
        /// </summary>
        public List<IWorkOffset> GetRangedWorkCoordSys(sbyte p_cWofsType, short p_shWofsNum, short p_shNum)
        {
            var arrData = new Ntif.MAZ_WOFS_DATA[p_shNum];
            check(Ntif.MazGetRangedWorkCoordSys(m_ushHandle, p_cWofsType, p_shWofsNum, p_shNum, arrData));
            var eType = (MazakWorkOffsetType)p_cWofsType;
            var lstOffsets = new List<IWorkOffset>();
            // Walks each returned work offset and each of its axis slots; status and data are read
            // at the same index j.
            for (int i = 0; i < arrData.Length; i++)
            {
                for (int j = 0; j < arrData[i].status.Length; j++)
                {
                    if (MazakHelper.GetWorkCoordStatus(arrData[i].status[j]).IsAxisValid)
                    {
                        // Rotary axes use UnitFactorRotation and the rest use UnitFactorLength. A
                        // raw 1234567 becomes 123.4567 on a rotary axis or a millimetre-mode
                        // linear axis, and 12.34567 on an inch-mode linear axis.
                        decimal mFactor = MazakHelper.GetWorkCoordStatus(arrData[i].status[j]).AxisType == MazakAxisType.Rotary ? UnitFactorRotation : UnitFactorLength;
                        // Number is the requested start plus the array index, Path is the constant
                        // "1", and Axis is the slot index plus 1. Invalid slots therefore leave
                        // gaps in the axis numbers.
                        lstOffsets.Add(new MazakWorkOffset() { Type = eType, Number = p_shWofsNum + i, Name = MazakHelper.GetWorkOffsetName(eType, p_shWofsNum + i), Path = "1", Axis = (j + 1).ToString(), Value = arrData[i].data[j] * mFactor });
                    }
                }
            }
            return lstOffsets;
        }

        public string SetRangedWorkCoordSys(sbyte p_cWofsType, short p_shWofsNum, short p_shNum, Ntif.MAZ_WOFS_DATA[] p_oWofsData)
        {
            return message(Ntif.MazSetRangedWorkCoordSys(m_ushHandle, p_cWofsType, p_shWofsNum, p_shNum, p_oWofsData));
        }

        public string GetRangedAddWPC(ushort p_ushWpcno, ushort p_ushNum)
        {
            var arrData = new Ntif.MAZ_ADD_WPC[p_ushNum];
            check(Ntif.MazGetRangedAddWPC(m_ushHandle, p_ushWpcno, p_ushNum, arrData));
            // The printed values are scaled by UnitFactorLength and so depend on MachineUnit
            // having been read.
            return MazakHelper.PrintAddWpc(arrData, UnitFactorLength);
        }

        public string SetRangedAddWPC(ushort p_ushWpcno, ushort p_ushNum, Ntif.MAZ_ADD_WPC[] p_oAddWpc) { return message(Ntif.MazSetRangedAddWPC(m_ushHandle, p_ushWpcno, p_ushNum, p_oAddWpc)); }

        public string GetRangedWPEC(ushort p_ushWpecno, ushort p_ushNum)
        {
            var arrData = new Ntif.MAZ_WPEC[p_ushNum];
            check(Ntif.MazGetRangedWPEC(m_ushHandle, p_ushWpecno, p_ushNum, arrData));
            return MazakHelper.PrintWpec(arrData, UnitFactorLength);
        }

        public string SetRangedWPEC(ushort p_ushWpecno, ushort p_ushNum, Ntif.MAZ_WPEC[] p_oWpec) { return message(Ntif.MazSetRangedWPEC(m_ushHandle, p_ushWpecno, p_ushNum, p_oWpec)); }

        public string GetRangedJawData(ushort p_ushJawNo, ushort p_ushNum)
        {
            var arrData = new Ntif.MAZ_JAW_DATA[p_ushNum];
            check(Ntif.MazGetRangedJawData(m_ushHandle, p_ushJawNo, p_ushNum, arrData));
            return MazakHelper.PrintJawData(arrData, UnitFactorJawData);
        }

        public string SetRangedJawData(ushort p_ushJawNo, ushort p_ushNum, Ntif.MAZ_JAW_DATA[] p_arrJawData) { return message(Ntif.MazSetRangedJawData(m_ushHandle, p_ushJawNo, p_ushNum, p_arrJawData)); }

        public string GetRangedSpAttachPara(ushort p_ushAttachNo, ushort p_ushNum)
        {
            var arrData = new Ntif.MAZ_SP_ATCH_PARA[p_ushNum];
            check(Ntif.MazGetRangedSpAttachPara(m_ushHandle, p_ushAttachNo, p_ushNum, arrData));
            return MazakHelper.PrintSpAtchPara(arrData);
        }

        public string SetRangedSpAttachPara(ushort p_ushAttachNo, ushort p_ushNum, Ntif.MAZ_SP_ATCH_PARA[] p_oSpAtchPara) { return message(Ntif.MazSetRangedSpAttachPara(m_ushHandle, p_ushAttachNo, p_ushNum, p_oSpAtchPara)); }
        #endregion

        #region variables, registers and parameters
        public MazakCommonVariablesType GetCmnVarInfo()
        {
            short shType = 0;
            check(Ntif.MazGetCmnVarInfo(m_ushHandle, ref shType));
            return (MazakCommonVariablesType)shType;
        }

        public Dictionary<short, double> GetRangedCmnVar(ushort p_ushHead, short p_shCnmVarTop, short p_shCnmVarEnd)
        {
            // The range is inclusive, so top 100 and end 105 need 6 slots. An end of top minus 1
            // gives an empty array, and anything lower makes the length negative, so the
            // allocation throws OverflowException before the library is called.
            var arrValues = new double[p_shCnmVarEnd - p_shCnmVarTop + 1];
            check(Ntif.MazGetRangedCmnVar(m_ushHandle, p_ushHead, p_shCnmVarTop, p_shCnmVarEnd, arrValues));
            // Keys turn indexes back into variable numbers; for example, index 2 with top 100
            // becomes 102. Every key lies between top and end, so the short cast keeps its value.
            return arrValues.Select((x, i) => new { x, i }).ToDictionary(y => (short)(p_shCnmVarTop + y.i), y => y.x);
        }

        public string SetRangedCmnVar(ushort p_ushHead, short p_shCnmVarTop, short p_shCnmVarEnd, double[] p_dMcrData)
        {
            return message(Ntif.MazSetRangedCmnVar(m_ushHandle, p_ushHead, p_shCnmVarTop, p_shCnmVarEnd, p_dMcrData));
        }

        public Dictionary<int, short> GetRangedPLCDevSignal(short p_shSDevID, int p_iStart, int p_iNum)
        {
            // One short is read per requested word; with the keying below, start 0 and 3 words
            // give keys 0, 16 and 32.
            var arrValues = new short[p_iNum];
            check(Ntif.MazGetRangedPLCDevSignal(m_ushHandle, p_shSDevID, p_iStart, p_iNum, arrValues));
            // Signal addresses count bits, so each word read is keyed 16 addresses after the one before.
            return arrValues.Select((x, i) => new { x, i }).ToDictionary(y => p_iStart + 16 * y.i, y => y.x);
        }

        public Dictionary<int, short> GetRangedRRegister(int p_iIRegTop, int p_iIRange)
        {
            var arrValues = new short[p_iIRange];
            check(Ntif.MazGetRangedRRegister(m_ushHandle, p_iIRegTop, p_iIRange, arrValues));
            // Register keys advance by one per word, unlike PLC signals: top 10 with range 3 gives
            // keys 10, 11 and 12.
            return arrValues.Select((x, i) => new { x, i }).ToDictionary(y => p_iIRegTop + y.i, y => y.x);
        }

        public string SetRangedRRegisterEx(int p_iIRegTop, int p_iIRange, short[] p_shPData) { return message(Ntif.MazSetRangedRRegisterEx(m_ushHandle, p_iIRegTop, p_iIRange, p_shPData)); }

        public string GetRangedZRRegister(int p_iIRegTop, int p_iIRange)
        {
            var arrValues = new short[p_iIRange];
            check(Ntif.MazGetRangedZRRegister(m_ushHandle, p_iIRegTop, p_iIRange, arrValues));
            // ZR and D register reads return the raw values as comma-joined text, such as
            // "0,5,-1"; a range of 0 gives an empty string.
            return string.Join(",", arrValues);
        }

        public string GetRangedDRegister(int p_iTop, int p_iRange)
        {
            var arrValues = new short[p_iRange];
            check(Ntif.MazGetRangedDRegister(m_ushHandle, p_iTop, p_iRange, arrValues));
            return string.Join(",", arrValues);
        }

        /// <summary>
        /// A text address is the parameter number after its letters; the axis, when given, is the type.
        /// </summary>
        public List<IParameterValue> GetRangedParam(string p_sAddress, short p_shNum, string p_sAxis = "")
        {
            // The TryParse result is ignored, so an empty or non-numeric axis leaves shType at 0.
            short.TryParse(p_sAxis, out short shType);
            // Leading non-digits are dropped and the rest must parse as a short. "P1234" gives
            // 1234, while "P12A" or an address with no digits makes short.Parse throw. The id
            // passed on is 0.
            return GetRangedParam(0, shType, short.Parse(new string(p_sAddress.SkipWhile(x => !char.IsDigit(x)).ToArray())), p_shNum);
        }

        public List<IParameterValue> GetRangedParam(short p_shId, short p_shType, short p_shAddress, short p_shNum)
        {
            var arrParams = new Ntif.MAZ_PARAM[p_shNum];
            check(Ntif.MazGetRangedParam(m_ushHandle, p_shId, p_shType, p_shAddress, p_shNum, arrParams));
            // Address is the start plus the array index, cast to short, so a start of 100 with 4
            // entries gives 100 to 103.
            return arrParams.Select((x, i) => (IParameterValue)new MazakParameterValue()
            {
                // DataType and InputType are plain casts of type and input. The same type field
                // chooses the union member in parameterValue.
                DataType = (MazakParameterDataType)x.type,
                InputType = (MazakParameterInputType)x.input,
                Address = (short)(p_shAddress + i),
                Value = parameterValue(x)
            }).ToList();
        }

        private static object parameterValue(Ntif.MAZ_PARAM p_oParam)
        {
            // Chooses which member of the data union to box according to the parameter's data
            // type, so the runtime type of Value matches the width and signedness that the type
            // names.
            switch ((MazakParameterDataType)p_oParam.type)
            {
                case MazakParameterDataType.OneByteWithoutCode: return p_oParam.data.ucdata;
                case MazakParameterDataType.OneByteWithCode: return p_oParam.data.cdata;
                case MazakParameterDataType.TwoByteWithoutCode: return p_oParam.data.usdata;
                case MazakParameterDataType.TwoByteWithCode: return p_oParam.data.sdata;
                case MazakParameterDataType.FourByteWithoutCode: return p_oParam.data.ldata;
                // Any type not listed above, including values outside the enum, is read as uldata.
                default: return p_oParam.data.uldata;
            }
        }
        #endregion
    }
}
