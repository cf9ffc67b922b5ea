/*
 * Keeps one Modbus TCP provider and opens its connection on demand before each read, write or flag
 * call, absorbing every exception. LoadConnectionSettings must run first: it stores the host and
 * port and swaps in a new EasyModbus-backed provider, closing and disposing any previous one. Each
 * operation calls Open, which connects with a 15-second timeout, and then forwards to the provider
 * only if it reports the connection open. Dispose closes and releases the provider once.
 */
using log4net;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Data;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Providers;
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXCommon.Modbus
{
    public class ModbusTCPBroker : IDisposable
    {
        /// <summary>
        /// Passed to the provider on every Open as its timeout.
        /// </summary>
        private static readonly int TIMEOUT_MILLISECONDS = 15000;

        private string m_sHost;
        private UInt16 m_ushPort;
        protected Boolean m_bDisposed;
        protected AModbusTCPProvider m_oProvider;
        /// <summary>
        /// With no provider yet this reports false, and IsClosed reports true.
        /// </summary>
        public Boolean IsOpen
        {
            get
            {
                if (m_oProvider == null) { return false; }
                return m_oProvider.IsOpen;
            }
        }

        public Boolean IsClosed
        {
            get
            {
                if (m_oProvider == null) { return true; }
                return m_oProvider.IsClosed;
            }
        }

        public ModbusTCPBroker()
        {
            m_sHost = String.Empty;
            m_ushPort = 0;
            m_bDisposed = false;
        }

        public void Close()
        {
            try
            {
                // Close is attempted in any state other than Closed, for example Faulted or
                // Opening.
                if (m_oProvider != null && !m_oProvider.IsClosed)
                {
                    m_oProvider?.Close();
                }
            }
            catch { }
        }

        public void Open()
        {
            try
            {
                // Reconnects only when the provider is not already open, so repeated operations
                // reuse one connection.
                if (!m_oProvider.IsOpen)
                {
                    m_oProvider.Open(m_sHost, m_ushPort, ModbusTCPBroker.TIMEOUT_MILLISECONDS);
                }
            }
            catch (Exception) { m_oProvider.Close(); }
        }

        /// <summary>
        /// Returns the provider's strings, or null when the connection could not be opened or any
        /// exception occurred.
        /// </summary>
        public ICollection<String> PerformReads(ICollection<ModbusTCPFunction> p_lstFunctions)
        {
            ICollection<String> result = null;
            try
            {
                this.Open();
                if (this.m_oProvider.IsOpen)
                {
                    result = this.m_oProvider.PerformReads(p_lstFunctions);
                }
            }
            catch{ }
            return result;
        }

        public ICollection<String> PerformWrites(ICollection<ModbusTCPFunction> p_lstFunctions)
        {
            ICollection<String> result = null;
            try
            {
                this.Open();
                if (this.m_oProvider.IsOpen)
                {
                    result = this.m_oProvider.PerformWrites(p_lstFunctions);
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Any collection the provider returns for the flag change is discarded here.
        /// </summary>
        public void ClearAddressFlag(String p_sAddress)
        {
            try
            {
                this.Open();
                if (this.m_oProvider.IsOpen)
                {
                    this.m_oProvider.ClearAddressFlag(p_sAddress);
                }
            }
            catch { }
        }

        public void SetAddressFlag(String p_sAddress)
        {
            try
            {
                this.Open();
                if (this.m_oProvider.IsOpen)
                {
                    this.m_oProvider.SetAddressFlag(p_sAddress);
                }
            }
            catch { }
        }

        /// <summary>
        /// Loads the connection settings.
        /// </summary>
        /// <param name="p_sHost">The host.</param>
        /// <param name="p_sPort">The port.</param>
        public void LoadConnectionSettings(String p_sHost, String p_sPort)
        {
            m_sHost = p_sHost;
            // If the text is not a valid UInt16, the port becomes 0; for example "70000" overflows
            // and gives 0.
            UInt16.TryParse(p_sPort, out m_ushPort);
                
            // The old provider is closed and disposed before being replaced, so only one
            // connection is held at a time.
            if (m_oProvider != null)
            {
                m_oProvider.Close();
                m_oProvider.Dispose();
                m_oProvider = null;
            }
            m_oProvider = new ModbusTCPProviderEasyModbus();

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool p_bDisposing)
        {
            // A second Dispose call does nothing.
            if (m_bDisposed) { return; }

            if (p_bDisposing)
            {
                try
                {
                    // Close runs before the provider's own Dispose, and a failure in either is
                    // ignored.
                    this.Close();
                    this.m_oProvider.Dispose();
                    this.m_oProvider = null;
                }
                catch { }
            }
            m_bDisposed = true;
        }
    }
}
