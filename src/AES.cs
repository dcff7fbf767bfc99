/*
 * Encrypts text with AES under a key derived from a password by PBKDF2 and returns base64 text,
 * and decrypts that text back. CreateAes builds the cipher for both directions, so a value only
 * decrypts with the same password, salt and hash algorithm it was encrypted with. Each ciphertext
 * carries its own random IV in front of it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Cryptography
{
	/// <summary>
	/// AES encryption of text with a key derived from a password; the result is base64 text
	/// </summary>
	public static class AES
	{
		/// <summary>
		/// The salt used whenever the caller passes null; both sides must then leave it null.
		/// </summary>
		private const string DEFAULT_SALT = "FernFlowerSalt";
		private const int ITERATIONS = 1000;

		public static string Encrypt(string plainText, string password, string salt = null, string hashAlgorithm = null)
		{
			using (Aes aes = CreateAes(password, salt, hashAlgorithm))
			{
				aes.GenerateIV();
				using (var output = new MemoryStream())
				{
					// The IV is written in clear ahead of the ciphertext, where Decrypt reads it
					// back.
					output.Write(aes.IV, 0, aes.IV.Length);
					using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] bytes = Encoding.UTF8.GetBytes(plainText);
						crypto.Write(bytes, 0, bytes.Length);
					}
					// ToArray runs after the CryptoStream is disposed, which writes the final
					// padded block; read any earlier, the output would lack it.
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		public static string Decrypt(string cipherText, string password, string salt = null, string hashAlgorithm = null)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			using (Aes aes = CreateAes(password, salt, hashAlgorithm))
			{
				// BlockSize is 128 bits for AES, so the first 16 bytes are the IV.
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				using (var input = new MemoryStream(data, iv.Length, data.Length - iv.Length))
				using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
				using (var reader = new StreamReader(crypto, Encoding.UTF8))
				{
					return reader.ReadToEnd();
				}
			}
		}

		private static Aes CreateAes(string password, string salt, string hashAlgorithm)
		{
			var algorithm = new HashAlgorithmName(hashAlgorithm ?? "SHA256");
			byte[] saltBytes = Encoding.UTF8.GetBytes(salt ?? DEFAULT_SALT);
			Aes aes = Aes.Create();
			// 32 bytes gives a 256-bit key.
			aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, saltBytes, ITERATIONS, algorithm, 32);
			return aes;
		}
	}
}
