/*
 * Provides GB2312 encoding helpers and a tree node for indexing semantic patterns. The encoding is
 * fetched on first use and cached in a static field, and StringToGB2312 converts text to GB2312
 * bytes through it. PatternStarIndexNode points to its parent and keeps its children in a
 * SortedList ordered by a long key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Pyramid;

namespace Telvenex.Mind
{
    public class Convertor
    {
        private static System.Text.Encoding m_EncodingGb2312; 
        public static System.Text.Encoding EncodingGB2312
        {
            get
            {
                // The encoding is created on the first access and reused on every later one.
                if (m_EncodingGb2312 == null)
                    m_EncodingGb2312 = System.Text.Encoding.GetEncoding("gb2312");
                return m_EncodingGb2312;
            }
        }

        public static byte[] StringToGB2312(string unicodestring)
        {
            return EncodingGB2312.GetBytes(unicodestring); 
        }

        /// <summary>
        /// Converts one ASCII hex digit to its value: 'b' upper-cases to 'B' and gives 11, and '7'
        /// gives 7 through chr - '0'.
        /// </summary>
        private int H2D(byte c)
        {
            char chr = (char)c;
            switch (char.ToUpper(chr))
            {
                case 'A':
                    return 10;
                case 'B':
                    return 11;
                case 'C':
                    return 12;
                case 'D':
                    return 13;
                case 'E':
                    return 14;
                case 'F':
                    return 15;
                default:
                    return ((ushort)(chr - '0'));
            }
        }
    }

    public class PatternStarIndexNode
    {
        public PatternStarIndexNode Parent;
        public Edge Edge;
        public SortedList<Int64, PatternStarIndexNode> Children = new SortedList<Int64, PatternStarIndexNode>();
        public List<SemanticPattern> Patterns;
    }

}
