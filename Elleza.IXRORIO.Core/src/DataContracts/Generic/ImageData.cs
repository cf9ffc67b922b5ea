/*
 * Pairs a WPF bitmap with its name and a checked flag.
 */
using System.Windows.Media.Imaging;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ImageData
    {
        public BitmapImage Img { get; set; }
        public string ImgName { get; set; }
        public bool IsChecked { get; set; }
    }
}
