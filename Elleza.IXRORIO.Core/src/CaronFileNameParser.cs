/*
 * Splits a file name, stripped of its directory and extension, on the ";;" separator and exposes
 * the first four segments as read-only properties. The constructor parses once and stores the
 * array. Each getter then indexes that array and yields an empty string when the name held too few
 * segments.
 */
using System.IO;

namespace Elleza.IXRORIO.Core
{
    // Format: MachineName;;VersionNumber;;JobNumber;;Date;;Filter
    public class CaronFileNameParser
    {
        private string[] m_oArraySegments;

        public string MachineName
        {
            get
            {
                if (m_oArraySegments.Length < 1) { return string.Empty; }
                return m_oArraySegments[0];
            }
        }

        public string VersionNumber
        {
            get
            {
                if (m_oArraySegments.Length < 2) { return string.Empty; }
                return m_oArraySegments[1];
            }
        }

        public string JobNumber
        {
            get
            {
                if (m_oArraySegments.Length < 3) { return string.Empty; }
                // For "M;;1.txt" the array is {"M","1"}, so MachineName is "M", VersionNumber is
                // "1", and JobNumber and Date both come back empty.
                return m_oArraySegments[2];
            }
        }

        public string Date
        {
            get
            {
                if (m_oArraySegments.Length < 4) { return string.Empty; }
                return m_oArraySegments[3];
            }
        }

        public CaronFileNameParser(string p_sFileName)
        {
            // The split is capped at five parts, so anything after the fifth separator stays inside the filter, e.g.
            // "M;;1;;J;;D;;F" gives Date "D".
            m_oArraySegments = Path.GetFileNameWithoutExtension(p_sFileName).Split(new string[] { ";;" }, 5, System.StringSplitOptions.None);
        }
    }
}
