/*
 * Builds outgoing request telegrams and reads fields from incoming ones. Each request builder
 * packs a short payload whose first byte is the telegram type. GetDornierMessage puts a 28-byte
 * header of seven 4-byte integers in front of it: chaining start, total length, network
 * identifier, machine number, host IPv4 address, port and seconds since 1970. The host address is
 * captured when the object is built. The readers take fields at fixed offsets (flag at 0, machine
 * number at 12, telegram ID at 28) and reverse byte order on request.
 */
using Elleza.DX.Common.Communications.TCP.Helpers;
using Elleza.DX.Common.Dornier.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace Elleza.DX.Common.Dornier.Helpers
{
    public class DornierMessageHelper : IDornierMessageHelper
    {
        /// <summary>
        /// Empty when no address qualifies; GetDornierMessage needs at least four bytes here for
        /// BitConverter.ToInt32.
        /// </summary>
        public byte[] IPAsByteArray { get; private set; }

        private readonly DateTime m_1970Base;

        public DornierMessageHelper()
        {
            // Local-time 1970 base, subtracted from DateTime.Now for the header date.
            m_1970Base = new DateTime(1970, 01, 01, 00, 00, 00, 0000, DateTimeKind.Local);
            intitializeMe();
        }

        /// <summary>
        /// Public, so a later call picks up whatever address is first at that time.
        /// </summary>
        public void intitializeMe()
        {
            this.IPAsByteArray = IPHelper.Get1stValidIPv4AddressAsBytes();
        }

        /// <summary>
        /// T must be an enum with an int underlying type, since IsDefined gets an int; e.g. byte 3
        /// returns 3 if T has a member equal to 3, else -1.
        /// </summary>
        public int GetInfoForByte<T>(byte p_byte)
        {
            // Checks for an enum value (T), that has a matching enum int value
            // if found return the  value of p_byte
            if (Enum.IsDefined(typeof(T), (int)p_byte))
            {
                return p_byte;
            }
            return -1;
        }

        public byte[] CreateProductionCounterRequest(int p_machineNumber, bool p_changeEndian)
        {
            // Four payload bytes: type, block code, request kind and a trailing zero, giving a
            // 32-byte telegram.
            byte[] telegramData = new byte[4] { (byte)SupportedDornierMessageType.ProductionCounter, (byte)ProductionCounterMessage.DataBlockCode.ProductionBlockRequest, (byte)ProductionCounterMessage.ProductionCounterRequest.CountersSinceStopMessage, 00 };
            return GetDornierMessage(telegramData, p_machineNumber, p_changeEndian);
        }

        public byte[] CreateMachineStatusRequest(int p_machineNumber, bool p_changeEndian)
        {
            //0x00 = All machine status info requested
            byte byteAllMachineStatusInfo = 0x00;
            byte[] telegramData = new byte[2] { (byte)SupportedDornierMessageType.SolicitedMachineStatus, byteAllMachineStatusInfo };
            return GetDornierMessage(telegramData, p_machineNumber, p_changeEndian);
        }

        public byte[] CreateLoomSpeedRequest(int p_machineNumber, bool p_changeEndian)
        {
            //0x01 = Revolutions per minute
            //0x00 = Last requested data
            byte byteRpm = 0x01;
            byte lastRequestedData = 0x00;
            // Three payload bytes give a 31-byte telegram.
            byte[] telegramData = new byte[3] { (byte)SupportedDornierMessageType.RequestLoomSpeed, byteRpm, lastRequestedData };
            return GetDornierMessage(telegramData, p_machineNumber, p_changeEndian);
        }

        public byte[] CreateMachineInformationRequest(int p_machineNumber, bool p_changeEndian)
        {
            //0x01 = Filling return weft frequency
            //0x00 = Last requested data
            byte byteFILLING_RETURN_WEFT_FREQUENCY = 0x01;
            byte lastRequestedData = 0x00;
            byte[] telegramData = new byte[3] { (byte)SupportedDornierMessageType.MachineInformation, byteFILLING_RETURN_WEFT_FREQUENCY, lastRequestedData };
            return GetDornierMessage(telegramData, p_machineNumber, p_changeEndian);
        }

        /// <summary>
        /// The total length counts header plus payload: a 2-byte payload makes telegramLength 30
        /// and a 30-byte result.
        /// </summary>
        public byte[] GetDornierMessage(byte[] p_usableData, int p_machineNumber, bool p_changeEndian)
        {
            //Start of chaining
            int startOfChaining = 0x01;
            //The entire telegram length INCLUDING the length of the header (always 28 Bytes)!!!
            int telegramLength = p_usableData.Length + 28;
            //Network identifier
            int networkIdentifier = 16;
            //Machine number
            int machineNumber = p_machineNumber;
            //IP-address of Host in integer format (4 bytes)
            int ipAddress = BitConverter.ToInt32(this.IPAsByteArray, 0);
            //Remote port
            int remotePort = 0;
            //The date in format: seconds since 01.01.1970
            int dornierDate = CalculateSecondsSince(m_1970Base);
            // List order fixes the offsets: 0 chaining, 4 length, 8 network, 12 machine, 16 IP, 20
            // port, 24 date, matching the readers below.
            List<int> headerList = new List<int> { startOfChaining, telegramLength, networkIdentifier, machineNumber, ipAddress, remotePort, dornierDate };
            byte[] headerBuf = convertIntListToByteArray(headerList, p_changeEndian);
            byte[] dornierMessageBuf = new byte[headerBuf.Length + p_usableData.Length];
            System.Array.Copy(headerBuf, 0, dornierMessageBuf, 0, headerBuf.Length);
            System.Array.Copy(p_usableData, 0, dornierMessageBuf, headerBuf.Length, p_usableData.Length);
            return dornierMessageBuf;
        }

        public int CalculateSecondsSince(DateTime p_dt)
        {
            // Convert.ToInt32 rounds to the nearest second and throws OverflowException if the
            // span leaves the int range.
            return Convert.ToInt32(DateTime.Now.Subtract(p_dt).TotalSeconds);
        }

        private byte[] convertIntListToByteArray(IEnumerable<int> p_col, bool p_changeEndian)
        {
            byte[] result = new byte[sizeof(int) * p_col.Count()];
            for (int jj = 0; jj < p_col.Count(); jj++)
            {
                byte[] bufSlice = BitConverter.GetBytes(p_col.ElementAt(jj));
                // Each integer is reversed on its own, so the field order is kept and only the
                // bytes within a field flip.
                if (p_changeEndian)
                {
                    ChangeTheEndian(bufSlice);
                }
                Array.Copy(bufSlice, 0, result, jj * sizeof(int), bufSlice.Length);
            }
            return result;
        }

        public int GetTelegramID(byte[] p_buf)
        {
            // The ID is the first byte after the 28-byte header, so 29 bytes are needed; otherwise
            // -1.
            if (p_buf == null || p_buf.Length < 29)
            {
                return -1;
            }
            return p_buf[28];
        }

        public bool IsUsable(byte[] p_buf, bool p_changeEndian)
        {
            if (p_buf == null ||
                p_buf.Length < sizeof(int))
            {
                return false;
            }
            byte[] usableBuf = new byte[sizeof(int)];
            Array.Copy(p_buf, 0, usableBuf, 0, usableBuf.Length);
            if (p_changeEndian)
            {
                DornierMessageHelper.ChangeTheEndian(usableBuf);
            }
            // The first four bytes, read as an int, must equal StartWhenMachineReady.
            return (BitConverter.ToInt32(usableBuf, 0) == (int)DataBlockHeaderMessage.StartOfChaining.StartWhenMachineReady);
        }

        public int GetMachineNumber(byte[] p_buf, bool p_changeEndian)
        {
            if (p_buf == null ||
                p_buf.Length < 16)
            {
                return -1;
            }
            byte[] usableBuf = new byte[sizeof(int)];
            // Bytes 12 to 15 hold the machine number, as written by GetDornierMessage.
            Array.Copy(p_buf, 12, usableBuf, 0, usableBuf.Length);
            if (p_changeEndian)
            {
                DornierMessageHelper.ChangeTheEndian(usableBuf);
            }
            return BitConverter.ToInt32(usableBuf, 0);
        }

        public static void ChangeTheEndian(byte[] p_byteArray)
        {
            // Reverses the whole array in place, so callers pass a copy of exactly one field.
            Array.Reverse(p_byteArray, 0, p_byteArray.Length);
        }
    }

    /// <summary>
    /// Inside this namespace the name IPHelper resolves to this class rather than the one imported
    /// by the using directive, because members of the enclosing namespace are found first.
    /// </summary>
    public static class IPHelper
    {
        public static byte[] Get1stValidIPv4AddressAsBytes()
        {
            var ipAddresses = GetAllIPv4Addresses();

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
                        // Keeps only addresses that have an IPv4 mask; the returned network
                        // address itself is not used.
                        if (calculateIPv4Network(ip) != null)
                        {
                            IPAddressenList.Add(ip.Address);
                        }
                    }
                }
            }

            return IPAddressenList;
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
