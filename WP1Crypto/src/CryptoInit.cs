using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WP1Crypto
{
	/// <summary>
	/// The licence keys' encryption: DES with a fixed key, the ciphertext written as upper-case
	/// hexadecimal (the key boxes refuse '/', and '-' only separates key groups).
	/// </summary>
	public class CryptoInit
	{
		private static readonly byte[] Key = { 0x57, 0x50, 0x31, 0x43, 0x72, 0x79, 0x70, 0x74 };
		private static readonly byte[] IV = { 0x48, 0x44, 0x43, 0x2D, 0x4B, 0x65, 0x79, 0x73 };

		public string EncryptToString(string text)
		{
			using (DES des = DES.Create())
			using (ICryptoTransform t = des.CreateEncryptor(Key, IV))
			{
				byte[] plain = Encoding.UTF8.GetBytes(text);
				byte[] cipher = t.TransformFinalBlock(plain, 0, plain.Length);
				return BitConverter.ToString(cipher).Replace("-", "");
			}
		}

		/// <summary>
		/// Returns "" for text that is not the output of EncryptToString.
		/// </summary>
		public string DecryptToString(string hex)
		{
			try
			{
				byte[] cipher = new byte[hex.Length / 2];
				for (int i = 0; i < cipher.Length; i++)
					cipher[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
				using (DES des = DES.Create())
				using (ICryptoTransform t = des.CreateDecryptor(Key, IV))
					return Encoding.UTF8.GetString(t.TransformFinalBlock(cipher, 0, cipher.Length));
			}
			catch
			{
				return "";
			}
		}
	}
}
