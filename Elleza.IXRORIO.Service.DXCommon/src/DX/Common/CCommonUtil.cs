using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elleza.DX.Common
{
    public static partial class CCommonUtil
    {
        /// <summary>
        /// Display name to provider, one entry for every provider but NONE.
        /// </summary>
        public static Dictionary<string, VPLCCommunicationProvider> GetCommProviderDisplayMapping()
        {
            return Enum.GetValues(typeof(VPLCCommunicationProvider)).Cast<VPLCCommunicationProvider>()
                .Where(x => x != VPLCCommunicationProvider.NONE)
                .ToDictionary(x => x.ToString(), x => x);
        }

        public static string GetCommProviderDisplay(VPLCCommunicationProvider p_enumProvider)
        {
            return GetCommProviderDisplayMapping().Where(x => x.Value == p_enumProvider).Select(x => x.Key).FirstOrDefault() ?? p_enumProvider.ToString();
        }

        /// <summary>
        /// "0D0A" gives the bytes 13 and 10; spaces are ignored.
        /// </summary>
        public static byte[] HexStringToByteArray(string p_sHex)
        {
            string sHex = (p_sHex ?? string.Empty).Replace(" ", string.Empty);
            byte[] arrBytes = new byte[sHex.Length / 2];
            for (int i = 0; i < arrBytes.Length; i++)
                arrBytes[i] = Convert.ToByte(sHex.Substring(i * 2, 2), 16);
            return arrBytes;
        }

        /// <summary>
        /// "0D0A" gives "\r\n": each byte becomes the character of that code.
        /// </summary>
        public static string HexStringToString(string p_sHex)
        {
            return Encoding.GetEncoding("ISO-8859-1").GetString(HexStringToByteArray(p_sHex));
        }
    }
}
