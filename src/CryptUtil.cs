/*
 * Converts strings to and from encrypted or encoded text for downloaded data, network packets and
 * local text files. Public wrappers pair a fixed key with private engines that all share one
 * shape: the key becomes bytes, a CryptoStream writes into a MemoryStream, and the result becomes
 * Base64 or decoded text. Encryption reads plaintext as UTF-16 and emits Base64, and decryption
 * reverses both steps, so each encrypt call must be paired with the matching decrypt engine.
 * Packet routines instead XOR each character with a repeating table. File routines mark encrypted
 * text with a leading character, which isEncryptFile strips before the caller decrypts.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class CryptUtil
{
	#region Decryption for Download files
	/// <summary>
	/// Repeating mask for the packet routines: position i uses entry i % xor_table.Length, so the
	/// table must never be empty or the modulo throws.
	/// </summary>
	private static uint[] xor_table = new uint [] {
		0x00, 0x00, 0x00, 0x00
	};
	/// <summary>
	/// Prepended by EncryptFile and tested by isEncryptFile; a control character is used so that
	/// readable text files do not normally start with it.
	/// </summary>
	public static readonly char lockFileKeyword = (char)1;

	static string desKey { get { return "DES__KEY"; } }
	static string aesKey { get { return "AES_KEY_PLACEHOLDER_32_BYTES_XXX"; } }

	/// <summary>
	/// DES 문자열 암호화
	/// </summary>
	/// <param name="str">인코딩 문자열</param>
	/// <returns>인코딩 문자열</returns>
	public static string DESEncrypt(string str)
	{
		// The output is Base64 of the encrypted UTF-16 bytes and can only be read back by
		// DESDecrypt.
		return DesEncrypt(str, desKey);
	}

	/// <summary>
	/// DES 문자열 복호화
	/// </summary>
	/// <param name="str">디코딩 문자열</param>
	/// <returns>디코딩 문자열</returns>
	public static string DESDecrypt(string str)
	{
		return DesDecrypt(str, desKey);
	}
	
	/// <summary>
	/// URL 문자열이 암호화된 상태라면 DES 문자열 복호화를 수행한다.
	/// </summary>
	public static string DESDecryptURL(string url)
	{
		if (string.IsNullOrEmpty(url)) return url;
		// Text starting with "http" in any letter case is treated as plain and returned as is;
		// anything else goes to DESDecrypt, which has no catch, so non-Base64 input throws to the
		// caller.
		if (url.ToLower().StartsWith("http")) return url;
		return DESDecrypt(url);
	}

	/// <summary>
	/// DES 암호화 엔진
	/// </summary>
	private static string DesEncrypt(string str, string key)
	{
		string result = string.Empty;
		byte[] byteKey = ConvertStringToByteArrayA(key);

		// DES needs exactly 8 key bytes; with any other length the input is returned unchanged
		// instead of throwing.
		if (byteKey.Length != 8)
			return str;

		byte[] bytes = ConvertStringToByteArray(str);

		using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
		{
			provider.Key = byteKey;
			// The IV is set to the key bytes, so encrypting the same text twice gives the same
			// output.
			provider.IV = byteKey;

			ICryptoTransform transform = provider.CreateEncryptor();

			using (MemoryStream stream = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
				{
					cs.Write(bytes, 0, bytes.Length);
					// FlushFinalBlock writes the padded last block; reading the stream before this
					// call would lose the tail of the ciphertext.
					cs.FlushFinalBlock();

					byte[] b = stream.ToArray();
					return ConvertByteArrayToStringB(b);
				}
			}
		}
	}

	/// <summary>
	/// DES 복호화 엔진
	/// </summary>
	private static string DesDecrypt(string str, string key)
	{
		byte[] byteKey = ConvertStringToByteArrayA(key);

		if (byteKey.Length != 8)
			return str;

		// Input must be valid Base64; unlike the AES path there is no space or padding repair and
		// no catch.
		byte[] bytes = ConvertStringToByteArrayB(str);

		using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
		{
			provider.Key = byteKey;
			provider.IV = byteKey;

			ICryptoTransform transform = provider.CreateDecryptor();

			using (MemoryStream stream = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
				{
					cs.Write(bytes, 0, bytes.Length);
					cs.FlushFinalBlock();

					byte[] b = stream.ToArray();
					// Decoded as UTF-16 to match ConvertStringToByteArray in DesEncrypt.
					return ConvertByteArrayToString(b);
				}
			}
		}
	}

	/// <summary>
	/// 문자열을 바이트 배열로 변환
	/// 인코딩 = "유니코드"
	/// </summary>
	private static byte[] ConvertStringToByteArray(string s)
	{
		// UTF-16 little-endian without a byte order mark, two bytes per char, so "ab" becomes 4
		// bytes.
		return new UnicodeEncoding().GetBytes(s);
	}

	/// <summary>
	/// 바이트 배열을 문자열로 변환
	/// 인코딩 = "유니코드"
	/// </summary>
	private static string ConvertByteArrayToString(byte[] b)
	{
		return new UnicodeEncoding().GetString(b, 0, b.Length);
	}

	/// <summary>
	/// 문자열을 바이트 배열로 변환
	/// 인코딩 = "ASCII"
	/// </summary>
	private static byte[] ConvertStringToByteArrayA(string s)
	{
		// Used for keys; characters outside ASCII are replaced with '?', which changes the key
		// bytes.
		return new ASCIIEncoding().GetBytes(s);
	}

	/// <summary>
	/// 바이트 배열을 문자열로 변환
	/// 인코딩 = "ASCII"
	/// </summary>
	private static string ConvertByteArrayToStringA(byte[] b)
	{
		return new ASCIIEncoding().GetString(b, 0, b.Length);
	}

	/// <summary>
	/// 문자열을 바이트 배열로 변환
	/// 인코딩 = "Base64String"
	/// </summary>
	private static byte[] ConvertStringToByteArrayB(string s)
	{
		return Convert.FromBase64String(s);
	}

	/// <summary>
	/// 바이트 배열을 문자열로 변환
	/// 방식 = "Base64String"
	/// </summary>
	private static string ConvertByteArrayToStringB(byte[] b)
	{
		return Convert.ToBase64String(b);
	}

	/// <summary>
	/// AES 문자열 암호화
	/// </summary>
	/// <param name="str">인코딩 문자열</param>
	/// <returns>인코딩 문자열</returns>
	public static string AESEncrypt(string str)
	{
		// The output is Base64 of the UTF-16 plaintext; on any failure the plaintext itself comes
		// back, so callers cannot tell a failure from success by type.
		return AESEncrypt(str, aesKey);
	}

	/// <summary>
	/// AES 문자열 복호화
	/// </summary>
	/// <param name="str">디코딩 문자열</param>
	/// <returns>디코딩 문자열</returns>
	public static string AESDecrypt(string str)
	{
		return AESDecrypt(str, aesKey);
	}

	/// <summary>
	/// URL 문자열이 암호화된 상태라면 AES 문자열 복호화를 수행한다.
	/// </summary>
	public static string AESDecryptURL(string url)
	{
		if (string.IsNullOrEmpty(url)) return url;
		// Same plain-URL test as DESDecryptURL, but failures here yield an empty string because
		// AESDecrypt catches every exception.
		if (url.ToLower().StartsWith("http")) return url;
		return AESDecrypt(url);
	}

	/// <summary>
	/// 전달 받은 텍스트를 AES 문자열 복호화를 수행 시도 해보고, 복호화가 실행 되지 않으면 원본을 반환
	/// </summary>
	public static string AESDecryptText(string url)
	{
		if (string.IsNullOrEmpty(url)) return url;
		
		string result = AESDecrypt(url);
		// AESDecrypt returns empty on any failure, so the original text is kept; for example
		// "hello" is padded to "hello===", which Base64 decoding rejects, and "hello" is returned.
		if (string.IsNullOrEmpty(result)) 
			return url;
		
		return result;
	}

	/// <summary>
	/// AES 암호화 엔진
	/// </summary>
	private static string AESEncrypt(string str, string key)
	{
		try
		{
			byte[] byteKey = ConvertStringToByteArrayA(key);

			using (RijndaelManaged aes = new RijndaelManaged())
			{
				// Assigning Key below resizes the key to its byte length, so the ASCII key must be
				// 16, 24 or 32 bytes long; any other length throws and the catch returns str.
				aes.KeySize = 256;
				aes.BlockSize = 128;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;

				aes.Key = byteKey;
				// The IV is a fixed 16-byte block, the same one AESDecrypt sets, so both sides
				// agree without storing it.
				aes.IV = new byte[16];

				byte[] bytes = ConvertStringToByteArray(str);

				using (ICryptoTransform transform = aes.CreateEncryptor(aes.Key, aes.IV))
				{
					using (MemoryStream stream = new MemoryStream())
					{
						using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
						{
							cs.Write(bytes, 0, bytes.Length);
							cs.FlushFinalBlock();

							byte[] b = stream.ToArray();
							return ConvertByteArrayToStringB(b);
						}
					}
				}
			}
		}
		catch (Exception)
		{
			return str;
		}
	}

	/// <summary>
	/// 고정 IV값을 사용하는 AES 암호화 모듈
	/// </summary>
	public static string AESEncryptEx(string str, string key, string iv)
	{
		// Unlike AESEncrypt, the key and IV arrive as Base64 and the text is encoded as UTF-8, so
		// this output cannot be read by AESDecrypt, which decodes UTF-16.
		try
		{
			using (RijndaelManaged aes = new RijndaelManaged())
			{
				aes.KeySize = 256;
				aes.BlockSize = 128;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;

				// The key must decode to 16, 24 or 32 bytes and the IV to 16; otherwise the catch
				// returns str unchanged.
				aes.Key = System.Convert.FromBase64String(key);
				aes.IV = System.Convert.FromBase64String(iv);

				using (ICryptoTransform transform = aes.CreateEncryptor(aes.Key, aes.IV))
				{
					byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
					using (MemoryStream stream = new MemoryStream())
					{
						using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
						{
							cs.Write(bytes, 0, bytes.Length);
							cs.FlushFinalBlock();

							byte[] b = stream.ToArray();
							return ConvertByteArrayToStringB(b);
						}
					}
				}
			}
		}
		catch (Exception)
		{
			return str;
		}
	}

	/// <summary>
	/// AES 복호화 엔진
	/// </summary>
	private static string AESDecrypt(string str, string key)
	{
		try
		{
			// 디비 문제로 인해 + 문자열이 빈칸으로 바뀌는 이슈가 발생
			str = str.Replace(" ", "+");

			// rjinadel.decrypt 메서드는 base64를 디코딩해야 되는데 마지막 문자가 "="이 없으면 처리를 못함.
			int padZero = str.Length % 4;

			// Pads the length to a multiple of 4: a 22-character string has 22 % 4 = 2 and gets
			// two "=" to reach 24, while a length of 21 gets three and then fails decoding inside
			// the try.
			if(padZero != 0)
			{
				for(int i = 0; i < 4 - padZero; ++i)
				{
					str += "=";
				}
			}

			byte[] byteKey = ConvertStringToByteArrayA(key);

			using (RijndaelManaged aes = new RijndaelManaged())
			{
				aes.KeySize = 256;
				aes.BlockSize = 128;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;

				aes.Key = byteKey;
				aes.IV = new byte[16];

				byte[] bytes = System.Convert.FromBase64String(str);

				// With no arguments, the decryptor uses the Key and IV assigned just above.
				using (ICryptoTransform transform = aes.CreateDecryptor())
				{
					using (MemoryStream stream = new MemoryStream())
					{
						using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
						{
							cs.Write(bytes, 0, bytes.Length);
							cs.FlushFinalBlock();

							byte[] b = stream.ToArray();
							// Decoded as UTF-16, matching ConvertStringToByteArray in AESEncrypt.
							return ConvertByteArrayToString(b);
						}
					}
				}
			}
		}
		catch (Exception)
		{
			// Every failure, whether a wrong key, bad padding or invalid Base64, becomes an empty
			// string, which AESDecryptText relies on.
			return string.Empty;
		}
	}

	/// <summary>
	/// 베이스 64 문자열 인코딩
	/// </summary>
	public static string Base64Encode(string str)
	{
		// Uses UTF-8, unlike the UTF-16 used by the DES and AES routines.
		return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));
	}

	/// <summary>
	/// 베이스 64 문자열 디코딩
	/// </summary>
	public static string Base64Decode(string str)
	{
		// 디비 문제로 인해 + 문자열이 빈칸으로 바뀌는 이슈가 발생
		str = str.Replace(" ", "+");

		// rjinadel.decrypt 메서드는 base64를 디코딩해야 되는데 마지막 문자가 "="이 없으면 처리를 못함.
		int padZero = str.Length % 4;

		// Same space and padding repair as AESDecrypt, but with no catch, so input that is still
		// invalid throws.
		if(padZero != 0)
		{
			for(int i = 0; i < 4 - padZero; ++i)
			{
				str += "=";
			}
		}

		return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(str));
	}

	/// <summary>
	/// 네트워크 패킷 암호화
	/// </summary>
	public static string PacketEncode(string str)
	{
		// A cookie from PlatformPlugins.instance is appended as a query field before masking and
		// hashing, so that instance must exist before any packet is encoded.
		str = str + "&cookie=" + PlatformPlugins.instance.GetXigncodeCookie();

		StringBuilder sb = new StringBuilder(str.Length);
		char[] chars = str.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			// The table entry is XORed with the 16-bit char and truncated back to a char, so a
			// masked char may fall outside ASCII; this is why the text is UTF-8 encoded before
			// Base64.
			UInt32 key = xor_table[i % xor_table.Length];
			char cc = (char)(chars[i] ^ key);
			sb.Append(cc);
		}

		// The result is CommonUtil.MD5Sum of the unmasked string, cookie included, joined directly
		// to Base64 of the masked text with no separator.
		return CommonUtil.MD5Sum(str) + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sb.ToString()));
	}

	/// <summary>
	/// 네트워크 패킷 복호화
	/// </summary>
	public static string PacketDecode(string str)
	{
		try
		{
			byte[] bytes = Convert.FromBase64String(str);

			StringBuilder sb = new StringBuilder(256);
			// Each decoded byte becomes one char after XOR with the entry for its byte index,
			// counting bytes rather than characters; invalid Base64 returns the input unchanged.
			for (int i = 0; i < bytes.Length; i++)
			{
				UInt32 key = xor_table[i % xor_table.Length];
				char cc = (char)(bytes[i] ^ key);
				sb.Append(cc);
			}
			return sb.ToString();
		}
		catch (Exception)
		{
			return str;
		}
	}

	/// <summary>
	/// 네트워크 패킷 복호화
	/// </summary>
	public static byte[] PacketDecodeBytes(string str)
	{
		try
		{
			byte[] bytes = Convert.FromBase64String(str);

			// Same unmasking as PacketDecode, done in place on the decoded array; invalid Base64
			// yields null instead of the input.
			for (int i = 0; i < bytes.Length; i++)
			{
				UInt32 key = xor_table[i % xor_table.Length];
				bytes[i] = (byte)(bytes[i] ^ key);
			}
			return bytes;
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// For path "a/b" this reads "a/b.txt" as UTF-8 and writes "a/b_cry.txt"; a missing or empty
	/// source returns before anything is deleted or written.
	/// </summary>
	public static void EncryptFile(string path)
	{
		string filePath = path + ".txt";
		string exportPath = path + "_cry.txt";

		if (!File.Exists(filePath)) return;

		string fileString = File.ReadAllText(filePath, Encoding.UTF8);
		if (string.IsNullOrEmpty(fileString)) return;

		if (File.Exists(exportPath)) File.Delete(exportPath);
		StreamWriter writer = File.CreateText(exportPath);

		// Because AESEncrypt returns the plaintext on failure, the marker is written even when
		// encryption did not happen.
		writer.Write(lockFileKeyword + AESEncrypt(fileString));
		writer.Flush();
		writer.Close();

		Debug.Log("[CryptFile] Transformation complete.\t" + filePath + " -> " + exportPath);
	}

	/// <summary>
	/// Only when text starts with lockFileKeyword does it drop that first char through ref and
	/// return true, leaving the rest ready for AESDecrypt; null or empty text returns false.
	/// </summary>
	public static bool isEncryptFile(ref string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			char keyword = text[0];
			if (keyword == CryptUtil.lockFileKeyword)
			{
				text = text.Substring(1);
				return true;
			}
		}
		return false;
	}
	#endregion
}
