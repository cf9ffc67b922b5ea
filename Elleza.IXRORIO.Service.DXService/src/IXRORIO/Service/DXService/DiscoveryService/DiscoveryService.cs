/*
 * Advertises this host over SSDP so other machines can find the service's HTTP description
 * endpoint. A ten-minute timer builds one device record per local address string and swaps them
 * into a single publisher, removing the previous set before adding the new one. OnStop withdraws
 * the current set and disposes the timer. Every record carries the same identifier from the user
 * configuration.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Elleza.DX.Common.Logging;
using System.Threading;
using Rssdp;
using System.Net.NetworkInformation;
using Elleza.IXRORIO.Service.DXCommon;
using System.Net;

namespace Elleza.IXRORIO.Service.DXService.DiscoveryService
{
    public class DiscoveryService
    {
        private TimerCallback m_timerCallBack;
        private Timer m_timerThread;
        private long m_delayTimePeriod;

        /// <summary>
        /// One publisher for the life of the service; devices from the previous tick are removed
        /// before the new ones are added.
        /// </summary>
        SsdpDevicePublisher m_publisher = new SsdpDevicePublisher();
        /// <summary>
        /// Starts empty rather than null, so the first pass has nothing to remove.
        /// </summary>
        IEnumerable<SsdpRootDevice> m_devices = new List<SsdpRootDevice>();

        public void OnStart()
        {
            DXLogger.Debug($"DxDiscoveryService Started", "");
            try
            {
                m_delayTimePeriod = 600000; // 10 minutes
                m_timerCallBack = WorkerFunction;
                // This timer keeps its fixed ten-minute period and is never re-armed from the
                // callback.
                m_timerThread = new Timer(m_timerCallBack, null, 0, m_delayTimePeriod);
            }
            catch (Exception ex)
            {
                // On failure the timer is disposed and the exception is rethrown to the caller.
                if (m_timerThread != null) { m_timerThread.Dispose(); }

                DXLogger.Error($"DxDiscoveryService Started\n" + ex.Message, "");
                throw;
            }
        }

        public void WorkerFunction(Object stateInfo)
        {
            try
            {
                // The new set is built before the old one is withdrawn. If building throws, the
                // old set stays published and the error is logged.
                var previousDevices = m_devices;
                m_devices = getSSDPDevices();
                if (previousDevices != null)
                {
                    foreach (var eachDevice in previousDevices)
                    {
                        m_publisher.RemoveDevice(eachDevice);
                    }
                }
                if (m_devices != null)
                {
                    DXLogger.Debug($"DxDiscoveryService found {m_devices.Count()} device(s)", "");
                    foreach (var eachDevice in m_devices)
                    {
                        DXLogger.Debug($"Publishing device at {eachDevice.Location} device(s)", "");
                        m_publisher.AddDevice(eachDevice);
                    }
                }
            }
            catch (Exception ex)
            {
                DXLogger.Error("DxDiscoveryService failed to publish devices\n" + ex.Message, "");
            }
        }

        public void OnStop()
        {
            DXLogger.Debug("DxDiscoveryService Stopped", "");

            if (m_devices != null)
            {
                DXLogger.Debug($"DxDiscoveryService found {m_devices.Count()} device(s)", "");
                foreach (var eachDevice in m_devices)
                {
                    m_publisher.RemoveDevice(eachDevice);
                }
            }

            if (m_timerThread != null) { m_timerThread.Dispose(); }
        }

        SsdpRootDevice getSsdDeviceInfo(string p_ipAddress)
        {

            DXLogger.Debug("DxDiscoveryService adding " + p_ipAddress + " device(s)", "");

            var identifier = Guid.Empty;
            // Without a valid GUID in SSDPIdentifier every call returns null, so no address is
            // published.
            if (!Guid.TryParse(UserConfiguration.Current.SSDPIdentifier, out identifier))
            {
                DXLogger.Error($"DxDiscoveryService missing SSDPIdentifier guid", "");
                return null;
            }

            DXLogger.Debug("DxDiscoveryService unique system id " + identifier.ToString() + " device(s)", "");

            try
            {
                // The location points at the description path on the configured HTTP port of this
                // address. Records are marked cacheable for 30 minutes, three times the refresh
                // interval. If building the Uri or the record throws, the address is logged and
                // skipped by returning null.
                var device = new SsdpRootDevice()
                {
                    CacheLifetime = TimeSpan.FromMinutes(30),
                    Location = new Uri(
                        $"http://{p_ipAddress}:{UserConfiguration.Current.HTTPServerPort}/Elleza.DX.DxProxyService/SSDP/description"),
                    DeviceTypeNamespace = "elleza-dx-service",
                    DeviceType = "Elleza Windows DataXchange Service",
                    FriendlyName = Dns.GetHostName(),
                    ModelName = Dns.GetHostName(),
                    Manufacturer = "Example Controls, LLC",
                    Uuid = identifier.ToString(),
                };
                return device;
            }
            catch (Exception ex)
            {
                DXLogger.Debug("Failed to create device " + ex.Message, "");
                return null;
            }
        }

        IEnumerable<SsdpRootDevice> getSSDPDevices()
        {

            var hostname = Dns.GetHostName();

            return new HashSet<String>(Dns.GetHostEntry(hostname)
                .AddressList.ToList()
                .Select(eachAddress => eachAddress.IsIPv4MappedToIPv6 ? eachAddress.MapToIPv4().ToString() : eachAddress.ToString())
                .Concat(Dns.GetHostEntry(hostname).AddressList.Select(o => o.ToString()))).Select(ipAddress => getSsdDeviceInfo(ipAddress)).Where(eachDevice => eachDevice != null).ToList();
        }
    }
}
