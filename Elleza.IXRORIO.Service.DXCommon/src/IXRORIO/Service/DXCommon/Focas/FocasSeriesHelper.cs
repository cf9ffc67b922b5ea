/*
 * Chooses FOCAS calls by controller capability. Two predicates read the type code and model from
 * CFocasCNCSystemInfo, and the upstart, upload and upend wrappers pick the 4 or 3 FOCAS variant
 * from p_isType4Supported. A program upload runs through upstart, then repeated upload calls, then
 * upend, so one flag value belongs with all three. The file-name readers fetch names from the CNC
 * into char buffers and strip NUL characters. Logging goes to the equipment verbose log only when
 * an equipment name is given.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    public static class FocasSeriesHelper
    {
        public static bool DoesModelSupportLevel4Functions(CFocasCNCSystemInfo p_cncSysInfo)
        {
            // Type codes are compared as exact strings. "31" and "32" pass whatever IsISeries
            // says, while "30" and "0" (with model "D" or "F" only) pass only when IsISeries is
            // true. A null CNCTypeCode throws on Equals.
            if (p_cncSysInfo.CNCTypeCode.Equals("31") || p_cncSysInfo.CNCTypeCode.Equals("32"))
            {
                return true;
            }

            if (p_cncSysInfo.IsISeries)
            {
                if (p_cncSysInfo.CNCTypeCode.Equals("30"))
                {
                    return true;
                }

                if (p_cncSysInfo.CNCTypeCode.Equals("0") && (p_cncSysInfo.Model.Equals("D") || p_cncSysInfo.Model.Equals("F")))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool DoesModelSupportLongFileName(CFocasCNCSystemInfo p_cncSysInfo)
        {
            int typeCode;
            // Unlike the level-4 check, this one parses the code as a number and ignores model and
            // series. "0" and "31" give true, "16" gives false, and a non-numeric or null code
            // gives false.
            if (int.TryParse(p_cncSysInfo.CNCTypeCode, out typeCode))
            {
                if (typeCode == 0 || typeCode >= 30)
                {
                    return true;
                }
            }

            return false;
        }


        public static Focas1.focas_ret CNCUpstartForType(ushort p_hLibraryHandle, short p_type, int p_programNumber, bool p_isType4Supported, bool p_isMainProgram, string p_programName, string p_sEquipmentName = "")
        {
            Focas1.focas_ret ret;
            if (p_isType4Supported)
            {
                // A caller-supplied name is used only for a non-main program. For the main
                // program, or when no name is given, the name is read back from the CNC.
                if (!string.IsNullOrEmpty(p_programName) && !p_isMainProgram)
                {
                    logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpstartForType: calling cnc_upstart4 #1...");
                    ret = SFocasHelper.GetReturn(Focas1.cnc_upstart4(p_hLibraryHandle, p_type, p_programName), FocasFunctionType.CNC);
                    logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpstartForType: cnc_upstart4 #1 returned.");
                }
                else
                {
                    logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpstartForType: calling cnc_upstart4 #2...");
                    // For the main program this passes the name from cnc_pdf_rdmain; otherwise it
                    // passes the full path of the executing program from cnc_exeprgname2. A failed
                    // lookup goes through ThrowExceptionIfNecessary rather than into ret.
                    ret = SFocasHelper.GetReturn(Focas1.cnc_upstart4(p_hLibraryHandle, p_type, GetProgramFileFullPath(p_hLibraryHandle, p_isMainProgram, p_sEquipmentName)), FocasFunctionType.CNC);
                    logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpstartForType: cnc_upstart4 #2 returned.");
                }
            }
            else
            {
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpstartForType: calling cnc_upstart3...");
                // The older call takes a number range. Passing p_programNumber as both ends
                // selects just that program, and p_programName is not used on this path.
                ret = SFocasHelper.GetReturn(Focas1.cnc_upstart3(p_hLibraryHandle, p_type, p_programNumber, p_programNumber), FocasFunctionType.CNC);
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpstartForType: cnc_upstart3 returned.");
            }

            // The status is handed back to the caller. None of the three wrappers calls
            // ThrowExceptionIfNecessary, so callers must check it.
            return ret;
        }

        public static Focas1.focas_ret CNCUploadForType(ushort p_hLibraryHandle, bool p_isType4Supported, ref int p_len, char[] p_buf, string p_sEquipmentName = "")
        {
            Focas1.focas_ret ret;
            if (p_isType4Supported)
            {
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUploadForType: calling cnc_upload4...");
                // p_len goes by ref to the FOCAS call, so the caller sees whatever length the call
                // writes back, with the data in p_buf.
                ret = SFocasHelper.GetReturn(Focas1.cnc_upload4(p_hLibraryHandle, ref p_len, p_buf), FocasFunctionType.CNC);
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUploadForType: cnc_upload4 returned.");
            }
            else
            {
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUploadForType: calling cnc_upload3...");
                ret = SFocasHelper.GetReturn(Focas1.cnc_upload3(p_hLibraryHandle, ref p_len, p_buf), FocasFunctionType.CNC);
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUploadForType: cnc_upload3 returned.");
            }

            return ret;
        }

        public static Focas1.focas_ret CNCUpendForType(ushort p_hLibraryHandle, bool p_isType4Supported, string p_sEquipmentName = "")
        {
            Focas1.focas_ret ret;
            if (p_isType4Supported)
            {
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpendForType: calling cnc_upend4...");
                ret = SFocasHelper.GetReturn(Focas1.cnc_upend4(p_hLibraryHandle), FocasFunctionType.CNC);
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpendForType: cnc_upend4 returned.");
            }
            else
            {
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpendForType: calling cnc_upend3...");
                ret = SFocasHelper.GetReturn(Focas1.cnc_upend3(p_hLibraryHandle), FocasFunctionType.CNC);
                logVerbose(p_sEquipmentName, "FocasSeriesHelper.CNCUpendForType: cnc_upend3 returned.");
            }

            return ret;
        }

        public static string GetProgramFileName(ushort p_hLibraryHandle, bool p_isMainProgram, string p_sEquipmentName = "")
        {
            if (p_isMainProgram)
            {
                return GetMainFileName(p_hLibraryHandle, p_sEquipmentName);
            }
            else
            {
                return GetCurrentFileName(p_hLibraryHandle, p_sEquipmentName);
            }
        }

        /// <summary>
        /// For the main program this gives the same result as GetProgramFileName, because both use
        /// GetMainFileName. Only the non-main path differs, returning the full path instead of the
        /// bare name.
        /// </summary>
        public static string GetProgramFileFullPath(ushort p_hLibraryHandle, bool p_isMainProgram, string p_sEquipmentName = "")
        {
            if (p_isMainProgram)
            {
                return GetMainFileName(p_hLibraryHandle, p_sEquipmentName);
            }
            else
            {
                return GetCurrentFileFullPath(p_hLibraryHandle, p_sEquipmentName);
            }
        }

        public static string GetCurrentFileName(ushort p_hLibraryHandle, string p_sEquipmentName = "")
        {
            Focas1.ODBEXEPRG exePrgData = new Focas1.ODBEXEPRG();
            logVerbose(p_sEquipmentName, "FocasSeriesHelper.GetCurrentFileName: calling cnc_exeprgname...");
            short n = Focas1.cnc_exeprgname(p_hLibraryHandle, exePrgData);
            if (n != 0)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(n, FocasFunctionType.CNC), "FocasSeriesHelper.GetCurrentFileName: cnc_exeprgname()");
            }
            // Replace removes every NUL character, not only the trailing padding of the fixed-size
            // name array.
            string sFileName = new string(exePrgData.name).Replace("\0", string.Empty);
            logVerbose(p_sEquipmentName, "FocasSeriesHelper.GetCurrentFileName: cnc_exeprgname returned \"" + sFileName + "\".");
            return sFileName;
        }

        public static string GetCurrentFileFullPath(ushort p_hLibraryHandle, string p_sEquipmentName = "")
        {
            char[] buf = new char[256];
            logVerbose(p_sEquipmentName, "FocasSeriesHelper.GetCurrentFileFullPath: calling cnc_exeprgname2...");
            short ret = Focas1.cnc_exeprgname2(p_hLibraryHandle, buf);
            if (ret != 0)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), "FocasSeriesHelper.GetCurrentFileFullPath: cnc_exeprgname()");
            }
            string sFilePath = new string(buf).Replace("\0", string.Empty);
            logVerbose(p_sEquipmentName, "FocasSeriesHelper.GetCurrentFileFullPath: cnc_exeprgname2 returned \"" + sFilePath + "\".");
            return sFilePath;
        }

        public static string GetMainFileName(ushort p_hLibraryHandle, string p_sEquipmentName = "")
        {
            char[] buf = new char[1000];
            logVerbose(p_sEquipmentName, "FocasSeriesHelper.GetMainFileName: calling cnc_pdf_rdmain...");
            short ret = Focas1.cnc_pdf_rdmain(p_hLibraryHandle, buf);
            // The string is built before the return code is checked, so the error text can include
            // the buffer contents; NULs are removed only afterwards.
            string sMain = new string(buf);
            if (ret != 0)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), "FocasSeriesHelper.GetMainFileName: cnc_pdf_rdmain([a]=" + sMain + ")");
            }
            sMain = sMain.Replace("\0", string.Empty);
            logVerbose(p_sEquipmentName, "FocasSeriesHelper.GetMainFileName: cnc_pdf_rdmain returned \"" + sMain + "\".");
            return sMain;
        }

        private static void logVerbose(string p_sEquipmentname, string p_sMsg)
        {
            // Calls made with the default empty equipment name log nothing.
            if (!string.IsNullOrEmpty(p_sEquipmentname))
            {
                DXLogger.Equipment(p_sMsg, p_sEquipmentname, Elleza.DX.Common.Logging.LogHelper.EquipmentAppenderType.Verbose);
            }
        }
    }
}
