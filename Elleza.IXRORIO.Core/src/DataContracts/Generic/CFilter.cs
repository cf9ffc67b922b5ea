/*
 * Holds a set of named filters tied to one database connection, kept in two separate maps: base
 * filters and detail filters. Each map goes from a filter name to a set of string values, and both
 * are changed through UpdateBase and UpdateDetails. The connection and both maps are never handed
 * out as null, because the property getters fill in empty instances. Copy duplicates every value
 * set, so the copy and the source can be edited separately. Instances sort by connection display
 * name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class CFilter : ISerializedContainer, IBaseContainer, IComparable
    {
        private CConnection m_oConnection = new CConnection();
        private Dictionary<string, HashSet<string>> m_dicBaseFilters = new Dictionary<string, HashSet<string>>();
        private Dictionary<string, HashSet<string>> m_dicDetailFilters = new Dictionary<string, HashSet<string>>();

        #region Construct/Destruct

        public CFilter() { }

        /// <summary>
        /// If the connection is null, or has an ID below 1, or has an empty display name or
        /// connection string, the filter keeps the default empty CConnection. Otherwise it stores a
        /// new CConnection built from the four fields rather than the caller's object.
        /// </summary>
        public CFilter(CConnection p_oConnection)
        {
            if (p_oConnection == null) return;
            if (p_oConnection.ID < 1 || string.IsNullOrEmpty(p_oConnection.DisplayName)
                || string.IsNullOrEmpty(p_oConnection.ConnectionString)) return;

            Connection = new CConnection(p_oConnection.ID, p_oConnection.DisplayName, p_oConnection.ConnectionString, p_oConnection.IsDefault);
        }

        #endregion

        #region Properties

        public CConnection Connection
        {
            get
            {
                // When the field has been set to null, a fresh CConnection is returned but not
                // stored, so changes made to it are lost.
                if (m_oConnection != null) return m_oConnection;
                return new CConnection();
            }
            set { m_oConnection = value; }
        }

        public Dictionary<string, HashSet<string>> BaseFilters
        {
            get
            {
                // Rebuilt here on demand, so setting the property to null just resets it to an
                // empty map.
                if (m_dicBaseFilters == null) m_dicBaseFilters = new Dictionary<string, HashSet<string>>();
                return m_dicBaseFilters;
            }
            set { m_dicBaseFilters = value; }
        }

        public Dictionary<string, HashSet<string>> DetailFilters
        {
            get
            {
                if (m_dicDetailFilters == null) m_dicDetailFilters = new Dictionary<string, HashSet<string>>();
                return m_dicDetailFilters;
            }
            set { m_dicDetailFilters = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determine if sent in Connection file matches what is stored.
        /// </summary>
        /// <param name="p_oConnection"></param>
        /// <returns></returns>
        public bool IsConnectionMatch(CConnection p_oConnection)
        {
            if (p_oConnection == null) return false;
            if (Connection == null) return false;
            // All three fields must match, and the strings are compared ordinally. IsDefault is
            // not compared, so two connections that differ only in that flag still match.
            return p_oConnection.ID == Connection.ID
                && p_oConnection.DisplayName.Equals(Connection.DisplayName)
                && p_oConnection.ConnectionString.Equals(Connection.ConnectionString);
        }

        public void UpdateBase(string p_sFilterName, HashSet<string> p_hsValues)
        {
            updateDictionary(BaseFilters, p_sFilterName, p_hsValues);
        }

        public void UpdateDetails(string p_sFilterName, HashSet<string> p_hsValues)
        {
            updateDictionary(DetailFilters, p_sFilterName, p_hsValues);
        }

        #endregion

        #region Private Methods

        private void updateDictionary(Dictionary<string, HashSet<string>> p_dicToUpdate, string p_sKey, HashSet<string> p_hsValues)
        {
            // Null maps, empty keys and null sets are ignored without error.
            if (p_dicToUpdate == null || string.IsNullOrEmpty(p_sKey) || p_hsValues == null) return;

            if (p_dicToUpdate.ContainsKey(p_sKey))
            {
                HashSet<string> hs = p_dicToUpdate[p_sKey];
                // Without this check, Clear would empty the caller's set before it was copied,
                // leaving the filter empty.
                if (ReferenceEquals(hs, p_hsValues)) return;
                // The existing set is refilled in place rather than replaced, so anyone holding it
                // sees the new values. For example, {"A","B"} updated with {"C"} becomes {"C"} in
                // the same instance.
                hs.Clear();
                foreach (string s in p_hsValues) hs.Add(s);
            }
            else
            {
                // A new key stores the caller's set itself, so later changes the caller makes to
                // that set show up in this filter.
                p_dicToUpdate.Add(p_sKey, p_hsValues);
            }
        }

        #endregion

        #region ISerializedContainer

        public bool IsValid()
        {
            return Connection != null;
        }

        public IBaseContainer Copy()
        {
            CFilter reg = new CFilter();
            if (Connection != null)
                reg.Connection = Connection.Copy() as CConnection;

            if (BaseFilters != null)
            {
                foreach (KeyValuePair<string, HashSet<string>> de in BaseFilters)
                {
                    // The copied sets use the default string comparer, so a custom comparer on a
                    // source set is not carried over.
                    HashSet<string> newHS = new HashSet<string>();
                    foreach (string s in de.Value) newHS.Add(s);
                    reg.BaseFilters.Add(de.Key, newHS);
                }
            }

            if (DetailFilters != null)
            {
                foreach (KeyValuePair<string, HashSet<string>> de in DetailFilters)
                {
                    HashSet<string> newHS = new HashSet<string>();
                    foreach (string s in de.Value) newHS.Add(s);
                    reg.DetailFilters.Add(de.Key, newHS);
                }
            }
            return reg;
        }

        public void Clear()
        {
            Connection.Clear();
            BaseFilters.Clear();
            DetailFilters.Clear();
        }

        public int CompareTo(object obj)
        {
            CFilter reg = obj as CFilter;
            // A null or non-CFilter argument returns 1, which places this filter after it.
            if (reg == null) return 1;
            // This is a culture-sensitive comparison of display names, and a null name sorts
            // before any non-null one.
            return string.Compare(Connection.DisplayName, reg.Connection.DisplayName);
        }
        #endregion
    }
}
