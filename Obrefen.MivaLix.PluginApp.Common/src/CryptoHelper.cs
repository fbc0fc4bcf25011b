using System;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.IO;

namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// CryptoHelper: Wrapper for standard .Net encryption helper methods.
	/// </summary>
	public class CryptoHelper
	{
		private static byte[] ConvertStringToByteArray(string s)
		{
			// UTF-16 little-endian, two bytes per character, with no byte-order mark from
			// GetBytes.
			UnicodeEncoding encoder = new UnicodeEncoding();
			return encoder.GetBytes(s);
		}

		private static DESCryptoServiceProvider CreateDesInstance()
		{
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

			// Four characters encode to 8 bytes, which is exactly the key and block size DES
			// accepts. A string of another length makes the Key and IV setters throw. Key and IV
			// are the same bytes.
			string sKey = "ABCD";
			byte[] desKey = ConvertStringToByteArray(sKey);
			byte[] desIV = ConvertStringToByteArray(sKey);
			provider.Key = desKey;
			provider.IV = desIV;

			return provider;
		}

		/// <summary>
		/// Accepts a string then encrypts wrapped in CryptoStream. 
		/// </summary>
		/// <param name="sdata">The data to encrypt expressed as a string</param>
		/// <returns>The returned encrypted buffer.</returns>
		public byte[] DesEncrypt(string sdata)
		{
			// The string is encoded as UTF-16 first, so DesDecryptToString can read it back.
			byte[] data = ConvertStringToByteArray(sdata);
			return this.DesEncrypt(data);
		}

		/// <summary>
		/// Accepts a byte array then encrypts wrapped in CryptoStream.
		/// </summary>
		/// <param name="data">The data to encrypt expressed as a byte array.</param>
		/// <returns>The returned encrypted buffer.</returns>
		public byte[] DesEncrypt(byte[] data)
		{

			// Every call builds a fresh provider with the same key and IV, so equal input always
			// gives equal output and decryption needs no state from here.
			DESCryptoServiceProvider XDesProvider = CreateDesInstance();
			// Create the DES encryptor
			ICryptoTransform encryptor = XDesProvider.CreateEncryptor();
			MemoryStream memStr = new MemoryStream();
			CryptoStream crptStr = new CryptoStream(memStr, encryptor, CryptoStreamMode.Write);
			crptStr.Write(data, 0, data.Length);
			// This writes the padded last block; without it the tail is lost. A 3-character string
			// is 6 bytes and becomes one 8-byte block. A 4-character string is 8 bytes and becomes
			// 16, because a full block of padding is added.
			crptStr.FlushFinalBlock();
			// GetBuffer returns the whole internal buffer, which can be longer than the data
			// written.
			byte[] encrypted = memStr.GetBuffer();

			// Need to trim off any extra bytes in the buffer
			// resize the buffer to the memory stream
			byte[] buf = new byte[memStr.Length];
			// copy the exact number of bytes from the buffer
			Array.Copy(encrypted, 0, buf, 0, (int)memStr.Length);

			crptStr.Close();
			memStr.Close();
			return buf;
		}

		/// <summary>
		/// Decrypts a buffer which was wrapped in a CryptoStream and returns a string.
		/// </summary>
		/// <param name="encryptedData">The encrypted byte buffer.</param>
		/// <returns>A string form of the encrypted characters.</returns>
		public string DesDecryptToString(byte[] encryptedData)
		{
			DESCryptoServiceProvider XDesProvider = CreateDesInstance();

			// build the decryptor
			ICryptoTransform decryptor = XDesProvider.CreateDecryptor();

			MemoryStream memStr = new MemoryStream(encryptedData);

			// decrypt the encrypted data
			CryptoStream cryptStr = new CryptoStream(memStr, decryptor, CryptoStreamMode.Read);

			// Decodes as UTF-16 to match DesEncrypt(string). Data encrypted from an arbitrary byte
			// array comes back as a garbled string.
			string output = (new StreamReader(cryptStr, new UnicodeEncoding())).ReadToEnd();

			cryptStr.Close();
			memStr.Close();

			return output;
		}

		/// <summary>
		/// Decrypts a buffer which was wrapped in a CryptoStream and returns a byte buffer.
		/// </summary>
		/// <param name="encryptedData">The encrypted byte buffer.</param>
		/// <returns>A byte array of the decrypted bytes.</returns>
		public byte[] DesDecrypt(byte[] encryptedData)
		{
			DESCryptoServiceProvider XDesProvider = CreateDesInstance();
			ICryptoTransform decryptor = XDesProvider.CreateDecryptor();
			// The whole input is decrypted in one call. A length that is not a multiple of 8, or
			// bad padding, throws CryptographicException.
			byte[] b = decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
			return b;
		}
	}

  }
