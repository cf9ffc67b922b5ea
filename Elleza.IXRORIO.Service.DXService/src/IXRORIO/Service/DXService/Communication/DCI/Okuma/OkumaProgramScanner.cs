/*
 * Collects the names of the subprograms that a part program calls. Each name becomes a key of the
 * inherited CurrentSubPrograms, with an empty text as its value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma
{
    public class OkumaProgramScanner : ADCIProgramScanner
    {
        public OkumaProgramScanner(string p_sEquipmentName) : base(p_sEquipmentName)
        {
        }

        public override void ScanMain(string p_sProgramIdentifier, string p_sProgram)
        {
            List<string> toBeScannedPrograms = new List<string>();            

            // Parenthesized text is removed first, so "(CALL OSUB1)" adds nothing while "CALL
            // OSUB1" adds OSUB1. CALL must be uppercase and followed by at least one whitespace
            // character.
            foreach (var match in Regex.Matches(Regex.Replace(p_sProgram, @"\(.*?\)", ""), @"(CALL)\s+?(?<ProgramName1>\w+)").OfType<Match>().Where(x => x.Success))
            {
                foreach (var item in match.Groups.OfType<Group>().Where(x => x.Success && x.Name.StartsWith("ProgramName")))
                {
                    toBeScannedPrograms.Add(item.Value);
                }
            }

            // Each called program is kept by name; its text is not read.
            foreach (var sProgram in toBeScannedPrograms)
            {
                CurrentSubPrograms[sProgram] = "";
            }
        }
    }
}
