using System;
using System.Security.Cryptography;
using System.Text;


/// <summary>
/// The save file's cipher: AES-GCM with a key derived from the game's fixed passphrase, a random
/// nonce per call, and text-safe Base64 output. Safe to call from a worker thread.
/// </summary>
public static class StringCipher
{
	private const string PASSPHRASE = "sd.dat/player-progress/cipher-1";
	private const int NONCE_SIZE = 12;
	private const int TAG_SIZE = 16;

	private static readonly byte[] _key = Rfc2898DeriveBytes.Pbkdf2(PASSPHRASE, Encoding.UTF8.GetBytes("SaveGame.StringCipher"), 10000, HashAlgorithmName.SHA256, 32);

	/// <summary>
	/// Base64 of nonce, tag and ciphertext. Never empty, even for empty input.
	/// </summary>
	public static string Encrypt(string clearText)
	{
		byte[] plain = Encoding.UTF8.GetBytes(clearText ?? string.Empty);
		byte[] result = new byte[NONCE_SIZE + TAG_SIZE + plain.Length];
		Span<byte> nonce = result.AsSpan(0, NONCE_SIZE);
		RandomNumberGenerator.Fill(nonce);
		using (AesGcm aes = new AesGcm(_key, TAG_SIZE))
		{
			aes.Encrypt(nonce, plain, result.AsSpan(NONCE_SIZE + TAG_SIZE), result.AsSpan(NONCE_SIZE, TAG_SIZE));
		}
		return Convert.ToBase64String(result);
	}

	/// <summary>
	/// The clear text, or "" for text that Encrypt did not make (bad Base64, wrong key, tampered).
	/// </summary>
	public static string Decrypt(string cipherText)
	{
		try
		{
			byte[] data = Convert.FromBase64String(cipherText ?? string.Empty);
			if (data.Length < NONCE_SIZE + TAG_SIZE)
				return string.Empty;

			byte[] plain = new byte[data.Length - NONCE_SIZE - TAG_SIZE];
			using (AesGcm aes = new AesGcm(_key, TAG_SIZE))
			{
				aes.Decrypt(data.AsSpan(0, NONCE_SIZE), data.AsSpan(NONCE_SIZE + TAG_SIZE), data.AsSpan(NONCE_SIZE, TAG_SIZE), plain);
			}
			return Encoding.UTF8.GetString(plain);
		}
		catch (FormatException)
		{
			return string.Empty;
		}
		catch (CryptographicException)
		{
			return string.Empty;
		}
	}
}
