/*
 * Data contract holding a card mapping's position, priority and MappingId, the same three values
 * CreateCardMappingIdOnly sets on a CardMapping.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
    [DataContract]
    public class TempCardMapping
    {
        #region -- properties ---------------------------------------------
        /// <summary>
        /// With EmitDefaultValue false, a Position or Priority of 0 and a null MappingId are left
        /// out of the serialized output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Position { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Priority { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MappingId { get; set; }
        #endregion -- properties ---------------------------------------------
    }
}
