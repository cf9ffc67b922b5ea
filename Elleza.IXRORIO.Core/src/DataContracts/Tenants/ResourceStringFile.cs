/*
 * Describes a translation by name, version and type, and keeps its resource strings in a
 * key-to-text dictionary.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ResourceStringFile
    {
        public string TranslationName { get; set; }
        public int TranslationVersion { get; set; }
        public string TranslationType { get; set; }
        public Dictionary<string, string> ResourceStrings { get; set; }
    }
}
