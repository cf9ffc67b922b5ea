namespace Elleza.DX.Common.WCF.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// DataContract for CGroup
    /// </summary>
    [DataContract]
    public class CGroupWDC : IPredatorDataComposite, IComparable
    {
        /// <summary>
        /// Only the [DataMember] properties are serialized; these public fields can also be written
        /// directly, bypassing the trimming in the setters.
        /// </summary>
        public int m_nID;
        public int m_nParentID;
        public PredatorDataType m_enumType;
        public string m_sName;
        public string m_sNumber;

        /// <summary>
        /// Get the GroupID
        /// </summary>
        [DataMember]
        public int ID
        {
            get
            {
                return m_nID;
            }
            set
            {
                m_nID = value;
            }
        }

        /// <summary>
        /// Get the parent GroupID
        /// </summary>
        [DataMember]
        public int ParentID
        {
            get
            {
                return m_nParentID;
            }
            set
            {
                m_nParentID = value;
            }
        }

        /// <summary>
        /// Get the DataType
        /// </summary>
        [DataMember]
        public PredatorDataType DataType
        {
            get
            {
                // Fixed for this type; m_enumType is not consulted.
                return PredatorDataType.Group;
            }

            set
            {
            } // Need to have set otherwise line formatter will fail.
        }

        /// <summary>
        /// Get the Name
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                // m_sName is public and can still be null when assigned directly.
                if (m_sName == null)
                {
                    return string.Empty;
                }

                return m_sName;
            }

            set
            {
                // Null or empty becomes empty; other values are trimmed, so "  " also ends up
                // empty.
                m_sName = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
            }
        }

        /// <summary>
        /// Get the Number
        /// </summary>
        [DataMember]
        public string Number
        {
            get
            {
                if (m_sNumber == null)
                {
                    return string.Empty;
                }

                return m_sNumber;
            }

            set
            {
                m_sNumber = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
            }
        }


        /// <summary>
        /// Display this Group
        /// </summary>
        /// <returns>Group as string</returns>
        public override string ToString()
        {
            // Number "3" with Name "Admin" gives "3 - Admin"; an empty Name gives just "3".
            if (!this.Name.Equals(string.Empty))
            {
                return this.Number + " - " + this.Name;
            }

            return this.Number;
        }

        /// <summary>
        /// Compare this Group with another Group
        /// </summary>
        /// <param name="p_o">Group to compare with</param>
        /// <returns>  1 if name precedes the other
        ///            0 if names are same
        ///           -1 if other precedes name </returns>
        public int CompareTo(object p_o)
        {
            // A null argument fails this test and throws as well.
            if (p_o is CGroupWDC)
            {
                CGroupWDC oGroup = p_o as CGroupWDC;
                // This is a culture-sensitive text comparison led by Number, so "10 - B" sorts
                // before "9 - A".
                return this.ToString().CompareTo(oGroup.ToString());
            }
            
            throw new ArgumentException(string.Format("Object is not {0}", typeof(CGroupWDC).Name));
        }
    }
}
