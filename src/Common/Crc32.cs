namespace Brimerel.MIP.Platform.Common
{
    public static class Crc32
    {
        /// <summary>
        /// The CRC-32 (IEEE 802.3) checksum of the bytes.
        /// </summary>
        public static uint Compute(byte[] bytes)
        {
            return System.IO.Hashing.Crc32.HashToUInt32(bytes);
        }
    }
}
