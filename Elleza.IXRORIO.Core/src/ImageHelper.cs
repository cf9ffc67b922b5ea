/*
 * Decodes an image byte array into a WPF BitmapImage.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace Elleza.IXRORIO.Core
{
    public class ImageHelper
    {
        public static BitmapImage ToImage(byte[] p_byArray)
        {
            using (var ms = new MemoryStream(p_byArray))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the bitmap stays usable after
                // the using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                return image;
            }
        }
    }
}
