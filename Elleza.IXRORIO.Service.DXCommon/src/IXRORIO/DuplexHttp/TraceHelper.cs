using System.Diagnostics;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Trace output of the polling channels, written to the configured trace listeners.
    /// </summary>
    static class TraceHelper
    {
        public static void WriteLine(string p_sMessage, string p_sCategory)
        {
            Trace.WriteLine(p_sMessage, p_sCategory);
        }
    }
}
