using System.Net;
using System.Linq;
using System;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication
{
    public static class Extensions
    {
        /// <summary>
        /// Appends the 4 port bytes in machine byte order, little-endian on x86. For IPv4 this
        /// gives 8 bytes, and for IPv6 20 bytes.
        /// </summary>
        public static byte[] GetAddressAndPortBytes(this IPEndPoint p_ipEndPoint)
        {
            return p_ipEndPoint.Address.GetAddressBytes().Concat(BitConverter.GetBytes(p_ipEndPoint.Port)).ToArray();
        }
    }
}
