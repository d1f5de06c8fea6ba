namespace KnowledgeBase.Corpus
{
    /// <summary>
    /// Tells a Chinese personal name by its form: a common surname followed by a given name of
    /// one or two characters.
    /// </summary>
    public static class PersonNameRecognizer
    {
        private const string Surnames = "王李张刘陈杨黄赵吴周徐孙马朱胡郭何高林罗郑梁谢宋唐许韩冯邓曹彭曾肖田董袁潘于蒋蔡余杜叶程苏魏吕丁任沈姚卢姜崔钟谭陆汪范金石廖贾夏韦付方白邹孟熊秦邱江尹薛闫段雷侯龙史陶黎贺顾毛郝龚邵万钱严覃武戴莫孔向汤";
        private static readonly string[] CompoundSurnames = { "欧阳", "司马", "上官", "诸葛", "东方", "皇甫", "慕容", "令狐" };

        public static bool IsChineseName(string word)
        {
            if (word == null)
                return false;
            foreach (string surname in CompoundSurnames)
            {
                if (word.StartsWith(surname))
                    return word.Length >= 3 && word.Length <= 4 && IsHanzi(word);
            }
            return word.Length >= 2 && word.Length <= 3 && Surnames.IndexOf(word[0]) >= 0 && IsHanzi(word);
        }

        private static bool IsHanzi(string word)
        {
            foreach (char c in word)
            {
                if (c < '\u4e00' || c > '\u9fff')
                    return false;
            }
            return true;
        }
    }
}
