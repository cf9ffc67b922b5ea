/*
 * Adds feed, load and absolute and machine positions to the axis name and path; each position is a
 * value with its unit.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IAxisPositions : IAxisNameInfo
    {
        double Feed {get;set;}

        double Load {get;set;}

        IPosition AbsolutePosition {get;set;}

        IPosition MachinePosition {get;set;}
    }
}
