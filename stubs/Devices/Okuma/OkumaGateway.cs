// Stand-in for the Okuma THINC HTTP JSON gateway: GET /Ping (no credentials), GET /GetList (item names in the
// Items header; answers {item: value} with each value as the state holds it, mostly {path: value}),
// GET /GetProgram (Paths and Items headers; answers {path: program text}) and POST /SetCommonVariable
// ({number: value}, kept in CommonVariables). All but Ping need Basic credentials with the state's User and a
// password (the client encrypts it with a fresh IV each time, so only its presence is checked).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devices.Okuma
{
    public class GatewayState
    {
        public string User;
        public Dictionary<string, JToken> Items = new Dictionary<string, JToken>();
        // path -> program file name -> program text
        public Dictionary<string, Dictionary<string, string>> Programs = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, double> CommonVariables = new Dictionary<string, double>();
    }

    public class OkumaGateway : HttpStandIn
    {
        private readonly string m_sStateFile;

        public GatewayState State { get; }

        public OkumaGateway(GatewayState p_oState, string p_sStateFile = null)
        {
            State = p_oState;
            m_sStateFile = p_sStateFile;
        }

        public void Set(string p_sItem, object p_oValue)
        {
            lock (State)
                State.Items[p_sItem] = JToken.FromObject(p_oValue);
        }

        protected override string Handle(HttpListenerRequest p_oRequest, HttpListenerResponse p_oResponse)
        {
            var sPath = p_oRequest.Url.AbsolutePath;
            if (sPath == "/Ping")
                return "true";
            var sAuthorization = p_oRequest.Headers["Authorization"] ?? "";
            var credentials = sAuthorization.StartsWith("Basic ") ? Encoding.GetEncoding("iso-8859-1").GetString(System.Convert.FromBase64String(sAuthorization.Substring(6))).Split(new[] { ':' }, 2) : new string[0];
            if (credentials.Length < 2 || credentials[0] != State.User || credentials[1] == "")
            {
                p_oResponse.StatusCode = 401;
                p_oResponse.AddHeader("WWW-Authenticate", "Basic");
                return "Unauthorized";
            }
            p_oResponse.ContentType = "application/json";
            var names = (p_oRequest.Headers["Items"] ?? "").Split(',').Where(s => s != "").ToList();
            lock (State)
            {
                switch (sPath)
                {
                    case "/GetList":
                        return JsonConvert.SerializeObject(names.Where(State.Items.ContainsKey).ToDictionary(n => n, n => State.Items[n]));
                    case "/GetProgram":
                        var paths = (p_oRequest.Headers["Paths"] ?? "").Split(',').Where(s => s != "").ToList();
                        return JsonConvert.SerializeObject(State.Programs.Where(p => paths.Count == 0 || paths.Contains(p.Key))
                            .Where(p => names.Count == 0 || p.Value.ContainsKey(names[0]))
                            .ToDictionary(p => p.Key, p => names.Count == 0 ? p.Value.Values.FirstOrDefault() : p.Value[names[0]]));
                    case "/SetCommonVariable":
                        string sBody;
                        using (var reader = new StreamReader(p_oRequest.InputStream))
                            sBody = reader.ReadToEnd();
                        foreach (var variable in JsonConvert.DeserializeObject<Dictionary<string, double>>(sBody))
                            State.CommonVariables[variable.Key] = variable.Value;
                        break;
                    default:
                        p_oResponse.StatusCode = 404;
                        return "";
                }
            }
            StateFile.Save(m_sStateFile, State);
            return "true";
        }
    }
}
