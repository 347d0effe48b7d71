using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Keeps values scrambled in memory, so they cannot be found or edited as plain text: the UTF-8
/// bytes are XORed with a random key made once per run and written as Base64. Not meant to be
/// stored, since the key is lost when the game closes.
/// </summary>
public class Crypto
{
	private const int KEY_LENGTH = 32;

	private static readonly byte[] _key = RandomNumberGenerator.GetBytes(KEY_LENGTH);

	public static string Encrypt(string p_text)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(p_text)));
	}

	public static string Decrypt(string p_text)
	{
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(p_text)));
	}

	/// <summary>
	/// XOR is its own inverse, so the same pass encrypts and decrypts.
	/// </summary>
	private static byte[] Xor(byte[] p_bytes)
	{
		for (int i = 0; i < p_bytes.Length; i++)
		{
			p_bytes[i] ^= _key[i % KEY_LENGTH];
		}
		return p_bytes;
	}
}
