/*
 * A key event carrying program, part and category text, a confidence level, and previous and
 * current values as sequences of string dictionaries. KeyEvent travels as lower-case text through
 * KeyEventString, the same way the base event type does.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Text.Json;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    [Serializable]
    [DataContract(Name = "DCIKeyEvent")]
    public class DCIKeyEvent : ADxDCIEvent
    {
        [IgnoreDataMember]
        public DCIKeyEventType KeyEvent { get; set; }

        /// <summary>
        /// Newtonsoft omits these optional strings when they are null. The data contract serializer
        /// still writes them, because EmitDefaultValue keeps its default of true.
        /// </summary>
        [DataMember(Name = "ProgramNumber", IsRequired = false)]
        [JsonProperty("ProgramNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string ProgramNumber { get; set; }

        [DataMember(Name = "PartNumber", IsRequired = false)]
        [JsonProperty("PartNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string PartNumber { get; set; }

        [DataMember(Name = "Category", IsRequired = false)]
        [JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore)]
        public string Category { get; set; }

        [DataMember(Name = "ConfidenceLevel")]
        public double ConfidenceLevel { get; set; }
        

        [DataMember(Name = "PreviousValue")]
        public IEnumerable<Dictionary<string, string>> PreviousValue { get; set; }

        [DataMember(Name = "Value")]
        public IEnumerable<Dictionary<string, string>> Value { get; set; }

        [DataMember(Name = "ValueDetail", IsRequired = false)]
        [JsonProperty("ValueDetail", NullValueHandling = NullValueHandling.Ignore)]
        public string ValueDetail { get; set; }

        [DataMember(Name = "Archive", IsRequired = false)]
        [JsonProperty("Archive", NullValueHandling = NullValueHandling.Ignore)]
        public string Archive { get; set; }
        
        [DataMember(Name = "KeyEvent")]
        public string KeyEventString //KeyEvent
        {
            // The getter lower-cases the enum name. The setter parses without regard to case, so
            // "Foo" and "foo" map to the same member, and it throws on a null or unknown name.
            get { return this.KeyEvent.ToString().ToLower(); }
            set { this.KeyEvent = (DCIKeyEventType)Enum.Parse(typeof(DCIKeyEventType), value, true); }
        }

      

        /// <summary>
        /// Initializes a new instance of the <see cref="DCIKeyEvent" /> class.
        /// </summary>
        public DCIKeyEvent()
        {
            // Sets the base EventType, so that serializers see this as a key event.
            this.EventType = DCIEventType.KeyEvent;
        }

    }
}
