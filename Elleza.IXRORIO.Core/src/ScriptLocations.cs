/*
 * Two script locations numbered from 1, so the default value 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ScriptLocations
    {
        Isolated = 1,
        Shared = 2
    }
}
