// Replacement for EasyModbus.ModbusClient (the EasyModbus library is not served): a Modbus TCP client over a
// TcpClient with the members the DX code calls. Registers come back as ints; a 32-bit value spans two registers,
// the low word first.
using System;
using System.IO;
using System.Net.Sockets;

namespace EasyModbus
{
    /// <summary>
    /// Each read or write goes through Request, which sends one Modbus TCP frame with the next
    /// transaction id, reads the 7-byte header and then the rest by the header's length, and checks
    /// the id and the function code. Registers come back as sign-extended 16-bit values, so 0xFFFF
    /// reads as -1; ConvertRegistersToInt masks the low word, so {-1, 1} gives 0x0001FFFF.
    /// </summary>
    public class ModbusClient
    {
        private TcpClient m_oTcpClient;
        private NetworkStream m_oStream;
        private ushort m_ushTransactionId;

        public byte UnitIdentifier { get; set; } = 1;
        public int ConnectionTimeout { get; set; } = 1000;

        public bool Connected
        {
            get { return m_oTcpClient != null && m_oTcpClient.Connected; }
        }

        public void Connect(string ipAddress, int port)
        {
            m_oTcpClient = new TcpClient();
            if (!m_oTcpClient.ConnectAsync(ipAddress, port).Wait(ConnectionTimeout))
                throw new IOException("connection timed out");
            m_oStream = m_oTcpClient.GetStream();
            m_oStream.ReadTimeout = ConnectionTimeout;
        }

        public void Disconnect()
        {
            m_oStream?.Close();
            m_oTcpClient?.Close();
            m_oTcpClient = null;
        }

        public bool[] ReadCoils(int startingAddress, int quantity) { return ReadBits(1, startingAddress, quantity); }
        public bool[] ReadDiscreteInputs(int startingAddress, int quantity) { return ReadBits(2, startingAddress, quantity); }
        public int[] ReadHoldingRegisters(int startingAddress, int quantity) { return ReadRegisters(3, startingAddress, quantity); }
        public int[] ReadInputRegisters(int startingAddress, int quantity) { return ReadRegisters(4, startingAddress, quantity); }
        public void WriteSingleCoil(int startingAddress, bool value) { Request(5, startingAddress, value ? 0xFF00 : 0); }
        public void WriteSingleRegister(int startingAddress, int value) { Request(6, startingAddress, value); }

        public static int ConvertRegistersToInt(int[] registers)
        {
            return (registers[1] << 16) | (registers[0] & 0xFFFF);
        }

        public static float ConvertRegistersToFloat(int[] registers)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(ConvertRegistersToInt(registers)), 0);
        }

        private bool[] ReadBits(byte p_byFunction, int p_nAddress, int p_nQuantity)
        {
            byte[] data = Request(p_byFunction, p_nAddress, p_nQuantity);
            bool[] result = new bool[p_nQuantity];
            for (int i = 0; i < p_nQuantity; i++)
                result[i] = (data[1 + i / 8] & (1 << (i % 8))) != 0;
            return result;
        }

        private int[] ReadRegisters(byte p_byFunction, int p_nAddress, int p_nQuantity)
        {
            byte[] data = Request(p_byFunction, p_nAddress, p_nQuantity);
            int[] result = new int[p_nQuantity];
            for (int i = 0; i < p_nQuantity; i++)
                result[i] = (short)((data[1 + 2 * i] << 8) | data[2 + 2 * i]);
            return result;
        }

        // Sends one request (function, address, quantity or value) and returns the reply's bytes after the function code.
        private byte[] Request(byte p_byFunction, int p_nAddress, int p_nValue)
        {
            if (!Connected)
                throw new IOException("not connected");
            ushort ushId = ++m_ushTransactionId;
            byte[] request = { (byte)(ushId >> 8), (byte)ushId, 0, 0, 0, 6, UnitIdentifier, p_byFunction, (byte)(p_nAddress >> 8), (byte)p_nAddress, (byte)(p_nValue >> 8), (byte)p_nValue };
            m_oStream.Write(request, 0, request.Length);
            byte[] header = ReadExactly(7);
            byte[] reply = ReadExactly(((header[4] << 8) | header[5]) - 1);
            if (((header[0] << 8) | header[1]) != ushId || reply.Length < 2)
                throw new IOException("unexpected Modbus reply");
            // An exception reply throws IOException here, where EasyModbus throws its own
            // exception types.
            if (reply[0] != p_byFunction)
                throw new IOException("Modbus exception code " + reply[1]);
            byte[] data = new byte[reply.Length - 1];
            Array.Copy(reply, 1, data, 0, data.Length);
            return data;
        }

        private byte[] ReadExactly(int p_nCount)
        {
            byte[] buffer = new byte[Math.Max(p_nCount, 0)];
            for (int nRead = 0, n; nRead < buffer.Length; nRead += n)
                if ((n = m_oStream.Read(buffer, nRead, buffer.Length - nRead)) == 0)
                    throw new IOException("connection closed");
            return buffer;
        }
    }
}
