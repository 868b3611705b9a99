using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save file so it is not plain text on disk; Decrypt reverses Encrypt.
/// </summary>
public static class EncryptorHelper
{
	static readonly byte[] m_key = Encoding.UTF8.GetBytes("PugRunSaveKey-v1.3-0123456789abc");

	/// <summary>
	/// AES with a fresh IV, which is written ahead of the cipher text.
	/// </summary>
	public static byte[] Encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] cipher = aes.EncryptCbc(plain, aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
			return result;
		}
	}

	public static string Decrypt(byte[] data)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			byte[] iv = new byte[16];
			Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
			byte[] cipher = new byte[data.Length - iv.Length];
			Buffer.BlockCopy(data, iv.Length, cipher, 0, cipher.Length);
			return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
		}
	}
}
