/*
 * Bundles filter values and extra data as string-keyed object dictionaries, alongside an untyped
 * equipment list and a stream, so readers cast each value they take out.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace Elleza.IXRORIO.Core.DataContracts.Generic 
{
  [Serializable]
  public class FilterDataContainer
  {
    public IDictionary<string, object> FilterData { get; set; }

    public IList EquipmentData { get; set; }

    public IDictionary<string, object> SupplementData { get; set; }

    public Stream StreamData { get; set; }

  }
}
