using Xunit;

namespace Pyramid.Tests
{
    [Collection("knowledge set")]
    public class SegmentationTests
    {
        [Theory]
        // dictionary words, a date and a character the dictionary lacks (在)
        [InlineData("2008年3月5日我在北京", "2008年3月5日|我|在|北京")]
        // an ambiguous span: the longest word (研究生) wins over the words it overlaps
        [InlineData("研究生命", "研究生|命")]
        // a date's units must get finer: 3月 and 2008年 are two words
        [InlineData("3月2008年", "3月|2008年")]
        // a number that opens the sentence is one word
        [InlineData("12我在北京", "12|我|在|北京")]
        public void TheSegmentorCutsTheSentenceIntoWords(string sentence, string words)
        {
            TestKnowledge.Make(new[] { "人", "城市" }, new[] { "我:人", "北京:城市", "研究:人", "研究生:人", "生命:人" });
            Assert.Equal(words, string.Join("|", MainFrame.SegmentWords(sentence).ToArray()));
        }
    }
}
