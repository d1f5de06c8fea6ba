using System;
using System.Text;

namespace Telvenex.Mind.Config
{
    /// <summary>
    /// Encoding of the connection settings kept in the registry: Base64 of the UTF-8 text, so
    /// Decrypto reads back exactly what Encrypt wrote.
    /// </summary>
    public class Crypt
    {
        public static string Encrypt(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
        public static string Decrypto(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
