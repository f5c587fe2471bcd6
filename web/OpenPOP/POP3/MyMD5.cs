using System;
using System.Text;

using System.Security.Cryptography;

namespace OpenPOP.POP3
{
	public class MyMD5
	{
		public static string GetMD5Hash(string input)
		{
			System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();

			//Compute retruns a byteArray
			byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));

			// Each digest byte becomes the char with the same code, so 0xA1 gives U+00A1. The
			// result is 16 chars of raw digest, not hex text.
			char[] sBuilder = new char[data.Length];

			//Array.Copy takes source, destination, length to copy.
			Array.Copy(data,sBuilder,data.Length);

			return(new String(sBuilder));
		}

		public static string GetMD5HashHex(string input)
		{
			System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
			System.Security.Cryptography.DESCryptoServiceProvider md5Hasher2 = new System.Security.Cryptography.DESCryptoServiceProvider();

			//Compute retruns a byteArray
			byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
			string hashhex = "";

			for(int i =0 ; i < data.Length; i++)
			{	
				//Loop throught each byte of the hashed data
				//And format each one as a hexadecimal string.
				hashhex += System.Uri.HexEscape((char)data[i]);

			}

			// HexEscape yields "%XX" per byte, so 0x0A gives "%0A". Dropping "%" and lowercasing
			// leaves 32 lowercase hex digits.
			hashhex = hashhex.Replace("%","");
			hashhex = hashhex.ToLower();
			return hashhex;
		}
	}
}   
