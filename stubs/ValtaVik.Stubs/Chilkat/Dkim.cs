// Stand-in for Chilkat's Dkim (outside code that no registry serves), written from its callers in
// CRM Mailbox.SendEmail: loads a PEM private key and adds a DKIM-Signature (MimeKit's DkimSigner,
// relaxed/relaxed, rsa-sha256) and a DomainKey-Signature (RFC 4870, rsa-sha1, simple, written here
// with .NET's RSA) to the MIME bytes of a mail. Failures return null/false with LastErrorText.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MimeKit;
using MimeKit.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Chilkat
{
    public class Dkim
    {
        public string LastErrorText = "";
        public string DkimDomain = "";
        public string DkimSelector = "";
        public string DomainKeyDomain = "";
        public string DomainKeySelector = "";

        private AsymmetricKeyParameter dkimKey;
        private AsymmetricKeyParameter domainKey;

        // Headers the DKIM signature covers (those a mail has).
        private static readonly HeaderId[] signedHeaders = new HeaderId[] { HeaderId.From, HeaderId.Sender, HeaderId.ReplyTo, HeaderId.To, HeaderId.Cc, HeaderId.Subject, HeaderId.Date, HeaderId.MessageId, HeaderId.MimeVersion, HeaderId.ContentType };

        /// <summary>No licence is needed: every code unlocks.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            return true;
        }

        /// <summary>Loads the DKIM private key from its PEM text (password for an encrypted key, else "").</summary>
        public bool LoadDkimPk(string privateKey, string password)
        {
            dkimKey = LoadKey(privateKey, password);
            return dkimKey != null;
        }

        public bool LoadDomainKeyPk(string privateKey, string password)
        {
            domainKey = LoadKey(privateKey, password);
            return domainKey != null;
        }

        /// <summary>The MIME bytes with a DKIM-Signature header added on top; null on failure.</summary>
        public byte[] AddDkimSignature(byte[] mimeIn)
        {
            try
            {
                if (dkimKey == null) throw new InvalidOperationException("No DKIM private key loaded");
                MimeMessage message;
                using (MemoryStream input = new MemoryStream(mimeIn)) message = MimeMessage.Load(input);

                DkimSigner signer = new DkimSigner(dkimKey, DkimDomain, DkimSelector, DkimSignatureAlgorithm.RsaSha256);
                signer.HeaderCanonicalizationAlgorithm = DkimCanonicalizationAlgorithm.Relaxed;
                signer.BodyCanonicalizationAlgorithm = DkimCanonicalizationAlgorithm.Relaxed;

                FormatOptions options = FormatOptions.Default.Clone();
                options.NewLineFormat = NewLineFormat.Dos;
                signer.Sign(options, message, signedHeaders);

                using (MemoryStream output = new MemoryStream())
                {
                    message.WriteTo(options, output);
                    return output.ToArray();
                }
            }
            catch (Exception e)
            {
                LastErrorText = "DKIM: " + e.Message;
                return null;
            }
        }

        /// <summary>
        /// The MIME bytes with a DomainKey-Signature header added on top (a=rsa-sha1; c=simple;
        /// q=dns; no h= tag, so every header below it is signed). The signed data are the header
        /// lines as they are, then CRLF, then the body without its trailing empty lines.
        /// </summary>
        public byte[] AddDomainKeySignature(byte[] mimeIn)
        {
            try
            {
                if (domainKey == null) throw new InvalidOperationException("No DomainKey private key loaded");
                if (mimeIn == null) throw new ArgumentNullException("mimeIn");

                string mime = Encoding.GetEncoding("iso-8859-1").GetString(mimeIn);
                int split = mime.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                string headers = split >= 0 ? mime.Substring(0, split + 2) : mime;
                string body = split >= 0 ? mime.Substring(split + 4) : "";
                while (body.EndsWith("\r\n\r\n", StringComparison.Ordinal)) body = body.Substring(0, body.Length - 2);
                if (body == "\r\n") body = "";

                byte[] signedData = Encoding.GetEncoding("iso-8859-1").GetBytes(headers + "\r\n" + body);
                byte[] signature;
                using (RSA rsa = RSA.Create())
                {
                    rsa.ImportParameters(DotNetUtilities.ToRSAParameters((RsaPrivateCrtKeyParameters)domainKey));
                    signature = rsa.SignData(signedData, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                }

                string b = Convert.ToBase64String(signature);
                StringBuilder header = new StringBuilder();
                header.Append("DomainKey-Signature: a=rsa-sha1; c=simple; d=" + DomainKeyDomain + "; s=" + DomainKeySelector + "; q=dns;\r\n\tb=");
                for (int i = 0; i < b.Length; i += 72)
                {
                    if (i > 0) header.Append("\r\n\t");
                    header.Append(b.Substring(i, Math.Min(72, b.Length - i)));
                }
                header.Append("\r\n");

                byte[] headerBytes = Encoding.ASCII.GetBytes(header.ToString());
                byte[] result = new byte[headerBytes.Length + mimeIn.Length];
                Buffer.BlockCopy(headerBytes, 0, result, 0, headerBytes.Length);
                Buffer.BlockCopy(mimeIn, 0, result, headerBytes.Length, mimeIn.Length);
                return result;
            }
            catch (Exception e)
            {
                LastErrorText = "DomainKey: " + e.Message;
                return null;
            }
        }

        private AsymmetricKeyParameter LoadKey(string pem, string password)
        {
            try
            {
                if (string.IsNullOrEmpty(pem)) throw new ArgumentException("The private key is empty");
                PemReader reader = new PemReader(new StringReader(pem), string.IsNullOrEmpty(password) ? null : new Password(password));
                object read = reader.ReadObject();
                AsymmetricKeyParameter key = read is AsymmetricCipherKeyPair ? ((AsymmetricCipherKeyPair)read).Private : read as AsymmetricKeyParameter;
                if (!(key is RsaPrivateCrtKeyParameters)) throw new ArgumentException("Not an RSA private key in PEM form");
                LastErrorText = "";
                return key;
            }
            catch (Exception e)
            {
                LastErrorText = "Loading the private key: " + e.Message;
                return null;
            }
        }

        private class Password : IPasswordFinder
        {
            private readonly string password;
            public Password(string password) { this.password = password; }
            public char[] GetPassword() { return password.ToCharArray(); }
        }
    }
}
