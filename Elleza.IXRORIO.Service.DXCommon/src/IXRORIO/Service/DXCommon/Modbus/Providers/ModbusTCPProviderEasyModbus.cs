/*
 * Adapts the EasyModbus ModbusClient to the AModbusTCPProvider contract. Open connects and records
 * ConnectionState, and every read, write and flag method checks that state first, answering with a
 * single not-connected error line otherwise. PerformReads and PerformWrites walk a batch of
 * ModbusTCPFunction objects and dispatch each one by its ReadFunction or WriteFunction to a
 * per-kind helper. Each helper parses the textual Address, silently skips numbers below 1, shifts
 * the rest by ADDRESS_OFFSET, performs the request and stores any read result back into the same
 * function object. Failures inside the helpers are caught and returned as lines in the message
 * list, in batch and retry order.
 */
using EasyModbus;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Elleza.IXRORIO.Service.DXCommon.Modbus.Providers
{
    public class ModbusTCPProviderEasyModbus : AModbusTCPProvider
    {
        /// <summary>
        /// Created once in the constructor and shared by every request. Close and Dispose
        /// disconnect it, but nothing here recreates it, so a later Open connects this same client
        /// again.
        /// </summary>
        protected ModbusClient m_oClient; // mobus client object

        public ModbusTCPProviderEasyModbus() : base()
        {
            m_oClient = new ModbusClient();
        }

        public override void Dispose()
        {
            base.Dispose();
            // ReSharper disable once GCSuppressFinalizeForTypeWithoutDestructor

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the connection at most once: m_bDisposed turns later calls into no-ops, and the
        /// client is disconnected only when p_bDisposing is true. Any exception from Disconnect is
        /// swallowed, so the object is still marked disposed.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed) return;

            if (p_bDisposing)
            {
                try
                {
                    m_oClient?.Disconnect();
                }
                catch
                {
                    // ignored
                }
            }

            m_bDisposed = true;
        }

        /// <summary>
        /// ConnectionState becomes Closed only if the client reports that it is no longer connected
        /// after Disconnect; otherwise the previous state is kept. An exception from Disconnect is
        /// not caught here and leaves the state unchanged.
        /// </summary>
        public override void Close()
        {
            m_oClient?.Disconnect();

            if (m_oClient.Connected == false)
                ConnectionState = VPLCCommunicationState.Closed;
        }

        /// <summary>
        /// Connection failures are not rethrown: any exception from Connect sets ConnectionState to
        /// Closed, so callers must inspect ConnectionState to learn whether Open succeeded. The
        /// Opened state is set only after Connect returns normally.
        /// </summary>
        public override void Open(string p_sIP, ushort p_ushPort, int p_nTimeoutMilliseconds)
        {
            try
            {
                m_oClient?.Connect(p_sIP, p_ushPort);

                ConnectionState = VPLCCommunicationState.Opened;
            }
            catch (Exception)
            {
                ConnectionState = VPLCCommunicationState.Closed;
            }
        }

        /// <summary>
        /// The connection is checked once for the whole batch. Parallel.Invoke gets a single
        /// action, so the functions are still read one after another in list order, and every
        /// helper appends to the same lstMessages from that one action. Functions whose
        /// ReadFunction is none of the four handled kinds, such as NONE, are skipped without a
        /// message. Results land in the passed function objects, and the returned collection holds
        /// only messages.
        /// </summary>
        public override ICollection<string> PerformReads(ICollection<ModbusTCPFunction> p_lstFunctions)
        {
            var lstMessages = new List<string>();
           
                if (ConnectionState == VPLCCommunicationState.Opened)
                {
                    Parallel.Invoke(() =>
                    {
                        p_lstFunctions.ToList().ForEach(func =>
                        {

                            switch (func.ReadFunction)
                            {
                                case Elleza.DX.Common.ReadFunctionTypes.ReadCoils:
                                    ReadSingleCoil(func, lstMessages);
                                    break;
                                case Elleza.DX.Common.ReadFunctionTypes.ReadDiscreteInputs:
                                    ReadDiscreteInput(func, lstMessages);
                                    break;
                                case Elleza.DX.Common.ReadFunctionTypes.ReadHoldingRegisters:
                                    ReadHoldingRegister(func, lstMessages);
                                    break;
                                case Elleza.DX.Common.ReadFunctionTypes.ReadInputRegisters:
                                    ReadInputRegister(func, lstMessages);
                                    break;
                            }
                        });
                    });
                }
                else
                    lstMessages.Add("ERROR: Not connected to Modbus TCP client");
            
            return lstMessages;
        }

        /// <summary>
        /// Uses the same batch pattern as PerformReads, dispatching on WriteFunction. Only
        /// WriteCoil and WriteRegister are acted on, every other value is skipped silently, and
        /// each write is attempted once without retry.
        /// </summary>
        public override ICollection<string> PerformWrites(ICollection<ModbusTCPFunction> p_lstFunctions)
        {
            var lstMessages = new List<string>();

            
                if (ConnectionState == VPLCCommunicationState.Opened)
                {
                    Parallel.Invoke(() =>
                    {
                        p_lstFunctions.ToList().ForEach(func =>
                        {
                            switch (func.WriteFunction)
                            {
                                case Elleza.DX.Common.WriteFunctionTypes.WriteCoil:
                                    WriteSingleCoil(func, lstMessages);
                                    break;
                                case Elleza.DX.Common.WriteFunctionTypes.WriteRegister:
                                    WriteRegister(func, lstMessages);
                                    break;
                            }
                        });
                    });
                }
                else
                    lstMessages.Add("ERROR: Not connected to Modbus TCP client");
            

            return lstMessages;
        }

        /// <summary>
        /// Writes false to the coil at the parsed number plus ADDRESS_OFFSET, e.g. "10" clears coil
        /// 9. Unlike the per-function helpers, this method does not check for numbers below 1, so
        /// "0" is passed to the client as -1. Any exception from the client becomes a single
        /// failure line.
        /// </summary>
        public override ICollection<string> ClearAddressFlag(string p_sAddress)
        {
            var lstMessages = new List<string>();

            

                if (ConnectionState == VPLCCommunicationState.Opened)
                {
                    try
                    {
                        int nAddress;

                        // A null or empty address also fails TryParse, so the IsNullOrEmpty branch
                        // only separates missing input from non-numeric text such as "A1".
                        if (int.TryParse(p_sAddress, out nAddress))
                        {
                            nAddress += ADDRESS_OFFSET;

                            m_oClient.WriteSingleCoil(nAddress, false);

                            lstMessages.Add("Cleared Flag for Address \"" + p_sAddress + "\"!");
                        }
                        else if (string.IsNullOrEmpty(p_sAddress))
                        {
                            lstMessages.Add("ERROR: Please enter a valid address for Clear Flag.");
                        }
                        else
                        {
                            lstMessages.Add("ERROR: Clear Flag failed for Address \"" + p_sAddress +
                                "\"! Address \"" + p_sAddress + "\" is not a valid address.");
                        }
                    }
                    catch (Exception)
                    {
                        lstMessages.Add("ERROR: Clear Flag failed for Address \"" + p_sAddress + "\"!");
                    }
                }
                else
                    lstMessages.Add("ERROR: Not connected to Modbus TCP client");
            

            return lstMessages;
        }

        /// <summary>
        /// Mirrors ClearAddressFlag but writes true, e.g. "10" sets coil 9, with the same parsing
        /// order, the same missing lower-bound check and the same message shapes.
        /// </summary>
        public override ICollection<string> SetAddressFlag(string p_sAddress)
        {
            var lstMessages = new List<string>();

            

                if (ConnectionState == VPLCCommunicationState.Opened)
                {
                    try
                    {
                        int nAddress;

                        if (int.TryParse(p_sAddress, out nAddress))
                        {
                            nAddress += ADDRESS_OFFSET;

                            m_oClient.WriteSingleCoil(nAddress, true);

                            lstMessages.Add("Set Flag for Address \"" + p_sAddress + "\"!");
                        }
                        else if (string.IsNullOrEmpty(p_sAddress))
                        {
                            lstMessages.Add("ERROR: Please enter a valid address for Set Flag.");
                        }
                        else
                        {
                            lstMessages.Add("ERROR: Set Flag failed for Address \"" + p_sAddress +
                                "\"! Address \"" + p_sAddress + "\" is not a valid address.");
                        }
                    }
                    catch (Exception)
                    {
                        lstMessages.Add("ERROR: Set Flag failed for Address \"" + p_sAddress + "\"!");
                    }
                }
                else
                    lstMessages.Add("ERROR: Not connected to Modbus TCP client");

            

            return lstMessages;
        }

        /// <summary>
        /// Reads one discrete input, and an address below 1 returns without adding any message. Up
        /// to TRY_COUNT requests are made: a true result is stored at once, while a false one is
        /// re-read and stored only on the fifth attempt, so a steady false input costs five round
        /// trips. A null or empty result or an exception adds an error line and goes on to the next
        /// attempt, so one address can produce several error lines. DiscreteInputValue keeps its
        /// old value if no attempt stores a result.
        /// </summary>
        protected override void ReadDiscreteInput(ModbusTCPFunction p_oFunc, List<string> p_lstMessages)
        {
            // TryParse fails for null, empty and non-numeric text, and those cases fall to the two
            // error branches at the end, which tell missing input apart from unparsable text.
            if (int.TryParse(p_oFunc.Address, out int addressNumber))
            {
                if (addressNumber < 1) return;

                addressNumber += ADDRESS_OFFSET;
                var readResult = new[] { false };

                for (var tryIndex = 1; tryIndex <= TRY_COUNT; tryIndex++)
                {
                    try
                    {
                        readResult = m_oClient.ReadDiscreteInputs(addressNumber, 1);

                        if (readResult != null && readResult.Length != 0)
                        {
                            if (readResult[0] == false && tryIndex < TRY_COUNT)
                                continue;

                            p_oFunc.DiscreteInputValue = readResult[0];
                            p_lstMessages.Add($"Read Discrete Input: address = \"{p_oFunc.Address}\"; value = \"{p_oFunc.DiscreteInputValue}\"");
                            break;
                        }
                        p_lstMessages.Add("ERROR: Read Discrete Input failed for Address \"" + p_oFunc.Address + "\"!");
                    }
                    catch (Exception ex)
                    {
                        p_lstMessages.Add("ERROR: " + ex.Message);
                    }
                }
            }
            else if (string.IsNullOrEmpty(p_oFunc.Address))
            {
                p_lstMessages.Add("ERROR: Please enter a valid address for Read Discrete Input function.");
            }
            else
            {
                p_lstMessages.Add("ERROR: Read Discrete Input failed for Address \"" + p_oFunc.Address +
                    "\"! Address \"" + p_oFunc.Address + "\" is not a valid address.");
            }
        }

        /// <summary>
        /// Reads the aligned pair of holding registers that contains the requested one. For
        /// example, "6" becomes 5, so oddOrEven is 1 and address32Bit is 4, and registers 4 and 5
        /// are read with RegisterValue taken from readResult[1]. "5" becomes 4, so the same pair is
        /// read and RegisterValue comes from readResult[0]. An address below 1 returns silently.
        /// </summary>
        protected override void ReadHoldingRegister(ModbusTCPFunction p_oFunc, List<string> p_lstMessages)
        {
            if (int.TryParse(p_oFunc.Address, out int addressNumber))
            {
                if (addressNumber < 1) return;

                addressNumber += ADDRESS_OFFSET;
                int oddOrEven = addressNumber % 2;
                int address32Bit = addressNumber - oddOrEven;
                for (var tryIndex = 1; tryIndex <= TRY_COUNT; tryIndex++)
                {
                    try
                    {
                        int[] readResult = m_oClient.ReadHoldingRegisters(address32Bit, 2);
                        if (readResult.Length != 0)
                        {
                            // A pair of zeros is treated like a missed read and requested again,
                            // and it is accepted only on the last of the TRY_COUNT attempts, while
                            // any other pair is accepted at once.
                            if (readResult[0] == 0 && readResult[1] == 0 && tryIndex < TRY_COUNT)
                                continue;

                            // Keeps the first two bytes that BitConverter produces for the int,
                            // which on a little-endian machine are its low 16 bits, so a value of
                            // -1 becomes 65535.
                            p_oFunc.RegisterValue = BitConverter.ToUInt16(BitConverter.GetBytes(readResult[oddOrEven]), 0);
                            // IntRegisterValue is combined by the library from both registers of
                            // the pair, whichever of the two was requested.
                            p_oFunc.IntRegisterValue = ModbusClient.ConvertRegistersToInt(readResult);
                            // A float is formed only when the request sits on the pair's first
                            // register, meaning the address is even after the offset. Otherwise
                            // the text is "--", which GetValueForDataType returns as is for the
                            // Float type.
                            p_oFunc.RegisterValue32BitFloatByteSwap = oddOrEven == 0 ? ModbusClient.ConvertRegistersToFloat(readResult).ToString() : "--";
                            p_lstMessages.Add($"Read Holding Register: address = \"{p_oFunc.Address}\"; value = \"{p_oFunc.RegisterValue}\"");
                            break;
                        }
                        p_lstMessages.Add("ERROR: Read Holding Register failed for Address \"" + p_oFunc.Address + "\"!");
                    }
                    catch (Exception ex)
                    {
                        p_lstMessages.Add("ERROR: " + ex.Message);
                    }
                }
            }
            else if (string.IsNullOrEmpty(p_oFunc.Address))
            {
                p_lstMessages.Add("ERROR: Please enter a valid address for Read Holding Register function.");
            }
            else
            {
                p_lstMessages.Add("ERROR: Read Holding Register failed for Address \"" + p_oFunc.Address +
                    "\"! Address \"" + p_oFunc.Address + "\" is not a valid address.");
            }
        }

        /// <summary>
        /// Applies the same aligned two-register read, zero-pair retry rule and decoding as
        /// ReadHoldingRegister, but sends the request through ReadInputRegisters. The initial {0,
        /// 0} is replaced by each request's result before it is examined.
        /// </summary>
        protected override void ReadInputRegister(ModbusTCPFunction p_oFunc, List<string> p_lstMessages)
        {
            if (int.TryParse(p_oFunc.Address, out int addressNumber))
            {
                if (addressNumber < 1) return;

                addressNumber += ADDRESS_OFFSET;
                int oddOrEven = addressNumber % 2;
                int address32Bit = addressNumber - oddOrEven;
                int[] readResult = new int[] { 0, 0 };
                for (var tryIndex = 1; tryIndex <= TRY_COUNT; tryIndex++)
                {
                    try
                    {
                        readResult = m_oClient.ReadInputRegisters(address32Bit, 2);
                        if (readResult.Length != 0)
                        {
                            if (readResult[0] == 0 && readResult[1] == 0 && tryIndex < TRY_COUNT)
                                continue;

                            p_oFunc.RegisterValue = BitConverter.ToUInt16(BitConverter.GetBytes(readResult[oddOrEven]), 0);
                            p_oFunc.IntRegisterValue = ModbusClient.ConvertRegistersToInt(readResult);
                            p_oFunc.RegisterValue32BitFloatByteSwap = oddOrEven == 0 ? ModbusClient.ConvertRegistersToFloat(readResult).ToString() : "--";
                            p_lstMessages.Add($"Read Input Register: address = \"{p_oFunc.Address}\"; value = \"{p_oFunc.RegisterValue}\"");
                            break;
                        }
                        p_lstMessages.Add("ERROR: Read Input Register failed for Address \"" + p_oFunc.Address + "\"!");
                    }
                    catch (Exception ex)
                    {
                        p_lstMessages.Add("ERROR: " + ex.Message);
                    }
                }
            }
            else if (string.IsNullOrEmpty(p_oFunc.Address))
            {
                p_lstMessages.Add("ERROR: Please enter a valid address for Read Input Register function.");
            }
            else
            {
                p_lstMessages.Add("ERROR: Read Input Register failed for Address \"" + p_oFunc.Address +
                    "\"! Address \"" + p_oFunc.Address + "\" is not a valid address.");
            }
        }

        /// <summary>
        /// Follows the same single-bit pattern as ReadDiscreteInput, using a coil read and storing
        /// into CoilValue. True is taken at once, false is stored only on the fifth try, and an
        /// address below 1 returns with no message.
        /// </summary>
        protected override void ReadSingleCoil(ModbusTCPFunction p_oFunc, List<string> p_lstMessages)
        {
            if (int.TryParse(p_oFunc.Address, out int addressNumber))
            {
                if (addressNumber < 1) return;

                addressNumber += ADDRESS_OFFSET;
                var readResult = new[] { false };

                for (var tryIndex = 1; tryIndex <= TRY_COUNT; tryIndex++)
                {
                    try
                    {
                        readResult = m_oClient.ReadCoils(addressNumber, 1);

                        if (readResult.Length != 0)
                        {
                            if (readResult[0] == false && tryIndex < TRY_COUNT)
                                continue;

                            p_oFunc.CoilValue = readResult[0];
                            p_lstMessages.Add($"Read Coil: address = \"{p_oFunc.Address}\"; value = \"{p_oFunc.CoilValue}\"");
                            break;
                        }
                        p_lstMessages.Add("ERROR: Read Coil failed for Address \"" + p_oFunc.Address + "\"!");
                    }
                    catch (Exception ex)
                    {
                        p_lstMessages.Add("ERROR: " + ex.Message);
                    }
                }
            }
            else if (string.IsNullOrEmpty(p_oFunc.Address))
            {
                p_lstMessages.Add("ERROR: Please enter a valid address for Read Coil function.");
            }
            else
            {
                p_lstMessages.Add("ERROR: Read Coil failed for Address \"" + p_oFunc.Address +
                    "\"! Address \"" + p_oFunc.Address + "\" is not a valid address.");
            }
        }

        /// <summary>
        /// Writes CoilValue once, with no retry. An address below 1 returns with no message, a
        /// non-numeric address gets an error line that includes the attempted value, and a client
        /// exception becomes one failure line that carries the exception text.
        /// </summary>
        protected override void WriteSingleCoil(ModbusTCPFunction p_oFunc, List<string> p_lstMessages)
        {
            bool bIntParsed = int.TryParse(p_oFunc.Address, out int nAddress);

            try
            {

                if (bIntParsed)
                {
                    if (nAddress < 1) return;

                    nAddress = nAddress + ADDRESS_OFFSET;

                    m_oClient.WriteSingleCoil(nAddress, p_oFunc.CoilValue);

                    p_lstMessages.Add($"Write Coil: address = \"{p_oFunc.Address}\"; value = \"{p_oFunc.CoilValue}\"");
                }
                else if (string.IsNullOrEmpty(p_oFunc.Address))
                {
                    p_lstMessages.Add("ERROR: Please enter a valid address for Write Coil function.");
                }
                else
                {
                    p_lstMessages.Add("ERROR: Write Coil failed for Address \"" + p_oFunc.Address + "\" with value \"" + p_oFunc.CoilValue +
                        "\"! Address \"" + p_oFunc.Address + "\" is not a valid address.");
                }
            }
            catch (Exception ex)
            {
                p_lstMessages.Add("ERROR: Write Coil failed for Address \"" + p_oFunc.Address + "\" with value \"" + p_oFunc.CoilValue +
                    "\"! Result: " + ex.Message + ".");
            }
        }

        /// <summary>
        /// Writes the 16-bit RegisterValue, 0 to 65535, to the single register at the number minus
        /// one, once and without retry. IntRegisterValue and the float text are not written, and an
        /// address below 1 returns silently.
        /// </summary>
        protected override void WriteRegister(ModbusTCPFunction p_oFunc, List<string> p_lstMessages)
        {
            bool bIntParsed = int.TryParse(p_oFunc.Address, out int nAddress);

            try
            {
                if (bIntParsed)
                {
                    if (nAddress < 1) return;

                    nAddress = nAddress + ADDRESS_OFFSET;

                    m_oClient.WriteSingleRegister(nAddress, p_oFunc.RegisterValue);

                    p_lstMessages.Add($"Write Register: address = \"{p_oFunc.Address}\"; value = \"{p_oFunc.RegisterValue}\"");
                }
                else if (string.IsNullOrEmpty(p_oFunc.Address))
                {
                    p_lstMessages.Add("ERROR: Please enter a valid address for Write Register function.");
                }
                else
                {
                    p_lstMessages.Add("ERROR: Write Register failed for Address \"" + p_oFunc.Address +
                        "\" with value \"" + p_oFunc.RegisterValue + "\"! Address \"" + p_oFunc.Address +
                        "\" is not a valid address.");
                }
            }
            catch (Exception ex)
            {
                p_lstMessages.Add("ERROR: Write Register failed for Address \"" + p_oFunc.Address + "\" with value \"" +
                    p_oFunc.RegisterValue + "\"! Result: " + ex.Message + ".");
            }
        }

        /// <summary>
        /// Turns the one-based numbers in Address strings into the zero-based numbers the client
        /// sends, e.g. "1" becomes 0. The read and write helpers reject numbers below 1 before
        /// applying it, so their shifted address is never negative.
        /// </summary>
        private static readonly int ADDRESS_OFFSET = -1;
        /// <summary>
        /// Sets the maximum number of requests per read helper, and the read loops accept a false
        /// or all-zero result only on this last attempt. Writes and flag methods make a single
        /// attempt.
        /// </summary>
        private static readonly int TRY_COUNT = 5;
    }
}
