using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;


public static class Crypt  {
	
	/// <summary>
	/// The crypt key to encrypt/decrypt all the sensitive data
	/// </summary>
	private const string _cryptKey = "CRYPT_KEY_PLACEHOLDER_32_CHARS__";

	/// <summary>
	/// Encrypt the specified text.
	/// </summary>
	/// <param name="toEncrypt">The text to encrypt.</param>
	public static string             Encrypt(string toEncrypt)
	{
		// The UTF-8 byte length of the key must be 16, 24 or 32, or assigning Key throws.
		byte[] keyArray = Encoding.UTF8.GetBytes(_cryptKey);
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		// Decrypt must use this same mode, padding and key, or values written here can no longer
		// be read back.
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

		return (Convert.ToBase64String(resultArray, 0, resultArray.Length));
	}

	
	/// <summary>
	/// Decrypt the specified text.
	/// </summary>
	/// <param name="toDecrypt">The text to decrypt.</param>
	public static string             Decrypt(string toDecrypt)
	{
		// Text that fails the base64 check returns an empty string; a null argument throws inside
		// Trim, and a wrong key or damaged data throws on padding.
		if (toDecrypt.IsBase64String())
		{
			byte[] keyArray = Encoding.UTF8.GetBytes(_cryptKey);
			byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
			
			RijndaelManaged rDel = new RijndaelManaged();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB;
			rDel.Padding = PaddingMode.PKCS7;
			ICryptoTransform cTransform = rDel.CreateDecryptor();
			byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
			
			return(Encoding.UTF8.GetString(resultArray));
		}
		else
		{
			return string.Empty;
		}
	}

	
	/// <summary>
	/// Check if the string is a base64 string
	/// </summary>
	/// <param name="s">string to verify</param>
	public static bool IsBase64String(this string s)
	{
		s = s.Trim();
		// A valid base64 length is always a multiple of 4.
		return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
	}
}
