/*
 * Holds the equipment ID, GUID, communication state and startup type of one command as plain
 * settable properties.
 */
namespace Elleza.DX.Common
{
    public class CommandState
    {
        #region .   Properties  .

        public string EquipmentID { get; set; }
        public string GUID { get; set; }
        public VPLCCommunicationState State { get; set; }
        public VPLCStartupType Startup { get; set; }

        #endregion
    }
}
