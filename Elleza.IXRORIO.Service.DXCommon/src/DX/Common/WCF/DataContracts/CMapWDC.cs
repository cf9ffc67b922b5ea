/*
 * Holds a key and a list of key/value/extended-data mappings for a WCF data contract. The list is
 * created lazily and is the one store behind both list properties. MappingsList hands out the live
 * list, while Mappings serialises a copy as an array and, on deserialisation, replaces the list's
 * contents. IsDifferent compares content, whereas Equals and GetHashCode look only at the
 * lower-cased Key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Elleza.DX.Common.WCF.DataContracts
{
    [DataContract()]
    public class CMapWDC
    {
        public enum MapKeys
        {
            MTConnect = 0
        }

        #region Class Members

        public string                      m_sKey;
        public List<CStringDictionaryWDC>  m_lstMappings;
        
        #endregion

        #region Properties       
        /// <summary>
        /// This property is not a data member, so it is not serialised itself. Anything a caller
        /// adds to the returned list is what Mappings will serialise next.
        /// </summary>
        public List<CStringDictionaryWDC> MappingsList
        {
            get
            {
                if (m_lstMappings == null)
                    m_lstMappings = new List<CStringDictionaryWDC>();

                return m_lstMappings;
            }
        }

        [DataMember]
        public string Key
        {
            get { return (m_sKey != null) ? m_sKey : String.Empty; }
            set { m_sKey = String.IsNullOrEmpty(value) ? String.Empty : value; }
        }
        [DataMember]
        public CStringDictionaryWDC[] Mappings
        {
            get
            {
                if (m_lstMappings == null)
                    m_lstMappings = new List<CStringDictionaryWDC>();

                // ToArray returns a new array, so edits to that array do not reach the stored
                // list.
                return m_lstMappings.ToArray();
            }
            set
            {
                if (m_lstMappings == null)
                    m_lstMappings = new List<CStringDictionaryWDC>();

                // Clearing first makes the setter replace the contents rather than append to them;
                // a null value leaves the list empty.
                m_lstMappings.Clear();
                if (value != null)
                {
                    foreach (CStringDictionaryWDC i in value)
                        m_lstMappings.Add(i);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true when the keys differ ignoring case, when the counts differ, or when some
        /// mapping here has no match in the other map. A match needs Key, Value and ExtendedData to
        /// be equal case-sensitively. A null argument throws at the first comparison.
        /// </summary>
        public bool IsDifferent(CMapWDC p_oMap)
        {
            if (!this.Key.ToLower().Equals(p_oMap.Key.ToLower()))
                return true;

            if (p_oMap.MappingsList.Count != this.MappingsList.Count)
                return true;

            // Equal keys with two empty lists mean there is no difference.
            if (p_oMap.MappingsList.Count == 0)
                return false;

            // Example: this [a=1] against other [a=1] finds a match, leaves b true and returns
            // false; against [a=2] b stays false, the outer loop breaks and the method returns
            // true. The check runs one way only, so [a=1,a=1] against [a=1,b=2] also returns
            // false.
            bool b = false;
            foreach (CStringDictionaryWDC oMapTarget in this.MappingsList)
            {
                b = false;
                foreach (CStringDictionaryWDC oMapCheck in p_oMap.MappingsList)
                {
                    if (oMapCheck.Key.Equals(oMapTarget.Key)
                        && oMapCheck.Value.Equals(oMapTarget.Value)
                        && oMapCheck.ExtendedData.Equals(oMapTarget.ExtendedData))
                    {
                        b = true;
                        break;
                    }
                }
                if (!b)
                    break;
            }    
            return !b;
        }

        /// <summary>
        /// Builds text such as "Key k1=v1; k2=v2; " ending in a space. ExtendedData is not
        /// included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder oSb = new StringBuilder();
            oSb.Append(this.Key + " ");
            if (this.Mappings != null)
            {
                String sKey, sVal;
                foreach (CStringDictionaryWDC map in this.Mappings)
                {
                    sKey = map.Key.Trim().ToLower();                    
                    sVal = map.Value;
                    oSb.Append(map.Key + "=" + sVal + "; ");
                }
            }
            return oSb.ToString();
        }

        /// <summary>
        /// Only the map key, ignoring case, decides equality; the mappings take no part, unlike in
        /// IsDifferent.
        /// </summary>
        public override bool Equals(object obj)
        {
             var other = obj as CMapWDC;
             if (other == null)
                 return false;

             return other.Key.ToLower().Equals(this.Key.ToLower());
         }

        public override int GetHashCode()
        {
            return this.Key.ToLower().GetHashCode();
        }
        #endregion
    }
}
