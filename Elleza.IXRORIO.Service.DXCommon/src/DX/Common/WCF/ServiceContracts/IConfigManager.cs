/*
 * WCF configuration contract between a client and the data-collection service. It covers fetching
 * and updating layouts, syncing command layouts with or without auto-start, loading and saving
 * custom expressions, and listing the variables each controller protocol offers. It also covers
 * pinging or restarting the service, driving a serial port, reading and writing service settings,
 * adding certificates and asking about REST access. The serial send and close operations take no
 * port name, so they act on port state the service holds from ComPort_OpenPort.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Common.WCF.ServiceContracts
{
    /// <summary>
    /// The known-type attributes let the data contract serializer accept CVPLCGroupWDC,
    /// CVPLCCommandWDC and CMTConnectDefWDC wherever an operation of this contract declares a more
    /// general type; any further subtype sent over the wire needs its own attribute here.
    /// </summary>
    [ServiceContract(Name = "IConfigManager")]
    [ServiceKnownType(typeof(CVPLCGroupWDC))]
    [ServiceKnownType(typeof(CVPLCCommandWDC))]
    [ServiceKnownType(typeof(CMTConnectDefWDC))]
    public interface IConfigManager
    {
        [OperationContract]
        AGroupCompositeWDC GetCompositeLayout();

        [OperationContract]
        void UpdateExpressionLayout(CExpressionWDC p_oCExpressionWDC);

        [OperationContract]
        void SyncCommandLayout();

        [OperationContract]
        void SyncCommandLayoutAndAutoStart();

        [OperationContract]
        List<CExpressionWDC> GetCustomExpressions();

        [OperationContract]
        bool SaveCustomExpressions(List<CExpressionWDC> p_oExpressions);

        [OperationContract]
        List<CVPLCVariable> GetFocasVariables();

        [OperationContract]
        List<CVPLCVariable> GetPCSDBVariables();

        [OperationContract]
        List<CVPLCVariable> GetMTConnectVariables();

        [OperationContract]
        List<CVPLCVariable> GetCaronTMACVariables();

        [OperationContract]
        List<CVPLCVariable> GetSRCVariables();
        
        [OperationContract]
        List<CVPLCVariable> GetSRCEVariables();
        
        [OperationContract]
        List<CVPLCVariable> GetModbusTCPVariables();

        [OperationContract]
        List<CVPLCVariable> GetDataListenerVariables();

        [OperationContract]
        List<CVPLCVariable> GetOPCUAVariables();       

        [OperationContract]
        List<CVPLCVariable> GetDornierVariables();

        [OperationContract]
        List<CVPLCVariable> GetOkumaTHINCVariables();

        [OperationContract]
        List<CVPLCVariable> GetMazakVariables();

        [OperationContract]
        List<CVPLCVariable> GetHeidenhainVariables();

        [OperationContract]
        List<CVPLCVariable> GetSiemensVariables();

        [OperationContract]
        List<CVPLCVariable> GetVericutVariables();

        [OperationContract]
        bool PingService();

        [OperationContract]
        bool RestartService(bool checkStatus);

        #region COM Port
        /// <summary>
        /// Opening reports its outcome as a map of string keys to bools, and the serial settings
        /// use the System.IO.Ports Parity, StopBits and Handshake enums, which cross the wire as
        /// enum values.
        /// </summary>
        [OperationContract]
        Dictionary<string, bool> ComPort_OpenPort(string m_portName, int m_baudRate, int m_dataBits, bool m_lsDtr, bool m_lsRts, System.IO.Ports.Parity m_parity, System.IO.Ports.StopBits m_stopBits, System.IO.Ports.Handshake m_flowControl);

        [OperationContract]
        void ComPort_ClosePort();

        [OperationContract]
        string ComPort_SendData(bool IsHexMode, string DataToSend);

        [OperationContract]
        List<string> ComPort_GetComPortList();

        #endregion
        /// <summary>
        /// Settings travel as string keys and string values both ways, so typed settings must be
        /// encoded as text.
        /// </summary>
        [OperationContract]
        Dictionary<string, string> GetDxServiceSettings();
        [OperationContract]
        void SetDxServiceSettings(Dictionary<string, string> serviceSettings);
        [OperationContract]
        void AddTrustedCertificates(List<System.Security.Cryptography.X509Certificates.X509Certificate2> p_lstTrustedCerts);
        [OperationContract]
        bool HasRESTAccess();
    }
}
