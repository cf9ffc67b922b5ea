
/*
 * OEE grid columns numbered 1 to 5, with ResourceKey strings equal to their names. None (0) has no
 * key.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RTVOEEColumns
    {
        None = 0,
        [ResourceKey("Equipment")]
        Equipment = 1,
        [ResourceKey("Availability")]
        Availability = 2,
        [ResourceKey("Performance")]
        Performance = 3,
        [ResourceKey("Quality")]
        Quality = 4,
        [ResourceKey("OEE")]
        OEE = 5,
    }
}
