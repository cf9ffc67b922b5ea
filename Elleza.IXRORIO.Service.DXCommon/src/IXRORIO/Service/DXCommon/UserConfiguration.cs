/*
 * Holds the service's settings and maps them to and from XML through XmlSerializer, with
 * UserConfiguration as the root element. Current, Load and Save all take the one static lock, so
 * first creation, reloading and writing never overlap. Load does not swap the instance: it
 * deserializes a second object and copies each settable property onto this one, so code that kept
 * the Current reference sees the reloaded values. Save writes the public read/write properties
 * back to the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXCommon.Configuration;

namespace Elleza.IXRORIO.Service.DXCommon
{
    /// <summary>
    /// The service's own settings, kept in UserConfiguration.xml beside the entry assembly.
    /// Current loads the file on first use; Load reads it again and Save writes it back.
    /// </summary>
    [Serializable]
    [XmlRoot("UserConfiguration")]
    public class UserConfiguration
    {
        public const string FILE_NAME = "UserConfiguration.xml";

        /// <summary>
        /// Guards g_current and the file; a C# lock is reentrant, so Current can call Load while
        /// already holding it.
        /// </summary>
        private static readonly object g_syncRoot = new object();
        private static UserConfiguration g_current;

        public static UserConfiguration Current
        {
            get
            {
                lock (g_syncRoot)
                {
                    if (g_current == null)
                    {
                        g_current = new UserConfiguration();
                        // If Load throws, g_current stays assigned, so later calls return this
                        // instance with default values and do not try to load again.
                        g_current.Load();
                    }
                    return g_current;
                }
            }
        }

        public static string FilePath { get { return Path.Combine(FileUtil.EntryAssemblyDirectory, FILE_NAME); } }

        public string AccountNumber { get; set; }
        public string AccountPassword { get; set; }
        public string AppUserName { get; set; }
        public string AppPassword { get; set; }
        public string WCFRestServiceURL { get; set; }
        public string DXServiceIdentifier { get; set; }
        public string DxServiceId { get; set; }
        public string SSDPIdentifier { get; set; }
        public string ConnectionTimeout { get; set; }
        public int BatchRecordsCount { get; set; }
        public int MaxRetries { get; set; }
        public int HTTPServerPort { get; set; }
        public int DCIPort { get; set; }
        public int ServiceRetriesDelayInMinutes { get; set; }
        public int ServiceRetriesDelayInSeconds { get; set; }
        public bool ChangeEndian { get; set; }
        public bool MockDCIData { get; set; }
        // The Okuma THINC gateway's account: the THINC manager's requests send OkumaTHINCPassword,
        // the DCI's requests OkumaDCIPassword.
        public string OkumaTHINCUserName { get; set; }
        public string OkumaTHINCPassword { get; set; }
        public string OkumaDCIPassword { get; set; }
        public ProxySettings ProxySettings { get; set; }

        /// <summary>
        /// XmlSerializer writes each list entry as a WorkOffsetOverride element inside a
        /// WorkOffsetOverrides element.
        /// </summary>
        [XmlArrayItem("WorkOffsetOverride")]
        public List<WorkOffsetOverride> WorkOffsetOverrides { get; set; }

        /// <summary>
        /// Reads the file into this instance. A missing file leaves the values as they are.
        /// </summary>
        public void Load()
        {
            lock (g_syncRoot)
            {
                // With no file, Current ends up with null strings and lists, zero numbers and
                // false flags, so WorkOffsetOverrides is then null.
                if (!File.Exists(FilePath))
                    return;

                UserConfiguration oLoaded;
                using (var oStream = File.OpenRead(FilePath))
                {
                    oLoaded = (UserConfiguration)new XmlSerializer(typeof(UserConfiguration)).Deserialize(oStream);
                }

                // Every settable property is overwritten, so a setting absent from the file resets
                // to its default rather than keeping its previous value; the static Current and
                // FilePath have no setter and are skipped.
                foreach (var oProperty in typeof(UserConfiguration).GetProperties())
                {
                    if (oProperty.CanWrite)
                        oProperty.SetValue(this, oProperty.GetValue(oLoaded));
                }
            }
        }

        public void Save()
        {
            lock (g_syncRoot)
            {
                // File.Create empties an existing file before the serializer writes to it.
                using (var oStream = File.Create(FilePath))
                {
                    new XmlSerializer(typeof(UserConfiguration)).Serialize(oStream, this);
                }
            }
        }
    }
}
