using System.IO;
using CRM;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;

namespace Tests.Crm
{
	public class SupportTests
	{
		// GenerateRsaKeys gives a PKCS#1 private key and an OpenSSL public key of one pair.
		[Fact]
		public void GenerateRsaKeys_GivesMatchingPemPair()
		{
			string publicKey = null, privateKey = null;
			Assert.True(Support.GenerateRsaKeys(1024, ref publicKey, ref privateKey));

			Assert.StartsWith("-----BEGIN RSA PRIVATE KEY-----", privateKey);
			Assert.StartsWith("-----BEGIN PUBLIC KEY-----", publicKey);
			AsymmetricKeyParameter priv = ((AsymmetricCipherKeyPair)new PemReader(new StringReader(privateKey)).ReadObject()).Private;
			RsaKeyParameters pub = (RsaKeyParameters)new PemReader(new StringReader(publicKey)).ReadObject();
			Assert.Equal(1024, pub.Modulus.BitLength);

			byte[] data = { 1, 2, 3 };
			ISigner signer = SignerUtilities.GetSigner("SHA256withRSA");
			signer.Init(true, priv);
			signer.BlockUpdate(data, 0, data.Length);
			byte[] signature = signer.GenerateSignature();
			signer.Init(false, pub);
			signer.BlockUpdate(data, 0, data.Length);
			Assert.True(signer.VerifySignature(signature));
		}
	}
}
