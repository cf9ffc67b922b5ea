using Elleza.DX.Common;

namespace Elleza.IXRORIO.Service.DXService.Communication
{
    /// <summary>
    /// Treats DCI and Vericut (the items a DCI source reads) as the same provider, in either
    /// order; all other kinds still need an exact match.
    /// </summary>
    class DCIProviderComparer : DefaultProviderComparer
    {
        public override bool Equals(object x, object y)
        {
            VPLCCommunicationProvider? prov1 = x as VPLCCommunicationProvider?;
            VPLCCommunicationProvider? prov2 = y as VPLCCommunicationProvider?;



            // A non-provider argument becomes null, which never equals DCI or Vericut.
            return base.Equals(prov1, prov2) || 
                   ((prov1 == VPLCCommunicationProvider.DCI || prov1 == VPLCCommunicationProvider.Vericut) && 
                    (prov2 == VPLCCommunicationProvider.DCI || prov2 == VPLCCommunicationProvider.Vericut));
        }

        public override int GetHashCode(object obj)
        {
            // Vericut hashes as DCI, since Equals counts the two as one provider.
            return base.GetHashCode(obj is VPLCCommunicationProvider.Vericut ? VPLCCommunicationProvider.DCI : obj);
        }
    }
}
