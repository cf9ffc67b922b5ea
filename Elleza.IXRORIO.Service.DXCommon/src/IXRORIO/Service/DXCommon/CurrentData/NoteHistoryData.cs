/*
 * One entry of note history: the note type, a time stamp held as a string, the user's first and
 * last name, the part number, the work order number and the note text.
 */
using System.Runtime.Serialization;
using System.Security.Principal;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract()]

  public class NoteHistoryData
  {
    [DataMember(EmitDefaultValue = false)]
    public string noteType { get; set; }
    /// <summary>
    /// The time stamp is a plain string, so its format is whatever the producer writes.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string timeStamp { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string userFirstName { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string userLastName { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string partNumber { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string workOrderNumber { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string notes { get; set; }
  }
}
