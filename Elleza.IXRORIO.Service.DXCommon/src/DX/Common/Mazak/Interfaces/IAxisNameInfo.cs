/*
 * Names an axis and the path it belongs to, both held as strings.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IAxisNameInfo
    {
        string Name {get;set;}

        string Path { get; set; }
    }
}
