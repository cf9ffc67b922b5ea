/*
 * Matches objects as VPLCCommunicationProvider values, equal only when both are providers with the
 * same value; both methods are virtual and can be overridden.
 */
using Elleza.DX.Common;
using System.Collections;

namespace Elleza.IXRORIO.Service.DXService.Communication
{
    class DefaultProviderComparer : IEqualityComparer
    {
        public virtual bool Equals(object x, object y)
        {
            VPLCCommunicationProvider? prov1 = x as VPLCCommunicationProvider?;
            VPLCCommunicationProvider? prov2 = y as VPLCCommunicationProvider?;


            // A non-provider or null argument becomes an empty nullable, so it never equals
            // anything, not even another non-provider.
            return prov1.HasValue && prov2.HasValue && prov1.Value == prov2.Value;
        }

        public virtual int GetHashCode(object obj)
        {
            return obj.GetHashCode();
        }
    }
}
