/*
 * Static helpers for changing text case, converting between a Hashtable and one-level XML, and
 * generating RSA key pairs. HashtableToXml and XmlToHashtable roughly reverse each other: each
 * entry becomes <key>value</key>, and parsing reads back only the first level of tags.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;

namespace CRM
{
	public static class Support
	{
		public static string StringToStartCase(string s)
		{
			// Lowercases the whole string first, then uppercases index 0 and each character after
			// a space or tab. For example, "hELLO wORLD" becomes "Hello World", and an empty
			// string comes back empty.
			s = s.ToLower();
			for (int i = 0; i <= s.Length - 1; i++) {
				if (i > 0 && (s[i - 1] == ' ' || s[i - 1] == '\t') || i == 0) {
					string ss = s[i].ToString().ToUpper();
					s = s.Remove(i, 1);
					s = s.Insert(i, ss);
				}
			}
			return s;
		}
		
		public static string HashtableToXml(Hashtable hash)
		{
			// A null table gives null and an empty table gives "". Entries appear in the
			// Hashtable's own enumeration order.
			string ret = null;
			if (hash != null) {
				ret = "";
				foreach (DictionaryEntry entry in hash) {
					ret += "<" + entry.Key + ">" + entry.Value + "</" + entry.Key + ">";
				}
			}
			return ret;
		}
		public static Hashtable XmlToHashtable(string source)
		{
			// A null or empty source gives an empty table, never null. If a tag repeats, the last
			// occurrence wins.
			Hashtable ret = new Hashtable();
			if (source != null && source != "") {
				ValtaVik.Xml xml = new ValtaVik.Xml();
				System.Collections.Generic.List<ValtaVik.XmlRecord> list = xml.BreakXml1Level(source);
				if (list != null) {
					for (int i = 0; i < list.Count; i++) {
						ret[list[i].Tag] = list[i].Content;
					}
				}
			}
			return ret;
		}
		
		// Used to generate keys that can be then stored in the a file and later read and used for encryption and decryption.
		public static bool GenerateRsaKeys(int bits, ref string publicKey, ref string privateKey)
		{
			// Returns true or throws. The library writes each PEM text to a temp file, which is
			// read back into the ref argument and then deleted.
			Chilkat.Rsa rsa = new Chilkat.Rsa();
			if (!rsa.UnlockComponent("CHILKAT_UNLOCK_CODE")) {
				throw new Exception(rsa.LastErrorText);
			}
			
			//  Generate a key of the given size.
			//  This could take some time...
			rsa.GenerateKey(bits);
			
			//  Export the private key to a PEM format.
			Chilkat.PrivateKey privKey = new Chilkat.PrivateKey();
			privKey.LoadXml(rsa.ExportPrivateKey());
			string pr = System.IO.Path.GetTempFileName();
			if (!privKey.SaveRsaPemFile(pr)) {
				throw new Exception(privKey.LastErrorText);
			}
			
			privateKey = System.IO.File.ReadAllText(pr);
			System.IO.File.Delete(pr);
			
			Chilkat.PublicKey pubKey = new Chilkat.PublicKey();
			pubKey.LoadXml(rsa.ExportPublicKey());
			string tmpFile = System.IO.Path.GetTempFileName();
			if (!pubKey.SaveOpenSslPemFile(tmpFile)) {
				throw new Exception(pubKey.LastErrorText);
			}
			
			publicKey = System.IO.File.ReadAllText(tmpFile);
			System.IO.File.Delete(tmpFile);
			return true;
		}
	}
}
