using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using KnowledgeBase;
using Pyramid.Omni;
using Pyramid.TELRARA;
using Semantics.Base;
using Telvenex.Mind;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Learn
{
	/// <summary>
	/// 校准器: holds a parse against the corpus's annotated tree of its sentence (the caliber).
	/// A semantic node of the parse is calibrated when the annotated tree has a node over the
	/// same words with the same pattern (for a word, the same conception). What the parse got
	/// wrong is the calibration: each calibrated pattern node (winner) against the other parents
	/// that claimed its children (losers), and the senses its roles took.
	/// </summary>
	public class Caliberator : MindObject
	{
		private KnowledgeSet KnowledgeSet;
		public int SentenceId = -1;
		/// <summary>
		/// The annotated tree laid out as a chart.
		/// </summary>
		public TELRARATree CaliberTree;
		/// <summary>
		/// The parse's node over the whole sentence; null when the parse has none.
		/// </summary>
		public SemanticNode ParsedResult;
		/// <summary>
		/// The caliber's nodes by instance id; until a caliber is given, the corpus's.
		/// </summary>
		private SortedList<long, SemanticNode> Calibers;
		private List<SemanticNode> Winners = new List<SemanticNode>();

		public Caliberator(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
		}

		/// <summary>
		/// Sets the node's Caliber to the annotated node over the same words when it matches.
		/// </summary>
		public void Caliberate(SemanticNode semanticnode)
		{
			SemanticNode caliber;
			int start = semanticnode.Position != null ? semanticnode.Position.AbsolutePos : semanticnode.Start;
			long instanceid = SemanticNode.MakeInstanceId(SentenceId, start, semanticnode.Length);
			if (!(Calibers ?? KnowledgeSet.Corpus.SemanticNodesHashtable).TryGetValue(instanceid, out caliber))
				return;
			bool same = semanticnode.Pattern == null
				? caliber.Pattern == null && caliber.Conception != null && semanticnode.Conception != null && caliber.Conception.Value == semanticnode.Conception.Value
				: caliber.Pattern != null && caliber.Pattern.PatternId == semanticnode.Pattern.PatternId;
			if (same)
				semanticnode.Caliber = caliber;
		}

		/// <summary>
		/// The node is the right reading of its position: the other valid nodes there are
		/// defeated by it.
		/// </summary>
		public void CalibrateWinner(SemanticNode winner)
		{
			if (winner.Position == null)
				return;
			foreach (SemanticNode rival in winner.Position.SemanticNodes)
			{
				if (rival != winner && rival.IsValidNode())
					rival.DefeatedBy = winner;
			}
		}

		/// <summary>
		/// Parses the caliber's sentence and calibrates the parse against the caliber (a tree at
		/// absolute position 0); returns the parse.
		/// </summary>
		public TELRARATree SemanticCalibrate(SemanticNode caliber)
		{
			CaliberTree = MakeCaliberMatrix(caliber);
			TELRARATree parsedtree = new OmniController(KnowledgeSet, EnumGrammarType.PCSGPlus).MakeTELRARATree(caliber, false);
			Calibrate(caliber, parsedtree);
			return parsedtree;
		}

		/// <summary>
		/// Calibrates the parse against the caliber, learns the calibration (the pattern set's
		/// restrain and sense edges) and stores it with the sentence.
		/// </summary>
		public void Train(int sentenceid, SemanticNode caliber, TELRARATree parsedtree)
		{
			Calibrate(caliber, parsedtree);
			string xml = CaliberationToXml();
			WarningEventHandler relay = new WarningEventHandler(PatternSet_WarnEvent);
			KnowledgeSet.PatternSet.WarnEvent += relay;
			try
			{
				KnowledgeSet.Corpus.XmlToCaliberation(xml);
			}
			finally
			{
				KnowledgeSet.PatternSet.WarnEvent -= relay;
			}
			using (SqlConnection connection = new Telvenex.Mind.DataAccess.CoBase().Connection)
			{
				SqlCommand command = new SqlCommand("UPDATE Sentence SET Caliber=@Caliber WHERE SentenceId=@SentenceId", connection);
				command.Parameters.Add("@Caliber", SqlDbType.Text).Value = xml;
				command.Parameters.Add("@SentenceId", SqlDbType.Int).Value = sentenceid;
				connection.Open();
				command.ExecuteNonQuery();
			}
		}

		private void PatternSet_WarnEvent(MindObject sender, MindObject.Warning warning)
		{
			Warn(warning);
		}

		/// <summary>
		/// The chart of the caliber: its leaves along the bottom, each inner node in the cell over
		/// its words.
		/// </summary>
		public TELRARATree MakeCaliberMatrix(SemanticNode caliber)
		{
			List<SemanticNode> leaves = caliber.GetLeafNodes();
			TELRARATree tree = new TELRARATree(leaves);
			Place(tree, caliber, leaves);
			return tree;
		}

		private static void Place(TELRARATree tree, SemanticNode node, List<SemanticNode> leaves)
		{
			if (leaves.Contains(node))
				return;
			int row = 0, column = 0;
			for (int i = 0; i < leaves.Count; i++)
			{
				if (leaves[i].AbsolutePos == node.AbsolutePos)
					row = i;
				if (leaves[i].AbsolutePos + leaves[i].Value.Length == node.AbsolutePos + node.Value.Length)
					column = i;
			}
			tree[row, column].AddSemanticNode(node);
			foreach (SemanticConnection connection in node.Children)
				Place(tree, connection.Child, leaves);
		}

		private void Calibrate(SemanticNode caliber, TELRARATree parsedtree)
		{
			Calibers = new SortedList<long, SemanticNode>();
			Enroll(caliber);
			Winners.Clear();
			ParsedResult = new OmniController(KnowledgeSet, EnumGrammarType.PCSGPlus).GetParsingResult(parsedtree);
			for (int row = 0; row < parsedtree.Dimension; row++)
			{
				for (int column = row; column < parsedtree.Dimension; column++)
				{
					foreach (SemanticNode node in parsedtree[row, column].SemanticNodes)
					{
						Caliberate(node);
						if (node.Caliber != null && node.Pattern != null)
							Winners.Add(node);
					}
				}
			}
		}

		private void Enroll(SemanticNode caliber)
		{
			Calibers[SemanticNode.MakeInstanceId(SentenceId, caliber.AbsolutePos, caliber.Length)] = caliber;
			foreach (SemanticConnection connection in caliber.Children)
				Enroll(connection.Child);
		}

		/// <summary>
		/// The calibration as the corpus stores it (Sentence.Caliber, read back by
		/// Corpus.XmlToCaliberation).
		/// </summary>
		public string CaliberationToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement training = (XmlElement)doc.AppendChild(doc.CreateElement("Training"));
			XmlElement caliberation = (XmlElement)training.AppendChild(doc.CreateElement("Caliberation"));
			XmlElement wsdconditions = (XmlElement)training.AppendChild(doc.CreateElement("WSDConditions"));
			foreach (SemanticNode winner in Winners)
			{
				XmlElement winnernode = doc.CreateElement("WinnerSemanticNode");
				winnernode.SetAttribute("InstanceId", winner.Caliber.InstanceId.ToString());
				winnernode.SetAttribute("PatternId", winner.Pattern.PatternId.ToString());
				foreach (SemanticConnection connection in winner.Children)
				{
					XmlElement winnerconnection = doc.CreateElement("WinnerConnection");
					winnerconnection.SetAttribute("Role", connection.Role.ToString());
					SemanticNode child = connection.Child;
					foreach (SemanticConnection rival in child.Parents)
					{
						if (rival.Parent == winner || rival.Parent.Pattern == null || rival.Parent.Caliber != null)
							continue;
						XmlElement loser = (XmlElement)winnerconnection.AppendChild(doc.CreateElement("LoserConnection"));
						loser.SetAttribute("PatternId", rival.Parent.Pattern.PatternId.ToString());
						loser.SetAttribute("Role", rival.Role.ToString());
					}
					if (winnerconnection.HasChildNodes)
						winnernode.AppendChild(winnerconnection);
					// a word whose place held other senses: the role takes the annotated one
					if (child.Pattern == null && child.Caliber != null && child.Ego != null && child.Position != null && child.Position.SemanticNodes.Count > 1)
					{
						XmlElement wsdcase = (XmlElement)wsdconditions.AppendChild(doc.CreateElement("WSDCase"));
						wsdcase.SetAttribute("SenseId", child.Ego.Id.ToString());
						wsdcase.SetAttribute("Sense", child.Ego.Value);
						wsdcase.SetAttribute("PatternId", winner.Pattern.PatternId.ToString());
						wsdcase.SetAttribute("Role", connection.Role.ToString());
					}
				}
				if (winnernode.HasChildNodes)
					caliberation.AppendChild(winnernode);
			}
			return doc.OuterXml;
		}
	}
}
