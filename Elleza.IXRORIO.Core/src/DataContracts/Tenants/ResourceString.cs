/*
 * Holds one resource key with its string type, its translation text and a list of translation
 * targets.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ResourceString
    {
        public string ResourceKey { get; set; }
        public string ResourceStringType { get; set; }
        public List<TranslationTarget> TranslationTargets { get; set; }
        public string Translation { get; set; }
    }
}
