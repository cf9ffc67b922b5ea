/*
 * Pairs a translation base id with the resource key of its name.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class TranslationBase
    {
        public int TranslationBaseId { get; set; }
        public string TranslationBaseNameResourceKey { get; set; }
    }
}
