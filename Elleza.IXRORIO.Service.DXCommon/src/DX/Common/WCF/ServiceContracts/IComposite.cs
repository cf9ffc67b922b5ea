/*
 * Declares a service contract that starts, stops or restarts one command by GUID string, or starts
 * and stops all of them, and returns every command's status.
 */
using Elleza.DX.Common.WCF.DataContracts;
using System.ServiceModel;

namespace Elleza.DX.Common.WCF.ServiceContracts
{
    [ServiceContract(Name = "IComposite")]
    public interface IComposite
    {
        [OperationContract(IsOneWay = true)]
        void Start(string p_sGuid);

        [OperationContract(IsOneWay = true)]
        void Stop(string p_sGuid);

        [OperationContract(IsOneWay = true)]
        void StartAll();

        [OperationContract(IsOneWay = true)]
        void StopAll();

        /// <summary>
        /// This is the only two-way operation. The others are one-way, so their callers get no
        /// reply or fault back.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        CStringDictionaryWDC[] GetAllCommandStatuses();

        [OperationContract(IsOneWay = true)]
        void StopStart(string p_sGuid);
    }
}
