/*
 * Pairs a translation target id with its name resource key.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class TranslationTarget
    {
        public int TranslationTargetId { get; set; }
        public string TargetNameResourceKey { get; set; }
    }
}
