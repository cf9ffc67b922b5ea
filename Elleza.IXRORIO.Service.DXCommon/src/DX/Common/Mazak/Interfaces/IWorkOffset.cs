/*
 * One work offset value for a single axis: its type, number, name and path, with the value held as
 * a decimal.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IWorkOffset
    {
        MazakWorkOffsetType Type {get;set;}

        int Number {get;set;}

        string Name {get;set;}

        string Path {get;set;}

        string Axis {get;set;}

        decimal Value { get; set; }
    }
}
