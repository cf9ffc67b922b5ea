/*
 * Base for Modbus TCP providers: it holds the connection state, derives IsOpen and IsClosed from
 * it, and declares the connect, read, write and address-flag operations that subclasses implement.
 * Disposal calls the subclass's Close once and ignores any exception it throws.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXCommon.Modbus.Providers
{
    public abstract class AModbusTCPProvider : IModbusTCPProvider, IDisposable
    {
        /// <summary>
        /// Subclasses set these states, and only Opened and Closed are checked by IsOpen and
        /// IsClosed.
        /// </summary>
        public enum VPLCCommunicationState
        {
            NONE,
            Closed,
            Closing,
            Created,
            Faulted,
            Opened,
            Opening
        }

        protected Boolean m_bDisposed;
        protected VPLCCommunicationState m_enumConnectionState;
        
        /// <summary>
        /// The setter is public, so code outside the provider can also change the state that IsOpen
        /// and IsClosed report.
        /// </summary>
        public VPLCCommunicationState ConnectionState
        {
            get
            {
                return m_enumConnectionState;
            }
            set { m_enumConnectionState = value; }
        }
        public Boolean IsOpen 
        { 
            get 
            {
                // In any state other than Opened, including Opening, Faulted, Created and NONE,
                // this is false.
                return this.ConnectionState == AModbusTCPProvider.VPLCCommunicationState.Opened; 
            } 
        }

        public Boolean IsClosed 
        {
            get 
            {
                // NONE, Created and Faulted are not Closed, so a provider in those states reports
                // both IsOpen and IsClosed as false.
                return this.ConnectionState == AModbusTCPProvider.VPLCCommunicationState.Closed;
            }
        }

        public abstract void Close();
        public abstract void Open(String p_sIP, UInt16 p_ushPort, Int32 p_nTimeoutMilliseconds);
        public abstract ICollection<String> PerformReads(ICollection<Data.ModbusTCPFunction> p_lstFunctions);
        public abstract ICollection<String> PerformWrites(ICollection<Data.ModbusTCPFunction> p_lstFunctions);


        public abstract ICollection<String> SetAddressFlag(String p_sAddress);

        public abstract ICollection<String> ClearAddressFlag(String p_sAddress);

        /// <summary>
        /// Each handler receives one function and the shared list of message strings for the
        /// current batch.
        /// </summary>
        protected abstract void ReadDiscreteInput(Data.ModbusTCPFunction p_oFunc, List<String> p_lstMessages);
        protected abstract void ReadHoldingRegister(Data.ModbusTCPFunction p_oFunc, List<String> p_lstMessages);
        protected abstract void ReadInputRegister(Data.ModbusTCPFunction p_oFunc, List<String> p_lstMessages);
        protected abstract void ReadSingleCoil(Data.ModbusTCPFunction p_oFunc, List<String> p_lstMessages);

        protected abstract void WriteSingleCoil(Data.ModbusTCPFunction p_oFunc, List<String> p_lstMessages);       

        protected abstract void WriteRegister(Data.ModbusTCPFunction p_oFunc, List<String> p_lstMessages);


        protected virtual void Dispose(Boolean p_bDisposing)
        {
            // The flag makes repeated Dispose calls no-ops, so Close runs at most once through
            // this path.
            if (m_bDisposed) { return; }
            if (p_bDisposing)
            {
                try
                {
                    // Exceptions from the subclass's Close are swallowed so that disposal always
                    // completes.
                    Close();
                    
                }
                catch { }
            }
            // The flag is set even when p_bDisposing is false, without calling Close.
            m_bDisposed = true;
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
