/*
 * Turns a string into the Base64 form of its MD5 digest, encoding it with the platform's default
 * code page and reusing one provider created on the first call.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Semantics.Base.Common
{
    public class Hasher
    {
        private static MD5CryptoServiceProvider md5;

        public static string GetHashString(string s)
        {
            if (md5 == null)
                md5 = new MD5CryptoServiceProvider();

            byte[] data = Encoding.Default.GetBytes(s);
            byte[] hashvalue = md5.ComputeHash(data);
            return Convert.ToBase64String(hashvalue);
        }
    }
}
