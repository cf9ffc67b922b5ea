/*
 * Finds the host's IPv4 unicast addresses, turns addresses into raw bytes, and checks whether a
 * TCP port already has a listener. GetAllIPv4Addresses walks each network interface that supports
 * IPv4 and keeps the InterNetwork unicast addresses that carry a subnet mask.
 * Get1stValidIPv4AddressAsBytes takes the first of these, in the order the interfaces are listed.
 * Nothing is cached, so each call reads the current interface table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Elleza.DX.Common.Communications.TCP.Helpers
{
    public static class IPHelper
    {
        public static byte[] Get1stValidIPv4AddressAsBytes()
        {
            var ipAddresses = GetAllIPv4Addresses();

            // With no qualifying address the result is an empty array rather than null, so callers
            // must check its length before reading four bytes.
            if (ipAddresses == null || ipAddresses.Count < 1)
            {
                return new byte[] { };
            }

            return IpAddressToBytes(ipAddresses.FirstOrDefault());
        }

        public static byte[] IpAddressToBytes(IPAddress p_ipAddress)
        {
            if (p_ipAddress == null)
            {
                return new byte[] { };
            }
            return p_ipAddress.GetAddressBytes();
        }

        public static byte[] IpAddressToBytes(string p_ipAddress)
        {
            // IPAddress.Parse throws on null or unparsable text, so only a parsed address ever
            // reaches the null check above.
            return IpAddressToBytes(IPAddress.Parse(p_ipAddress));
        }

        public static List<IPAddress> GetAllIPv4Addresses()
        {
            List<IPAddress> IPAddressenList = new List<IPAddress>();
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var nic in nics)
            {
                if (nic.Supports(NetworkInterfaceComponent.IPv4))
                {
                    IPInterfaceProperties ipProperties = nic.GetIPProperties();
                    var someV4Properties = ipProperties.GetIPv4Properties();
                    var addresses = ipProperties.UnicastAddresses.Where(addr => addr.Address.AddressFamily == AddressFamily.InterNetwork);
                    foreach (var ip in addresses)
                    {
                        // A null result only means the address has no IPv4 mask, so this keeps
                        // exactly the addresses with a mask.
                        if (calculateIPv4Network(ip) != null)
                        {
                            IPAddressenList.Add(ip.Address);
                        }
                    }
                }
            }

            return IPAddressenList;
        }

        public static bool IsPortInUse(int p_iPort)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] tcpListeners = ipGlobalProperties.GetActiveTcpListeners();
            // Only listening sockets are compared, on any local address, so a port used just by
            // outgoing connections reports false.
            return tcpListeners.Any(x => x.Port == p_iPort);
        }

        private static IPAddress calculateIPv4Network(UnicastIPAddressInformation p_oAddr)
        {
            if (p_oAddr.IPv4Mask == null)
            {
                return null;
            }
            byte[] ipAdressBytes = p_oAddr.Address.GetAddressBytes();
            byte[] subnetMaskBytes = p_oAddr.IPv4Mask.GetAddressBytes();

            byte[] broadcastAddress = new byte[4];
            for (int jj = 0; jj < 4; jj++)
            {
                broadcastAddress[jj] = (byte)(ipAdressBytes[jj] & subnetMaskBytes[jj]);
            }
            return new IPAddress(broadcastAddress);
        }
    }
}
