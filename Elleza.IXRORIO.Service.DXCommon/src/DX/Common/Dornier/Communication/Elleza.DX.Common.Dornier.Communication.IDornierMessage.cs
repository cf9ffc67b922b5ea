/*
 * Describes a received Dornier message: its raw bytes, total, header and usable-data lengths,
 * machine number, telegram ID and source IP, plus a log string, a data-setup step and string
 * lookup by variable name.
 */
namespace Elleza.DX.Common.Dornier.Communication
{
    public interface IDornierMessage
    {
        bool IsUsable { get; set; }

        int TotalLength { get; set; }

        int HeaderLength { get; set; }

        int MachineNumber { get; set; }

        int TelegramID { get; set; }

        string SourceIPAddress { get; set; }

        int UsableDataLength { get; set; }

        byte[] RawData { get; set; }

        string LogToString();

        void SetMessageData();

        bool TryGetValue(string p_variableName, out string p_value);
    }
}
