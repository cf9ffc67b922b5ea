using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Format rule for one item type; autoAdd is a byte flag.
    /// </summary>
    public class ItemFormat
    {
        public int itemFormatId { get; set; }

        public byte itemType { get; set; }

        public string itemFormat { get; set; }

        public byte autoAdd { get; set; }

        public String description { get; set; }

        public byte statusId { get; set; }

        public int? groupId { get; set; }
    }
}
