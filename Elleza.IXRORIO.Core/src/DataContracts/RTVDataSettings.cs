/*
 * Contracts for real-time view settings: general options with rotation and toolbar lists, screens
 * built from panels, and rotation entries. RTVPanelsData keeps its view options in a dictionary
 * that no serializer sees directly. SerializableViewOptionsData turns that dictionary into a
 * DataItem list encoded as an XML string on write, and rebuilds the dictionary from that string on
 * read. DataItem is the key, value and parameters record used for that encoding.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [DataContract(Namespace = "")]
    public class RTVDataSettings
    {
        [DataMember(Order = 1)]
        public GeneralRTVSettings generalRTVSettings { get; set; }
        [DataMember(Order = 2)]
        public List<string> RTVRotation { get; set; }
        [DataMember(Order = 3)]
        public List<string> RTVToolbar { get; set; }
    }

    [DataContract(Namespace = "")]
    public class Screen
    {
        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public string Description { get; set; }

        [DataMember(Order = 3)]
        public string ViewsXML { get; set; }

        [DataMember(Order = 4)]
        public List<RTVPanelsData> PanelOptions { get; set; }
    }

    [DataContract(Namespace = "")]
    public class RTVPanelsData
    {
        /// <summary>
        /// NonSerialized, XmlIgnore and the missing DataMember keep it out of every serializer; it
        /// reaches the output only through SerializableViewOptionsData, so its contents must
        /// survive that property's round trip.
        /// </summary>
        [NonSerialized()]
        [XmlIgnore()]
        public Dictionary<string, string> ViewOptionsData;

        [DataMember(Order = 1)]
        public string PanelName { get; set; }
      
        [DataMember(Order = 2)]
        public string ViewName { get; set; }

        [DataMember(Order = 3)]
        public string AlternateDisplayName { get; set; }

        [DataMember(Order = 4)]
        public int ViewTypeId { get; set; }
        
        /// <summary>
        /// The getter writes an empty list when ViewOptionsData is null, as on a panel built in code
        /// before it is set.
        /// </summary>
        [DataMember(Order = 5)]
        public string SerializableViewOptionsData
        {
            get
            {
                return DictionaryToDataItemList(ViewOptionsData ?? new Dictionary<string, string>()).ToXml();
            }
            set
            {
                // Null or empty text gives an empty dictionary; otherwise the XML is read back as
                // a DataItem list. Each item's Parameters are dropped, and a duplicate or null key
                // makes Dictionary.Add throw.
                ViewOptionsData = string.IsNullOrEmpty(value) ? new Dictionary<string, string>() :
                    DataItemListToDictionary(value.FromXml<List<DataItem>>());
            }
        }

        [DataMember(Order = 6)]
        public int SettingId { get; set; }

        /// <summary>
        /// Builds one DataItem per entry with the two-argument constructor, so every written item
        /// carries an empty Parameters list.
        /// </summary>
        private List<DataItem> DictionaryToDataItemList(Dictionary<string, string> dictionary)
        {
            var li = new List<DataItem>();
            foreach (KeyValuePair<string, string> kv in dictionary)
                li.Add(new DataItem(kv.Key, kv.Value));
            return li;
        }
        private Dictionary<string, string> DataItemListToDictionary(List<DataItem> collection)
        {
            var di = new Dictionary<string, string>();
            foreach (DataItem item in collection)
                di.Add(item.Key, item.Value);
            return di;
        }
    }
    [DataContract(Namespace = "")]
    public class DataItem
    {
        [DataMember(Order = 1)]
        public string Key;

        [DataMember(Order = 2)]
        public string Value;

        /// <summary>
        /// Null after the parameterless constructor and an empty list after the two-argument one;
        /// the three-argument one stores the passed list by reference, null included.
        /// </summary>
        [DataMember(Order = 3)]
        public List<string> Parameters;
        
        public DataItem(string key, string value)
        {
            this.Key = key;
            this.Value = value;
            this.Parameters = new List<string>();
        }

        public DataItem(string key, string value, List<string> parameters)
        {
            this.Key = key;
            this.Value = value;
            this.Parameters = parameters;
        }

        public DataItem()
        { }
    }

    
    [DataContract(Namespace = "")]
    public class GeneralRTVSettings
    {
        [DataMember(Order = 1)]
        public string DefaultScreen { get; set; }

        [DataMember(Order = 2)]
        public int UpdateInterval { get; set; }

        /// <summary>
        /// With no Name on the DataMember, the camel-cased member name becomes the XML element
        /// name, so renaming it changes the serialized form.
        /// </summary>
        [DataMember(Order = 3)]
        public int rotationInterval { get; set; }

        [DataMember(Order = 4)]
        public bool HideRibbonBar { get; set; }

        [DataMember(Order = 5)]
        public bool StartRotationOnStartup { get; set; }
    }

    [DataContract(Namespace = "")]
    public class RTVRotationSetting
    {
        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public int RotationInterval { get; set; }
    }
}
