/*
 * Finds the subprograms that a part program calls and loads their text through the OPC UA broker,
 * recursively. ScanProgram strips comments, block numbers, and lines that are returns,
 * definitions, G or M codes, X/Y/Z moves or assignments. It treats each remaining line as a
 * subprogram name and turns it into a .SPF path beside the given program. ScanSub starts from the
 * broker's main program path for "1". It stores each fetched text in CurrentSubPrograms and
 * recurses into it. m_hsActiveSubPrograms keeps the recursion from looping forever.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Elleza.IXRORIO.Service.OPC.UA.Siemens;

using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.SiemensOPCUA
{
    public class SiemensProgramScanner : ADCIProgramScanner
    {
        private IOPCUASiemensBroker m_oBroker;
        /// <summary>
        /// Holds the subprograms on the current recursion chain; entries are added before
        /// descending and removed in finally, so the set is empty again once a top-level call
        /// returns.
        /// </summary>
        private readonly HashSet<string> m_hsActiveSubPrograms = new HashSet<string>();

        public SiemensProgramScanner(IOPCUASiemensBroker p_oBroker, string p_sEquipmentName) : base(p_sEquipmentName)
        {
            m_oBroker = p_oBroker;
        }

        public override void ScanSub(string p_sProgramIdentifier, string p_sSubProgram)
        {
            // Fetched again on every call, including the recursive ones, so nested subprogram
            // paths are also built beside the main program path.
            string strMainPath = m_oBroker.GetMainProgramPath("1");
            List<string> lstSubPrograms = ScanProgram(strMainPath, p_sSubProgram);
            if (lstSubPrograms.Any())
            {
                foreach (string curSubProgram in lstSubPrograms)
                {
                    string strCurProg = null;
                    try
                    {
                        strCurProg = m_oBroker.GetProgram("1", curSubProgram, out List<string> lstSubList);
                        // A null or empty program text is neither stored nor scanned further.
                        if (!string.IsNullOrEmpty(strCurProg))
                        {
                            // The indexer assignment overwrites an earlier entry, so a subprogram
                            // called from several places is stored once, with its latest text.
                            CurrentSubPrograms[curSubProgram] = strCurProg;
                            // A subprogram already on the current call path is not scanned again,
                            // so a subprogram that calls itself, directly or through others, stops.
                            if (m_hsActiveSubPrograms.Add(curSubProgram))
                            {
                                try
                                {
                                    ScanSub(curSubProgram, strCurProg);
                                }
                                finally
                                {
                                    m_hsActiveSubPrograms.Remove(curSubProgram);
                                }
                            }
                        }
                    }
                    catch (Exception exCurSub)
                    {
                        // A failure while fetching or scanning one subprogram is logged, and the
                        // loop continues with the next; exceptions from nested ScanSub calls are
                        // caught at the level that made the call.
                        DXLogger.Equipment("SiemensProgramScanner.ScanSub: An error occurred while trying to query sub program \"" + curSubProgram + "\": " + exCurSub.Message + Environment.NewLine + exCurSub.StackTrace,
                            m_sEquipmentName, LogHelper.EquipmentAppenderType.DCI);
                    }
                }
            }
        }

        public override List<string> ScanProgram(string p_sProgramIdentifier, string p_sProgram)
        {
            List<string> lstSubPrograms = new List<string>();

            // The steps run in order: text after ';' is cut, then leading block numbers such as
            // "N20 " are removed, then whole lines matching the skip patterns are blanked. For
            // example, "N20 L100 ; call" becomes "L100 ", which is kept.
            string[] progLines = Regex.Replace(
                                                    Regex.Replace(
                                                        Regex.Replace(p_sProgram
                                                            , @"(;.*?)$", "", RegexOptions.Multiline)
                                                        , @"^N[0-9]+\s+", "", RegexOptions.Multiline)
                                                    , @"^RET\b.*$|^((DEF|SUPA)\s+.*$)|^(G|M)[0-9]{1,9}\s*.*$|^(X|Y|Z)-?([0-9]+\.?[0-9]*|\.[0-9]+).*$|^(.*=.*)$", "", RegexOptions.Multiline)
                                             .Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string curLine in progLines)
            {
                // remove comments
                string strCurLine = Regex.Replace(curLine, @"\(.*\)", "").Trim();

                // Trim also removes a leftover carriage return, so a blanked line from CRLF text
                // becomes empty and is skipped.
                if (!string.IsNullOrEmpty(strCurLine))
                {
                    // The greedy match captures the text after the last '/'; an identifier without
                    // a slash, or with nothing before it, yields no paths at all.
                    Match nameMatch = Regex.Match(p_sProgramIdentifier, @".+\/(?<ProgramName>.*)$");

                    if (nameMatch.Success)
                    {
                        foreach (Group curGroup in nameMatch.Groups.OfType<Group>().Where(x=>x.Success && x.Name.Equals("ProgramName")))
                        {
                            // The file name is replaced by the line text plus ".SPF": with
                            // "dir/MAIN.MPF" and the line "SUB1", the result is "dir/SUB1.SPF".
                            string strNewProgPath = p_sProgramIdentifier.Substring(0, p_sProgramIdentifier.Length - curGroup.Value.Length) + strCurLine + ".SPF";
                            // Duplicate calls are kept once, in first-seen order.
                            if (!lstSubPrograms.Contains(strNewProgPath))
                            {
                                lstSubPrograms.Add(strNewProgPath);
                            }
                        }
                    }
                }
            }
            return lstSubPrograms;
        }

    }
}
