/*
 * Do_Not_Include's ResourceKey drops the underscores; None is the zero default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AverageTypes
    {
        None = 0,

        Include = 1,

        [ResourceKey("DoNotInclude")]
        Do_Not_Include = 2
    }
}
