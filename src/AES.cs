using System;
using System.Security.Cryptography;
using System.Text;

namespace ObmeRix
{
	/// <summary>
	/// AES-256 (CBC, PKCS7) text encryption of the save file, written as Base64. Key and IV are
	/// derived from the password (PBKDF2-SHA256 over a fixed salt), so the same text and password
	/// always give the same output: GameDataManager derives its keys by encrypting identifiers,
	/// and a save stays readable only while that holds. Decrypt(Encrypt(text, p), p) == text.
	/// Decrypting with another password throws (bad padding or text that is not UTF-8).
	/// </summary>
	public static class AES
	{
		private const int kKeySize = 32;
		private const int kIVSize = 16;
		private const int kIterations = 1000;

		private static readonly byte[] kSalt = Encoding.UTF8.GetBytes("ObmeRix.AES.Salt");

		private static readonly Encoding kStrictUTF8 = new UTF8Encoding(false, true);

		public static string Encrypt(string plainText, string password)
		{
			using (Aes aes = Create(password))
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
				byte[] cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
				return Convert.ToBase64String(cipherBytes);
			}
		}

		public static string Decrypt(string cipherText, string password)
		{
			using (Aes aes = Create(password))
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			{
				byte[] cipherBytes = Convert.FromBase64String(cipherText);
				byte[] plainBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
				return kStrictUTF8.GetString(plainBytes);
			}
		}

		private static Aes Create(string password)
		{
			byte[] derived = Rfc2898DeriveBytes.Pbkdf2(
				Encoding.UTF8.GetBytes(password), kSalt, kIterations, HashAlgorithmName.SHA256, kKeySize + kIVSize);

			byte[] key = new byte[kKeySize];
			byte[] iv = new byte[kIVSize];
			Array.Copy(derived, 0, key, 0, kKeySize);
			Array.Copy(derived, kKeySize, iv, 0, kIVSize);

			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = key;
			aes.IV = iv;
			return aes;
		}
	}
}
