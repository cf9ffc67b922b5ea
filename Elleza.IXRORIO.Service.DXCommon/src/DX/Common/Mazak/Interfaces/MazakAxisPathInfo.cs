/*
 * Holds a path string and a feed rate as settable properties.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public class MazakAxisPathInfo : IAxisPathInfo
    {
        public string Path { get; set; }
        public double FeedRate { get; set; }
    }
}
