// Stand-in for an SRC TCP device: on "sendNow|" it answers its fields ("X001:H", ... "AI01:12.0", "X101:L")
// joined by '|', followed by CR LF; other '|'-ended commands such as "CY001:H|" or "PY001:0012|"
// are kept in Written (name -> value).
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace Devices.SRC
{
    public class SRCState
    {
        public List<string> Fields = new List<string>();
        public Dictionary<string, string> Written = new Dictionary<string, string>();
    }

    public class SRCDevice : TcpStandIn
    {
        private readonly string m_sStateFile;

        public SRCState State { get; }

        public SRCDevice(SRCState p_oState, string p_sStateFile = null)
        {
            State = p_oState;
            m_sStateFile = p_sStateFile;
        }

        // Replaces the field "p_sName:..." (or adds it at the end).
        public void Set(string p_sName, string p_sValue)
        {
            lock (State)
            {
                int i = State.Fields.FindIndex(f => f.StartsWith(p_sName + ":"));
                if (i < 0)
                    State.Fields.Add(p_sName + ":" + p_sValue);
                else
                    State.Fields[i] = p_sName + ":" + p_sValue;
            }
        }

        protected override void Serve(NetworkStream p_oStream)
        {
            var text = new StringBuilder();
            var buffer = new byte[1024];
            for (int n; (n = p_oStream.Read(buffer, 0, buffer.Length)) > 0;)
            {
                text.Append(Encoding.ASCII.GetString(buffer, 0, n));
                for (int nEnd; (nEnd = text.ToString().IndexOf('|')) >= 0; text.Remove(0, nEnd + 1))
                {
                    var sCommand = text.ToString(0, nEnd).Trim();
                    if (sCommand == "sendNow")
                    {
                        byte[] reply;
                        lock (State)
                            reply = Encoding.ASCII.GetBytes(string.Join("|", State.Fields) + "\r\n");
                        p_oStream.Write(reply, 0, reply.Length);
                        continue;
                    }
                    var parts = sCommand.Split(new[] { ':' }, 2);
                    lock (State)
                        State.Written[parts[0]] = parts.Length > 1 ? parts[1] : "";
                    StateFile.Save(m_sStateFile, State);
                }
            }
        }
    }
}
