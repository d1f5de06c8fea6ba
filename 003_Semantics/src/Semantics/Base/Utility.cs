/*
 * Classifies characters and strings of mixed Chinese and Latin text into SliceType categories, and
 * splits sentences at clause punctuation. Half-width punctuation is mapped to its full-width form
 * before comparison, so callers can pass either form. GetStringType builds on GetCharType, which
 * tests digits, letters, Chinese numerals, punctuation through IsInterpunction and a numeric
 * character range, in that order. SplitSentence relies on the separators array, which the static
 * constructor fills before any method runs.
 */
using System;
using System.Collections;
using Telvenex.Mind;

namespace Semantics.Base
{
    public sealed class Utility
    {
        /// <summary>
        /// Sentence separators for IsBlockMarker, filled by the static constructor.
        /// </summary>
        private static char[] separators;

        private static char[][] brackes;

        /// <summary>
        /// 检查字符串是否全是大写的数字
        /// </summary>
        /// <param name="sWord">要检查的字符串</param>
        /// <returns>true: 是数字； false: 不是数字</returns>
        public static bool IsAllChineseNum(string sWord)
        {
            // Every character must be in this set; a first character may instead come from
            // sOtherNum, and the pair "分之" is accepted anywhere. An empty string returns true.
            string sHZNum = "零○一二两三四五六七八九十廿百千万亿壹贰叁肆伍陆柒捌玖拾佰仟∶·．／点";

            string sOtherNum = "几数第上成";

            for (int i = 0; i < sWord.Length; i++)
            {
                // 分数
                if (i + 1 < sWord.Length && sWord.Substring(i, 2) == "分之")
                {
                    // Together with the loop's own increment, this advances i by three.
                    i += 2;
                    continue;
                }

                if (sHZNum.IndexOf(sWord[i]) == -1)
                {
                    if (i != 0 || sOtherNum.IndexOf(sWord[i]) == -1)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断字符是否是中文标点符号
        /// </summary>
        /// <param name="c">要判断的字符</param>
        /// <returns>true: 是中文标点符号; false: 不是中文标点符</returns>
        public static bool IsInterpunction(char c)
        {
            // Half-width punctuation is mapped first, so ',' and '，' give the same answer.
            c = MappingFullAangle(c);

            char[] c1 = new char[]{
                '？','，','。','、','！','：','；','—','－','━','─','…'};

            char[] c2 = new char[]{
                '〈','〉','《','》','「','『','』','【','】','〔','〕','（','）','?',
                '〝','〞','‘','’','“','”'};

            char[] c3 = new char[]{
                '?', '·', '.', ':', '@', '#', '$', '%', '&', '*', '+', '-', '=',
                '/', '\\', '|', '(', ')', '<', '>', '[', ']', '{', '}'};


            // A match in any of the three tables counts; c3 adds ASCII symbols such as '@', '+'
            // and brackets.
            for (int i = 0; i < c1.Length; i++)
            {
                if (c == c1[i])
                    return true;
            }

            for (int i = 0; i < c2.Length; i++)
            {
                if (c == c2[i])
                    return true;
            }

            for (int i = 0; i < c3.Length; i++)
            {
                if (c == c3[i])
                    return true;
            }

            return false;
        }

        public static bool IsClauseMarker(char c)
        {
            // True for a carriage return and the full-width period, exclamation mark, question
            // mark and semicolon, after half-width forms of the last three are mapped; an ASCII
            // '.' is not mapped here, so it does not count.
            c = MappingFullAangle(c);

            char[] c4 = new char[]{'\r','。','！','？','；'};

            for (int i = 0; i < c4.Length; i++)
            {
                if (c == c4[i])
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Maps seven ASCII punctuation marks to the full-width mark at the same index in c2; the
        /// two arrays must stay aligned, and any other character comes back unchanged.
        /// </summary>
        public static char MappingFullAangle(char c)
        {
            char[] c1 = new char[]{'?', ',' , '!', ':' , ';', '(', ')'};
            char[] c2 = new char[]{'？','，','！','：','；','（','）'};

            for (int i = 0; i < c1.Length; i++)
            {
                if (c == c1[i])
                    return c2[i];
            }

            return c;
        }

        public static SliceType StringToSliceType(string typestring)
        {
            // Compares enum names case-sensitively against the values 0 through 16 only; an
            // unmatched name throws ArgumentOutOfRangeException.
            for (int i = 0; i < 17; i++)
            {
                if (((SliceType)i).ToString() == typestring)
                    return (SliceType)i;
            }
            throw new ArgumentOutOfRangeException("Invalid SliceType string '" + typestring + "'");
        }

        /// <summary>
        /// 获取字符的种类
        /// </summary>
        /// <param name="c">字符</param>
        /// <returns>字符的种类</returns>
        public static SliceType GetCharType(char c)
        {
            // Chinese numerals are tested before the general character range below, so a numeral
            // such as '三' becomes ChineseNumber rather than Character.
            string numberconverter = "零○一二两三四五六七八九十廿百千万亿壹贰叁肆伍陆柒捌玖拾佰仟";

            // ASCII and full-width digits both count as Digit, and likewise both kinds of letters
            // count as EnglishWord.
            if ((c >= '0' && c <= '9')
              || (c >= '０' && c <= '９'))
            {
                return SliceType.Digit;
            }
            else if ((c >= 'A' && c <= 'Z')
              || (c >= 'a' && c <= 'z')
              || (c >= 'Ａ' && c <= 'Ｚ')
              || (c >= 'ａ' && c <= 'ｚ'))
            {
                return SliceType.EnglishWord;
            }
            else if (numberconverter.IndexOf(c) != -1)
            {
                return SliceType.ChineseNumber;
            }
            else if (IsInterpunction(c))
            {
                return SliceType.Interpunction;
            }
            else if (c >= 19968 && c <= 64045)
            {
                return SliceType.Character;
            }
            else if (c == ' ')
            {
                return SliceType.Space;
            }
            else
            {
                // Any other character, for example a tab or '~', throws
                // ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException("Unknown char type '" + c + "'");
            }
        }

        /// <summary>
        /// Classifies a non-empty string: all digits gives Digit, all Chinese numerals
        /// ChineseNumber, a digit followed only by '~' characters Range, and a leading punctuation
        /// mark returns Interpunction at once; everything else is Words. Examples: "123" is Digit,
        /// "1~" is Range, "1~2" and "abc" are Words. An empty string fails on s[0].
        /// </summary>
        public static SliceType GetStringType(string s)
        {
            bool bit_digit = false, bit_numconverter = false, bit_range = false;

            SliceType firstchartype = GetCharType(s[0]);

            if (firstchartype == SliceType.Digit)
            {
                bit_digit = true;
                bit_range = true;
            }
            else if (firstchartype == SliceType.ChineseNumber)
                bit_numconverter = true;
            else if (firstchartype == SliceType.Interpunction)
                return firstchartype;

            for (int i = 1; i < s.Length; i++)
            {
                // '~' is taken as punctuation without calling GetCharType, which would throw for
                // it.
                SliceType charaterType = s[i] == '~' ? SliceType.Interpunction : GetCharType(s[i]);
                if (bit_digit && charaterType != SliceType.Digit)
                {
                    bit_digit = false;
                }
                if (bit_numconverter && charaterType != SliceType.ChineseNumber)
                {
                    bit_numconverter = false;
                }

                // Range survives only while every later character is '~'.
                if (bit_range && s[i] != '~')
                    bit_range = false;

                // The loop ends once no classification can still hold.
                if (!bit_digit && !bit_range && !bit_numconverter)
                    break;
            }

            if (bit_digit)
                return SliceType.Digit;
            else if (bit_numconverter)
                return SliceType.ChineseNumber;
            else if (bit_range)
                return SliceType.Range;
            else
                return SliceType.Words;
        }

        /// <summary>
        /// 判断字符是否是分隔符
        /// </summary>
        /// <param name="c">被判断的字符</param>
        /// <returns>true:是分隔符 false:不是分隔符</returns>
        public static bool IsBlockMarker(char c)
        {
            // Compares against the full-width separators only, so ASCII punctuation must be mapped
            // first, as SplitSentence does.
            for (int i = 0; i < separators.Length; i++)
            {
                if (c == separators[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Four ASCII-to-full-width pairs; GetLength(0) on this jagged array is the number of
        /// pairs.
        /// </summary>
        private static char[][] InterPunctionEnglishToChineseMapping
            = new char[][]{
            new char[] { ',' , '，' },
            new char[] { '.' , '。' },
            new char[] { '?' , '？' },
            new char[] { '!', '！' }};

        public static char MapEnglishInterPunctionToChineseMap(char english)
        {
            for (int i = 0; i < InterPunctionEnglishToChineseMapping.GetLength(0); i++)
            {
                if (english == InterPunctionEnglishToChineseMapping[i][0])
                    return InterPunctionEnglishToChineseMapping[i][1];
            }
            return english;
        }

        /// <summary>
        /// Returns an ArrayList alternating string slices and the full-width separator char that
        /// ended each one, so callers must check each item's type. Example: "ab,cd" gives "ab",
        /// '，', "cd". Consecutive or leading separators produce empty strings, while a trailing
        /// separator adds no empty slice after it.
        /// </summary>
        public static ArrayList SplitSentence(string sentence)
        {
            ArrayList slices = new ArrayList();

            int start = 0;

            int i = 0;
            for (; i < sentence.Length; i++)
            {
                char c = MapEnglishInterPunctionToChineseMap(sentence[i]);

                if (IsBlockMarker(c))
                {
                    slices.Add(sentence.Substring(start, i - start));
                    // The mapped separator is stored, not the original character.
                    slices.Add(c);
                    start = i + 1;
                }
            }
            if (start < i)
            {
                slices.Add(sentence.Substring(start, i - start));
            }
            return slices;
        }

        /// <summary>
        /// Runs before the first use of any static member, so separators is set before
        /// IsBlockMarker reads it.
        /// </summary>
        static Utility()
        {
            separators = new char[] {
                '。',
                '？',
                '！',
                '，'};

            brackes = new char[][]{
                new char[]{'\'','\''},
                new char[]{'"','"'},
                new char[]{'(',')'},
                new char[]{'[',']'},
                new char[]{'{','}'},
                new char[]{'<','>'},
                new char[]{'‘','’'},
                new char[]{'“','”'},
                new char[]{'《','》'}
            };
        }
    }
}
