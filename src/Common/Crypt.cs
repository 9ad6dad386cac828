#region namespace

using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

#endregion

namespace SelbeRio.Web.Common
{
	/// <summary>
	/// Diese Klasse ist im Grunde nichts anderes als ein NameValueCollection, 
	/// das aber verschlüsselte Rück-/Hinga-Möglichkeiten in Form von Strings hat.
	/// 
	/// Die Klasse wird normalerweise für QueryStrings verwendet, in der Form:
	/// ?key=value&key=value...
	/// </summary>
	public class Crypt : NameValueCollection
	{
		/// <summary>
		/// Schlüssel (8 Zeichen) aus der appSetting "SelbeRio.Web.Crypt.Key", sonst der eingebaute.
		/// </summary>
		private static byte[] key = ASCIIEncoding.ASCII.GetBytes(ConfigurationManager.AppSettings["SelbeRio.Web.Crypt.Key"] ?? "CHANGEME");
		private static byte[] iv  = key;

		/// <summary>
		/// StringEncode in informationEncoding-Format.
		/// </summary>
		private Encoding encodeEncoding = Encoding.GetEncoding(1252);

		/// <summary>
		/// StringEncode in informationDecoding-Format.
		/// </summary>
		private Encoding decodeEncoding = Encoding.GetEncoding(1252);

		/// <summary>
		/// Gibt an, ob der String verschlüsselt wird.
		/// </summary>
		protected bool codingActive = true;

		/// <summary>
		/// Erzeuge den String für die Verwendung innerhalb eines Links.
		/// </summary>
		public string Encode()
		{
			string str;
			
			// Hole String-Repräsentation
			str = this.HashToString(this);

			// With coding off, the plain query string is returned; its keys and values are already
			// URL-encoded.
			if(this.codingActive)
			{
			// Verschlüssel den String.
			str = this.StringEncode(str);

			// Url-encode.
			str = HttpUtility.UrlEncode(str);
			}
			return str;
		}

		/// <summary>
		/// Setzen des Strings (üblicherweise aus dem QueryString einzulesen).
		/// </summary>
		public void Decode(string s)
		{
			NameValueCollection nvc;

			// The steps run in reverse order to Encode: URL-decode, decrypt, then split.
			if(this.codingActive)
			{
				// Url-decode.
				s = HttpUtility.UrlDecode(s);			

				// Entschlüssel das Objekt-Informationsstring.
				s = this.StringDecode(s);

				// String in Hash konvertieren.
				nvc = this.StringToHash(s);
			}
			else
			{
				// String in Hash konvertieren.
				nvc = this.StringToHash(s);
			}

			// Replaces the whole contents. Input that cannot be decrypted leaves the collection
			// empty.
			base.Clear();
			foreach(string key in nvc)
			{
                base[key] = nvc[key];
			}
		}


		/// <summary>
		/// Den übergebenen String verschlüsseln.
		/// </summary>
		public string StringEncode(string s)
		{
			using(MemoryStream memoryStream = new MemoryStream())
			{
				// Erzeuge Algorithmus.
                DESCryptoServiceProvider cryptFormat = new DESCryptoServiceProvider();
				
				// Ver-/Entschlüsselung anfordern.
				ICryptoTransform transformObj = cryptFormat.CreateEncryptor(key, iv);

				using (CryptoStream encodingStream = new CryptoStream(memoryStream, transformObj, CryptoStreamMode.Write))
				{

					// In die Filestreams schreiben.
					byte[] decodedStr = this.encodeEncoding.GetBytes(s);
					encodingStream.Write(decodedStr, 0, decodedStr.Length);
					// FlushFinalBlock writes the padded last block, so the output is a multiple of
					// 8 bytes: 5 input bytes give 8, and 8 give 16.
					encodingStream.FlushFinalBlock();
					// Closing also closes memoryStream, but ToArray still works on a closed
					// MemoryStream.
					encodingStream.Close();

					// Codierten String holen und zurückgeben.
					byte[] encodedStr = memoryStream.ToArray();
		
					// Cipher bytes become text through code page 1252. StringDecode must use the
					// same encoding to get the bytes back.
					return this.encodeEncoding.GetString(encodedStr, 0, encodedStr.Length);
				}
			}
		}


		/// <summary>
		/// Den übergebenen String entschlüsseln.
		/// </summary>
		public string StringDecode(string s)
		{
			try
			{
				byte[] encodedStr = this.decodeEncoding.GetBytes(s);

				using (MemoryStream memoryStream = new MemoryStream(encodedStr, 0, encodedStr.Length))
				{
					// Erzeuge Algorithmus.
					DESCryptoServiceProvider cryptFormat = new DESCryptoServiceProvider();
				
					// Ver-/Entschlüsselung anfordern.
					ICryptoTransform transformObj = cryptFormat.CreateDecryptor(key, iv);
				
					using (CryptoStream decodingStream = new CryptoStream(memoryStream, transformObj, CryptoStreamMode.Read))
					{
						// Codierten String an den Reader geben, um den String zu lesen.
						using(MemoryStream outputStream = new MemoryStream())
						{
							using(StreamWriter streamWriter = new StreamWriter(outputStream, this.decodeEncoding))
							{
								// This reader uses its default encoding, not decodeEncoding. The
								// URL-encoded text from HashToString is ASCII, where both agree.
								StreamReader reader = new StreamReader(decodingStream);

								streamWriter.Write(reader.ReadToEnd());
								streamWriter.Flush();

								// Dekodierten String holen und zurückgeben.
								byte[] decodedBytes = outputStream.ToArray();
		
								return this.decodeEncoding.GetString(decodedBytes, 0, decodedBytes.Length);
							}
						}
					}
				}
			}
			catch(CryptographicException)
			{
				// A wrong key or damaged or truncated input yields an empty string instead of an
				// exception.
				return string.Empty;
			}
			catch(ArgumentException)
			{
				// Unter Mono wirft DES diese Ausnahme, wenn die Länge kein Vielfaches von 8 ist.
				return string.Empty;
			}
		}


		/// <summary>
		/// Die NameValueCollection in einen String konvertieren.
		/// </summary>
		private string HashToString(NameValueCollection h)
		{
			string str = string.Empty;
			string val;

			foreach(string i in h)
			{
				val = h[i];

				// Null and empty values are dropped: {a="1", b=""} gives "a=1".
				if(val != null && val.Length > 0)
				{
					// Encoding keys and values keeps any '=' and '&' inside them from breaking the
					// split in StringToHash.
					str += HttpUtility.UrlEncode(i) + "=" + HttpUtility.UrlEncode(val) + "&";
				}
			}
			return str.TrimEnd('&');
		}

		/// <summary>
		/// Den String in einen NameValueCollection konvertieren.
		/// </summary>
		private NameValueCollection StringToHash(string s)
		{
			NameValueCollection h = new NameValueCollection();

			if(s.Length > 0)
			{
				Regex r = new Regex("[=&]");

				string[] keys = r.Split(s);

				for (int i = 0; i < keys.Length; i += 2)
				{
					// A trailing name without a value is ignored: "a=1&b" keeps only a. A repeated
					// name keeps its last value.
					if (i < keys.Length - 1)
					{
						h[HttpUtility.UrlDecode(keys[i])] = HttpUtility.UrlDecode(keys[i + 1]);
					}
				}
			}
			return h;
		}
	}
}
