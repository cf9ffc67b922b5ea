/*
 * Serializable carrier for a request's URI, query string, method, content type, header pairs and
 * message body, all plain settable properties.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXDB
{
    [Serializable]
    public class RequestMessage
    {
        public String URI { get; set; }
        public String QueryString { get; set; }
        public String Method { get; set; }
        public String ContentType { get; set; }
        public List<KeyValuePair<string, string>> Headers { get; set; }
        public String Message { get; set; }
    }
}
