/*
 * Converts strings to GB2312 bytes through an encoding that is created on first use and then
 * cached in a static field. Also holds a helper that maps one hex digit character to its value.
 */
using System;
using System.Text;

namespace Semantics.Base
{
    /// <summary>
    /// Summary description for Convertor.
    /// </summary>
    public class Convertor
    {
        static Encoding m_EncodingGb2312;
        public static Encoding EncodingGB2312
        {
            get
            {
                if (m_EncodingGb2312 == null)
                    m_EncodingGb2312 = Encoding.GetEncoding("gb2312");
                return m_EncodingGb2312;
            }
        }

        public static byte[] StringToGB2312(string unicodestring)
        {
            return EncodingGB2312.GetBytes(unicodestring);
        }

        /// <summary>
        /// Letters A to F in either case give 10 to 15. Any other byte is treated as a decimal
        /// digit, so '7' gives 7.
        /// </summary>
        private int H2D(byte c)
        {
            char hexChar = (char)c;
            switch (Char.ToUpper(hexChar))
            {
                case 'A': return 10;
                case 'B': return 11;
                case 'C': return 12;
                case 'D': return 13;
                case 'E': return 14;
                case 'F': return 15;
                default: return (ushort)(hexChar - '0');
            }
        }
    }
}
