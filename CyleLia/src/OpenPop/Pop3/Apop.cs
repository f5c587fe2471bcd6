using System;
using System.Security.Cryptography;
using System.Text;

namespace OpenPop.Pop3
{
    /// <summary>
    /// Encapsulating methods used for APOP
    /// (see RFC 1939 and http://en.wikipedia.org/wiki/Post_Office_Protocol#APOP)
    /// </summary>
    internal static class Apop
    {
        public static string ComputeDigest(string password, string serverTimestamp)
        {
            if (password == null)
                throw new ArgumentNullException("password");
            if (serverTimestamp == null)
                throw new ArgumentNullException("serverTimestamp");

            // The timestamp must come first. Encoding.ASCII turns non-ASCII characters into '?',
            // so passwords that differ only in those characters give the same digest.
            byte[] input = Encoding.ASCII.GetBytes(serverTimestamp + password);
            // Using MD5CryptoServiceProvider to be .Net Compact Framework compatible 
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                // The 16 hash bytes become 32 lowercase hex digits once BitConverter's dashes are
                // removed.
                return BitConverter.ToString(md5.ComputeHash(input)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
