using System.IO;

namespace Elleza.IXRORIO.Service.DXService.WCF
{
    public static class StreamUtil
    {
        /// <summary>
        /// Writes the stream, from where it stands to its end, into the file, replacing the file.
        /// </summary>
        public static void WriteStreamToFile(this Stream p_oStream, string p_sPath)
        {
            using (var oFile = File.Create(p_sPath))
            {
                p_oStream.CopyTo(oFile);
            }
        }
    }
}
