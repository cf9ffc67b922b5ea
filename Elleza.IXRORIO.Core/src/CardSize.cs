/*
 * SmallCard is 1 and LargeCard 2; a default zero is neither size.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSize
    {
        SmallCard = 1,
        LargeCard = 2
    }
}
