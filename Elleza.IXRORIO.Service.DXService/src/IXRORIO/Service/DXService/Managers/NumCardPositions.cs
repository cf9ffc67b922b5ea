/*
 * Names two card sizes with fixed integer values, 3 and 10.
 */
namespace Elleza.IXRORIO.Service.DXService.Managers
{
    enum NumCardPositions { SmallCard = 3, LargeCard = 10 };
}
