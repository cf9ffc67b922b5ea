/*
 * Resource key and value pair whose equality checks only ResourceKey, so hash sets and
 * dictionaries treat two items with the same key and different values as equal.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentMappedItem
  {
    [DataMember]
    public string ResourceKey { get; set; }

    [DataMember]
    public string Value { get; set; }

    public override bool Equals(object obj)
    {
      var item = obj as EquipmentCurrentMappedItem;
      return item != null &&
             ResourceKey == item.ResourceKey;
    }

    public override int GetHashCode()
    {
      // The hash mixes a seed with the key's hash only, matching Equals; a null key adds the
      // default comparer's hash of zero.
      var hashCode = -1326683482;
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ResourceKey);
      return hashCode;
    }
  }
}
