namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Start and end identifiers for one item type.
    /// </summary>
    public class ItemIdentifier
    {
        public int itemIdentifierId { get; set; }

        public byte itemType { get; set; }

        public string identifierStart { get; set; }

        public string identifierEnd { get; set; }
    }
}
