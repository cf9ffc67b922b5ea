/*
 * General and specific status kinds numbered from 1, leaving 0 unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum StatusTypes
    {
        GeneralStatus = 1,
        SpecificStatus = 2
    }
}
