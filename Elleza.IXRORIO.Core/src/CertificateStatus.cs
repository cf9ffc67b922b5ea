/*
 * None is 0, so an unset certificate status reads as None.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CertificateStatus
    {
        None=0,

        Trusted=1,

        Rejected=2,
    }
}
