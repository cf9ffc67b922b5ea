/*
 * Base class for the program scanners of one piece of equipment. It holds the current main
 * program, the sub-programs and the tool list, and provides a tool scanner. The scan, start and
 * stop members are empty defaults that subclasses override.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    public abstract class ADCIProgramScanner : IDCIProgramScanner, IDCIServerManager
    {
        protected string m_sEquipmentName;

        public virtual KeyValuePair<string, string> CurrentMainProgram { get; set; }

        public virtual Dictionary<string, string> CurrentSubPrograms { get; set; }

        public virtual IEnumerable<string> CurrentTools { get; set; }

        public ADCIProgramScanner(string p_sEquipmentName)
        {
            m_sEquipmentName = p_sEquipmentName;
            // Only the sub-program dictionary starts out non-null. CurrentTools stays null, and
            // CurrentMainProgram keeps a default pair with a null key until something sets it.
            CurrentSubPrograms = new Dictionary<string, string>();
        }

        public virtual IEnumerable<string> ScanForTools(string p_sProgram)
        {
            if (string.IsNullOrEmpty(p_sProgram)) { return new List<string>(); }
   
            // An empty separator array makes Split break on whitespace, so each word of the
            // program text becomes one token.
            string[] oArr = p_sProgram.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);
            if (null == oArr) { return null; }

            var oList = oArr.Where(x => x.StartsWith("T=") || x.StartsWith("TD="));
            if (null == oList) { return null; }

            // Only tokens that begin with "T=" or "TD=" are kept, and the text after the last '='
            // is taken, so "TD=12" yields "12". Values that do not parse as an int are then
            // dropped.
            var oListTool = oList.Select(x => x.Split(new char[] { '=' }).Last());
            if (null == oListTool) { return null; }

            var oIntTool = oListTool.Where(x => int.TryParse(x, out int val));
            if (null == oIntTool) { return null; }

            var oDistinctTool = oIntTool.Distinct();
            if (null == oDistinctTool) { return null; }

            // Duplicates are removed as text and the result is sorted as text, not as numbers:
            // "T=5 M6 TD=12 T=5" gives "12" then "5".
            return oDistinctTool.OrderBy(x => x);
        }

        public virtual void ScanMain(string p_sProgramIdentifier, string p_sProgram)
        {
        }

        public virtual void ScanSub(string p_sProgramIdentifier, string p_sSubProgram)
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        public virtual bool IsCurrentMainProgram(string p_sProgram)
        {
            // The comparison ignores case under the current culture. While no main program is set,
            // the key is null, so only a null argument matches it.
            return string.Equals(CurrentMainProgram.Key, p_sProgram, System.StringComparison.CurrentCultureIgnoreCase);
        }

        public virtual List<string> ScanProgram(string p_sProgramIdentifier, string p_sProgram)
        {
            return new List<string>();
        }
    }
}
