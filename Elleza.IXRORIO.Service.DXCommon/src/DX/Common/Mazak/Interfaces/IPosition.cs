/*
 * A position held as a double together with its unit.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IPosition
    {
        double Data {get;set;}

        MazakPositionUnit Unit {get;set;}
    }
}
