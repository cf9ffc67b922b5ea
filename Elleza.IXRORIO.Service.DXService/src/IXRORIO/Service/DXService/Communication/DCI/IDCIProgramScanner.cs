using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    /// <summary>
    /// Scans part programs for tools and sub-programs, and can be started and stopped like a
    /// server.
    /// </summary>
    public interface IDCIProgramScanner : IDCIServerManager
    {
        /// <summary>
        /// Key and value hold the program identifier and the program text given to ScanMain.
        /// </summary>
        KeyValuePair<string,string> CurrentMainProgram { get; set; }

        /// <summary>
        /// Maps each sub-program identifier to its text, filled by ScanSub.
        /// </summary>
        Dictionary<string,string> CurrentSubPrograms { get; set; }

        /// <summary>
        /// Tools found by the most recent scan.
        /// </summary>
        IEnumerable<string> CurrentTools { get; set; }

        /// <summary> Scan main. </summary>
        /// <param name="p_sProgram"> The program. </param>
        void ScanMain(string p_sProgramIdentifier, string p_sProgram);

        /// <summary> Scan sub. </summary>
        /// <param name="p_sSubProgram"> The sub program. </param>
        void ScanSub(string p_sProgramIdentifier, string p_sSubProgram);

        /// <summary>
        /// Returns the tools in p_sProgram without changing the Current properties.
        /// </summary>
        IEnumerable<string> ScanForTools(string p_sProgram);

        /// <summary> Query if 'p_sProgram' is current main program. </summary>
        /// <param name="p_sProgram"> The program. </param>
        /// <returns> True if current main program, false if not. </returns>
        bool IsCurrentMainProgram(string p_sProgram);

    }
}
