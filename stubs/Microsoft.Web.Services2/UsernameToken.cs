// Stand-in for Microsoft.Web.Services2.Security.Tokens.UsernameToken, PasswordOption and
// SecurityTokenCollection (WSE 2.0, not served by any package registry): the wsse:UsernameToken
// of the WS-Security UsernameToken profile 1.0.
using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Microsoft.Web.Services2.Security.Tokens
{
	/// <summary>
	/// How the password goes into the token.
	/// </summary>
	public enum PasswordOption
	{
		/// <summary>Base64(SHA1(nonce + created + password)), Type #PasswordDigest.</summary>
		SendHashed,
		/// <summary>The password as is, Type #PasswordText.</summary>
		SendPlainText
	}

	/// <summary>
	/// User name and password sent in the WS-Security header.
	/// </summary>
	public class UsernameToken
	{
		private const string ProfileNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0";
		private const string Base64Binary = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";
		private const int NonceLength = 16;

		private static RandomNumberGenerator random = RandomNumberGenerator.Create();

		private string username;
		private string password;
		private PasswordOption passwordOption;

		public UsernameToken(string username, string password, PasswordOption passwordOption)
		{
			this.username = username;
			this.password = password;
			this.passwordOption = passwordOption;
		}

		/// <summary>
		/// Builds the wsse:UsernameToken element with a fresh nonce for a message created at
		/// <paramref name="created"/> (UTC).
		/// </summary>
		internal XmlElement GetXml(XmlDocument doc, DateTime created)
		{
			string wsseNs = global::Microsoft.Web.Services2.Security.Security.WsseNs;
			string wsuNs = global::Microsoft.Web.Services2.Security.Security.WsuNs;
			string createdText = created.ToString(global::Microsoft.Web.Services2.Security.Security.WsseUtcFormat, CultureInfo.InvariantCulture);
			byte[] nonce = new byte[NonceLength];
			lock (random)
			{
				random.GetBytes(nonce);
			}

			XmlElement token = doc.CreateElement("wsse", "UsernameToken", wsseNs);
			XmlElement user = doc.CreateElement("wsse", "Username", wsseNs);
			user.InnerText = username;
			token.AppendChild(user);

			XmlElement pw = doc.CreateElement("wsse", "Password", wsseNs);
			if (passwordOption == PasswordOption.SendHashed)
			{
				pw.SetAttribute("Type", ProfileNs + "#PasswordDigest");
				pw.InnerText = ComputePasswordDigest(nonce, createdText, password);
			}
			else
			{
				pw.SetAttribute("Type", ProfileNs + "#PasswordText");
				pw.InnerText = password;
			}
			token.AppendChild(pw);

			XmlElement nonceElem = doc.CreateElement("wsse", "Nonce", wsseNs);
			nonceElem.SetAttribute("EncodingType", Base64Binary);
			nonceElem.InnerText = Convert.ToBase64String(nonce);
			token.AppendChild(nonceElem);

			XmlElement createdElem = doc.CreateElement("wsu", "Created", wsuNs);
			createdElem.InnerText = createdText;
			token.AppendChild(createdElem);
			return token;
		}

		/// <summary>
		/// Base64(SHA1(nonce bytes + UTF-8 created text + UTF-8 password)).
		/// </summary>
		private static string ComputePasswordDigest(byte[] nonce, string created, string password)
		{
			byte[] createdBytes = Encoding.UTF8.GetBytes(created);
			byte[] passwordBytes = Encoding.UTF8.GetBytes(password == null ? "" : password);
			byte[] input = new byte[nonce.Length + createdBytes.Length + passwordBytes.Length];
			Buffer.BlockCopy(nonce, 0, input, 0, nonce.Length);
			Buffer.BlockCopy(createdBytes, 0, input, nonce.Length, createdBytes.Length);
			Buffer.BlockCopy(passwordBytes, 0, input, nonce.Length + createdBytes.Length, passwordBytes.Length);
			using (SHA1 sha1 = SHA1.Create())
			{
				return Convert.ToBase64String(sha1.ComputeHash(input));
			}
		}
	}

	/// <summary>
	/// Tokens of a WS-Security header.
	/// </summary>
	public class SecurityTokenCollection : CollectionBase
	{
		public int Add(UsernameToken token)
		{
			return List.Add(token);
		}
	}
}
