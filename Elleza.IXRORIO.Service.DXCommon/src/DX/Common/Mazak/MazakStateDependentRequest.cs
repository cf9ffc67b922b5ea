/*
 * Reads part numbers and program comments from the control's NC program and caches the extracted
 * comments per program number. Each GetValue call first asks the wrapper for the current program
 * number: the executing program for part_number_fep and the main program otherwise. updateComments
 * re-reads and reparses the program text only when that number differs from the cached one. Main
 * and executing programs keep separate caches, so alternating between variables does not force a
 * reload. A failure, an empty result or an unhandled variable all come back as "NONE".
 */
using System;
using System.Collections.Generic;
using Elleza.DX.Common.Helper;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakStateDependentRequest
	{
		private IMazakWrapper m_wrapper;

		private string m_progNumMain;

		private string m_progNumExecuting;

		private string m_comments;

		private string m_commentsExec;

		private string m_parentName;
		private string m_parentGuid;

		private bool m_supportsLongFileNames;

		private bool m_canLog;

		public MazakStateDependentRequest(IMazakWrapper p_wrapper, string p_parentName, string p_parentGuid)
		{
			m_wrapper = p_wrapper;

			m_parentName = p_parentName;
			m_parentGuid = p_parentGuid;

			// Logging needs both a parent name and a guid; otherwise exceptions in GetValue are
			// swallowed without a log entry.
			m_canLog = !string.IsNullOrEmpty(m_parentName) && !string.IsNullOrEmpty(m_parentGuid);
		}

		public string GetValue(MazakVariable p_enumVar, List<string> p_parameters)
		{
			string result = "NONE";
			try
			{
				bool useMainProgram = p_enumVar != MazakVariable.part_number_fep;

				updateComments(useMainProgram);

				// A single parameter is passed on as the path; no parameters or several of them
				// both give an empty path.
				string path = p_parameters.Count == 1 ? p_parameters[0] : "";

				string comments = useMainProgram ? m_comments : m_commentsExec;

				switch (p_enumVar)
				{
					case MazakVariable.part_number_fmp:
					case MazakVariable.part_number_fep:
						result = CNCProgramHelper.GetPartNumberFromNCLines(path, comments).Trim("\r\n".ToCharArray());
						break;
					case MazakVariable.program_comment:
						// With no path, the cached main-program comments are returned as they are,
						// with no extraction or trimming.
						if (path.Equals(""))
						{
							result = m_comments;
						}
						else
						{
							result = CNCProgramHelper.GetPartNumberFromNCLines(path, comments).Trim(Environment.NewLine.ToCharArray());
						}
						break;
				}
			}
			catch (Exception ex)
			{
                if (m_canLog)
                {
                    DXLogger.Equipment(ex, m_parentName, global::Elleza.DX.Common.Logging.LogHelper.EquipmentAppenderType.Error, m_parentGuid, "");
                }

                return "NONE";
			}
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            return "NONE";
		}

		private void updateComments(bool p_main)
		{
			string progNum;
			bool progNumChanged = false;

			if (p_main)
			{
				progNum = m_wrapper.GetMainPro(0).Key;
				// On the first call the cached number is still null, so any non-null program
				// number causes the comments to be loaded.
				if (m_progNumMain != progNum)
				{
					progNumChanged = true;
				}
			}
			else
			{
				progNum = m_wrapper.GetRunningPro2(0, out _, out _);

				if (m_progNumExecuting != progNum)
				{
					progNumChanged = true;
				}
			}

			if (progNumChanged)
			{
				if (p_main)
				{
					m_comments = getComments(progNum, true);
					m_progNumMain = progNum;
					return;
				}
				m_commentsExec = getComments(progNum, false);
				m_progNumExecuting = progNum;
			}
		}

		private string getComments(string p_progNum, bool p_isMainProgram)
		{
			return CNCProgramHelper.GetComments(m_wrapper.GetProgramContents(p_progNum));
		}
	}
}
