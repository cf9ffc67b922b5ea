using System;
using System.Linq;
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication
{
    //The purpose of this class is to help with the comparison of data listeners list
    //This is needed because when we publish the event when there are new variable changes, simulation provider and dci provider message with some kind of equality because they share the same data listener
    //and fetch from the data in the same ip and port. Reason - Unity Simulator is running in the same PC and port as the dx service DCI port. 
    class DCIProviderComparer : DefaultProviderComparer
    {
        public override bool Equals(object x, object y)
        {
            var valX = x as Nullable<VPLCCommunicationProvider>;
            var valY = y as Nullable<VPLCCommunicationProvider>;

            // NTDCI and NTDCI_EnterpriseSimulator count as the same provider, since they share one
            // data listener on the same address and port. A null value throws here when the base
            // check fails.
            return base.Equals(valX, valY) || ((valX.Value == VPLCCommunicationProvider.NTDCI || valX.Value == VPLCCommunicationProvider.NTDCI_EnterpriseSimulator)
                    && (valY.Value == VPLCCommunicationProvider.NTDCI || valY.Value == VPLCCommunicationProvider.NTDCI_EnterpriseSimulator));
        }

        public override int GetHashCode(object obj)
        {
            // NTDCI_EnterpriseSimulator hashes as NTDCI, since Equals counts the two as one provider.
            return base.GetHashCode(obj is VPLCCommunicationProvider.NTDCI_EnterpriseSimulator ? VPLCCommunicationProvider.NTDCI : obj);
        }
    }
}
