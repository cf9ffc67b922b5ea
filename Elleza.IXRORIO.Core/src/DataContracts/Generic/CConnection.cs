/*
 * Describes one named connection: an ID, a display name, a connection string and a default flag,
 * with copy, clear, validity and comparison helpers. The two string getters never return null, so
 * IsValid, ToString and CompareTo always work on non-null text.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class CConnection : ISerializedContainer
    {
        #region Members

        private int m_nID;
        private string m_sDisplayName = string.Empty;
        private string m_sConnectionString = string.Empty;
        private Boolean m_bIsDefault;

        public int ID
        {
            set { m_nID = value; }
            get { return m_nID; }
        }

        public string DisplayName
        {
            set { m_sDisplayName = value; }
            // A null or empty backing value reads back as string.Empty. For example, after
            // DisplayName = null, reading DisplayName gives "".
            get
            {
                if (!string.IsNullOrEmpty(m_sDisplayName))
                    return m_sDisplayName;
                return string.Empty;
            }
        }

        public string ConnectionString
        {
            set { m_sConnectionString = value; }
            get
            {
                if (!string.IsNullOrEmpty(m_sConnectionString))
                    return m_sConnectionString;
                return string.Empty;
            }
        }

        public Boolean IsDefault
        {
            set { m_bIsDefault = value; }
            get { return m_bIsDefault; }
        }

        #endregion Members

        #region Constructors

        public CConnection()
        {
        }

        public CConnection(int p_nID, string p_sDisplayName, string p_sConnectionString, Boolean p_bIsDefault)
        {
            ID = p_nID;
            DisplayName = p_sDisplayName;
            ConnectionString = p_sConnectionString;
            IsDefault = p_bIsDefault;
        }

        #endregion Constructors

        public override string ToString()
        {
            return DisplayName;
        }

        public Boolean IsValid()
        {
            // Both strings must be non-empty. ID and IsDefault play no part, so a connection with
            // ID 0 can still be valid.
            return !string.IsNullOrEmpty(DisplayName) && !string.IsNullOrEmpty(ConnectionString);
        }

        #region IBaseContainer Members

        /// <summary>
        /// Builds a separate CConnection from the four property values. Sharing the string
        /// references is harmless because strings are immutable.
        /// </summary>
        public IBaseContainer Copy()
        {
            return new CConnection
            {
                ID = ID,
                DisplayName = DisplayName,
                ConnectionString = ConnectionString,
                IsDefault = IsDefault
            };
        }

        public void Clear()
        {
            ID = 0;
            DisplayName = string.Empty;
            ConnectionString = string.Empty;
            IsDefault = false;
        }

        /// <summary>
        /// Orders connections by DisplayName alone, using culture-sensitive string.Compare. A null
        /// obj throws NullReferenceException when DisplayName is read, and an object of another
        /// type throws InvalidCastException at the cast.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            var l_oConn = (CConnection) obj;
            return string.Compare(DisplayName, l_oConn.DisplayName);
        }

        #endregion IBaseContainer Members
    }
}
