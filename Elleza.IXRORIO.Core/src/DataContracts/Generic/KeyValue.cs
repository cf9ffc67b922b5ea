/*
 * Defines three key/value carriers: KeyValueCard with an optional resource key, type and display
 * name, KeyValueData with key and value only, and KeyValueOrdinal adding an ordinal, display name
 * and group. Each implements ICloneable through MemberwiseClone.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class KeyValueCard : ICloneable
    {
        [DataMember(EmitDefaultValue = false)]
        public string Key { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Value { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ResourceStringKey { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Constructor that verifies that it can't be created
        /// with null values for key and value.
        /// </summary>
        /// <param name="p_key"></param>
        /// <param name="p_value"></param>
        public KeyValueCard(string p_key, string p_value)
        {
            // Only KeyValueCard checks its inputs: a null key or value throws
            // ArgumentNullException. DataContractSerializer builds instances without running a
            // constructor, so deserialized cards skip this check.
            Key   = p_key   ?? throw new ArgumentNullException(nameof(p_key));
            Value = p_value ?? throw new ArgumentNullException(nameof(p_value));
        }
        
        /// <summary>
        /// With three arguments C# picks this overload over the five-parameter one, because it
        /// needs no default values filled in; likewise two arguments pick the first constructor.
        /// </summary>
        public KeyValueCard(string p_key, string p_value, string p_resourceStringKey = null)
        {
            Key = p_key ?? throw new ArgumentNullException(nameof(p_key));
            Value = p_value ?? throw new ArgumentNullException(nameof(p_value));
            ResourceStringKey = p_resourceStringKey;
        }

        public KeyValueCard(string p_key, string p_value, string p_resourceStringKey = null, string p_type = null, string p_displayName = null)
        {
            Key = p_key ?? throw new ArgumentNullException(nameof(p_key));
            Value = p_value ?? throw new ArgumentNullException(nameof(p_value));
            ResourceStringKey = p_resourceStringKey;
            Type = p_type;
            DisplayName = p_displayName;
        }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy; since every member here is a string or int,
            // the copy shares no mutable state with the original.
            return this.MemberwiseClone();
        }
    }

    [DataContract(Namespace = "")]
    public class KeyValueData : ICloneable
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    [DataContract(Namespace = "")]
    public class KeyValueOrdinal : ICloneable
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public int Ordinal { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        /// <summary>
        /// Group alone in this class is dropped from output when null; Key, Value and DisplayName
        /// are written even when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Group { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

}
