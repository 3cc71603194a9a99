using System.IO;
using System.IO.Compression;
using System.Text;

namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// Gzip compression of streams and of UTF-8 text.
    /// </summary>
    public static class CompressionMethods
    {
        /// <summary>
        /// Compresses the whole stream, from its start, into gzip bytes.
        /// </summary>
        public static byte[] CompressStream(Stream stream)
        {
            stream.Position = 0;
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress, true))
                {
                    stream.CopyTo(gzip);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Decompresses gzip bytes into UTF-8 text. A leading byte-order mark stays in the string
        /// as its first character.
        /// </summary>
        public static string ParseStringFromCompressedBytes(byte[] compressedBytes)
        {
            using (var input = new GZipStream(new MemoryStream(compressedBytes), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return new UTF8Encoding(false).GetString(output.ToArray());
            }
        }
    }
}
