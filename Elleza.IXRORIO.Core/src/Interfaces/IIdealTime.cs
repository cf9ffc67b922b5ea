namespace Elleza.IXRORIO.Core.Interfaces
{
    /// <summary>
    /// Used by object with Ideal Time properties.
    /// </summary>
    public interface IIdealTime
    {
        /// <summary>
        /// Equipment Id.
        /// </summary>
        int EquipmentId { get; set; }

        /// <summary>
        /// Operation Time
        /// </summary>
        decimal? OperationTime { get; set; }
    }
}
