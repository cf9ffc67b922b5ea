namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma
{
    /// <summary>
    /// All axis values are kept as strings, so Load and Index need parsing before numeric use.
    /// </summary>
    public class OkumaAxis
    {
        /// <summary>
        /// Index of the machine axis
        /// </summary>
        public string Index { get; set; }

        /// <summary>
        /// Full name of the machine axis
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Name of the machine axis
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Load of the machine axis
        /// </summary>
        public string Load { get; set; }

        /// <summary>
        /// Mode of the machine axis
        /// </summary>
        public string Mode { get; set; }
    }
}
