/*
 * Answers part-number and comment queries for a CNC. It caches the comment block of the main
 * program and of the executing program, each keyed by the program number last seen. GetValue asks
 * updateComments to compare the current number with the cached one, and getComments uploads the
 * program again only when the number has changed. Every failure or empty result becomes the string
 * "NONE".
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Helper;
using Elleza.DX.Common.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    public class FocasStateDependentRequest
    {
        private IFocusWrapper m_wrapper;

        private string m_progNumMain;
        private string m_progNumExecuting;

        private string m_comments;
        private string m_commentsExec;

        private string m_parentName;
        private string m_parentGuid;

        private bool m_supportsLongFileNames;

        private bool m_canLog;

        public FocasStateDependentRequest(IFocusWrapper p_wrapper, string p_parentName, string p_parentGuid)
        {
            this.m_wrapper = p_wrapper;

            this.m_parentName = p_parentName;
            this.m_parentGuid = p_parentGuid;

            // Errors are logged only when both the parent name and the parent GUID are set.
            this.m_canLog = (!String.IsNullOrEmpty(this.m_parentName) && !String.IsNullOrEmpty(this.m_parentGuid));

            // GetCNCType runs only once, here, so long-file-name support is fixed for the object's
            // lifetime.
            this.m_supportsLongFileNames = FocasSeriesHelper.DoesModelSupportLongFileName(m_wrapper.GetCNCType());
        }

        public string GetValue(FocasVariable p_enumFocas, List<string> p_parameters)
        {
            // Enum values that the switch does not handle return this initial value.
            string sResult = "NONE";

            try
            {
                // Only part_number_fep reads the executing program; part_number_fmp and comments
                // read the main program.
                bool main = (p_enumFocas != FocasVariable.part_number_fep);

                updateComments(main);

                // A separator is used only when exactly one parameter is given; zero or several
                // parameters give "". A null list throws into the catch block, which returns
                // "NONE".
                string sLineSeparator = p_parameters.Count == 1 ? p_parameters[0] : "";
                string sData = main ? m_comments : m_commentsExec;

                switch (p_enumFocas)
                {
                    case FocasVariable.part_number_fmp:
                    case FocasVariable.part_number_fep:
                        sResult = CNCProgramHelper.GetPartNumberFromNCLines(sLineSeparator, sData).Trim('\r', '\n', ' ');
                        break;

                    case FocasVariable.comments:
                        if (sLineSeparator.Equals(""))
                        {
                            // Without a separator, the whole cached main-program comment text is
                            // returned.
                            sResult = m_comments;
                        }
                        else
                        {
                            sResult = CNCProgramHelper.GetPartNumberFromNCLines(sLineSeparator, sData).Trim(Environment.NewLine.ToCharArray());
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                if (m_canLog) DXLogger.Equipment(ex, m_parentName, LogHelper.EquipmentAppenderType.Error, m_parentGuid);

                return "NONE";
            }

            if (!string.IsNullOrEmpty(sResult))
            {
                return sResult;
            }

            return "NONE";
        }

        private void updateComments(bool p_main)
        {
            string prog;
            bool changed = false;
            string progName;
            if (p_main)
            {
                prog = m_wrapper.GetProgramNumber(false, out progName, true);
                if (m_progNumMain != prog)
                {
                    changed = true;
                }
            }
            else
            {
                prog = m_wrapper.GetProgramNumber(true, out progName, true);
                if (m_progNumExecuting != prog)
                {
                    changed = true;
                }
            }

            // The cached number is stored only after getComments succeeds, so a failed upload is
            // retried on the next call. On the first call the cache is null, so any non-null
            // program number counts as a change.
            if (changed)
            {
                if (p_main)
                {
                    m_comments = getComments(prog, true);
                    m_progNumMain = prog;
                }
                else
                {
                    m_commentsExec = getComments(prog, false);
                    m_progNumExecuting = prog;
                }
            }
        }

        private string getComments(string p_progNum, bool p_isMainProgram)
        {
            int iProg = 0;

            // A non-numeric program name is accepted only with long-file-name support, and in that
            // case iProg stays 0 when passed to UploadProgram. For example, "1234" uploads program
            // 1234, while "O1234" without that support throws, and GetValue then returns "NONE".
            if (int.TryParse(p_progNum, out iProg) || m_supportsLongFileNames)
            {
                return CNCProgramHelper.GetComments(m_wrapper.UploadProgram(iProg, p_isMainProgram));
            }

            throw new Exception("Parameter must be a valid integer.");
        }
    }
}
