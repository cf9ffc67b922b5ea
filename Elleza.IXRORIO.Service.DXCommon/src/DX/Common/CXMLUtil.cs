namespace Elleza.DX.Common
{
    public static class CXMLUtil
    {
        /// <summary>
        /// Returns the local part of an element name: "{urn:mtconnect.org}Fault" and "mt:Fault"
        /// both give "Fault".
        /// </summary>
        public static string RemoveNamespacePrefix(string p_sName)
        {
            if (string.IsNullOrEmpty(p_sName))
                return p_sName;

            p_sName = p_sName.Substring(p_sName.LastIndexOf('}') + 1);
            return p_sName.Substring(p_sName.LastIndexOf(':') + 1);
        }
    }
}
