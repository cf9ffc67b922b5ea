/*
 * Resolves comment and part-number values for an Okuma control from the NC program text. It caches
 * the extracted comments per program, so a program is read again only when its name changes.
 * GetValue uses the active program for every variable except part_number_fep, which uses the
 * running program. updateComments compares the current name with the cached one and calls
 * getComments to reload. CNCProgramHelper then parses the cached text. The cache lives in the
 * instance, so it helps only while the same instance is reused, as the broker's lazy property
 * does.
 */
using Elleza.DX.Common.Helper;
using Elleza.DX.Common.Logging;
using System;

namespace Elleza.DX.Common.OkumaTHINC
{
    public class OkumaStateDependentRequest
    {
        #region Members
        private IOkumaTHINCWrapper m_wrapper;
        /// <summary>
        /// These hold the last program names whose comments loaded: one for the active program and
        /// one for the executing program. The next two fields hold the matching comment text.
        /// </summary>
        private string m_progNumMain;
        private string m_progNumExecuting;
        private string m_comments;
        private string m_commentsExec;
        private string m_parentName = null;
        private string m_parentGuid = null;
        private bool m_canLog = false;
        #endregion

        #region Constructor(s)
        public OkumaStateDependentRequest(IOkumaTHINCWrapper p_wrapper, string p_parentName, string p_parentGuid)
        {
            m_wrapper = p_wrapper;
            m_parentName = p_parentName;
            m_parentGuid = p_parentGuid;
            // Exception logging in GetValue happens only when both the parent name and the guid
            // are non-empty.
            m_canLog = (!string.IsNullOrEmpty(m_parentName) && !string.IsNullOrEmpty(m_parentGuid));
        }
        #endregion

        #region Public Method(s)
        public string GetValue(OkumaVariable p_enumFocas, System.Collections.Generic.List<string> p_parameters)
        {
            var result = "NONE";
            try
            {
                // Only part_number_fep reads the running program; comments and part_number_fmp
                // read the active program.
                var isMain = (p_enumFocas != OkumaVariable.part_number_fep);
                updateComments(isMain);
                // A single parameter is the NC text to search; zero parameters or several leave
                // the message empty.
                var message = p_parameters.Count == 1 ? p_parameters[0] : "";
                var comments = isMain ? m_comments : m_commentsExec;
                switch (p_enumFocas)
                {
                    case OkumaVariable.comments:
                        // With no parameter, comments returns the cached active-program comments
                        // as they are, without parsing.
                        if (message.Equals(""))
                        {
                            result = m_comments;
                        }
                        else
                        {
                            result = CNCProgramHelper.GetPartNumberFromNCLines(message, comments).Trim(Environment.NewLine.ToCharArray());
                        }
                        break;
                    case OkumaVariable.part_number_fep:
                    case OkumaVariable.part_number_fmp:
                        // This trims CR, LF and spaces from both ends, while the comments branch
                        // trims only the newline characters.
                        result = CNCProgramHelper.GetPartNumberFromNCLines(message, comments).Trim("\r\n ".ToCharArray());
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a wrapper call made inside updateComments, returns
                // "NONE". It is logged only when m_canLog is set.
                if (m_canLog)
                {
                    DXLogger.Equipment(ex, m_parentName, LogHelper.EquipmentAppenderType.Error, m_parentGuid);
                }
                return "NONE";
            }
            // An empty or null parse result also becomes "NONE", so callers never get an empty
            // string back.
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            return "NONE";
        }
        #endregion

        #region Private Method(s)
        /// <summary>
        /// The comparison uses the last name whose comments loaded, so a failed load is tried again
        /// and the first call always loads comments because the cached name starts as null.
        /// </summary>
        private void updateComments(bool p_main)
        {
            string progNum;
            var needsUpdate = false;

            // Example: the cached active name is O1000 and the wrapper now reports O2000.
            // needsUpdate becomes true, the comments reload, and the cache becomes O2000. A later
            // call that still sees O2000 reads nothing more.
            if (p_main)
            {
                progNum = m_wrapper.GetActiveProgramName(null);
                if (m_progNumMain != progNum)
                {
                    needsUpdate = true;
                }
            }
            else
            {
                progNum = m_wrapper.GetRunningProgramName(null);
                if (m_progNumExecuting != progNum)
                {
                    needsUpdate = true;
                }
            }
            if (needsUpdate)
            {
                if (p_main)
                {
                    m_comments = getComments(true);
                    m_progNumMain = progNum;
                }
                else
                {
                    m_commentsExec = getComments(false);
                    m_progNumExecuting = progNum;
                }
            }
        }

        private string getComments(bool p_isMainProgram)
        {
            // Only the main-program path passes a program file name to GetProgram; the
            // running-program path passes null for it.
            var fileName = p_isMainProgram ? m_wrapper.GetProgramFileName(null) : null;
            var message = CNCProgramHelper.GetComments(m_wrapper.GetProgram(null, fileName));
            return message;
        }
        #endregion
    }
}
