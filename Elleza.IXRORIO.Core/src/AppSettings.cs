/*
 * Implicit values: None is 0 and ODIUseMultipleDXServicesData is 1.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AppSettings
    {
        None,
        ODIUseMultipleDXServicesData
    }
}
