/*
 * Declares Dornier telegram helpers: four request builders taking a machine number and endian
 * flag, readers for telegram ID, usability and machine number from a buffer, and a builder
 * wrapping usable data.
 */
namespace Elleza.DX.Common.Dornier.Helpers
{
    public interface IDornierMessageHelper
    {
        byte[] CreateMachineStatusRequest(int p_machineNumber, bool p_changeEndian);

        byte[] CreateLoomSpeedRequest(int p_machineNumber, bool p_changeEndian);

        byte[] CreateMachineInformationRequest(int p_machineNumber, bool p_changeEndian);

        byte[] CreateProductionCounterRequest(int p_machineNumber, bool p_changeEndian);

        /// <summary>
        /// The only buffer reader here without an endian flag.
        /// </summary>
        int GetTelegramID(byte[] p_buf);

        bool IsUsable(byte[] p_buf, bool p_changeEndian);

        int GetMachineNumber(byte[] p_buf, bool p_changeEndian);

        int GetInfoForByte<T>(byte p_byte);

        byte[] GetDornierMessage(byte[] p_usableData, int p_machineNumber, bool p_changeEndian);
    }
}
