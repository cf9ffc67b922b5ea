/*
 * A response that loads a parameter file from disk during construction and carries the file's
 * bytes. The constructor stores the requested name and then calls ReadFile. ReadFile looks in a
 * folder named ParameterFile, resolved against the process's current directory, and puts the first
 * matching file into Contents. Newtonsoft writes Contents as a base64 string.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class ParameterFileResponse : ADCIMessage
    {
        /// <summary>
        /// The requested file name or pattern. When it is null or empty, the search falls back to
        /// matching every file.
        /// </summary>
        private string m_sFilePath;

        public override MessageType MsgCategory => MessageType.ParameterFile;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Contents { get; set; }

        /// <summary>
        /// Decodes Contents as UTF-8 text, and returns null when nothing was read.
        /// </summary>
        [JsonIgnore]
        public string ContentsString => Contents == null ? null : Encoding.UTF8.GetString(Contents);

        /// <summary>
        /// The search pattern handed to GetFiles: the stored name, or "*.*" when none was given.
        /// With no name, whichever file GetFiles lists first is used.
        /// </summary>
        [JsonIgnore]
        public string ParameterFileName => string.IsNullOrEmpty(m_sFilePath) ? "*.*" : m_sFilePath;

        [JsonIgnore]
        private string ParameterFilePath => "ParameterFile";

        public ParameterFileResponse(string p_sFilePath, int p_machineId, string p_machineName) : base(MessageIntent.Response, p_machineId, p_machineName)
        {
            m_sFilePath = p_sFilePath;
            ReadFile();
        }

        /// <summary>
        /// When the folder is missing or nothing matches, Contents is left as it was. Any exception
        /// is written to the console instead of being thrown. A failed read therefore still yields
        /// a response, and its null Contents is dropped from the JSON.
        /// </summary>
        public void ReadFile()
        {
            try
            {
                string sFile = string.Empty;
                if (Directory.Exists(ParameterFilePath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(ParameterFilePath);
                    FileInfo[] fi = dirInfo.GetFiles(ParameterFileName);
                    if (fi.Length > 0)
                    {
                        sFile = fi[0].FullName;
                        if (!string.IsNullOrEmpty(sFile))
                        {
                            Contents = File.ReadAllBytes(sFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message + " \r\nStackTrace: " + ex.StackTrace);
            }
        }
    }
}
