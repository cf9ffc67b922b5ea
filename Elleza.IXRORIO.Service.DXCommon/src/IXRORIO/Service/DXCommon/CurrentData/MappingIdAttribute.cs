/*
 * Attribute that holds one identifier string, given to its constructor and read back through Name.
 */
using System;
namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
    public class MappingIdAttribute : Attribute
    {
        public MappingIdAttribute(string p_mappingId)
        {
            // Stored without checks, so null or empty values pass through unchanged.
            Name = p_mappingId;
        }
        public string Name { get; private set; }
    }
}
