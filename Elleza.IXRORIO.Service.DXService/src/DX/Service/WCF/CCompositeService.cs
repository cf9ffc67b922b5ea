/*
 * WCF endpoint for the command tree. Each operation forwards straight to SCommunicationManager by
 * GUID string, adds no checks of its own, and sends exception details to clients in faults.
 */
using System.ServiceModel;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Common.WCF.ServiceContracts;
using Elleza.DX.Service.Communication;

namespace Elleza.DX.Service.WCF
{
    /// <summary>
    /// Starts, stops and reports the machine commands through SCommunicationManager.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class CCompositeService : IComposite
    {
        public void Start(string p_sGuid)
        {
            SCommunicationManager.Start(p_sGuid);
        }

        public void Stop(string p_sGuid)
        {
            SCommunicationManager.Stop(p_sGuid);
        }

        public void StartAll()
        {
            SCommunicationManager.StartAll();
        }

        public void StopAll()
        {
            SCommunicationManager.StopAll();
        }

        public CStringDictionaryWDC[] GetAllCommandStatuses()
        {
            // The manager's list is turned into an array for the service contract.
            return SCommunicationManager.GetAllStatuses().ToArray();
        }

        public void StopStart(string p_sGuid)
        {
            // Stop runs before Start so the same command is restarted; if Stop throws, Start is
            // never reached.
            SCommunicationManager.Stop(p_sGuid);
            SCommunicationManager.Start(p_sGuid);
        }
    }
}
