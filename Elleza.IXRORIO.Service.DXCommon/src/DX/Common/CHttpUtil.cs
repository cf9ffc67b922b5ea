using System.IO;
using System.Net;

namespace Elleza.DX.Common
{
    /// <summary>
    /// Plain HTTP GET, used for MTConnect agents and the controller gateways.
    /// </summary>
    public class CHttpUtil
    {
        /// <summary>
        /// Returns the body of the reply to a GET of p_sURL. A timeout of 0 or less keeps the
        /// default. An error status still returns its body (MTConnect agents answer errors in
        /// XML); a failure without a reply throws.
        /// </summary>
        public string RESTRequest(string p_sURL, int p_nTimeout)
        {
            HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(p_sURL);
            oRequest.Method = "GET";
            if (p_nTimeout > 0)
            {
                oRequest.Timeout = p_nTimeout;
                oRequest.ReadWriteTimeout = p_nTimeout;
            }

            try
            {
                using (WebResponse oResponse = oRequest.GetResponse())
                    return readBody(oResponse);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (WebResponse oResponse = ex.Response)
                    return readBody(oResponse);
            }
        }

        private static string readBody(WebResponse p_oResponse)
        {
            using (var oReader = new StreamReader(p_oResponse.GetResponseStream()))
                return oReader.ReadToEnd();
        }
    }
}
