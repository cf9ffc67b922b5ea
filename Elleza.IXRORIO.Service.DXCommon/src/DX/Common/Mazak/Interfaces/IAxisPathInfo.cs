/*
 * Pairs a path, held as a string, with a feed rate held as a double.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IAxisPathInfo
    {
        string Path {get;set;}

        double FeedRate {get;set;}
    }
}
