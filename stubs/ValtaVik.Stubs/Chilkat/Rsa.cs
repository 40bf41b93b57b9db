// Stand-in for Chilkat's Rsa, PrivateKey and PublicKey (outside code that no registry serves),
// written from their caller CRM Support.GenerateRsaKeys: generate a key pair with .NET's RSA,
// export it as XML, and save the private key as PKCS#1 PEM ("RSA PRIVATE KEY") and the public
// key as OpenSSL PEM ("PUBLIC KEY"). The PEM encoding is BouncyCastle's (served with MimeKit).
using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Chilkat
{
    public class Rsa
    {
        public string LastErrorText = "";
        private RSAParameters? key;

        /// <summary>No licence is needed: every code unlocks.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            return true;
        }

        public bool GenerateKey(int numBits)
        {
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(numBits))
                {
                    rsa.PersistKeyInCsp = false;
                    key = rsa.ExportParameters(true);
                }
                return true;
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                return false;
            }
        }

        /// <summary>The private key as .NET's RSAKeyValue XML; null before GenerateKey.</summary>
        public string ExportPrivateKey() { return Export(true); }

        /// <summary>The public key as .NET's RSAKeyValue XML; null before GenerateKey.</summary>
        public string ExportPublicKey() { return Export(false); }

        private string Export(bool includePrivate)
        {
            if (key == null)
            {
                LastErrorText = "No key generated";
                return null;
            }
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.PersistKeyInCsp = false;
                rsa.ImportParameters(key.Value);
                return rsa.ToXmlString(includePrivate);
            }
        }

        internal static RSAParameters? FromXml(string xml, bool includePrivate, ref string error)
        {
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.PersistKeyInCsp = false;
                    rsa.FromXmlString(xml);
                    return rsa.ExportParameters(includePrivate);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }

        internal static bool SavePem(object pemObject, string path, ref string error)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(path, false))
                {
                    PemWriter pem = new PemWriter(writer);
                    pem.WriteObject(pemObject);
                }
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }
    }

    public class PrivateKey
    {
        public string LastErrorText = "";
        private RSAParameters? key;

        /// <summary>Loads a private key from .NET's RSAKeyValue XML.</summary>
        public bool LoadXml(string xml)
        {
            key = Rsa.FromXml(xml, true, ref LastErrorText);
            return key != null;
        }

        /// <summary>Writes the key as PKCS#1 PEM ("-----BEGIN RSA PRIVATE KEY-----").</summary>
        public bool SaveRsaPemFile(string path)
        {
            if (key == null)
            {
                LastErrorText = "No key loaded";
                return false;
            }
            AsymmetricCipherKeyPair pair = DotNetUtilities.GetRsaKeyPair(key.Value);
            return Rsa.SavePem(pair.Private, path, ref LastErrorText);
        }
    }

    public class PublicKey
    {
        public string LastErrorText = "";
        private RSAParameters? key;

        /// <summary>Loads a public key from .NET's RSAKeyValue XML.</summary>
        public bool LoadXml(string xml)
        {
            key = Rsa.FromXml(xml, false, ref LastErrorText);
            return key != null;
        }

        /// <summary>Writes the key as OpenSSL PEM ("-----BEGIN PUBLIC KEY-----", SubjectPublicKeyInfo).</summary>
        public bool SaveOpenSslPemFile(string path)
        {
            if (key == null)
            {
                LastErrorText = "No key loaded";
                return false;
            }
            return Rsa.SavePem(DotNetUtilities.GetRsaPublicKey(key.Value), path, ref LastErrorText);
        }
    }
}
