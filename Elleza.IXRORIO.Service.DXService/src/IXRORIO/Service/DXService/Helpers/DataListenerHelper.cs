/*
 * Rewrites received TCP text: percent signs become commas, and in dynamic mode a "+" is appended
 * unless the text already ends with the terminator.
 */
using System;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXService.Helpers
{
    public class DataListenerHelper
    {
        /// <summary>
        /// Dynamic mode also sets the caller's append string to "+". Example: "1%2" with terminator
        /// ";" returns "1,2+".
        /// </summary>
        public static string ProcessTCPReceivedData(string p_receivedData, bool p_isAppendStringDynamic, ref string p_appendString, string p_terminationString )
        {
            if (p_receivedData.Contains("%"))
            {
                p_receivedData = p_receivedData.Replace("%", ",");
            }

            if (p_isAppendStringDynamic)
            {
                p_appendString = "+";
            }
            if (p_isAppendStringDynamic && !p_receivedData.EndsWith(p_terminationString))
            {
                p_receivedData += p_appendString;
            }
            return p_receivedData;
        }
    }
}
