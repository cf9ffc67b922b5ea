/*
 * Builds the address strings used to read channel user variables. Each method returns SGUD_PREFIX,
 * an underscore and one variable name, then "[u" followed directly by the caller's p_sPath, an
 * optional ", first, last" index span, and "]". No method keeps state or does I/O, and SGUD_PREFIX
 * is the only member they share, so changing it changes every string at once. Arrays longer than
 * 100 indices are split across numbered sibling methods (E_TR 401 to 800, OVR 1 to 1000, SC_TRACYL
 * 1 to 396), and covering a whole array takes every sibling. The methods do not depend on each
 * other and can be called in any order.
 */
namespace Elleza.IXRORIO.Service.OPC.UA.Siemens
{
    /// <inheritdoc/>
    public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable
    {
        #region E_TR[u, 401, 500]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETrQuery5(string p_sPath)
        {
            // With p_sPath "1" this yields SGUD_PREFIX + "_E_TR[u1, 401, 500]". The path goes
            // straight after "u" with no separator, so any separator must come from the caller.
            // The numbered E_TR siblings take 100 indices each, from (n-1)*100+1 to n*100, so
            // Query5 gives 401 to 500.
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 401, 500]";
        }

        #endregion

        #region E_TR[u, 501, 600]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETrQuery6(string p_sPath)
        {
            // Starts at 501, one past Query5's end. If one bound changes without its neighbour,
            // the two strings leave a gap or read an index twice.
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 501, 600]";
        }

        #endregion

        #region E_TR[u, 601, 700]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETrQuery7(string p_sPath)
        {
            // Follows the same rule for n = 7: 6*100+1 = 601 up to 7*100 = 700.
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 601, 700]";
        }

        #endregion

        #region E_TR[u, 701, 800]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETrQuery8(string p_sPath)
        {
            // This E_TR slice ends at 800. Bounds are literals rather than computed at run time,
            // so reaching further needs another method with 801, 900.
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 701, 800]";
        }

        #endregion

        #region E_TRA_AKT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETraAktQuery(string p_sPath)
        {
            // No index span is appended, so the string closes right after the path. Path "1" gives
            // SGUD_PREFIX + "_E_TRA_AKT[u1]".
            return SGUD_PREFIX + "_E_TRA_AKT[u" + p_sPath + "]";
        }

        #endregion

        #region E_TRA_OFFN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETraOffnQuery(string p_sPath)
        {
            // C# string concatenation treats a null p_sPath as empty, so null gives
            // "_E_TRA_OFFN[u]" after the prefix instead of throwing.
            return SGUD_PREFIX + "_E_TRA_OFFN[u" + p_sPath + "]";
        }

        #endregion

        #region E_TS1[u, 1, 20]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETs1Query(string p_sPath)
        {
            // Fixed span 1 to 20, i.e. 20 - 1 + 1 = 20 indices. The length does not depend on
            // p_sPath.
            return SGUD_PREFIX + "_E_TS1[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region E_TS2[u, 1, 20]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETs2Query(string p_sPath)
        {
            // Same 1 to 20 span as E_TS1, under its own variable name.
            return SGUD_PREFIX + "_E_TS2[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region E_TS_OFFN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETsOffnQuery(string p_sPath)
        {
            // p_sPath is inserted verbatim, without escaping or checks. A path containing "]"
            // would therefore close the bracket early in the returned string.
            return SGUD_PREFIX + "_E_TS_OFFN[u" + p_sPath + "]";
        }

        #endregion

        #region E_TURN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETurnQuery(string p_sPath)
        {
            // Scalar form: path "2" gives SGUD_PREFIX + "_E_TURN[u2]".
            return SGUD_PREFIX + "_E_TURN[u" + p_sPath + "]";
        }

        #endregion

        #region E_TURN_TRAFO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETurnTrafoQuery(string p_sPath)
        {
            // The method name is the variable name with underscores removed and each part
            // capitalised, so E_TURN_TRAFO is served by ETurnTrafo. That pattern locates the query
            // for any name.
            return SGUD_PREFIX + "_E_TURN_TRAFO[u" + p_sPath + "]";
        }

        #endregion

        #region E_TURN_TR_AX[u, 1, 10]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETurnTrAxQuery(string p_sPath)
        {
            // 1 to 10 is ten indices. E_TURN_TR_STR uses the same bounds, so both arrays come back
            // with equal lengths.
            return SGUD_PREFIX + "_E_TURN_TR_AX[u" + p_sPath + ", 1, 10]";
        }

        #endregion

        #region E_TURN_TR_NUM[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETurnTrNumQuery(string p_sPath)
        {
            // Scalar form with no index span; path "1" gives "_E_TURN_TR_NUM[u1]" after the
            // prefix.
            return SGUD_PREFIX + "_E_TURN_TR_NUM[u" + p_sPath + "]";
        }

        #endregion

        #region E_TURN_TR_STR[u, 1, 10]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETurnTrStrQuery(string p_sPath)
        {
            // Shares the 1 to 10 span with E_TURN_TR_AX. Editing only one of them makes their
            // element counts differ.
            return SGUD_PREFIX + "_E_TURN_TR_STR[u" + p_sPath + ", 1, 10]";
        }

        #endregion

        #region E_T_NEW[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesETNewQuery(string p_sPath)
        {
            // Scalar form; an empty path yields "_E_T_NEW[u]" after the prefix.
            return SGUD_PREFIX + "_E_T_NEW[u" + p_sPath + "]";
        }

        #endregion

        #region E_WP_SOCKET[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesEWpSocketQuery(string p_sPath)
        {
            // Scalar form; path "4" gives SGUD_PREFIX + "_E_WP_SOCKET[u4]".
            return SGUD_PREFIX + "_E_WP_SOCKET[u" + p_sPath + "]";
        }

        #endregion

        #region E_XREF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesEXrefQuery(string p_sPath)
        {
            // First of three scalar queries, E_XREF, E_YREF and E_ZREF, which differ only in the
            // axis letter. A change of format should be made in all three.
            return SGUD_PREFIX + "_E_XREF[u" + p_sPath + "]";
        }

        #endregion

        #region E_YREF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesEYrefQuery(string p_sPath)
        {
            // Identical in layout to E_XREF, with Y in the name.
            return SGUD_PREFIX + "_E_YREF[u" + p_sPath + "]";
        }

        #endregion

        #region E_ZREF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesEZrefQuery(string p_sPath)
        {
            // Identical in layout to E_XREF, with Z in the name.
            return SGUD_PREFIX + "_E_ZREF[u" + p_sPath + "]";
        }

        #endregion

        #region FA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFaQuery(string p_sPath)
        {
            // Short names build the same layout: path "3" gives SGUD_PREFIX + "_FA[u3]".
            return SGUD_PREFIX + "_FA[u" + p_sPath + "]";
        }

        #endregion

        #region F_AX_EXISTS[u, 1, 12]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFAxExistsQuery(string p_sPath)
        {
            // Twelve indices, 1 to 12, the same span as F_AX_NR, so the two results line up index
            // by index.
            return SGUD_PREFIX + "_F_AX_EXISTS[u" + p_sPath + ", 1, 12]";
        }

        #endregion

        #region F_AX_NR[u, 1, 12]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFAxNrQuery(string p_sPath)
        {
            // Matches F_AX_EXISTS with 1 to 12.
            return SGUD_PREFIX + "_F_AX_NR[u" + p_sPath + ", 1, 12]";
        }

        #endregion

        #region F_BAR_START[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFBarStartQuery(string p_sPath)
        {
            // Scalar form with no span.
            return SGUD_PREFIX + "_F_BAR_START[u" + p_sPath + "]";
        }

        #endregion

        #region F_C_DIR[u, 1, 2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFCDirQuery(string p_sPath)
        {
            // Two indices, 1 and 2: 2 - 1 + 1 = 2.
            return SGUD_PREFIX + "_F_C_DIR[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_DP_NO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFDpNoQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_F_DP_NO[u1]" after the prefix.
            return SGUD_PREFIX + "_F_DP_NO[u" + p_sPath + "]";
        }

        #endregion

        #region F_D_NO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFDNoQuery(string p_sPath)
        {
            // Scalar form, distinct from F_DP_NO only by name.
            return SGUD_PREFIX + "_F_D_NO[u" + p_sPath + "]";
        }

        #endregion

        #region F_EBENE[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFEbeneQuery(string p_sPath)
        {
            // Scalar form; null p_sPath still yields "_F_EBENE[u]".
            return SGUD_PREFIX + "_F_EBENE[u" + p_sPath + "]";
        }

        #endregion

        #region F_INIT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFInitQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_INIT[u" + p_sPath + "]";
        }

        #endregion

        #region F_MASPI[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFMaspiQuery(string p_sPath)
        {
            // Scalar form; path "2" gives SGUD_PREFIX + "_F_MASPI[u2]".
            return SGUD_PREFIX + "_F_MASPI[u" + p_sPath + "]";
        }

        #endregion

        #region F_MA_AX_NR[u, 1, 3]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFMaAxNrQuery(string p_sPath)
        {
            // Three indices, 1 to 3.
            return SGUD_PREFIX + "_F_MA_AX_NR[u" + p_sPath + ", 1, 3]";
        }

        #endregion

        #region F_MCONF[u, 1, 2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFMconfQuery(string p_sPath)
        {
            // Two indices, 1 and 2.
            return SGUD_PREFIX + "_F_MCONF[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_MTL[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFMtlQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_MTL[u" + p_sPath + "]";
        }

        #endregion

        #region F_NPV[u,1,2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFNpvQuery(string p_sPath)
        {
            // The region header is written without spaces ("u,1,2"), but the returned string uses
            // ", 1, 2" with spaces. The code, not the header, is what gets sent.
            return SGUD_PREFIX + "_F_NPV[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_NPV_SET[u,1,2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFNpvSetQuery(string p_sPath)
        {
            // Same 1 to 2 span as F_NPV, so both give two elements.
            return SGUD_PREFIX + "_F_NPV_SET[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_PLANE[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFPlaneQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_F_PLANE[u1]" after the prefix.
            return SGUD_PREFIX + "_F_PLANE[u" + p_sPath + "]";
        }

        #endregion

        #region F_PS_REF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFPsRefQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_PS_REF[u" + p_sPath + "]";
        }

        #endregion

        #region F_RELEAS[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFReleasQuery(string p_sPath)
        {
            // Scalar form; concatenation turns null p_sPath into "_F_RELEAS[u]".
            return SGUD_PREFIX + "_F_RELEAS[u" + p_sPath + "]";
        }

        #endregion

        #region F_RPT[u, 1, 9]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRptQuery(string p_sPath)
        {
            // Nine indices, 1 to 9.
            return SGUD_PREFIX + "_F_RPT[u" + p_sPath + ", 1, 9]";
        }

        #endregion

        #region F_RPTM[u, 1, 18]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRptmQuery(string p_sPath)
        {
            // Eighteen indices, 1 to 18, twice the F_RPT count.
            return SGUD_PREFIX + "_F_RPTM[u" + p_sPath + ", 1, 18]";
        }

        #endregion

        #region F_RP_ACT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRpActQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_RP_ACT[u" + p_sPath + "]";
        }

        #endregion

        #region F_RP_DIR[u, 1, 2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRpDirQuery(string p_sPath)
        {
            // Two indices, 1 and 2. F_RP_DIR_S, F_RP_DIR_T and F_RP_DIR_T_S below are scalar forms
            // with no span.
            return SGUD_PREFIX + "_F_RP_DIR[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_RP_DIR_S[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRpDirSQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_F_RP_DIR_S[u1]" after the prefix.
            return SGUD_PREFIX + "_F_RP_DIR_S[u" + p_sPath + "]";
        }

        #endregion

        #region F_RP_DIR_T[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRpDirTQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_RP_DIR_T[u" + p_sPath + "]";
        }

        #endregion

        #region F_RP_DIR_T_S[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRpDirTSQuery(string p_sPath)
        {
            // Scalar form; only the name differs from F_RP_DIR_T.
            return SGUD_PREFIX + "_F_RP_DIR_T_S[u" + p_sPath + "]";
        }

        #endregion

        #region F_RTL[u, 1, 2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFRtlQuery(string p_sPath)
        {
            // Two indices, 1 and 2.
            return SGUD_PREFIX + "_F_RTL[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_SMODE[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSmodeQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_SMODE[u" + p_sPath + "]";
        }

        #endregion

        #region F_SP_CL_TURN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSpClTurnQuery(string p_sPath)
        {
            // Scalar form; path "2" gives SGUD_PREFIX + "_F_SP_CL_TURN[u2]".
            return SGUD_PREFIX + "_F_SP_CL_TURN[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUBSP[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubspQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_SUBSP[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUB_ANG[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubAngQuery(string p_sPath)
        {
            // First of six F_SUB_ scalar queries (ANG, CUT, FAN, GRP, STA, TRZ) that share one
            // layout and differ only in name.
            return SGUD_PREFIX + "_F_SUB_ANG[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUB_CUT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubCutQuery(string p_sPath)
        {
            // Same layout as F_SUB_ANG.
            return SGUD_PREFIX + "_F_SUB_CUT[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUB_FAN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubFanQuery(string p_sPath)
        {
            // Same layout as F_SUB_ANG.
            return SGUD_PREFIX + "_F_SUB_FAN[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUB_GRP[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubGrpQuery(string p_sPath)
        {
            // Same layout as F_SUB_ANG.
            return SGUD_PREFIX + "_F_SUB_GRP[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUB_STA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubStaQuery(string p_sPath)
        {
            // Same layout as F_SUB_ANG.
            return SGUD_PREFIX + "_F_SUB_STA[u" + p_sPath + "]";
        }

        #endregion

        #region F_SUB_TRZ[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSubTrzQuery(string p_sPath)
        {
            // Last of the F_SUB_ group; path "1" gives "_F_SUB_TRZ[u1]" after the prefix.
            return SGUD_PREFIX + "_F_SUB_TRZ[u" + p_sPath + "]";
        }

        #endregion

        #region F_S_NR[u,1,3]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSNrQuery(string p_sPath)
        {
            // Three indices. The header "u,1,3" has no spaces, but the string uses ", 1, 3".
            return SGUD_PREFIX + "_F_S_NR[u" + p_sPath + ", 1, 3]";
        }

        #endregion

        #region F_S_STR[u,1,12]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFSStrQuery(string p_sPath)
        {
            // Twelve indices, 1 to 12.
            return SGUD_PREFIX + "_F_S_STR[u" + p_sPath + ", 1, 12]";
        }

        #endregion

        #region F_TAILSTOCK[u,1,2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTailstockQuery(string p_sPath)
        {
            // Two indices, 1 and 2.
            return SGUD_PREFIX + "_F_TAILSTOCK[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region F_TCP[u,1,3]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTcpQuery(string p_sPath)
        {
            // Three indices, 1 to 3. F_TCP_M below takes twice as many.
            return SGUD_PREFIX + "_F_TCP[u" + p_sPath + ", 1, 3]";
        }

        #endregion

        #region F_TCP_M[u,1,6]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTcpMQuery(string p_sPath)
        {
            // Six indices, 1 to 6.
            return SGUD_PREFIX + "_F_TCP_M[u" + p_sPath + ", 1, 6]";
        }

        #endregion

        #region F_TC_ACT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTcActQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_TC_ACT[u" + p_sPath + "]";
        }

        #endregion

        #region F_TC_DEF[u,1,3]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTcDefQuery(string p_sPath)
        {
            // Three indices, 1 to 3.
            return SGUD_PREFIX + "_F_TC_DEF[u" + p_sPath + ", 1, 3]";
        }

        #endregion

        #region F_TC_DIFF_B[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTcDiffBQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_TC_DIFF_B[u" + p_sPath + "]";
        }

        #endregion

        #region F_TC_TYP_B[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTcTypBQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_F_TC_TYP_B[u1]" after the prefix.
            return SGUD_PREFIX + "_F_TC_TYP_B[u" + p_sPath + "]";
        }

        #endregion

        #region F_TF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTfQuery(string p_sPath)
        {
            // Scalar form; F_TFI below differs only by its trailing I.
            return SGUD_PREFIX + "_F_TF[u" + p_sPath + "]";
        }

        #endregion

        #region F_TFI[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTfiQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_TFI[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRAANG[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraangQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_TRAANG[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRAFO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTrafoQuery(string p_sPath)
        {
            // Scalar form; null p_sPath yields "_F_TRAFO[u]" after the prefix.
            return SGUD_PREFIX + "_F_TRAFO[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRAMA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTramaQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_TRAMA[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_C[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraCQuery(string p_sPath)
        {
            // First of the F_TRA_ single-letter scalar queries (C, D, K, M, N, S, T, Y, Z and
            // combinations). All share one layout, so a change to the format applies to each.
            return SGUD_PREFIX + "_F_TRA_C[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_CUTK[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraCutkQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_CUTK[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_D[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraDQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_D[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_FI[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraFiQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_FI[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_K[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraKQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_K[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_M[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraMQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_M[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_N[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraNQuery(string p_sPath)
        {
            // Same layout as F_TRA_C; F_TRA_NS below adds one letter.
            return SGUD_PREFIX + "_F_TRA_N[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_NS[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraNsQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_NS[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_S[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraSQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_S[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_T[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraTQuery(string p_sPath)
        {
            // Same layout as F_TRA_C; F_TRA_TS below adds one letter.
            return SGUD_PREFIX + "_F_TRA_T[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_TS[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraTsQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_TS[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_Y[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraYQuery(string p_sPath)
        {
            // Same layout as F_TRA_C.
            return SGUD_PREFIX + "_F_TRA_Y[u" + p_sPath + "]";
        }

        #endregion

        #region F_TRA_Z[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTraZQuery(string p_sPath)
        {
            // Last F_TRA_ query; path "1" gives "_F_TRA_Z[u1]" after the prefix.
            return SGUD_PREFIX + "_F_TRA_Z[u" + p_sPath + "]";
        }

        #endregion

        #region F_T_MP[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTMpQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_T_MP[u" + p_sPath + "]";
        }

        #endregion

        #region F_T_REV2[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTRev2Query(string p_sPath)
        {
            // Scalar form; the digit is part of the variable name, not an index.
            return SGUD_PREFIX + "_F_T_REV2[u" + p_sPath + "]";
        }
        #endregion

        #region F_T_STR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFTStrQuery(string p_sPath)
        {
            // Scalar form; path "2" gives SGUD_PREFIX + "_F_T_STR[u2]".
            return SGUD_PREFIX + "_F_T_STR[u" + p_sPath + "]";
        }

        #endregion

        #region F_Y_AXIS[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFYAxisQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_Y_AXIS[u" + p_sPath + "]";
        }

        #endregion

        #region F_ZW[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesFZwQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_F_ZW[u" + p_sPath + "]";
        }

        #endregion

        #region ID[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesIdQuery(string p_sPath)
        {
            // Scalar form; path "1" gives SGUD_PREFIX + "_ID[u1]".
            return SGUD_PREFIX + "_ID[u" + p_sPath + "]";
        }

        #endregion

        #region INCA[u]
        /// <inheritdoc/>
        public string GetChannelUserVariablesIncaQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_INCA[u" + p_sPath + "]";
        }

        #endregion

        #region K[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesKQuery(string p_sPath)
        {
            // A one-letter name still gets the underscore from the literal, giving SGUD_PREFIX +
            // "_K[u1]" for path "1".
            return SGUD_PREFIX + "_K[u" + p_sPath + "]";
        }

        #endregion

        #region KB[u,1,84]

        /// <inheritdoc/>
        public string GetChannelUserVariablesKbQuery(string p_sPath)
        {
            // Eighty-four indices, 1 to 84, in one string. Unlike E_TR and OVR it is not split,
            // because it stays under 100.
            return SGUD_PREFIX + "_KB[u" + p_sPath + ", 1, 84]";
        }

        #endregion

        #region KNUM[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesKnumQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_KNUM[u" + p_sPath + "]";
        }

        #endregion

        #region MA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMaQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_MA[u" + p_sPath + "]";
        }

        #endregion

        #region MC_SIMDIFF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMcSimdiffQuery(string p_sPath)
        {
            // Scalar form; MC_SIMSIM below has the same layout.
            return SGUD_PREFIX + "_MC_SIMDIFF[u" + p_sPath + "]";
        }

        #endregion

        #region MC_SIMSIM[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMcSimsimQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_MC_SIMSIM[u" + p_sPath + "]";
        }

        #endregion

        #region MD[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMdQuery(string p_sPath)
        {
            // Scalar form; path "3" gives SGUD_PREFIX + "_MD[u3]".
            return SGUD_PREFIX + "_MD[u" + p_sPath + "]";
        }

        #endregion

        #region MEA_CORR_ANGLE[u, 1, 3]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMeaCorrAngleQuery(string p_sPath)
        {
            // Three indices, 1 to 3.
            return SGUD_PREFIX + "_MEA_CORR_ANGLE[u" + p_sPath + ", 1, 3]";
        }

        #endregion

        #region MEA_MKS[u,1,125]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMeaMksQuery(string p_sPath)
        {
            // 125 indices, 1 to 125, in one string. That is above the 100 used to split E_TR and
            // OVR, so splitting is not applied by count alone.
            return SGUD_PREFIX + "_MEA_MKS[u" + p_sPath + ", 1, 125]";
        }

        #endregion

        #region MEA_MKS_OLD[u,1,125]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMeaMksOldQuery(string p_sPath)
        {
            // Same 1 to 125 span as MEA_MKS, so both results have equal length.
            return SGUD_PREFIX + "_MEA_MKS_OLD[u" + p_sPath + ", 1, 125]";
        }

        #endregion

        #region MFS[u, 1, 6]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMfsQuery(string p_sPath)
        {
            // Six indices, 1 to 6.
            return SGUD_PREFIX + "_MFS[u" + p_sPath + ", 1, 6]";
        }

        #endregion

        #region MIJ_I[u  ,1,9]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMijIQuery(string p_sPath)
        {
            // The header "u  ,1,9" has extra spaces, but the returned string has the usual ", 1,
            // 9" layout with nine indices.
            return SGUD_PREFIX + "_MIJ_I[u" + p_sPath + ", 1, 9]";
        }

        #endregion

        #region MT_COMP[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMtCompQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_MT_COMP[u" + p_sPath + "]";
        }

        #endregion

        #region MT_EC_L[u,1,30]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMtEcLQuery(string p_sPath)
        {
            // Thirty indices, 1 to 30, matching MT_EC_R.
            return SGUD_PREFIX + "_MT_EC_L[u" + p_sPath + ", 1, 30]";
        }

        #endregion

        #region MT_EC_R[u,1,30]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMtEcRQuery(string p_sPath)
        {
            // Same 1 to 30 span as MT_EC_L.
            return SGUD_PREFIX + "_MT_EC_R[u" + p_sPath + ", 1, 30]";
        }

        #endregion

        #region MV[u, 1, 20]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMvQuery(string p_sPath)
        {
            // Twenty indices, 1 to 20.
            return SGUD_PREFIX + "_MV[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region MVAR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesMvarQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_MVAR[u" + p_sPath + "]";
        }

        #endregion

        #region NMSP[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesNmspQuery(string p_sPath)
        {
            // Scalar form; null p_sPath yields "_NMSP[u]" after the prefix.
            return SGUD_PREFIX + "_NMSP[u" + p_sPath + "]";
        }

        #endregion

        #region OVI[u, 1, 20]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOviQuery(string p_sPath)
        {
            // Twenty indices, 1 to 20.
            return SGUD_PREFIX + "_OVI[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region OVR[u, 1, 100]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery1(string p_sPath)
        {
            // First of ten OVR slices of 100 indices each. QueryN covers (N-1)*100+1 to N*100, so
            // Query1 gives 1 to 100 and together they cover 1 to 1000.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 1, 100]";
        }

        #endregion

        #region OVR[u, 101, 200]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery2(string p_sPath)
        {
            // N = 2: 101 to 200.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 101, 200]";
        }

        #endregion

        #region OVR[u, 201, 300]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery3(string p_sPath)
        {
            // N = 3: 201 to 300.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 201, 300]";
        }

        #endregion

        #region OVR[u, 301, 400]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery4(string p_sPath)
        {
            // N = 4: 301 to 400.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 301, 400]";
        }

        #endregion

        #region OVR[u, 401, 500]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery5(string p_sPath)
        {
            // N = 5: 401 to 500.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 401, 500]";
        }

        #endregion

        #region OVR[u, 501, 600]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery6(string p_sPath)
        {
            // N = 6: 501 to 600.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 501, 600]";
        }

        #endregion

        #region OVR[u, 601, 700]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery7(string p_sPath)
        {
            // N = 7: 601 to 700.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 601, 700]";
        }

        #endregion

        #region OVR[u, 701, 800]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery8(string p_sPath)
        {
            // N = 8: 701 to 800.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 701, 800]";
        }

        #endregion

        #region OVR[u, 801, 900]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery9(string p_sPath)
        {
            // N = 9: 801 to 900.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 801, 900]";
        }

        #endregion

        #region OVR[u, 901, 1000]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrQuery10(string p_sPath)
        {
            // N = 10: 901 to 1000, the last slice. Indices beyond 1000 are covered by no OVR
            // method.
            return SGUD_PREFIX + "_OVR[u" + p_sPath + ", 901, 1000]";
        }

        #endregion

        #region OVR_TNAME[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesOvrTnameQuery(string p_sPath)
        {
            // Scalar form, separate from the OVR slices.
            return SGUD_PREFIX + "_OVR_TNAME[u" + p_sPath + "]";
        }

        #endregion

        #region PRNUM[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesPrnumQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_PRNUM[u" + p_sPath + "]";
        }

        #endregion

        #region PROT_AUTO_STAT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesProtAutoStatQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_PROT_AUTO_STAT[u1]" after the prefix.
            return SGUD_PREFIX + "_PROT_AUTO_STAT[u" + p_sPath + "]";
        }

        #endregion

        #region RA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesRaQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_RA[u" + p_sPath + "]";
        }

        #endregion

        #region RF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesRfQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_RF[u" + p_sPath + "]";
        }

        #endregion

        #region SC_C97[u, 1, 8]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScC97Query(string p_sPath)
        {
            // Eight indices, 1 to 8.
            return SGUD_PREFIX + "_SC_C97[u" + p_sPath + ", 1, 8]";
        }

        #endregion

        #region SC_CHAN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScChanQuery(string p_sPath)
        {
            // Scalar form; SC_CHAN_1 and SC_CHAN_ST below are separate names, not indices of
            // SC_CHAN.
            return SGUD_PREFIX + "_SC_CHAN[u" + p_sPath + "]";
        }

        #endregion

        #region SC_CHAN_1[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScChan1Query(string p_sPath)
        {
            // The trailing 1 belongs to the name, so path "2" gives "_SC_CHAN_1[u2]" after the
            // prefix.
            return SGUD_PREFIX + "_SC_CHAN_1[u" + p_sPath + "]";
        }

        #endregion

        #region SC_CHAN_ST[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScChanStQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_CHAN_ST[u" + p_sPath + "]";
        }

        #endregion

        #region SC_CHUCK[u,1,42]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScChuckQuery(string p_sPath)
        {
            // Forty-two indices, 1 to 42.
            return SGUD_PREFIX + "_SC_CHUCK[u" + p_sPath + ", 1, 42]";
        }

        #endregion

        #region SC_CONT_LAB1[u,1,31]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScContLab1Query(string p_sPath)
        {
            // Thirty-one indices, the same span as SC_CONT_LAB2 and SC_CONT_NAME, so the three
            // results align by index.
            return SGUD_PREFIX + "_SC_CONT_LAB1[u" + p_sPath + ", 1, 31]";
        }

        #endregion

        #region SC_CONT_LAB2[u,1,31]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScContLab2Query(string p_sPath)
        {
            // Same 1 to 31 span as SC_CONT_LAB1.
            return SGUD_PREFIX + "_SC_CONT_LAB2[u" + p_sPath + ", 1, 31]";
        }

        #endregion

        #region SC_CONT_NAME[u,1,31]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScContNameQuery(string p_sPath)
        {
            // Same 1 to 31 span as the SC_CONT_LAB queries.
            return SGUD_PREFIX + "_SC_CONT_NAME[u" + p_sPath + ", 1, 31]";
        }

        #endregion

        #region SC_CUST_MODE[u,1,8]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScCustModeQuery(string p_sPath)
        {
            // Eight indices, 1 to 8.
            return SGUD_PREFIX + "_SC_CUST_MODE[u" + p_sPath + ", 1, 8]";
        }

        #endregion

        #region SC_FIRST_CONT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScFirstContQuery(string p_sPath)
        {
            // Scalar form; pairs by name with SC_LAST_CONT.
            return SGUD_PREFIX + "_SC_FIRST_CONT[u" + p_sPath + "]";
        }

        #endregion

        #region SC_FIRST_START[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScFirstStartQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_FIRST_START[u" + p_sPath + "]";
        }

        #endregion

        #region SC_GROUP_MODE[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScGroupModeQuery(string p_sPath)
        {
            // The region header shows no span, but the string appends ", 1, 2". Path "1" gives
            // "_SC_GROUP_MODE[u1, 1, 2]".
            return SGUD_PREFIX + "_SC_GROUP_MODE[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region SC_ILC_VALUE[u,1,20]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScIlcValueQuery(string p_sPath)
        {
            // Twenty indices, matching SC_ILC_WP.
            return SGUD_PREFIX + "_SC_ILC_VALUE[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region SC_ILC_WP[u,1,20]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScIlcWpQuery(string p_sPath)
        {
            // Same 1 to 20 span as SC_ILC_VALUE.
            return SGUD_PREFIX + "_SC_ILC_WP[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region SC_INTERPOL[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScInterpolQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_INTERPOL[u" + p_sPath + "]";
        }

        #endregion

        #region SC_IPD_ANG[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScIpdAngQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_IPD_ANG[u" + p_sPath + "]";
        }

        #endregion

        #region SC_IPD_G[u,1,10]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScIpdGQuery(string p_sPath)
        {
            // Ten indices, 1 to 10.
            return SGUD_PREFIX + "_SC_IPD_G[u" + p_sPath + ", 1, 10]";
        }

        #endregion

        #region SC_IS_ROBOT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScIsRobotQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_SC_IS_ROBOT[u1]" after the prefix.
            return SGUD_PREFIX + "_SC_IS_ROBOT[u" + p_sPath + "]";
        }

        #endregion

        #region SC_KODIR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScKodirQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_KODIR[u" + p_sPath + "]";
        }

        #endregion

        #region SC_LAST_CONT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScLastContQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_LAST_CONT[u" + p_sPath + "]";
        }

        #endregion

        #region SC_PC[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScPcQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_PC[u" + p_sPath + "]";
        }

        #endregion

        #region SC_POS[u,1,10]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScPosQuery(string p_sPath)
        {
            // Ten indices, 1 to 10.
            return SGUD_PREFIX + "_SC_POS[u" + p_sPath + ", 1, 10]";
        }

        #endregion

        #region SC_ROT_AX[u, 1, 63]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScRotAxQuery(string p_sPath)
        {
            // Sixty-three indices, 1 to 63.
            return SGUD_PREFIX + "_SC_ROT_AX[u" + p_sPath + ", 1, 63]";
        }
        #endregion
        #region SC_ROU_CHAN[u, 1, 2]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScRouChanQuery(string p_sPath)
        {
            // Two indices, 1 and 2.
            return SGUD_PREFIX + "_SC_ROU_CHAN[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region SC_SSL[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScSslQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_SSL[u" + p_sPath + "]";
        }

        #endregion

        #region SC_TMI_STAT[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScTmiStatQuery(string p_sPath)
        {
            // The header shows no span, but the string appends ", 1, 2", giving two indices.
            return SGUD_PREFIX + "_SC_TMI_STAT[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region SC_TOOL_ON_OFF[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScToolOnOffQuery(string p_sPath)
        {
            // The header shows no span, but the string appends ", 1, 2".
            return SGUD_PREFIX + "_SC_TOOL_ON_OFF[u" + p_sPath + ", 1, 2]";
        }

        #endregion

        #region SC_TOOL_VALI[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScToolValiQuery(string p_sPath)
        {
            // The header shows no span, but the string appends ", 1, 7", giving seven indices.
            return SGUD_PREFIX + "_SC_TOOL_VALI[u" + p_sPath + ", 1, 7]";
        }

        #endregion

        #region SC_TR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScTrQuery(string p_sPath)
        {
            // The span 1 to 1 covers exactly one index, 1 - 1 + 1 = 1, yet keeps the ranged
            // layout: "_SC_TR[u1, 1, 1]".
            return SGUD_PREFIX + "_SC_TR[u" + p_sPath + ", 1, 1]";
        }

        #endregion

        #region SC_TRACYL[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScTracylQuery1(string p_sPath)
        {
            // First of four SC_TRACYL slices, 1 to 100. All four regions carry the same header, so
            // only the numbered method names tell them apart.
            return SGUD_PREFIX + "_SC_TRACYL[u" + p_sPath + ", 1, 100]";
        }
        #endregion

        #region SC_TRACYL[u]
        /// <inheritdoc/>
        public string GetChannelUserVariablesScTracylQuery2(string p_sPath)
        {
            // Second slice, 101 to 200, starting one past Query1's end.
            return SGUD_PREFIX + "_SC_TRACYL[u" + p_sPath + ", 101, 200]";
        }
        #endregion

        #region SC_TRACYL[u]
        /// <inheritdoc/>
        public string GetChannelUserVariablesScTracylQuery3(string p_sPath)
        {
            // Third slice, 201 to 300.
            return SGUD_PREFIX + "_SC_TRACYL[u" + p_sPath + ", 201, 300]";
        }

        #endregion
        #region SC_TRACYL[u]
        /// <inheritdoc/>
        public string GetChannelUserVariablesScTracylQuery4(string p_sPath)
        {
            // The last slice stops at 396, so it covers 396 - 301 + 1 = 96 indices, not 100, and
            // the four slices total 396.
            return SGUD_PREFIX + "_SC_TRACYL[u" + p_sPath + ", 301, 396]";
        }

        #endregion

        #region SC_TRANSM[u,1,8]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScTransmQuery(string p_sPath)
        {
            // Eight indices, 1 to 8.
            return SGUD_PREFIX + "_SC_TRANSM[u" + p_sPath + ", 1, 8]";
        }

        #endregion

        #region SC_TSM[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScTsmQuery(string p_sPath)
        {
            // The header shows no span, but the string appends ", 1, 20", giving twenty indices.
            return SGUD_PREFIX + "_SC_TSM[u" + p_sPath + ", 1, 20]";
        }

        #endregion

        #region SC_TURN_TOOL_BASE_ORI[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScTurnToolBaseOriQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_SC_TURN_TOOL_BASE_ORI[u1]" after the prefix.
            return SGUD_PREFIX + "_SC_TURN_TOOL_BASE_ORI[u" + p_sPath + "]";
        }

        #endregion

        #region SC_WO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScWoQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_WO[u" + p_sPath + "]";
        }

        #endregion

        #region SC_Y_TURN[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScYTurnQuery(string p_sPath)
        {
            // Scalar form; SC_Y_TURN_GAMA below is a separate name.
            return SGUD_PREFIX + "_SC_Y_TURN[u" + p_sPath + "]";
        }

        #endregion

        #region SC_Y_TURN_GAMA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesScYTurnGamaQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SC_Y_TURN_GAMA[u" + p_sPath + "]";
        }

        #endregion

        #region SETV[u,1,9]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSetvQuery(string p_sPath)
        {
            // Nine indices, 1 to 9.
            return SGUD_PREFIX + "_SETV[u" + p_sPath + ", 1, 9]";
        }

        #endregion

        #region SETVAL[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSetvalQuery(string p_sPath)
        {
            // Scalar form; separate from the ranged SETV query above.
            return SGUD_PREFIX + "_SETVAL[u" + p_sPath + "]";
        }

        #endregion

        #region SMI_R[u,1,11]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSmiRQuery(string p_sPath)
        {
            // Eleven indices, 1 to 11.
            return SGUD_PREFIX + "_SMI_R[u" + p_sPath + ", 1, 11]";
        }

        #endregion

        #region SPEED[u,1,6]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSpeedQuery(string p_sPath)
        {
            // Six indices, 1 to 6.
            return SGUD_PREFIX + "_SPEED[u" + p_sPath + ", 1, 6]";
        }

        #endregion

        #region STA1[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSta1Query(string p_sPath)
        {
            // Scalar form; the digit is part of the name.
            return SGUD_PREFIX + "_STA1[u" + p_sPath + "]";
        }

        #endregion

        #region SZA[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSzaQuery(string p_sPath)
        {
            // Scalar form; SZO below differs by one letter.
            return SGUD_PREFIX + "_SZA[u" + p_sPath + "]";
        }

        #endregion

        #region SZO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesSzoQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_SZO[u" + p_sPath + "]";
        }

        #endregion

        #region TC_A1[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcA1Query(string p_sPath)
        {
            // Scalar form; TC_A2 below has the same layout.
            return SGUD_PREFIX + "_TC_A1[u" + p_sPath + "]";
        }

        #endregion

        #region TC_A2[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcA2Query(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_A2[u" + p_sPath + "]";
        }

        #endregion

        #region TC_A_WZ[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcAWzQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_A_WZ[u" + p_sPath + "]";
        }

        #endregion

        #region TC_CHANGE[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcChangeQuery(string p_sPath)
        {
            // Scalar form; path "1" gives "_TC_CHANGE[u1]" after the prefix.
            return SGUD_PREFIX + "_TC_CHANGE[u" + p_sPath + "]";
        }

        #endregion

        #region TC_DIR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcDirQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_DIR[u" + p_sPath + "]";
        }

        #endregion

        #region TC_FR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcFrQuery(string p_sPath)
        {
            // Scalar form; TC_FR_I below is a separate name.
            return SGUD_PREFIX + "_TC_FR[u" + p_sPath + "]";
        }

        #endregion

        #region TC_FR_I[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcFrIQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_FR_I[u" + p_sPath + "]";
        }

        #endregion

        #region TC_GNO[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcGnoQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_GNO[u" + p_sPath + "]";
        }

        #endregion

        #region TC_MODE[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcModeQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_MODE[u" + p_sPath + "]";
        }

        #endregion

        #region TC_NUM[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcNumQuery(string p_sPath)
        {
            // Scalar form; null p_sPath yields "_TC_NUM[u]" after the prefix.
            return SGUD_PREFIX + "_TC_NUM[u" + p_sPath + "]";
        }

        #endregion

        #region TC_N_WZ[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcNWzQuery(string p_sPath)
        {
            // Scalar form with no index span.
            return SGUD_PREFIX + "_TC_N_WZ[u" + p_sPath + "]";
        }

        #endregion

        #region TC_P[u ,1 ,10]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcPQuery(string p_sPath)
        {
            // The header "u ,1 ,10" has stray spaces, but the string is ", 1, 10", giving ten
            // indices.
            return SGUD_PREFIX + "_TC_P[u" + p_sPath + ", 1, 10]";
        }

        #endregion

        #region TC_POS_DIR[u]

        /// <inheritdoc/>
        public string GetChannelUserVariablesTcPosDirQuery(string p_sPath)
        {
            // Scalar form; path "2" gives SGUD_PREFIX + "_TC_POS_DIR[u2]".
            return SGUD_PREFIX + "_TC_POS_DIR[u" + p_sPath + "]";
        }
        #endregion
    }
}
