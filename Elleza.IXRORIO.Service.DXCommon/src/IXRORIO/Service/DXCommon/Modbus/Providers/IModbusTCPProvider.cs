/*
 * Internal Modbus TCP client contract. Open takes the address, port and timeout in milliseconds,
 * and the batch read, batch write and flag calls take no endpoint, so they rely on that prior
 * Open. Each of those calls returns a string collection.
 */
using System.Collections.Generic;
using EasyModbus;
using Elleza.DX.Common;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Data;

namespace Elleza.IXRORIO.Service.DXCommon.Modbus.Providers
{
    interface IModbusTCPProvider
    {
        void Close();

        void Open(string p_sIP, ushort p_ushPort, int p_nTimeoutMilliseconds);

        ICollection<string> PerformReads(ICollection<ModbusTCPFunction> p_lstFunctions);

        ICollection<string> PerformWrites(ICollection<ModbusTCPFunction> p_lstFunctions);

        ICollection<string> SetAddressFlag(string p_sAddress);

        ICollection<string> ClearAddressFlag(string p_sAddress);
    }
}
