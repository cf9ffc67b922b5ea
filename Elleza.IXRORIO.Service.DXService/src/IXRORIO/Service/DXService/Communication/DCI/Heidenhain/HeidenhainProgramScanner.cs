namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Heidenhain
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class HeidenhainProgramScanner : ADCIProgramScanner
    {
        public HeidenhainProgramScanner(string p_sEquipmentName)
            : base(p_sEquipmentName)
        {
        }

        /// <summary>
        /// Sucht im NC-Hauptprogramm nach Unterprogrammen, die mit dem Befehl CALL PGM ... aufgerufen werden.
        /// Wenn Unterprogramme gefunden wurden, werden diese dem Attribut 'CurrentSubPrograms' hinzugefügt.
        /// </summary>
        public override void ScanMain(string p_sProgramIdentifier, string p_sProgram)
        {
            var aPrograms = new List<string>();

            // Bracketed remarks are removed first, so a CALL PGM inside a remark is not recorded.
            // The non-greedy match ends at the first ')' and cannot span lines; the name stops at
            // the first non-word character, so a path or extension is cut there.
            foreach (Match z in Regex.Matches(Regex.Replace(p_sProgram, @"\(.*?\)", ""), @"(CALL PGM)\s+?(?<ProgramName1>\w+)").OfType<Match>().Where(x => x.Success))
                foreach (Group g in z.Groups.OfType<Group>().Where(x => x.Success && x.Name.StartsWith("ProgramName")))
                    aPrograms.Add(g.Value);

            // Duplicate calls collapse onto one key; an empty list leaves CurrentSubPrograms
            // unchanged.
            if (aPrograms.Any())
                foreach (var sPrg in aPrograms)
                    CurrentSubPrograms[sPrg] = "";
        }
    }
}
