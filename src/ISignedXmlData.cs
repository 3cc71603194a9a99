/*
 * Settable compressed XML bytes together with the user SID, signature bytes and public key.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public interface ISignedXmlData
	{
		byte[] CompressedXml { get; set; }

		string UserSid { get; set; }

		byte[] UserSignature { get; set; }

		string PublicKey { get; set; }
	}
}
