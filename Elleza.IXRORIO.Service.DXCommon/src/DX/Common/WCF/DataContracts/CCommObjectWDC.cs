/*
 * Carries one communication source's settings across a WCF data contract: its provider and role,
 * poll rate, keep-open flag, a database id, a list of connection key/value entries and a set of
 * variable mappings. The serializer reads and writes the entries and mappings through array-typed
 * properties that copy to and from the live list and set, which other code reaches directly
 * through ConnectionDictList and MapHashSet. Copy rebuilds another object's entries and mappings
 * inside this one, while IsDifferent and PropertiesAreEqual compare two objects with different
 * rules for matching entries. The string methods build status text from the entries, masking
 * passwords and leaving out the machineid key, with their own layouts for OPC UA and DCI
 * providers.
 */
namespace Elleza.DX.Common.WCF.DataContracts
{
    using Elleza.IXRORIO.Core;
    using Elleza.IXRORIO.Core.DataContracts;
    using Elleza.IXRORIO.Service.DXCommon.Heidenhain;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// DataContract for CCommObject
    /// </summary>
    [DataContract]
    public class CCommObjectWDC
    {
        private VPLCCommunicationProvider m_enumProvider;
        private VPLCCommunicationProviderRole m_enumProviderRole;
        /// <summary>
        /// Not a DataMember, so it is not carried by serialization, and Copy and both comparisons
        /// leave it out.
        /// </summary>
        private EquipmentLicense m_oLicense = null;
        /// <summary>
        /// Live list behind ConnectionDictList; the initializer gives a new object an empty list,
        /// but the data contract serializer creates objects without running field initializers,
        /// which is why the setters below check for null.
        /// </summary>
        private List<CStringDictionaryWDC> m_lstConnectionDict = new List<CStringDictionaryWDC>();
        /// <summary>
        /// Live set behind MapHashSet; whether two maps count as duplicates depends on CMapWDC's
        /// own equality.
        /// </summary>
        private HashSet<CMapWDC> m_hsMapping = new HashSet<CMapWDC>();
        private int m_nPollRate;
        private bool m_bKeepOpen;
        private int m_equipmentCommunicationId; // db storage for iterative communications like Networkdrives

        /// <summary>
        /// Get the <see cref="CStringDictionaryWDC"/> collection
        /// </summary>
        public List<CStringDictionaryWDC> ConnectionDictList
        {
            // Returns the live list itself, so callers that add or clear entries change this
            // object directly, as Copy does.
            get
            {
                return m_lstConnectionDict;
            }
        }

        /// <summary>
        /// Get/set the connection settings
        /// </summary>
        [DataMember]
        public CStringDictionaryWDC[] ConnectionSettings
        {
            get
            {
                // Builds a new array on each read, so changes made to the returned array do not
                // reach this object.
                return m_lstConnectionDict.ToArray();
            }
            set
            {
                // The list can be null here when the serializer created the object without running
                // field initializers.
                if (m_lstConnectionDict == null)
                {
                    m_lstConnectionDict = new List<CStringDictionaryWDC>();
                }

                // The setter replaces rather than merges: old entries are cleared first, and a
                // null value leaves the list empty.
                m_lstConnectionDict.Clear();
                if (value != null)
                {
                    foreach (CStringDictionaryWDC dict in value)
                    {
                        m_lstConnectionDict.Add(dict);
                    }
                }
            }
        }

        /// <summary>
        /// Get the <see cref="CMapWDC"/> collection
        /// </summary>
        public HashSet<CMapWDC> MapHashSet
        {
            get
            {
                return m_hsMapping;
            }
        }

        /// <summary>
        /// Get/set the hash set of mappings
        /// </summary>
        [DataMember]
        public CMapWDC[] Maps
        {
            get
            {
                // Copies the set into a fresh array sized to its count; the order is whatever
                // order the set enumerates in.
                CMapWDC[] aMaps = new CMapWDC[m_hsMapping.Count];
                m_hsMapping.CopyTo(aMaps);
                return aMaps;
            }
            set
            {
                if (m_hsMapping == null)
                {
                    m_hsMapping = new HashSet<CMapWDC>();
                }
                // As with ConnectionSettings, old maps are cleared and a null value leaves the set
                // empty; adding goes through the set, so maps equal by CMapWDC equality end up
                // once.
                m_hsMapping.Clear();

                if (value != null)
                {
                    foreach (CMapWDC map in value)
                    {
                        m_hsMapping.Add(map);
                    }
                }
            }
        }

        /// <summary>
        /// Get/set Poll rate
        /// </summary>
        [DataMember]
        public int PollRate { 
            get
            {
                return m_nPollRate;
            } 
            set
            {
                m_nPollRate = value;
            } 
        }

        /// <summary>
        /// Get/set the provider
        /// </summary>
        [DataMember]
        public VPLCCommunicationProvider Provider 
        { 
            get
            {
                return m_enumProvider;
            } 
            set
            {
                m_enumProvider = value;
            } 
        }

        /// <summary>
        /// Get/set the provider role
        /// </summary>
        [DataMember]
        public VPLCCommunicationProviderRole ProviderRole 
        { 
            get
            {
                return m_enumProviderRole;
            } 
            set
            {
                m_enumProviderRole = value;
            } 
        }

        /// <summary>
        /// Get/set if the communication should be kept open
        /// </summary>
        [DataMember]
        public bool KeepOpen { 
            get
            {
                return m_bKeepOpen;
            } 
            set
            {
                m_bKeepOpen = value;
            } 
        }

        /// <summary>
        /// Get/set the EquipmentCommunicationId - used internally by the DB.
        /// </summary>
        [DataMember]
        public int EquipmentCommunicationId { get => m_equipmentCommunicationId; set => m_equipmentCommunicationId = value; }

        /// <summary>
        /// Get the license
        /// </summary>
        public EquipmentLicense License
        {
            get
            {
                return m_oLicense;
            }
        }

        /// <summary>
        /// Copy CCommObject
        /// </summary>
        /// <param name="p_oCommObj">object to copy</param>
        public void Copy(CCommObjectWDC p_oCommObj)
        {
            // A null source leaves this object unchanged.
            if(p_oCommObj == null)
            {
                return;
            }

            // Entries are rebuilt from Key, Value and ExtendedData instead of shared, so later
            // edits to the source's entries do not show up here.
            this.ConnectionDictList.Clear();
            foreach (CStringDictionaryWDC dsKey in p_oCommObj.ConnectionDictList)
            {
                CStringDictionaryWDC dsNew = new CStringDictionaryWDC(dsKey.Key, dsKey.Value, dsKey.ExtendedData);
                this.ConnectionDictList.Add(dsNew);
            }

            // Each map becomes a new CMapWDC with the same Key and freshly built mapping entries;
            // only Key and MappingsList are carried over.
            this.MapHashSet.Clear();
            foreach (CMapWDC map in p_oCommObj.MapHashSet)
            {
                CMapWDC oNewMap = new CMapWDC();
                oNewMap.Key = map.Key;
                foreach (CStringDictionaryWDC mapDict in map.MappingsList)
                {
                    CStringDictionaryWDC mapNew = new CStringDictionaryWDC(mapDict.Key, mapDict.Value, mapDict.ExtendedData);
                    oNewMap.MappingsList.Add(mapNew);
                }
                this.MapHashSet.Add(oNewMap);
            }

            // The scalar values are copied as they are; License is not touched.
            this.PollRate = p_oCommObj.PollRate;
            this.Provider = p_oCommObj.Provider;
            this.ProviderRole = p_oCommObj.ProviderRole;
            this.KeepOpen = p_oCommObj.KeepOpen;
            this.EquipmentCommunicationId = p_oCommObj.EquipmentCommunicationId;
        }

        /// <summary>
        /// Compare two CCommObject objects
        /// </summary>
        /// <param name="p_oCommObj">object to compare</param>
        /// <returns>true if they are different</returns>
        public bool IsDifferent(CCommObjectWDC p_oCommObj)
        {
            // A null argument counts as different.
            if (p_oCommObj == null)
            {
                return true;
            }

            if (this.PollRate != p_oCommObj.PollRate)
            {
                return true;
            }

            if (this.Provider != p_oCommObj.Provider)
            {
                return true;
            }

            if (this.ProviderRole != p_oCommObj.ProviderRole)
            {
                return true;
            }

            if (this.KeepOpen != p_oCommObj.KeepOpen)
            {
                return true;
            }

            if (this.EquipmentCommunicationId != p_oCommObj.EquipmentCommunicationId)
            {
                return true;
            }

            // Lists or sets of different length are reported as different without looking at their
            // elements.
            if (this.ConnectionDictList.Count != p_oCommObj.ConnectionDictList.Count || this.MapHashSet.Count != p_oCommObj.MapHashSet.Count)
            {
                return true;
            }

            // For each of the other object's entries, bEqual is reset and set again only when some
            // entry here is not different from it by CStringDictionaryWDC.IsDifferent; the first
            // unmatched entry ends the search. With two empty lists the loop never runs and bEqual
            // stays true.
            bool bEqual = true;
            foreach (CStringDictionaryWDC connDictSourceObj in p_oCommObj.ConnectionDictList)
            {
                bEqual = false;
                foreach (CStringDictionaryWDC dict in this.ConnectionDictList)
                {
                    if (!dict.IsDifferent(connDictSourceObj))
                    {
                        bEqual = true; break;
                    }
                }

                if (!bEqual)
                {
                    break;
                }
            }

            // Maps are only compared when every connection entry found a match; each of the other
            // object's maps must then match some map here by CMapWDC.IsDifferent.
            if (bEqual)
            {
                foreach (CMapWDC map in p_oCommObj.MapHashSet)
                {
                    bEqual = false;
                    foreach (CMapWDC mapExisting in this.MapHashSet)
                    {
                        if (!mapExisting.IsDifferent(map))
                        {
                            bEqual = true;
                            break;
                        }
                    }
                    if (!bEqual)
                    {
                        break;
                    }
                }
            }

            // bEqual is false once an entry or map found no match, and the result is true exactly
            // then. Example: equal scalars, one entry on each side, no maps, and the two entries
            // differ: bEqual ends false and the method returns true.
            return !bEqual;
        }

        /// <summary>
        /// Display ConnectionDictList as a formated string
        /// </summary>
        /// <returns>Formated string</returns>
        public string ConnectionToString()
        {
            // Provider-specific text wins; an empty result (an unlisted provider, a missing or
            // empty URI, or no DCI output) falls through to the generic listing below.
            string connectionStr = ConnectionToStringForType();

            if (!String.IsNullOrEmpty(connectionStr))
            {
                return connectionStr;
            }

            StringBuilder oSB = new StringBuilder();
            if (ConnectionDictList != null)
            {
                foreach (CStringDictionaryWDC connDict in ConnectionDictList)
                {
                    // Keys are trimmed and lowercased before they are compared with the enum
                    // names, so " Password " is still masked; the original key is what gets
                    // printed.
                    string lcKey = connDict.Key.Trim().ToLower();
                    string sValue = connDict.Value;

                    if (lcKey.Equals(VPLCConnectionKey.password.ToString()))
                    {
                        sValue = "********"; //do not display clear text password
                    }

                    if (lcKey.Equals(VPLCConnectionKey.machineid.ToString()))
                    {
						//do not display this key as this is defined by the data broker context.
                    }
                    else
                    {
						// Each shown entry is written as Key=Value followed by "; ", so the text
						// ends with a separator, e.g. "host=cnc1; password=********; ".
						oSB.Append($"{connDict.Key}={sValue}; ");
                    }
                }
            }

            return oSB.ToString();
        }

        /// <summary>
        /// Display ConnectionDictList as a formated string for specific providers
        /// </summary>
        /// <returns>Formated string or empty if provider is not listed</returns>
        public string ConnectionToStringForType()
        {
            string connectionStr = string.Empty;

            // Only OPCUA, SiemensOPCUA and DCI produce text; every other provider returns the
            // empty string, which makes ConnectionToString use its generic listing.
            switch(Provider)
            {
                case VPLCCommunicationProvider.OPCUA:
                case VPLCCommunicationProvider.SiemensOPCUA:
                    {
                        // The URI key is matched ignoring case; only the first such entry is used,
                        // and its value is returned without trimming.
                        CStringDictionaryWDC uriDict = ConnectionDictList.Where(x => x.Key.Equals("URI", StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                        if (uriDict != null)
                        {
                            connectionStr = string.IsNullOrEmpty(uriDict.Value) ? string.Empty : uriDict.Value;
                        }

                        break;
                    }
                    
                case VPLCCommunicationProvider.DCI:
                    {
                        connectionStr = getConnectionToStringForDCI();
                        break;
                    }
                    
            }

            return connectionStr;
        }

        /// <summary>
        /// Display Mapping as a formated string
        /// </summary>
        /// <returns>Formated string</returns>
        public string MappingsToString()
        {
            StringBuilder oSB = new StringBuilder();
            if (MapHashSet != null)
            {
                foreach (CMapWDC map in MapHashSet)
                {
                    // Each map's own ToString is followed by a newline, so a non-empty result ends
                    // with one.
                    oSB.Append(map.ToString() + Environment.NewLine);
                }
            }

            return oSB.ToString();
        }

        /// <summary>
        /// Display provider as string
        /// </summary>
        /// <returns>Provider as string</returns>
        public override string ToString()
        {
            // Reverse lookup in the display mapping: the first display name whose provider equals
            // this one is returned; if none does, the enum name is used.
            var mapping = CCommonUtil.GetCommProviderDisplayMapping();

            if (mapping.ContainsValue(this.Provider))
            {
                foreach (KeyValuePair<string, VPLCCommunicationProvider> pair in mapping)
                {
                    if (pair.Value.Equals(this.Provider))
                    {
                        return pair.Key;
                    }
                }
            }

            return this.Provider.ToString();
        }

        /// <summary>
        /// Compare the properties of two CCommObject objects
        /// </summary>
        /// <param name="p_oCommObj">object to compare</param>
        /// <returns>true if they are equal</returns>
        public bool PropertiesAreEqual(CCommObjectWDC p_oCommObj)
        {
            // Scalars and counts are checked as in IsDifferent, but here null yields false and
            // entries are matched by different rules below.
            if (p_oCommObj == null)
            {
                return false;
            }

            if (this.PollRate != p_oCommObj.PollRate)
            {
                return false;
            }

            if (this.Provider != p_oCommObj.Provider)
            {
                return false;
            }

            if (this.ProviderRole != p_oCommObj.ProviderRole)
            {
                return false;
            }

            if (this.KeepOpen != p_oCommObj.KeepOpen)
            {
                return false;
            }

            if (this.EquipmentCommunicationId != p_oCommObj.EquipmentCommunicationId)  
            {
                return false;
            }

            if (this.ConnectionDictList.Count != p_oCommObj.ConnectionDictList.Count || this.MapHashSet.Count != p_oCommObj.MapHashSet.Count)
            {
                return false;
            }

            //check that each connection key/value is the same
            bool bEqual = true;
            // Here the search runs the other way: each entry of this object must find an entry in
            // the other with exactly the same Key and Value, compared case-sensitively;
            // ExtendedData is not compared.
            foreach(CStringDictionaryWDC dsKey in this.ConnectionDictList)
            {
                bEqual = false;
                foreach (CStringDictionaryWDC dsKeyTarget in p_oCommObj.ConnectionDictList)
                {
                    if(dsKeyTarget.Key.Equals(dsKey.Key) && dsKeyTarget.Value.Equals(dsKey.Value))
                    {
                        bEqual = true;
                        break;
                    }
                }

                if(!bEqual)
                {
                    break;
                }
            }

            //check that each mapping key and value is the same if the connection properties are the same
            if (bEqual)
            {
                // A map of this object matches only a map in the other with the same Key that
                // CMapWDC.IsDifferent also reports as not different.
                foreach (CMapWDC map in this.MapHashSet)
                {
                    bEqual = false;
                    foreach (CMapWDC mapExisting in p_oCommObj.MapHashSet)
                    {
                        if (mapExisting.Key.Equals(map.Key))
                        {
                            if (!mapExisting.IsDifferent(map))
                            {
                                bEqual = true;
                                break;
                            }
                        }
                    }
                    if (!bEqual)
                    {
                        break;
                    }
                }
            }

            return bEqual;
        }

        /// <summary>
        /// Returns false only for a key equal to the machineid enum name; the match is
        /// case-sensitive, so callers pass the lowercased key. p_sKey must not be null.
        /// </summary>
        public static bool IsKeyForDCIDisplay(string p_sKey)
        {
            //do not display machineid key at end user will have it misspelled
            //before is was not imported
            return !p_sKey.Equals(VPLCConnectionKey.machineid.ToString());
        }

        private string getConnectionToStringForDCI()
        {
            string connectionStr = string.Empty;
            //group by ExtendedData, this holds the DCI type
            IEnumerable<IGrouping<string, CStringDictionaryWDC>> groupConnectionKeyedByExtData = this.ConnectionDictList.GroupBy(x => x.ExtendedData);
            if(groupConnectionKeyedByExtData != null)
            {
                StringBuilder oSB = new StringBuilder();
                foreach(IGrouping<string, CStringDictionaryWDC> dictGroup in groupConnectionKeyedByExtData)
                {
                    if(oSB.Length > 0)
                    {
                        oSB.Append(Environment.NewLine);
                    }

                    // A group key that DCISources can parse adds its description in brackets
                    // before the entries; groups with other keys get no prefix.
                    if(DCISources.TryParse(dictGroup.Key, out DCISources source))
                    {
                        oSB.Append($"[{source.GetDescription()}] ");
                    }

                    // The interpolated enum names give the group keys "SiemensOPCUADCI" and
                    // "HeidenhainDCI"; for the Siemens group only the URI value is shown, without
                    // the key.
                    if (dictGroup.Key == $"Siemens{VPLCCommunicationProvider.OPCUA}DCI")
                    {
                        //Siemens DCI enclosed in [] at start of string
                        //use the description backing field
                        CStringDictionaryWDC uriDict = dictGroup.FirstOrDefault(x => x.Key.Equals("URI", StringComparison.CurrentCultureIgnoreCase));
                        if (uriDict != null)
                        {
                            if (!string.IsNullOrEmpty(uriDict.Value))
                            {
                                oSB.Append($"{uriDict.Value}");
                            }
                        }
                    }
                    else if (dictGroup.Key == $"{VPLCCommunicationProvider.Heidenhain}DCI")
                    {
                        //Heidenhain DCI enclosed in [] at start of string
                        //replace cnctype value with the CncType description for description to 
                        //appear in status strip
                        foreach (CStringDictionaryWDC connDict in dictGroup)
                        {
                            // Same masking and machineid rule as the generic listing; in addition
                            // the protocol key is left out entirely.
                            string lcKey = connDict.Key.Trim().ToLower();
                            string sValue = connDict.Value;

                            if (lcKey.Equals(VPLCConnectionKey.password.ToString()))
                            {
                                sValue = "********"; //do not display clear text password
                            }

                            if (IsKeyForDCIDisplay(lcKey))
                            {
                                if (lcKey == "cnctype")
                                {
                                    // The stored cnctype value is looked up among the values of
                                    // HeidenhainHelper.CNCTypesSupported and replaced by the key
                                    // paired with it.
                                    sValue = HeidenhainHelper.CNCTypesSupported.Where(x => x.Value == sValue).FirstOrDefault().Key;
                                }

                                if (lcKey != "protocol")
                                {
                                    oSB.Append($"{connDict.Key}={sValue}; ");
                                }
                            }
                        }
                    }
                    else if(dictGroup.Any()) //Other DCI
                    {
                        //for all other DCIs override behavior ignoring the Broker Context specific keys
                        foreach (CStringDictionaryWDC connDict in dictGroup)
                        {
                            string lcKey = connDict.Key.Trim().ToLower();
                            string sValue = connDict.Value;

                            if (lcKey.Equals(VPLCConnectionKey.password.ToString()))
                            {
                                sValue = "********"; //do not display clear text password
                            }

                            // Example: a group whose key parses as a source, with entries
                            // host=cnc1, password=abc and machineid=7, yields "[description]
                            // host=cnc1; password=********; ".
                            if (IsKeyForDCIDisplay(lcKey))
                            {
                                oSB.Append($"{connDict.Key}={sValue}; ");
                            }
                        }
                    }
                }

                // With no entries nothing is appended, so the empty result makes
                // ConnectionToString fall back to its generic listing.
                connectionStr = oSB.ToString();
            }

            return connectionStr;
        }

        /// <summary>
        /// Get source name if saved for a source
        /// </summary>
        /// <returns>If exists, otherwise string.Empty</returns>
        public string GetSourceName()
        {
            string sourceName = string.Empty;

            if (ConnectionSettings == null || ConnectionSettings == null)
            {
                return sourceName;
            }

            // ConnectionSettings builds a new array on each read; the key must be exactly "name",
            // compared case-sensitively, and the first match wins. The value is trimmed, and a
            // missing or empty value gives the empty string.
            CStringDictionaryWDC nameDict = ConnectionSettings.Where(x => x.Key == "name").FirstOrDefault();
            if (nameDict != null)
            {
                sourceName = String.IsNullOrEmpty(nameDict.Value) ? string.Empty : nameDict.Value.Trim();
            }

            return sourceName;
        }

        /// <summary>
        /// Get port if saved for a source
        /// </summary>
        /// <returns>If exists, otherwise string.Empty</returns>
        public string GetSourcePort()
        {
            string sourcePort = string.Empty;

            if (ConnectionSettings == null || ConnectionSettings == null)
            {
                return sourcePort;
            }

            // Same lookup as GetSourceName for the exact key "port"; the value stays a string and
            // is only trimmed, not parsed.
            CStringDictionaryWDC dict = ConnectionSettings.Where(x => x.Key== "port").FirstOrDefault();
            if (dict != null)
            {
                sourcePort = string.IsNullOrEmpty(dict.Value) ? string.Empty : dict.Value.Trim();
            }

            return sourcePort;
        }
    }
}
