// Stand-in for a Modbus TCP device: function codes 1 (read coils), 2 (read discrete inputs), 3 (read holding
// registers), 4 (read input registers), 5 (write single coil) and 6 (write single register). Values are kept
// by address (an address never given reads 0); writes change Coils and HoldingRegisters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace Devices.Modbus
{
    public class ModbusState
    {
        public Dictionary<int, bool> Coils = new Dictionary<int, bool>(), DiscreteInputs = new Dictionary<int, bool>();
        public Dictionary<int, int> HoldingRegisters = new Dictionary<int, int>(), InputRegisters = new Dictionary<int, int>();
    }

    public class ModbusDevice : TcpStandIn
    {
        private readonly string m_sStateFile;

        public ModbusState State { get; }

        public ModbusDevice(ModbusState p_oState, string p_sStateFile = null)
        {
            State = p_oState;
            m_sStateFile = p_sStateFile;
        }

        protected override void Serve(NetworkStream p_oStream)
        {
            while (true)
            {
                var header = ReadExactly(p_oStream, 7);
                var pdu = ReadExactly(p_oStream, ((header[4] << 8) | header[5]) - 1);
                var reply = answer(pdu);
                var frame = new byte[7 + reply.Length];
                Array.Copy(header, frame, 4);
                frame[4] = (byte)((reply.Length + 1) >> 8);
                frame[5] = (byte)(reply.Length + 1);
                frame[6] = header[6];
                Array.Copy(reply, 0, frame, 7, reply.Length);
                p_oStream.Write(frame, 0, frame.Length);
            }
        }

        private byte[] answer(byte[] p_pdu)
        {
            byte byFunction = p_pdu[0];
            if (p_pdu.Length < 5 || byFunction < 1 || byFunction > 6)
                return new byte[] { (byte)(byFunction | 0x80), 1 };
            // No request is ever answered with exception code 2 (illegal data address), which a
            // Modbus device sends for addresses it does not have.
            int nAddress = (p_pdu[1] << 8) | p_pdu[2], nValue = (p_pdu[3] << 8) | p_pdu[4];
            lock (State)
            {
                switch (byFunction)
                {
                    case 1:
                    case 2:
                        if (nValue < 1 || nValue > 2000)
                            return new byte[] { (byte)(byFunction | 0x80), 3 };
                        var bits = byFunction == 1 ? State.Coils : State.DiscreteInputs;
                        var bitReply = new byte[2 + (nValue + 7) / 8];
                        bitReply[0] = byFunction;
                        bitReply[1] = (byte)(bitReply.Length - 2);
                        for (int i = 0; i < nValue; i++)
                            if (bits.TryGetValue(nAddress + i, out bool bOn) && bOn)
                                bitReply[2 + i / 8] |= (byte)(1 << (i % 8));
                        return bitReply;
                    case 3:
                    case 4:
                        if (nValue < 1 || nValue > 125)
                            return new byte[] { (byte)(byFunction | 0x80), 3 };
                        var registers = byFunction == 3 ? State.HoldingRegisters : State.InputRegisters;
                        return new[] { byFunction, (byte)(2 * nValue) }.Concat(Enumerable.Range(nAddress, nValue)
                            .SelectMany(a => { registers.TryGetValue(a, out int n); return new[] { (byte)(n >> 8), (byte)n }; })).ToArray();
                    case 5:
                        if (nValue != 0 && nValue != 0xFF00)
                            return new byte[] { (byte)(byFunction | 0x80), 3 };
                        State.Coils[nAddress] = nValue == 0xFF00;
                        break;
                    default:
                        State.HoldingRegisters[nAddress] = (short)nValue;
                        break;
                }
            }
            StateFile.Save(m_sStateFile, State);
            return p_pdu.Take(5).ToArray();
        }
    }
}
