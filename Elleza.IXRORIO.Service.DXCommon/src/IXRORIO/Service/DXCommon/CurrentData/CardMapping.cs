/*
 * Data contract that pairs a resource key and a mapping id with a position and a priority. Zero
 * numbers and null strings are not emitted when it is serialized.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class CardMapping
  {
    [DataMember(EmitDefaultValue = false)]
    public int Position { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int Priority { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string ResourceKey { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string MappingId { get; set; }

  }
}
