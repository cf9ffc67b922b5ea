/*
 * Joins a resource key to a translation id, its base name as text, the translated text and the
 * string type.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class TranslationDefinition
    {
        public string ResourceKey { get; set; }
        public int TranslationId { get; set; }
        public string TranslationBase { get; set; }
        public string Translation { get; set; }
        public string ResourceStringType { get; set; }
    }
}
