/*
 * Abstract base for dump records holding XML as compressed bytes beside a user SID, signature
 * bytes and a public key; GetXmlString turns the bytes back into text through CompressionMethods.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using Brimerel.MIP.Platform.Common;

    public abstract class DataDumpBase : Entity, ISignedXmlData
    {
        public byte[] CompressedXml { get; set; }

        public string UserSid { get; set; }

        public byte[] UserSignature { get; set; }

        public string PublicKey { get; set; }

        public string GetXmlString()
        {
            return CompressionMethods.ParseStringFromCompressedBytes(CompressedXml);
        }
    }
}
