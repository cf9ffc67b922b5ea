namespace Elleza.IXRORIO.Service.OPC.UA
{
    /// <summary>
    /// One browsed node: its node id text, its node class and its display name, which is also its
    /// text.
    /// </summary>
    public class OPCUABrowseItem : IOPCBrowseItem
    {
        public string Identifier { get; set; }

        public string DataType { get; set; }

        public string DisplayName { get; set; }

        public object Clone()
            => MemberwiseClone();

        public override string ToString()
            => DisplayName;
    }
}
