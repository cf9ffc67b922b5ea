/*
 * A precheck event whose details arrive as a list of name and value pairs; read-only properties
 * pick out known entries by exact, case-sensitive name. ToDCI converts the matching types from the
 * parent Tenants namespace into these DCI types, copying each field. The constructor sets
 * EventType to DCIPrecheckEvent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    [DataContract(Name = "DCIPrecheckEvent")]
    public class DCIPrecheckEvent : ADxDCIEvent
    {
        /// <summary>
        /// These members carry no DataMember attribute, so the data contract serializer skips them.
        /// The XmlArray attributes below affect only XmlSerializer, which names the list
        /// PrecheckDatas and its items PrecheckData.
        /// </summary>
        public string AssociatedId { get; set; }
        public DCIPrecheckType PrecheckType { get; set; }
        [XmlArray("PrecheckDatas")]
        [XmlArrayItem("PrecheckData")]
        public List<DCIPrecheckValue> PrecheckData { get; set; }

        
        public string Location
        {
            // Returns the Value of the first entry named Location, or an empty string if the list
            // is null, no entry matches, or the match has a null Value. Later duplicates are
            // ignored.
            get { return this.PrecheckData?.FirstOrDefault(x=> x.Name == "Location")?.Value ?? string.Empty;  }
        }
        public string NcProgram
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "NcProgram")?.Value ?? string.Empty; }
        }
        public string OverallStatus
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "OverallStatus")?.Value ?? string.Empty; }
        }
        public string Parameters
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "Parameters")?.Value ?? string.Empty; }
        }
        public string ProgramNumber
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "ProgramNumber")?.Value ?? string.Empty; }
        }
        public string ProjectFileName
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "ProjectFileName")?.Value ?? string.Empty; }
        }
        public string ToolOffsets
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "ToolOffsets")?.Value ?? string.Empty; }
        }
        public string WorkOffsets
        {
            get { return this.PrecheckData?.FirstOrDefault(x => x.Name == "WorkOffsets")?.Value ?? string.Empty; }
        }


        public static DCIPrecheckEvent ToDCI(Elleza.IXRORIO.Core.DataContracts.Tenants.DCIPrecheckEvent p_evt)
        {
           // Copies the fields one for one. p_evt must not be null, and neither may its
           // PrecheckData list, because Select throws on a null source.
           return new DCIPrecheckEvent() { AssociatedId = p_evt.AssociatedId, ClientGUID = p_evt.ClientGUID, EquipmentId = p_evt.EquipmentId, PrecheckData = DCIPrecheckValue.ToDCI(p_evt.PrecheckData), Timestamp = p_evt.timeStamp, PrecheckType = p_evt.PrecheckType };
        }

        public DCIPrecheckEvent()
        {
            this.EventType = DCIEventType.DCIPrecheckEvent;
        }
    }

    public class DCIPrecheckValue
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public static DCIPrecheckValue ToDCI(Elleza.IXRORIO.Core.DataContracts.Tenants.DCIPrecheckValue p_val)
        {
            return new DCIPrecheckValue() { Name = p_val.Name, Value = p_val.Value };
        }
        public static List<DCIPrecheckValue> ToDCI(List<Elleza.IXRORIO.Core.DataContracts.Tenants.DCIPrecheckValue> p_vals)
        {
            // Builds new items inline rather than calling the single-item ToDCI; a null element in
            // the list throws on x.Name.
            return p_vals.Select(x => new DCIPrecheckValue() { Name = x.Name, Value = x.Value }).ToList();
           
        }
    }
}
