using System.Linq;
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

        [Fact]
        public void AWordIsLinkedOnceToEachWordOfTheChainsThatCoverIt()
        {
            // 中, 国, 人, 中国 and 中国人: 中国人 is covered by 中|国|人 and by 中国|人
            Semantics.Base.WordSegment.DynamicMatrix matrix = new Semantics.Base.WordSegment.DynamicMatrix(3);
            foreach (int[] span in new[] { new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 2 }, new[] { 0, 1 }, new[] { 0, 2 } })
            {
                Semantics.Base.WordSegment.Node node = new Semantics.Base.WordSegment.Node();
                node.Row = span[0];
                node.Column = span[1];
                node.Word = "中国人".Substring(span[0], span[1] - span[0] + 1);
                matrix[span[0], span[1]] = node;
            }
            new Semantics.Base.WordSegment.WordPathSeeker().SeekPath(matrix);
            Assert.Equal(new[] { "人", "国", "中", "中国" }, matrix[0, 2].Children.Cast<Semantics.Base.WordSegment.Node>().Select(n => n.Word));
        }
    }
}
