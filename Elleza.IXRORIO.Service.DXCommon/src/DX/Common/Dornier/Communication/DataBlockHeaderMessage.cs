namespace Elleza.DX.Common.Dornier.Communication
{
    /// <summary>
    /// The 28-byte header in front of every Dornier telegram (seven ints: start of chaining,
    /// telegram length, network id, machine number, host IP, remote port, seconds since 1970).
    /// </summary>
    public static class DataBlockHeaderMessage
    {
        /// <summary>First header int; GetDornierMessage writes 0x01.</summary>
        public enum StartOfChaining
        {
            StartWhenMachineReady = 0x01
        }
    }
}
