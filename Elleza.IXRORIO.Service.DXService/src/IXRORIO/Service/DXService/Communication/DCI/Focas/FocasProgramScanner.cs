using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas
{
    /// <summary>
    /// Class for scanning main and sub programs on Fanuc Focas based machines
    /// </summary>
    public class FocasProgramScanner : ADCIProgramScanner
    {

        /********************************
         * Variables
         */

        /// <summary>
        /// The focus wrapper.
        /// </summary>
        IFocusWrapper m_oWrapper;

        /// <summary>
        /// Sub-programs currently being scanned along the active call chain.
        /// </summary>
        private readonly HashSet<string> m_hsScanning = new HashSet<string>();

        /********************************
         * Contructor
         */
        /// <summary>
        /// Initializes a new instance of the <see cref="FocasProgramScanner"/> class.
        /// </summary>
        /// <param name="p_oWrapper">DorroVio FOCAS Wrapper.</param>
        /// <param name="p_sEquipmentName">Name of the equipment.</param>
        public FocasProgramScanner(IFocusWrapper p_oWrapper, string p_sEquipmentName) : base(p_sEquipmentName)
        {
            m_oWrapper = p_oWrapper;
        }



        /********************************
         * DCI Overrides
         */


        /// <summary>
        /// Determines whether [is current main program] [the specified p_s program].
        /// </summary>
        /// <param name="p_sProgram">The process program.</param>
        /// <returns>
        ///   <c>true</c> if [is current main program] [the specified p_s program]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsCurrentMainProgram(string p_sProgram)
        {
            // The first returned value is discarded; only the program number string is compared
            // against the requested program.
            string sProgramNumber = m_oWrapper.GetProgramNumber(true, out _, true);


            // Comparison ignores case, so a name such as "o1000" matches "O1000".
            return sProgramNumber.Equals(p_sProgram, StringComparison.CurrentCultureIgnoreCase);
        }


        /// <summary>
        /// Scans the sub.
        /// </summary>
        /// <param name="p_sProgramIdentifier">The program identifier.</param>
        /// <param name="p_sSubProgram">The process program.</param>
        public override void ScanSub(string p_sProgramIdentifier, string p_sSubProgram)
        {
            // The lookup covers only direct calls in this program text; deeper levels are reached
            // by the recursive call below.
            List<string> lSubPrograms = this.ScanProgram(p_sProgramIdentifier, p_sSubProgram);

            if (lSubPrograms.Any())
            {
                foreach (string sSubProgNo in lSubPrograms)
                {
                    string sSubProgram = null;

                    try
                    {
                        // Each name from ScanProgram is uploaded by itself; numeric names already
                        // carry the "O" prefix, for example "O1000".
                        sSubProgram = m_oWrapper?.UploadProgram(false, 0, sSubProgNo);


                        // An empty or null upload is neither stored nor scanned, so that
                        // sub-program is simply left out of the result set.
                        if (!string.IsNullOrEmpty(sSubProgram))
                        {
                            // The indexer overwrites rather than adds, so a sub-program called
                            // from several places is stored once, holding the latest upload.
                            CurrentSubPrograms[sSubProgNo] = sSubProgram;

                            // A sub-program already on the active call chain is not scanned again,
                            // so a program that calls itself, directly or through a cycle, stops.
                            if (m_hsScanning.Add(sSubProgNo))
                            {
                                try
                                {
                                    ScanSub(sSubProgNo, sSubProgram);
                                }
                                finally
                                {
                                    m_hsScanning.Remove(sSubProgNo);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failure on one sub-program is logged and the loop continues with the
                        // remaining calls, so a single bad upload does not stop the scan.
                        DXLogger.Equipment($"{nameof(FocasProgramScanner)}.{nameof(ScanSub)}: An error occurred while trying to query sub program \"{sSubProgNo}\": {ex.Message}{Environment.NewLine}{ex.StackTrace}",
                                                m_sEquipmentName, LogHelper.EquipmentAppenderType.DCI);

                    }
                }
            }
        }

        /// <summary>
        /// Scans the program.
        /// </summary>
        /// <param name="p_sProgramIdentifier">The program identifier.</param>
        /// <param name="p_sProgram">The process program.</param>
        public override List<string> ScanProgram(string p_sProgramIdentifier, string p_sProgram)
        {
            // List containing unique references to sub programs
            List<string> lSubPrograms = new List<string>();


            /* Regex 1
             * Explanation: https://regex101.com/r/DLppYM/1
             * Matches the following:
             * M98P1000L2
             * M098P1001
             * M98P1002
             * M98P0100
             * M98 P1100
             * M198 P1200
             * G65 P1300
             * M98 P1000 L2 (Comment)
             * M198 P 2 000   L1
             * G65 P3000
             * M98  P50100
             * M98  P0 60100
             * M98  P0070 100
             */

            /* Regex 2
            * Explanation: https://regex101.com/r/DLppYM/2
            * Matches the following:
            * M98P1000L2 (Comment)
            * M198  P 1200   
            * G65 P 1300   (Comment)
             */


            var matches = Regex.Matches(
                Regex.Replace(
                    // Remove anything within brackets
                    Regex.Replace(p_sProgram, @"\(.*?\)", ""),
                    // Remove the whitespaces between M98 P and L2
                    @"\s+", ""),
                @"((M98|M198|G65)((P(?<ProgramName1>[0-9]+))(L([0-9]+))?|(P([0-9]+?)(?<ProgramName2>[0-9]{4}))(L[0-9]){0}|\<(?<ProgramName3>.*?)\>))");

            // Loop each match
            foreach (var match in matches.OfType<Match>().Where(x => x.Success))
            {
                // Loop each named group in the match
                foreach (Group group in match.Groups.OfType<Group>().Where(x => x.Success && x.Name.StartsWith("ProgramName")))
                {
                    // Add O if number, otherwise string reference
                    string sSubProgram = group.Value.All(char.IsDigit) ? "O" + group.Value : group.Value;

                    // Keeps the list free of duplicates while preserving first-seen order, so each
                    // sub-program is uploaded at most once per scanned program.
                    if (!lSubPrograms.Contains(sSubProgram))
                    {
                        lSubPrograms.Add(sSubProgram);
                    }

                }
            }

            // Returns an empty list, never null, when no calls are found; ScanSub relies on this.
            return lSubPrograms;
        }



    }
}
