using System.Collections.Generic;
using System.Data;
using Telvenex.Mind.DataAccess;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// The pragmatic semantic-network patterns of the database ([Pattern].[SNPattern]), each with
	/// its network (CoSNPattern).
	/// </summary>
	public class SNPatternSet
	{
		public List<SNPattern> SNPatternList = new List<SNPattern>();

		/// <summary>
		/// Adds the patterns to the program's set (Pyramid.Reference.SNPatternSet), each with the
		/// network of its text's words (words separated by spaces).
		/// </summary>
		public static void LoadPatternSet(SNPattern[] patterns)
		{
			foreach (SNPattern pattern in patterns)
			{
				pattern.Graph = new Pyramid.Brain.Structuralizer(KnowledgeBase.Reference.KnowledgeSet).Structuralize(pattern.PatternText.Split(' '));
				Pyramid.Reference.SNPatternSet.SNPatternList.Add(pattern);
			}
		}

		public void LoadFromDatabase()
		{
			SNPatternList.Clear();
			DataSet ds = new DataSet();
			new CoBase().FillDataSet("[Pattern].[SNPattern]", ds);
			CoSNPattern coSNPattern = new CoSNPattern();
			foreach (DataRow row in ds.Tables[0].Rows)
			{
				SNPattern pattern = new SNPattern();
				pattern.PatternId = (int)row["SNPatternId"];
				pattern.Label = ((string)row["Label"]).Trim();
				if (!row.IsNull("Text"))
					pattern.PatternText = ((string)row["Text"]).Trim();
				pattern.Graph = coSNPattern.LoadSNPattern(pattern.PatternId);
				SNPatternList.Add(pattern);
			}
		}
	}
}
