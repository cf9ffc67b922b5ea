/*
 * One tool offset entry: its measurement kind, its offset type, and its position.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IToolOffsetData
    {
        MazakToolOffsetMeasurement Measurement {get;set;}

        MazakToolOffsetType Type {get;set;}

        MazakPosition Position {get;set;}
    }
}
