/*
 * Defines three plain holders: serial link settings, TCP link settings, and serial line states.
 * They hold data only, with no validation or conversion.
 */
using System.IO.Ports;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class SRCSerialReturnData
    {
        public bool CDHolding { get; set; }
        public bool CtsHolding { get; set; }
        public bool DsrHolding { get; set; }
        public bool DTREnabled { get; set; }
        public bool RTSEnabled { get; set; }
    }

    public class SRCSerialSettings
    {
        public string CommPort { get; set; }
        /// <summary>
        /// BaudRate, Parity and StopBits are strings and need parsing before they fit SerialPort's
        /// int and enum properties, whereas FlowControl is already a Handshake value.
        /// </summary>
        public string BaudRate { get; set; }
        public string Parity { get; set; }
        public int DataBits { get; set; }
        public string StopBits { get; set; }
        public Handshake FlowControl { get; set; }
        public bool DTREnabled { get; set; }
        public bool RTSEnabled { get; set; }

    }
    public class SRCTCPSettings
    {
        public string Host { get; set; }
        public string Port { get; set; }
    }

}
