/*
 * Describes a machine as a WCF data contract holding an ID, a parent ID, a name, a number and a
 * cycle end timeout. Name and Number are trimmed on set and never return null. DataType always
 * reports Machine and ignores writes, so deserialisation cannot change it. Machines sort by their
 * display text from ToString.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{
    [DataContract()]
    public class CMachineWDC : IPredatorDataComposite, IComparable
    {        
        #region Class Members

        public int           m_nID;
        public int           m_nParentID;
        public PredatorDataType m_enumType;
        public string        m_sName;
        public string        m_sNumber;  
        #region Cycle Timeout parameters 
        private int          m_nCycleEndTimeout; 

        #endregion

        #endregion

        #region Properties

        [DataMember]
        public int ID{ get{ return m_nID; } set{ m_nID = value; } }

        [DataMember]
        public int ParentID { get { return m_nParentID; } set { m_nParentID = value; } }

        /// <summary>
        /// The empty setter lets the serializer write the member while the getter keeps returning
        /// Machine.
        /// </summary>
        [DataMember]
        public PredatorDataType DataType { get { return PredatorDataType.Machine; } set { ;} }

        [DataMember]
        public string Name{ get{ return (m_sName != null) ? m_sName : String.Empty; } set{ m_sName = String.IsNullOrEmpty(value) ? String.Empty : value.Trim();} }

        [DataMember]
        public string Number{ get{ return (m_sNumber != null) ? m_sNumber : String.Empty; } set{ m_sNumber = String.IsNullOrEmpty(value) ? String.Empty : value.Trim(); } }

        [DataMember]
        public int CycleEndTimeout { get { return m_nCycleEndTimeout; } set { m_nCycleEndTimeout = value; } }

        #endregion

        #region Methods
        public override string ToString()
        {
            // Example: Number "M7" with Name "Lathe" gives "M7 - Lathe"; with an empty Name it
            // gives just "M7".
            if(!this.Name.Equals(String.Empty))
                return Number + " - " + Name;            
            else
                return Number;
        }

        /// <summary>
        /// Uses the culture-sensitive string comparison of the two display texts. Any argument that
        /// is not a CMachineWDC, including null, throws ArgumentException.
        /// </summary>
        public int CompareTo(Object p_o)
        {
            if (p_o is CMachineWDC)
            {
                CMachineWDC oMachine = p_o as CMachineWDC;
                return this.ToString().CompareTo(oMachine.ToString());
            }
            else
                throw new ArgumentException(String.Format("Object is not {0}", typeof(CMachineWDC).Name));
        }
        #endregion
    }
}
