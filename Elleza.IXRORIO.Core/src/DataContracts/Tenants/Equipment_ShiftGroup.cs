namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Links one equipment to one shift group.
    /// </summary>
    public class Equipment_ShiftGroup
    {
        /// <summary>
        /// Primary Key. Unique integer to identify an Equipment.
        /// </summary>
        public int EquipmentId { get; set; }
        public int ShiftGroupId { get; set; }
    }
}
