/*
 * Holds one translated string belonging to the translation given by TranslationId.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class TranslationString
    {
        public int TranslationStringId { get; set; }
        public int TranslationId { get; set; }
        public string Translation_String { get; set; }
    }
}
