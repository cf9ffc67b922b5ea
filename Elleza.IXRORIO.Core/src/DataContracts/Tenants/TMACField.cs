namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Names a TMAC field by resource key so its label can be translated.
    /// </summary>
    public class TMACField
    {
        public int TMACFieldId { get; set; }
        public string fieldIdentifier_resourceKey { get; set; }
    }
}
