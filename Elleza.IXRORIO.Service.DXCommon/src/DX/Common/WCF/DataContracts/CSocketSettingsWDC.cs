/*
 * Carries a host and port as a WCF data contract, with Host never null. Copy overwrites both
 * values from another instance. HasChanged returns true when either the port or the host differs,
 * and both methods throw on a null argument.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{
    [DataContract()]
    public class CSocketSettingsWDC
    {
        #region Class Members

        public string m_sHost;
        public int m_nPort;
        #endregion

        #region Properties
        [DataMember]
        public string Host
        {
            get { return (m_sHost != null) ? m_sHost : String.Empty; }
            set { m_sHost = String.IsNullOrEmpty(value) ? String.Empty : value;}
        }
        [DataMember]
        public int Port
        {
            get { return m_nPort; }
            set { m_nPort = value; }
        }
        #endregion

        #region Methods
        public void Copy(CSocketSettingsWDC p_oSocketSettings)
        {
            this.Port = p_oSocketSettings.Port;
            this.Host = p_oSocketSettings.Host;
        }

        public bool HasChanged(CSocketSettingsWDC p_oSocketSettings)
        {
            if (this.Port != p_oSocketSettings.Port)
                return true;

            // The host is compared exactly, so "Plc1" against "plc1" counts as changed.
            if(!this.Host.Equals(p_oSocketSettings.Host))
                return true;

            return false;
        }
        #endregion
    }
}
