/*
 * Checks CoBase by writing Conceptions rows in three ways: raw SQL, InsertRow and UpdateField. It
 * reads them back through FillDataSet and GetDataRow. It also checks that Memory's IsEdgeVisible
 * shows an edge with IsAccepted 0 to two sources: the one in the edge's own row and one listed for
 * it in EdgeSource. Any other source does not see it.
 */
using System.Data;
using Pyramid;
using Telvenex.Mind.DataAccess;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class DatabaseTests
    {
        [Fact]
        public void CoBaseWritesRowsAndReadsThemBack()
        {
            CoBase db = new CoBase();
            Assert.Equal(1, db.ExecuteSql("INSERT INTO Conceptions (Conception, Parent) VALUES ('动物', NULL)"));
            Assert.True(db.InsertRow("Conceptions", "Conception, Parent", "'狗', '动物'"));
            Assert.True(db.UpdateField("Conceptions", "EngWord='dog'", "Conception='狗'"));

            DataSet all = new DataSet();
            db.FillDataSet("Conceptions", all);
            Assert.Contains(all.Tables[0].Select(), row => ((string)row["Conception"]).Trim() == "动物" && row["Parent"] is System.DBNull);
            DataRow dog = db.GetDataRow("Conceptions", "Conception='狗'");
            Assert.Equal("动物", ((string)dog["Parent"]).Trim());
            Assert.Equal("dog", ((string)dog["EngWord"]).Trim());
        }

        [Fact]
        public void IsEdgeVisibleShowsAnUnacceptedEdgeToItsSourcesOnly()
        {
            CoBase db = new CoBase();
            db.ExecuteSql("INSERT INTO [Cilin].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) VALUES (7, 1, 2, 3, 0)");
            // The EdgeSource row is selected from the Edges row just inserted, so it gets that
            // edge's generated EdgeId. Source 8 is linked to the edge this way, and source 9 never
            // is.
            db.ExecuteSql("INSERT INTO [Cilin].[EdgeSource] (EdgeId, SourceId, WordsId, InDate, IsRejected) SELECT EdgeId, 8, 0, getdate(), 0 FROM [Cilin].[Edges] WHERE SourceId=7");
            int edge = (int)db.GetDataRow("[Cilin].[Edges]", "SourceId=7")["EdgeId"];

            ISourceControl memory = new Memory("Cilin");
            Assert.True(memory.IsEdgeVisible(edge, 7));
            Assert.True(memory.IsEdgeVisible(edge, 8));
            Assert.False(memory.IsEdgeVisible(edge, 9));
        }
    }
}
