// Replacement of the utility library (eXtends): MD5 hashes and symmetric encryption of strings,
// done with System.Security.Cryptography.
using System;
using System.Security.Cryptography;
using System.Text;

public static class XCrypto
{
	/// <summary>The MD5 of the text's UTF-8 bytes, as 32 lowercase hex digits.</summary>
	public static string ToMD5(this string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}

	/// <summary>The MD5 of the text followed by the salt.</summary>
	public static string ToMD5(string text, string salt) { return ToMD5(text + salt); }

	/// <summary>
	/// AES (Rijndael with 128-bit blocks) with a 256-bit key made from the given key by SHA-256, and
	/// a fresh IV for each call: Base64 of the IV followed by the cipher text.
	/// </summary>
	public static string ToRijndael(string text, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(result, 0);
			cipher.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}

	/// <summary>The text that ToRijndael encrypted with the same key; throws on other input.</summary>
	public static string FromRijndael(string cipherText, string key)
	{
		byte[] data = Convert.FromBase64String(cipherText);
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			byte[] iv = new byte[16];
			Array.Copy(data, iv, iv.Length);
			byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
			return Encoding.UTF8.GetString(plain);
		}
	}
}
