/*
 * One spindle's number, path and type, with its speed, load and temperature held as doubles.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface ISpindleInfo
    {
        int Number {get;set;}

        string Path {get;set;}

        MazakSpindleType Type {get;set;}

        double RotationSpeed {get;set;}

        double Load {get;set;}

        double Temperature { get; set; }
    }
}
