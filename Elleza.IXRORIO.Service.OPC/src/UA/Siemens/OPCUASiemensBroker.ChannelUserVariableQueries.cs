/*
 * Builds the address strings the broker reads from a Sinumerik controller over OPC UA, and
 * converts file names between controller and OPC UA notation. Most query methods only format a
 * string: channel user variables behind SGUD_PREFIX, global ones behind GUD_PREFIX, and channel,
 * spindle, axis, tool, PLC and NCK nodes. Most of them select the unit with "u" plus p_sPath, and
 * array reads add a first and last element index. GetToolOffsetsQuery with no tool number and
 * GetWorkOffsetItemsQueries call back into the broker for the active tool or for axis and offset
 * counts before building their strings. The remaining helpers look up per-path values in
 * concurrent dictionaries, pass certificate events on to subscribers, and rebuild the alarm
 * subscriptions from m_shAlarmCount.
 */
using log4net;
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens
{
    public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable
    {
        #region User variables

        /// <summary>
        /// Channel user-variable queries join SGUD_PREFIX directly to the variable name and add a
        /// unit selector with no index range. For example, path "1" gives SGUD_PREFIX +
        /// "_TC_SSL_WP[u1]".
        /// </summary>
        public string GetChannelUserVariablesTcSslWpQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TC_SSL_WP[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTcStQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TC_ST[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTDifQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TDIF[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTEnvQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TENV[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTllQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TLL[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTmvQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TMV[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTNameQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TNAME[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTNumQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TNUM[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTNvlQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TNVL[u{p_sPath}]";
        }

        /// <summary>
        /// In the range form, the two numbers after the unit are the first and last element. This
        /// request therefore returns elements 1 through 120 of the array in one read.
        /// </summary>
        public string GetChannelUserVariablesTpQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TP[u{p_sPath}, 1, 120]";
        }

        public string GetChannelUserVariablesTpwQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TPW[u{p_sPath}, 1, 120]";
        }

        public string GetChannelUserVariablesTpCfQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TP_CF[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTsaQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TSA[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTulQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TUL[u{p_sPath}]";
        }

        public string GetChannelUserVariablesTzlQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_TZL[u{p_sPath}]";
        }

        public string GetChannelUserVariablesVarNumQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_VAR_NUM[u{p_sPath}]";
        }

        public string GetChannelUserVariablesVarTextQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_VAR_TEXT[u{p_sPath}]";
        }

        public string GetChannelUserVariablesVmsQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_VMS[u{p_sPath}]";
        }

        /// <summary>
        /// The WP array is split across eleven methods, each reading a contiguous window: 1-100,
        /// 101-200, and so on up to 1001-1089. The windows neither overlap nor leave gaps, so all
        /// eleven together are needed to cover elements 1 to 1089.
        /// </summary>
        public string GetChannelUserVariablesWpQuery1(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 1, 100]";
        }

        public string GetChannelUserVariablesWpQuery2(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 101, 200]";
        }

        public string GetChannelUserVariablesWpQuery3(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 201, 300]";
        }

        public string GetChannelUserVariablesWpQuery4(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 301, 400]";
        }

        public string GetChannelUserVariablesWpQuery5(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 401, 500]";
        }

        public string GetChannelUserVariablesWpQuery6(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 501, 600]";
        }

        public string GetChannelUserVariablesWpQuery7(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 601, 700]";
        }

        public string GetChannelUserVariablesWpQuery8(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 701, 800]";
        }

        public string GetChannelUserVariablesWpQuery9(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 801, 900]";
        }

        public string GetChannelUserVariablesWpQuery10(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 901, 1000]";
        }

        /// <summary>
        /// This last window holds 89 elements (1001 through 1089), so it is shorter than the ten
        /// windows before it.
        /// </summary>
        public string GetChannelUserVariablesWpQuery11(string p_sPath)
        {
            return $"{SGUD_PREFIX}_WP[u{p_sPath}, 1001, 1089]";
        }

        /// <summary>
        /// The ZFPI, ZFPR, ZSFI and ZSFR queries read elements 1 to 40, and ZSD reads elements 1 to
        /// 20.
        /// </summary>
        public string GetChannelUserVariablesZfpiQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_ZFPI[u{p_sPath}, 1, 40]";
        }

        public string GetChannelUserVariablesZfprQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_ZFPR[u{p_sPath}, 1, 40]";
        }

        public string GetChannelUserVariablesZsdQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_ZSD[u{p_sPath}, 1, 20]";
        }

        public string GetChannelUserVariablesZsfiQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_ZSFI[u{p_sPath}, 1, 40]";
        }

        public string GetChannelUserVariablesZsfrQuery(string p_sPath)
        {
            return $"{SGUD_PREFIX}_ZSFR[u{p_sPath}, 1, 40]";
        }

        #endregion User variables

        public string GetControllerModeQuery(string p_sPath)
        {
            return $"/Bag/State/opMode[u{p_sPath}]";
        }

        /// <summary>
        /// This is a PLC data block address with no unit selector, so the same node is returned for
        /// every channel.
        /// </summary>
        public string GetCoolantOnOffQuery()
        {
            return "/Plc/DB21.DBB195"; // Plc.DB21.DBB195
        }

        public string GetCycleStatusQuery(string p_sPath)
        {
            return $"/Channel/State/acProg[u{p_sPath}]";
        }

        public string GetDryRunQuery(string p_sPath)
        {
            return $"/Channel/ProgramModification/trialRunActive[u{p_sPath}]";
        }

        public string GetEmergencyStopQuery()
        {
            return "/Plc/DB10.DBX56.1";
        }

        public string GetFeedHoldQuery(string p_sPath)
        {
            return "/Channel/ProgramModification/feedStopActive";
        }

        public string GetFeedrateOverrideQuery(string p_sPath)
        {
            return $"/Channel/GeometricAxis/feedRateOvr[u{p_sPath}]";
        }

        /// <summary>
        /// A count of 3 on path "1" yields the range [u1, 1, 3], which covers exactly the first
        /// three geometric axes.
        /// </summary>
        public string GetGeoAxesQuery(string p_sPath, short p_shNumAxes)
        {
            // [axes] geo axis names = /Channel/GeometricAxis/name[u<Path>,1,<axes>]
            return $"/Channel/GeometricAxis/name[u{p_sPath}, 1, {p_shNumAxes}]";
        }

        #region User variables

        /// <summary>
        /// Global user variables use GUD_PREFIX instead of SGUD_PREFIX, with the same scalar and
        /// range forms as the channel variables.
        /// </summary>
        public string GetGlobalUserVariablesDigitQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_DIGIT[u{p_sPath}]";
        }

        public string GetGlobalUserVariablesFNckChanInfoQuery(string p_sPath)
        {
            // The range sizes differ per variable, for example 1-10 here, 1-31 for the CL arrays,
            // and 1-4 for the PMI and command argument arrays.
            return $"{GUD_PREFIX}_F_NCK_CHAN_INFO[u{p_sPath}, 1, 10]";
        }

        public string GetGlobalUserVariablesFNckClAngQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_F_NCK_CL_ANG[u{p_sPath}, 1, 31]";
        }

        public string GetGlobalUserVariablesFNckClStateQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_F_NCK_CL_STATE[u{p_sPath}, 1, 31]";
        }

        public string GetGlobalUserVariablesFNckTailstockQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_F_NCK_TAILSTOCK[u{p_sPath}, 1, 10]";
        }

        public string GetGlobalUserVariablesHeadlineQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_HEADLINE[u{p_sPath}, 1, 20]";
        }

        public string GetGlobalUserVariablesMzMaskQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_MZ_MASK[u{p_sPath}, 1, 20]";
        }

        public string GetGlobalUserVariablesPmiQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_PMI[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesProtformQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_PROTFORM[u{p_sPath}, 1, 6]";
        }

        public string GetGlobalUserVariablesProtnameQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_PROTNAME[u{p_sPath}, 1, 3]";
        }

        public string GetGlobalUserVariablesProtsymQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_PROTSYM[u{p_sPath}, 1, 2]";
        }

        public string GetGlobalUserVariablesProtvalQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_PROTVAL[u{p_sPath}, 1, 40]";
        }

        /// <summary>
        /// No underscore is inserted between GUD_PREFIX and "S", so the node name is GUD_PREFIX
        /// followed directly by "S_CAS_COMMAND_ARG_INT". The S_CAS, S_CHANNO, S_PROTTXT and S_TXT
        /// queries all follow this pattern, unlike the names that start with "_".
        /// </summary>
        public string GetGlobalUserVariablesSCasCommandArgIntQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_ARG_INT[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesSCasCommandArgRealQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_ARG_REAL[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesSCasCommandArgStringQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_ARG_STRING[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesSCasCommandQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND[u{p_sPath}]";
        }

        public string GetGlobalUserVariablesSCasCommandRetIntQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_RET_INT[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesSCasCommandRetRealQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_RET_REAL[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesSCasCommandRetStringQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_RET_STRING[u{p_sPath}, 1, 4]";
        }

        public string GetGlobalUserVariablesSCasCommandTrgQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_COMMAND_TRG[u{p_sPath}]";
        }

        public string GetGlobalUserVariablesSCasHandshakeQuery(string p_sPath)
        {
            // The handshake, handshake trigger and mode arrays read elements 1 to 8, while the
            // command trigger and log trigger are read as single values.
            return $"{GUD_PREFIX}S_CAS_HANDSHAKE[u{p_sPath}, 1, 8]";
        }

        public string GetGlobalUserVariablesSCasHandshakeTrgQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_HANDSHAKE_TRG[u{p_sPath}, 1, 8]";
        }

        public string GetGlobalUserVariablesSCasLogTriggerQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_LOG_TRIGGER[u{p_sPath}]";
        }

        public string GetGlobalUserVariablesSCasModeQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CAS_MODE[u{p_sPath}, 1, 8]";
        }

        public string GetGlobalUserVariablesSChannoResultDisplayQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_CHANNO_RESULT_DISPLAY[u{p_sPath}]";
        }

        public string GetGlobalUserVariablesScNckNpvQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_SC_NCK_NPV[u{p_sPath}, 1, 14]";
        }

        public string GetGlobalUserVariablesScNckRouRQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_SC_NCK_ROU_R[u{p_sPath}, 1, 30]";
        }

        public string GetGlobalUserVariablesScNckRouSQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_SC_NCK_ROU_S[u{p_sPath}, 1, 10]";
        }

        public string GetGlobalUserVariablesSpBQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_SP_B[u{p_sPath}, 1, 20]";
        }

        public string GetGlobalUserVariablesSProttxtQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}S_PROTTXT[u{p_sPath}, 1, 10]";
        }

        public string GetGlobalUserVariablesSTxtQuery(string p_sPath)
        {
            // S_TXT reads 120 elements, whereas _TXT below reads 100. The two are separate
            // variables, told apart only by the S after the prefix.
            return $"{GUD_PREFIX}S_TXT[u{p_sPath}, 1, 120]";
        }

        public string GetGlobalUserVariablesTxtQuery(string p_sPath)
        {
            return $"{GUD_PREFIX}_TXT[u{p_sPath}, 1, 100]";
        }

        #endregion User variables

        /// <summary>
        /// NCK configuration nodes apply to the whole controller, so they take no unit selector.
        /// </summary>
        public string GetGlobalUnitQuery()
        {
            return "/Nck/Configuration/basicLengthUnit";
        }

        public string GetGlobalUserFrameCountQuery()
        {
            return "/Nck/Configuration/numUserFrames";
        }

        public string GetLineQuery()
        {
            return "/Channel/ProgramInfo/actBlock";
        }

        public string GetLineNumberQuery()
        {
            return "/Channel/ProgramInfo/blockNoStr";
        }

        public string GetLineNumberPointerQuery()
        {
            return "/Channel/ProgramPointer/blockNoStr";
        }

        /// <summary>
        /// This works like the geometric axis query but on machine axes. For example, path "2" with
        /// 5 axes gives name[u2, 1, 5].
        /// </summary>
        public string GetMachineAxesQuery(string p_sPath, short p_shNumAxes)
        {
            return $"/Channel/MachineAxis/name[u{p_sPath}, 1, {p_shNumAxes}]";
        }

        public string GetMachineAxisCountQuery(string p_sPath)
        {
            return $"/Channel/Configuration/numMachAxes[u{p_sPath}]";
        }

        public string GetMainProgramQuery(string p_sPath)
        {
            return $"/Channel/ProgramPointer/progName[u{p_sPath}]";
        }

        public string GetMainProgramPathQuery(string p_sPath)
        {
            return $"/Channel/ProgramPointer/workPandProgName[u{p_sPath}]";
        }

        public string GetOptionalStopQuery(string p_sPath)
        {
            return $"/Channel/ProgramModification/optStopActive[u{p_sPath}]";
        }

        /// <summary>
        /// R parameters are read in three zero-based windows of 100 (0-99, 100-199, 200-299), so
        /// together they cover R0 to R299. Unlike the user-variable ranges, there is no space after
        /// the commas.
        /// </summary>
        public string GetParameters1Query(string p_sPath)
        {
            return $"/Channel/Parameter/R[u{p_sPath},0,99]";
        }

        public string GetParameters2Query(string p_sPath)
        {
            return $"/Channel/Parameter/R[u{p_sPath},100,199]";
        }

        public string GetParameters3Query(string p_sPath)
        {
            return $"/Channel/Parameter/R[u{p_sPath},200,299]";
        }

        public string GetPartCountQuery(string p_sPath)
        {
            return "/Channel/State/actParts";
        }

        public string GetPathFeedrateQuery(string p_sPath)
        {
            return "/Channel/State/actFeedRateIpo";
        }

        public string GetProgramStopQuery()
        {
            return "/Plc/DB21.DBX32.5";
        }

        public string GetRapidFeedrateOverrideQuery(string p_sPath)
        {
            return $"/Channel/ProgramModification/rapFeedRateOvrActive[u{p_sPath}]";
        }

        public string GetRapidOverrideQuery(string p_sPath)
        {
            return $"/Channel/State/rapFeedRateOvr[u{p_sPath}]";
        }

        public string GetRunningStateQuery(string p_sPath)
        {
            return "/Channel/State/acProg";
        }

        public string GetSingleBlockQuery(string p_sPath)
        {
            return $"/Channel/ProgramModification/singleBlockActive[u{p_sPath}]";
        }

        public string GetSpindleCountQuery(string p_sPath)
        {
            return $"/Channel/Configuration/numSpindles[u{p_sPath}]";
        }

        /// <summary>
        /// Spindle queries pass the spindle number as a second selector index. For example, path
        /// "1" and spindle 2 give turnState[u1,2].
        /// </summary>
        public string GetSpindleDirectionQuery(string p_sPath, int p_iSpindleNum)
        {
            return $"/Channel/Spindle/turnState[u{p_sPath},{p_iSpindleNum}]";
        }

        public string GetSpindleLoadQuery(string p_sPath, int p_iSpindleNum)
        {
            return $"/Channel/Spindle/driveLoad[u{p_sPath},{p_iSpindleNum}]";
        }

        public string GetSpindleOverrideQuery(string p_sPath, int p_iSpindleNum)
        {
            return $"/Channel/Spindle/speedOvr[u{p_sPath},{p_iSpindleNum}]";
        }

        public string GetSpindleSpeedQuery(string p_sPath, int p_iSpindleNum)
        {
            return $"/Channel/Spindle/actSpeed[u{p_sPath},{p_iSpindleNum}]";
        }

        public string GetSubProgramQuery(string p_sPath)
        {
            return $"/Channel/ProgramInfo/progName[u{p_sPath}]";
        }

        /// <summary>
        /// The axis number is the element index, so each call addresses the unit or position of one
        /// geometric axis.
        /// </summary>
        public string GetToolBaseAbsolutePositionUnitQuery(string p_sPath, int p_iAxisNum)
        {
            return $"/Channel/GeometricAxis/extUnit[u{p_sPath},{p_iAxisNum}]";
        }

        public string GetToolBaseAbsolutePositionValueQuery(string p_sPath, int p_iAxisNum)
        {
            return $"/Channel/GeometricAxis/actToolBasePos[u{p_sPath},{p_iAxisNum}]";
        }

        /// <summary>
        /// The machine-axis versions use the same element index but address MachineAxis instead of
        /// GeometricAxis.
        /// </summary>
        public string GetToolBaseMachinePositionUnitQuery(string p_sPath, int p_iAxisNum)
        {
            return $"/Channel/MachineAxis/extUnit[u{p_sPath},{p_iAxisNum}]";
        }

        public string GetToolBaseMachinePositionValueQuery(string p_sPath, int p_iAxisNum)
        {
            return $"/Channel/MachineAxis/actToolBasePos[u{p_sPath},{p_iAxisNum}]";
        }

        public string GetToolCountQuery()
        {
            return "/Tool/Catalogue/numTools";
        }

        /// <summary>
        /// The "c" before the tool number selects the tool compensation entry, and items 1 through
        /// 35 of its edge data are read in one request.
        /// </summary>
        public string GetToolEdgeItemsQuery(string p_sPath, short p_shToolNum)
        {
            return $"/Tool/Compensation/edgeData[u{p_sPath},c{p_shToolNum},1,35]";
        }

        /// <summary>
        /// If p_iToolNum is negative (the default is -1), the tool number comes from
        /// GetActiveToolNumber, so building the string triggers that lookup; 0 and above are used
        /// as given. Only edge item 2 is read, for example edgeData[u1,c5,2] for tool 5.
        /// </summary>
        public string GetToolOffsetsQuery(string p_sPath, int p_iToolNum = -1)
        {
            return $"/Tool/Compensation/edgeData[u{p_sPath},c{(p_iToolNum >= 0 ? p_iToolNum.ToString() : GetActiveToolNumber(p_sPath))},2]";
        }

        public string GetUserFrameCountQuery(string p_sPath)
        {
            return $"/Channel/Configuration/numUserFrames[u{p_sPath}]";
        }

        public string GetVariableQuery(string p_sPath, string p_sPlcPath)
        {
            return $"/Plc/{p_sPlcPath}";
        }

        /// <summary>
        /// Builds the linShift reads for every user frame of every machine axis. The two counts are
        /// read from the controller first, and the result is split into windows of at most
        /// MAX_ARRAY_RANGE_TO_READ elements.
        /// </summary>
        public List<string> GetWorkOffsetItemsQueries(string p_sPath)
        {
            var queries = new List<string>();

            short axisCount = GetMachineAxisCount(p_sPath);
            short wpCount = GetWorkOffsetCount(p_sPath);
            // Multiplying two shorts promotes them to int, so the product cannot wrap around at
            // the short range. If either count is 0 or negative, totalOffsets is at most 0, the
            // loop never runs, and the list comes back empty.
            int totalOffsets = axisCount * wpCount;

            // The loop header has no increment. i moves forward by the window size at the bottom
            // of the loop, so each window starts right after the previous one.
            for (int i = 1; i <= totalOffsets;)
            {
                // diff is the number of elements still unread from i onward. For example, with
                // totalOffsets 25 and a maximum of 10, the windows are 1-10, 11-20 and 21-25,
                // after which i becomes 26 and the loop stops.
                int diff = totalOffsets - i + 1;
                int max = MAX_ARRAY_RANGE_TO_READ;
                int range = diff < max ? diff : max;
                int to = i + range - 1;

                queries.Add($"/Channel/UserFrame/linShift[u{p_sPath},{i},{to}]");

                i += range;
            }

            return queries;
        }

        /// <summary>
        /// Turns an NC file name in _N_ notation into a path under Sinumerik/FileSystem. A null or
        /// empty name is returned unchanged.
        /// </summary>
        public string ToOPCUAPath(string p_sFilename)
        {
            if (string.IsNullOrEmpty(p_sFilename))
            {
                return p_sFilename;
            }

            // "//NC/_N_NCPRG_DIR/_N_GOSUBTEST_MPF"
            var driveRegex = new System.Text.RegularExpressions.Regex("(?<Drive>//(?<DriveName>.*):)");
            // The replacement order matters. Location and folder markers are rewritten first, so
            // by the time the program-name pattern runs, with its greedy .+, their _N_ prefixes
            // are gone.
            var programLocation = new System.Text.RegularExpressions.Regex("(?<ProgramLocationAll>_N_(?<ProgramLocation>MPF|SPF|WKS)_DIR)");
            var folderPath = new System.Text.RegularExpressions.Regex("(?<FolderPathAll>_N_(?<FolderPath>.+)_WPD)");
            var programName = new System.Text.RegularExpressions.Regex("(?<ProgramNameAll>_N_(?<ProgramName>.+)_(?<ProgramExtension>MPF|SPF))");

            // Everything from "//" up to the last colon is replaced by the drive name alone, which
            // removes both the slashes and the colon. For example, "//LOCAL_DRIVE:/x" becomes
            // "NCExtend/x".
            p_sFilename = driveRegex.Replace(p_sFilename, match =>
            {
                switch (match.Groups["DriveName"].Value)
                {
                    case "LOCAL_DRIVE":
                        return "NCExtend";

                    default:
                        return match.Groups["DriveName"].Value;
                }
            });

            // For example, "_N_MPF_DIR/_N_TEST_MPF" first becomes "Part Program/_N_TEST_MPF".
            // Directories named other than MPF, SPF or WKS do not match and are left as they are.
            p_sFilename = programLocation.Replace(p_sFilename, match =>
            {
                switch (match.Groups["ProgramLocation"].Value)
                {
                    case "MPF":
                        return "Part Program";

                    case "SPF":
                        return "Sub Program";

                    case "WKS":
                        return "Work Pieces";

                    default:
                        return match.Groups["ProgramLocation"].Value;
                }
            });

            // A work-piece folder such as "_N_MYPART_WPD" is reduced to "MYPART".
            p_sFilename = folderPath.Replace(p_sFilename, "${FolderPath}");

            // Continuing the example, "_N_TEST_MPF" becomes "TEST.MPF", which gives "Part
            // Program/TEST.MPF".
            p_sFilename = programName.Replace(p_sFilename, "${ProgramName}.${ProgramExtension}");

            // A leading "//" survives when the drive pattern found no colon, and this step reduces
            // it to a single slash.
            if (p_sFilename.StartsWith("//"))
            {
                p_sFilename = p_sFilename.Substring(1);
            }

            // Ensures the path starts with exactly one slash before the root is prepended, for
            // example "/Part Program/TEST.MPF".
            if (!p_sFilename.StartsWith("/"))
            {
                p_sFilename = $@"/{p_sFilename}";
            }

            // The root is added only when it is not already present, so it is never doubled. The
            // example ends as "Sinumerik/FileSystem/Part Program/TEST.MPF".
            if (!p_sFilename.Contains("Sinumerik/FileSystem"))
            {
                p_sFilename = $"Sinumerik/FileSystem{p_sFilename}";
            }

            return p_sFilename;
        }

        /// <summary>
        /// Converts a name from "_N_NAME_EXT" form into "NAME.EXT" form. A null or empty name is
        /// returned unchanged.
        /// </summary>
        public string ToNckNotation(string p_sFilename)
        {
            if (string.IsNullOrEmpty(p_sFilename))
            {
                return p_sFilename;
            }

            if (p_sFilename.StartsWith("_N_"))
            {
                p_sFilename = p_sFilename.Substring(3);
            }

            // The last underscore becomes the extension dot only if it comes after every dot
            // already in the name. For example, "_N_TEST_MPF" becomes "TEST.MPF", while "A_B.MPF"
            // is kept because its underscore comes before the dot. With no dot at all, idxLastDot
            // is -1, so any underscore qualifies.
            int idxLast_ = p_sFilename.LastIndexOf("_");
            int idxLastDot = p_sFilename.LastIndexOf(".");

            if (idxLast_ >= 0 && idxLast_ > idxLastDot)
            {
                p_sFilename = $"{p_sFilename.Substring(0, idxLast_)}.{p_sFilename.Substring(idxLast_ + 1)}";
            }

            return p_sFilename;
        }

        /// <summary>
        /// Looks up a per-unit value using the path parsed as an integer key. It returns an empty
        /// string when the path is not an integer or the key is absent; otherwise it returns the
        /// value's ToString.
        /// </summary>
        protected string getValueFromDictionary<T>(string p_sPath, ConcurrentDictionary<int, T> p_dict)
        {
            int iPath;
            if (!int.TryParse(p_sPath, out iPath) || !p_dict.ContainsKey(iPath))
            {
                return string.Empty;
            }

            return p_dict[iPath].ToString();
        }

        /// <summary>
        /// Forwards the certificate event under the original sender. The null-conditional call
        /// means nothing happens when no handler is attached.
        /// </summary>
        protected void onInvalidCertificate(object sender, InvalidCertificateArgs e)
        {
            InvalidCertificate?.Invoke(sender, e);
        }

        /// <summary>
        /// Rebuilds the alarm subscriptions. Earlier items are removed using the same name prefixes
        /// that the loop below uses for new names, such as "Alarm Code [3]". If m_shAlarmCount is 0
        /// or less, no alarm items remain subscribed afterwards.
        /// </summary>
        protected void processAlarmUpdates()
        {
            m_broker.UnsubscribeFromSimilarItems("Alarm Code ");
            m_broker.UnsubscribeFromSimilarItems("Alarm Status ");

            for (short shAlarm = 1; shAlarm <= m_shAlarmCount; shAlarm++)
            {
                // The node id "ns=2;s=..." is OPC UA string-identifier syntax in namespace 2. Each
                // alarm index gets a code item and a status item, each with its own change
                // handler.
                m_broker.SubscribeToItem($"Alarm Code [{shAlarm}]", $"ns=2;s={GetAlarmCodeQuery(shAlarm)}", 1000, onAlarmCodeChange);
                m_broker.SubscribeToItem($"Alarm Status [{shAlarm}]", $"ns=2;s={GetAlarmStatusQuery(shAlarm)}", 1000, onAlarmStatusChange);
            }
        }
    }
}
