/*
 * Names a card layout by CardId, with an integer StatusID.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ODIEquipmentCardLayout
    {
        public int CardId { get; set; }

        public string CardName { get; set; }

        public int StatusID { get; set; }
    }
}
