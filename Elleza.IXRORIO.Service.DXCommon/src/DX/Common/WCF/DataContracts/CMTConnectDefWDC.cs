/*
 * Carries a named definition with a description as a WCF data contract. Both getters and both
 * setters turn null or empty strings into String.Empty. Equality and hashing use only the
 * lower-cased Name, so two instances whose names differ only in case, or whose descriptions
 * differ, count as equal and hash alike.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{
    [DataContract()]
    public class CMTConnectDefWDC
    {
        #region Class Members
        public string m_sName;
        public string m_sDescription;
        #endregion

        #region Properties
        [DataMember]
        public string Name
        {
            get { return(m_sName != null) ? m_sName : String.Empty; }
            set { m_sName = String.IsNullOrEmpty(value) ? String.Empty : value; }
        }
        [DataMember]
        public string Description
        {
            get { return (m_sDescription != null) ? m_sDescription : String.Empty; }
            set { m_sDescription = String.IsNullOrEmpty(value) ? String.Empty : value; }
        }
        #endregion

        #region Methods
        public override bool Equals(object obj)
        {
            var other = obj as CMTConnectDefWDC;
            if (other == null)
                return false;
            return other.Name.ToLower().Equals(this.Name.ToLower());
        }

        public override int GetHashCode()
        {
            return this.Name.ToLower().GetHashCode();
        }

        public override string ToString()
        {
 	         return this.Name;
        }
        #endregion
}
}
