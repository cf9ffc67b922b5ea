namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Carries the latest value of one custom variable for one piece of equipment as an event.
    /// </summary>
    public class CustomVariableCurrent : ADxEvent
    {
        /// <summary>
        /// Unique Identifier of Custom Variable
        /// </summary>
        public int CustomVariableId { get; set; }
        /// <summary>
        /// Unique Identifier of Equipment
        /// </summary>
        public int EquipmentId { get; set; }
        /// <summary>
        /// Value 1
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Second Value
        /// </summary>
        public int? Indicator { get; set; }
        /// <summary>
        /// if for some reason we don't want to save this to the database, set this to false
        /// </summary>
        public bool canSaveEvent { get; set; }
        /// <summary>
        /// Which column(s) to update for existing item in the WebTMAC
        /// </summary>
        public CustomVariableCurrentUpdateColumn columnToUpdate { get; set; }
        /// <summary>
        /// Null when the value is not tied to a shift.
        /// </summary>
        public int? ShiftId { get; set; }

        /// <summary>
        /// Fixed tag that lets consumers of ADxEvent tell this subtype apart without a type check.
        /// </summary>
        public override DxEventType EventType
        {
            get
            {
                return DxEventType.CustomVariableCurrent;
            }
        }
    }
}
