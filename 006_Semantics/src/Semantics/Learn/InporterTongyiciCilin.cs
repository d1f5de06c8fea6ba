/*
 * Imports a synonym word list into the "Cilin" knowledge set. Inport reads the whole file, decodes
 * it as GB2312 and passes each CRLF-terminated line to InportLine. InportLine treats the first
 * space-separated token as a category code and every later token as a word. GetCategory turns the
 * code into a chain of category nodes made from its 7-, 5-, 4-, 2- and 1-character prefixes, each
 * joined to the next by an is-kind-of edge, with the shortest one joined to the "[概念]" node. Every
 * new node and edge is stored in the set's Memory, with -1 as the second argument, and then
 * enrolled in its Ontology.
 */
using System;
using System.Text;
using System.IO;

namespace Semantics.Learn
{
	/// <summary>
	/// Summary description for InporterTongyiciCilin.
	/// </summary>
	public class InporterTongyiciCilin
	{
		/// <summary>
		/// Shared by all three methods; every node and edge created here goes into this set.
		/// </summary>
		private KnowledgeBase.KnowledgeSet KnowledgeSet = KnowledgeBase.Reference.GetKnowledgeSet("Cilin");
		
		public InporterTongyiciCilin()
		{
		}

        public void Inport(string filename)
        {
			byte[] buf;
			using (FileStream fs = new FileStream(filename, FileMode.Open))
			{
				buf = new byte[fs.Length];
				fs.Read(buf, 0, (int)fs.Length);
			}

			// The whole buffer is decoded in one piece before it is split, so the file must be
			// GB2312-encoded.
			string lines = Encoding.GetEncoding("gb2312").GetString(buf);

			int index = lines.IndexOf("\r\n");

			int preindex = 0;

			// Only text that ends in CRLF reaches InportLine, so text after the last CRLF is not
			// imported.
			while (index != -1)
			{
				string line = lines.Substring(preindex, index - preindex);
				
				InportLine(line);

				// Skips the two CRLF characters so the next search starts at the beginning of the
				// following line.
				preindex = index + 2;
				index = lines.IndexOf("\r\n", preindex);
			}
        }

		private void InportLine(string line)
		{
			// Two CRLFs in a row produce an empty line, which is ignored.
			if (line.Length == 0)
				return;

			char delimiter = ' ';
			string[] subs = line.Split(delimiter);
			
			Semantics.Node cat = GetCategory(subs[0]);

			for (int i = 1; i < subs.Length; i++)
			{
				// A fresh node is stored for each word token, without looking for an existing node
				// of the same text, and it is joined to the most specific category node.
				Semantics.Node word = new Semantics.Node(subs[i]);
				word.Id = KnowledgeSet.Memory.StoreNode(word, -1);
				
				KnowledgeSet.Ontology.EnrollNode(word);

				Semantics.Edge isa = new Semantics.Edge(KnowledgeSet.Ontology.IsKindOfNode, word, cat);
				KnowledgeSet.Memory.StoreRelation(isa, -1);				 

				KnowledgeSet.Ontology.EnrollEdge(isa);
			}
		}

		private Semantics.Node GetCategory(string cat)
		{
			// The code must be at least seven characters long, or Substring throws. For a code
			// "ABCDEFG…" the chain built below is ABCDEFG → ABCDE → ABCD → AB → A → [概念].
			Semantics.Node first = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 7));
			if (first == null)
			{
				first = new Semantics.Node(cat.Substring(0, 7));
				first.Id = KnowledgeSet.Memory.StoreNode(first, -1);

				KnowledgeSet.Ontology.EnrollNode(first);
			}

			Semantics.Node second = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 5));
			if (second == null)
			{
				second = new Semantics.Node(cat.Substring(0, 5));
				second.Id = KnowledgeSet.Memory.StoreNode(second, -1);

				KnowledgeSet.Ontology.EnrollNode(second);
			}

			Semantics.Edge first_second = new Semantics.Edge(KnowledgeSet.Ontology.IsKindOfNode, first, second);
			// A level is reused if ResolveNode finds it, and an edge is added only when
			// ResolveEdge finds none, so lines that share a code prefix share one branch of the
			// hierarchy.
			if (KnowledgeSet.Ontology.ResolveEdge(first_second, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(first_second, -1);
				KnowledgeSet.Ontology.EnrollEdge(first_second);
			}
			
			Semantics.Node third = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 4));
			if (third == null)
			{
				third = new Semantics.Node(cat.Substring(0, 4));
				third.Id = KnowledgeSet.Memory.StoreNode(third, -1);

				KnowledgeSet.Ontology.EnrollNode(third);
			}
			
			Semantics.Edge second_third = new Semantics.Edge(KnowledgeSet.Ontology.IsKindOfNode, second, third);
			if (KnowledgeSet.Ontology.ResolveEdge(second_third, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(second_third, -1);
				KnowledgeSet.Ontology.EnrollEdge(second_third);
			}
			
			Semantics.Node fourth = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 2));
			if (fourth == null) 
			{
				fourth = new Semantics.Node(cat.Substring(0, 2));
				fourth.Id = KnowledgeSet.Memory.StoreNode(fourth, -1);

				KnowledgeSet.Ontology.EnrollNode(fourth);
			}

			Semantics.Edge third_fourth = new Semantics.Edge(KnowledgeSet.Ontology.IsKindOfNode, third, fourth);
			if (KnowledgeSet.Ontology.ResolveEdge(third_fourth, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(third_fourth, -1);
				KnowledgeSet.Ontology.EnrollEdge(third_fourth);
			}

			Semantics.Node fifth = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 1));
			if (fifth == null) 
			{
				fifth = new Semantics.Node(cat.Substring(0, 1));
				fifth.Id = KnowledgeSet.Memory.StoreNode(fifth, -1);

				KnowledgeSet.Ontology.EnrollNode(fifth);
			}
			
			Semantics.Edge fourth_fifth = new Semantics.Edge(KnowledgeSet.Ontology.IsKindOfNode, fourth, fifth);
			if (KnowledgeSet.Ontology.ResolveEdge(fourth_fifth, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(fourth_fifth, -1);
				KnowledgeSet.Ontology.EnrollEdge(fourth_fifth);
			}

			// The root is only looked up, never created here, so it has to exist in the ontology
			// before the import.
			Semantics.Node sixth = KnowledgeSet.Ontology.ResolveNode("[概念]");
			Semantics.Edge fifth_sixth = new Semantics.Edge(KnowledgeSet.Ontology.IsKindOfNode, fifth, sixth);
			if (KnowledgeSet.Ontology.ResolveEdge(fifth_sixth, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(fifth_sixth, -1);
				KnowledgeSet.Ontology.EnrollEdge(fifth_sixth);
			}
			
			// The seven-character node is returned so that words attach to the most specific
			// level.
			return first;
		}
	}
}
