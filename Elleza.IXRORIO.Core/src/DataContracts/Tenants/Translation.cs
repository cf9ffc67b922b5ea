/*
 * Holds one translation record, identified by TranslationId: its base id, name, status, integer
 * version and type string.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class Translation
    {
        public int TranslationId { get; set; }
        public int TranslationBaseId { get; set; }
        public string TranslationName { get; set; }
        public int StatusId { get; set; }
        public int TranslationVersion { get; set; }
        public string TranslationType { get; set; }
    }
}
