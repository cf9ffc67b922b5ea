// Replacement for the Rssdp SSDP library (not served on NuGet here): only the members the DX
// service calls. The publisher keeps the devices published to it; it sends nothing on the
// network (no multicast announcements leave this machine).
using System;
using System.Collections.Generic;

namespace Rssdp
{
    public class SsdpRootDevice
    {
        public TimeSpan CacheLifetime { get; set; }
        public Uri Location { get; set; }
        public string DeviceTypeNamespace { get; set; }
        public string DeviceType { get; set; }
        public string FriendlyName { get; set; }
        public string ModelName { get; set; }
        public string Manufacturer { get; set; }
        public string Uuid { get; set; }
    }

    public class SsdpDevicePublisher
    {
        private readonly List<SsdpRootDevice> m_lstDevices = new List<SsdpRootDevice>();

        /// <summary>The devices currently published.</summary>
        public IEnumerable<SsdpRootDevice> Devices
        {
            get { lock (m_lstDevices) { return m_lstDevices.ToArray(); } }
        }

        public void AddDevice(SsdpRootDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            lock (m_lstDevices) { if (!m_lstDevices.Contains(device)) m_lstDevices.Add(device); }
        }

        public void RemoveDevice(SsdpRootDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            lock (m_lstDevices) { m_lstDevices.Remove(device); }
        }
    }
}
