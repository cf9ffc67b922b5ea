/*
 * Represents one key/value entry with an extra ExtendedData string, serialised in the order Key,
 * Value, ExtendedData. Each getter and setter turns null or empty into String.Empty. Equals and
 * GetHashCode use only the lower-cased Key, so entries with different values still count as equal
 * in hash sets and dictionaries. IsDifferent compares all three strings, ignoring case.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{
    [DataContract()]
    public class CStringDictionaryWDC
    {
        #region Class Members
        public string m_sKey;
        public string m_sValue;
        public string m_sExtendedData;
        #endregion

        #region Properties
        [DataMember(Order = 1)]
        public string Key
        {
            get { return (m_sKey != null) ? m_sKey : String.Empty; }
            set { m_sKey = String.IsNullOrEmpty(value) ? String.Empty : value; }
        }
        [DataMember(Order = 2)]
         public string Value
         {
             get { return (m_sValue != null) ? m_sValue : String.Empty; }
             set { m_sValue = String.IsNullOrEmpty(value) ? String.Empty : value; }
         }
        [DataMember(Order = 3)]
        public string ExtendedData
        {
            get { return (m_sExtendedData != null) ? m_sExtendedData : String.Empty; }
            set { m_sExtendedData = String.IsNullOrEmpty(value) ? String.Empty : value; }
        }
        #endregion

        #region Methods
        public CStringDictionaryWDC() { }
        /// <summary>
        /// The optional third argument is stored as ExtendedData. Any null argument ends up as
        /// String.Empty because it goes through the property setters.
        /// </summary>
        public CStringDictionaryWDC(string p_sKey, string p_sValue, string p_sReturnedData = "")
        {
            this.Key = p_sKey;
            this.Value = p_sValue;
            this.ExtendedData = p_sReturnedData;
        }

        /// <summary>
        /// Returns true for null; otherwise it returns true at the first of Key, Value or
        /// ExtendedData that differs after ToLower. For example, Key "Temp" against "TEMP" is not a
        /// difference.
        /// </summary>
        public bool IsDifferent(CStringDictionaryWDC p_oStringDic)
        {
            if (p_oStringDic == null)
                return true;
           
            if (!this.Key.ToLower().Equals(p_oStringDic.Key.ToLower()))
                return true;

            if (!this.Value.ToLower().Equals(p_oStringDic.Value.ToLower()))
                return true;

            if (!this.ExtendedData.ToLower().Equals(p_oStringDic.ExtendedData.ToLower()))
                return true;

            return false;           
        }
        public override bool Equals(object obj)
        {
            var other = obj as CStringDictionaryWDC;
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
