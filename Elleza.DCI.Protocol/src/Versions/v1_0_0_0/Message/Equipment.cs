using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
   /// <summary>
   /// Equipment Definition
   /// </summary>
   public class Equipment
   {
      /// <summary>
      /// Id of equipment
      /// </summary>
      [JsonProperty(Order = 1)]
      public int Id { get; set; }

      /// <summary>
      /// Name of equipment
      /// </summary>
      [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
      public string Name { get; set; }

      /// <summary>
      /// License List
      /// </summary>
      [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
      public List<License> License { get; set; }

      /// <summary>
      /// Equipment constructor
      /// </summary>
      /// <param name="p_id"></param>
      /// <param name="p_name"></param>
      /// <param name="p_licenses"></param>
      public Equipment(int p_id, string p_name, List<License> p_licenses = null)
      {
         // Licenses are stored as the caller passed them, with no copy made, and they may stay
         // null. A null list is then left out of the JSON.
         Id = p_id;
         Name = p_name;
         License = p_licenses;
      }

      /// <summary>
      /// Class ToString override
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         var sb = new StringBuilder();
         // IndexOf finds the first equal entry, so the separator depends on where that entry sits.
         // An item equal to the first one gets no leading comma, and each lookup scans the list
         // from the start. A null License list gives an empty "[]".
         License?.ForEach(x => sb.Append($"{(License.IndexOf(x) > 0 ? ", " : "")}Name: {x.Name} Quantity: {x.Quantity}"));
         return $"Id: {Id} Name: {Name} License: [{sb}]";
      }
   }

}
