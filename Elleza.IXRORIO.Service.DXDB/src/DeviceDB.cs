using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Service.DXDB.Entities;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// The tablets (devices) that logged in through this DX service. They live only in the Device and
    /// DeviceEquipment caches, which the login, the DX proxy and the device sync fill.
    /// </summary>
    public class DeviceDB
    {
        /// <summary>
        /// A device that has shown no activity for this long is dropped from the cache.
        /// </summary>
        private static readonly TimeSpan g_deviceInactivity = TimeSpan.FromDays(1);

        /// <summary>
        /// The device of this DX service with the user and MAC address (compared without case), null when unknown.
        /// </summary>
        public Device GetDeviceByUserAndMacAddressCache(int p_dxServiceId, int p_userId, string p_macAddress)
        {
            return DataCache.GetList<Device>(DataCache.CachedType.Device)?.FirstOrDefault(x => x.DXServiceId == p_dxServiceId && x.userId == p_userId && string.Equals(x.MACAddress, p_macAddress, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Drops the devices without activity in the last day, with their equipment assignments.
        /// </summary>
        public void RemoveDeviceWithoutActivityCache(DateTime p_dtNow)
        {
            var lstDevices = DataCache.GetList<Device>(DataCache.CachedType.Device);
            if (lstDevices == null)
                return;

            foreach (var oDevice in lstDevices.Where(x => x.updateTime < p_dtNow - g_deviceInactivity))
            {
                DataCache.RemoveDeviceEquipmentByMACAddress(oDevice.MACAddress);
            }
            DataCache.UpdateList(DataCache.CachedType.Device, lstDevices.Where(x => x.updateTime >= p_dtNow - g_deviceInactivity).ToList());
        }
    }
}
