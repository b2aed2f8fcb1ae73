/*
 * Provides static helpers for keyed hashing, reversible string encryption, object-to-text
 * serialization and card-number checksum checks. HMACSHA256 and EncryptMd5 return lowercase hex
 * digests of UTF-8 input. EncodeData and DecodeData are a matching pair that pass text through DES
 * with the fixed key and IV fields and carry the ciphertext as Base64. SerializeObject and
 * DeserializeObject likewise pair BinaryFormatter output with Base64. The encode, decode,
 * serialize and validate methods catch their own exceptions and return a fallback value instead of
 * throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace MyControls
{
	public class MySecurity
	{

		/// <summary>
		/// EncodeData and DecodeData both use this key and IV, so changing either means earlier
		/// encoded strings no longer decode to their original text.
		/// </summary>
		private static byte[] KEY_64 = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
		private static byte[] IV_64 = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };

		/// <summary>
		/// Replaced with a new provider at the start of every EncodeData and DecodeData call.
		/// </summary>
		private static DESCryptoServiceProvider cryptoProvider;
		public static string HMACSHA256(string message, string secret)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] keyByte = encoding.GetBytes(secret);
			byte[] messageBytes = encoding.GetBytes(message);
			HMACSHA256 hMACSHA256 = new HMACSHA256(keyByte);
			byte[] hashCode = hMACSHA256.ComputeHash(messageBytes);
			// BitConverter yields dash-separated uppercase pairs; stripping dashes and lowercasing
			// gives 64 hex characters for the 32-byte digest, the same format ByteToString
			// produces.
			return BitConverter.ToString(hashCode).Replace("-", "").ToLower();
		}

		public static string EncryptMd5(string stringtoencrypt, string key)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] keyByte = encoding.GetBytes(key);
			HMACMD5 hmacmd5 = new HMACMD5(keyByte);
			byte[] messageBytes = encoding.GetBytes(stringtoencrypt);
			byte[] hashmessage = hmacmd5.ComputeHash(messageBytes);
			// The 16-byte HMAC-MD5 digest becomes a 32-character hex string; the result is a
			// one-way hash and cannot be decoded.
			return ByteToString(hashmessage);
		}

		public static string ByteToString(byte[] buff)
		{
			string sbinary = "";
			// Each byte becomes two lowercase hex digits, so 10 gives "0a"; an empty array gives
			// an empty string.
			for (var i = 0; i <= buff.Length - 1; i++)
			{
				sbinary += buff[i].ToString("x2");
			}
			return sbinary; // return hexadecimal string
		}
		#region "Encrypt & Decrypt"
		public static string EncodeData(string value)
		{
			value = StringHelper.Trim(value);
			if (StringHelper.NullOrEmpty(value))
			{
				return string.Empty;
			}
			MemoryStream memStream = null;
			CryptoStream crStream = null;
			StreamWriter srWriter = null;
			string result;

			try
			{
				cryptoProvider = new DESCryptoServiceProvider();
				memStream = new MemoryStream();
				var encryptor = cryptoProvider.CreateEncryptor(KEY_64, IV_64);
				crStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write);
				srWriter = new StreamWriter(crStream);
				srWriter.Write(value);
				// The writer flush pushes buffered characters into the crypto stream, and
				// FlushFinalBlock then writes the padded last block; without both, the output
				// lacks its tail and cannot be decrypted.
				srWriter.Flush();
				crStream.FlushFinalBlock();
				memStream.Flush();
				// GetBuffer returns the internal array, which can be longer than the data, so only
				// Length bytes are encoded. Five ASCII characters pad to one 8-byte DES block,
				// giving 12 Base64 characters.
				result = Convert.ToBase64String(memStream.GetBuffer(), 0, Convert.ToInt32(memStream.Length));
			}
			catch (Exception ex)
			{
				// On any failure the trimmed plain text is returned as the result.
				result = value;

			}
			finally
			{
				if (memStream != null)
				{
					memStream.Close();
					memStream.Dispose();
					memStream = null;
				}

				if (crStream != null)
				{
					crStream.Close();
					crStream.Dispose();
					crStream = null;
				}

				if (srWriter != null)
				{
					srWriter.Close();
					srWriter.Dispose();
					srWriter = null;
				}
			}
			return result;
		}

		public static string DecodeData(string value)
		{
			// The empty check runs before trimming here, whereas EncodeData trims first.
			if (StringHelper.NullOrEmpty(value))
			{
				return string.Empty;
			}
			string vtrim = StringHelper.Trim(value);
			MemoryStream memStream = null;
			CryptoStream crStream = null;
			StreamReader srReader = null;

			try
			{
				cryptoProvider = new DESCryptoServiceProvider();

				// Invalid Base64 or ciphertext that fails to decrypt throws, and the catch returns
				// the original untrimmed value.
				byte[] buffer = System.Convert.FromBase64String(vtrim);
				memStream = new MemoryStream(buffer);
				crStream = new CryptoStream(memStream, cryptoProvider.CreateDecryptor(KEY_64, IV_64), CryptoStreamMode.Read);
				srReader = new StreamReader(crStream);
				vtrim = srReader.ReadToEnd();
			}
			catch (Exception ex)
			{
				vtrim = value;
			}
			finally
			{
				// Each cleanup step has its own try so that a failing close does not skip the
				// remaining ones.
				try
				{
					if (srReader != null)
					{
						srReader.Close();
						srReader.Dispose();
						srReader = null;
					}
				}
				catch (Exception ex)
				{
				}
				try
				{
					if (crStream != null)
					{
						crStream.Clear();
						crStream.Close();
						crStream.Dispose();
						crStream = null;
					}
				}
				catch (Exception ex)
				{
				}
				try
				{
					if (memStream != null)
					{
						memStream.Flush();
						memStream.Close();
						memStream.Dispose();
						memStream = null;
					}
				}
				catch (Exception ex)
				{
				}
			}
			return vtrim;
		}
		#endregion
		#region "SerializeDeserialize"
		public static string SerializeObject(object obj)
		{
			if (StringHelper.IsNull(obj))
			{
				return string.Empty;
			}
			string strdata = "";
			BinaryFormatter bin = null;
			MemoryStream memStream = null;
			byte[] buffer = null;

			try
			{
				bin = new BinaryFormatter();
				memStream = new MemoryStream();
				// The object's type must be serializable, otherwise this throws and an empty
				// string is returned.
				bin.Serialize(memStream, obj);
				buffer = memStream.ToArray();
				strdata = Convert.ToBase64String(buffer);
			}
			catch (Exception ex)
			{
				strdata = string.Empty;
			}
			finally
			{
				bin = null;
				buffer = null;
				if (memStream != null)
				{
					memStream.Close();
					memStream.Dispose();
					memStream = null;
				}
			}
			return strdata;
		}

		public static object DeserializeObject(string objStr)
		{
			// Null is returned for empty input and also for any Base64 or deserialization failure.
			if (objStr == null || objStr.Length == 0)
			{
				return null;
			}
			object result = null;
			BinaryFormatter bin = null;
			MemoryStream memStream = null;
			byte[] buffer = null;

			try
			{
				bin = new BinaryFormatter();
				buffer = Convert.FromBase64String(objStr);
				memStream = new MemoryStream(buffer);
				result = bin.Deserialize(memStream);
			}
			catch (Exception ex)
			{
				result = null;
			}
			finally
			{
				bin = null;
				buffer = null;
				if (memStream != null)
				{
					memStream.Close();
					memStream.Dispose();
					memStream = null;
				}
			}
			return result;
		}



		#endregion
		#region "ValidateCreditCard"
		/// <summary>
		/// Luhn check: for "18", the second-last digit 1 doubles to 2, the last digit adds 8, and
		/// the total of 10 is divisible by 10, so the result is true. A non-digit character or null
		/// input throws and gives false.
		/// </summary>
		public static bool ValidateCreditCardNumber(string kartno)
		{
			bool result = false;
			string strCard = kartno;

			try
			{
				char c = ((char)0);
				var doubledDigits = new System.Collections.ArrayList();
				int arrLen = strCard.Length;
				for (int i = arrLen - 2; i >= 0; i += -2)
				{
					c = strCard.ToCharArray()[i];
					doubledDigits.Add(int.Parse(c.ToString()) * 2);
				}

				int res = 0;
				for (int i = 0; i <= doubledDigits.Count - 1; i++)
				{
					int unit = 0;
					// Products from 10 to 18 are summed digit by digit, so 16 contributes 1+6 = 7.
					if (Convert.ToInt32(doubledDigits[i]) > 9)
					{
						int ix = Convert.ToInt32(doubledDigits[i]);
						int ln = ix.ToString().Length;
						for (int j = 0; j < ln; j++)
						{
							ix = Convert.ToInt32(doubledDigits[i]);
							c = ix.ToString().ToCharArray()[j];
							unit += int.Parse(c.ToString());
						}
					}
					else
					{
						unit = Convert.ToInt32(doubledDigits[i]);
					}
					res += unit;
				}

				int res2 = 0;
				for (int i = arrLen - 1; i >= 0; i += -2)
				{
					c = strCard.ToCharArray()[i];
					res2 += int.Parse(c.ToString());
				}

				// The length test rejects the empty string, whose sum of 0 would otherwise pass.
				result = (arrLen > 0 && (res + res2) % 10 == 0);
			}
			catch (Exception ex)
			{
				result = false;
			}
			return result;
		}

		#endregion
	}
}
