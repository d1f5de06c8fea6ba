/*
 * Reads a gb2312-encoded word list and loads it into the "Cilin" knowledge set as a graph of nodes
 * joined by is-kind-of edges. Inport cuts the text at each CRLF and passes every line to
 * InportLine, which reads the first space-separated token as a category code and each later token
 * as a word. GetCategory turns prefixes of that code into a chain of class nodes, each a kind of
 * the next shorter prefix, ending at the "[概念]" node. Each word is then linked as a kind of the
 * most specific class.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Forms;
using Pyramid;

namespace Pyramid.Learn
{
	public class InporterTongyiciCilin
	{
		/// <summary>
		/// Resolved once per importer, when the instance is constructed.
		/// </summary>
		KnowledgeBase.KnowledgeSet KnowledgeSet = KnowledgeBase.Reference.GetKnowledgeSet("Cilin");

		public InporterTongyiciCilin()
		{

		}

		public void Inport(string filename)
		{
			Byte[] bt;
			using (FileStream fs = new FileStream(filename, FileMode.Open))
			{
				bt = new Byte[fs.Length];
				fs.Read(bt, 0, (int)fs.Length);
			}
			string s = System.Text.Encoding.GetEncoding("gb2312").GetString(bt);
			int i = s.IndexOf("\r\n");
			int pos = 0;
			// Only text followed by a CRLF is imported, so a last line with no line break after it
			// is never passed to InportLine.
			while (i != -1)
			{
				string line = s.Substring(pos, i - pos);
				InportLine(line);
				// Skips the two characters of the CRLF.
				pos = i + 2;
				i = s.IndexOf("\r\n", pos);
			}
		}

		void InportLine(string line)
		{
			if (line.Length == 0)
				return;

			char blank = ' ';
			string[] strs = line.Split(blank);
			// Substring throws for a code shorter than seven characters.
			Node category = GetCategory(strs[0]);
			// Store Words
			for (int i = 1; i < strs.Length; ++i)
			{
				// Each token gets a new node without a lookup, so a word on two lines becomes two
				// nodes.
				Node word = new Node(strs[i]);
				word.Id = KnowledgeSet.Memory.StoreNode(word);
				KnowledgeSet.Ontology.EnrollNode(word);
				Edge edge = Edge.ConnectNode(word, KnowledgeSet.Ontology.IsKindOfNode, category);
				KnowledgeSet.Memory.StoreRelation(edge);
				KnowledgeSet.Ontology.EnrollEdge(edge);
			}
		}

		Node GetCategory(string cat)
		{
			//Cla
			Node classA = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 7));
			if (classA == null)
			{
				classA = new Node(cat.Substring(0, 7));
				classA.Id = KnowledgeSet.Memory.StoreNode(classA);
				KnowledgeSet.Ontology.EnrollNode(classA);
			}
			//Clb
			Node classB = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 5));
			if (classB == null)
			{
				classB = new Node(cat.Substring(0, 5));
				classB.Id = KnowledgeSet.Memory.StoreNode(classB);
				KnowledgeSet.Ontology.EnrollNode(classB);
			}
			Edge abEdge = new Edge(KnowledgeSet.Ontology.IsKindOfNode, classA, classB);
			// Classes are shared across lines, so each link is stored only when it is not already
			// among the class's parents, avoiding duplicate edges; a new link is then connected to
			// its two classes.
			if (KnowledgeSet.Ontology.ResolveEdge(abEdge, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(abEdge);
				KnowledgeSet.Ontology.EnrollEdge(abEdge);
				abEdge.Connect();
			}
			//Clc
			Node classC = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 4));
			if (classC == null)
			{
				classC = new Node(cat.Substring(0, 4));
				classC.Id = KnowledgeSet.Memory.StoreNode(classC);
				KnowledgeSet.Ontology.EnrollNode(classC);
			}
			Edge bcEdge = new Edge(KnowledgeSet.Ontology.IsKindOfNode, classB, classC);
			if (KnowledgeSet.Ontology.ResolveEdge(bcEdge, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(bcEdge);
				KnowledgeSet.Ontology.EnrollEdge(bcEdge);
				bcEdge.Connect();
			}
			//Cld
			Node classD = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 2));
			if (classD == null)
			{
				classD = new Node(cat.Substring(0, 2));
				classD.Id = KnowledgeSet.Memory.StoreNode(classD);
				KnowledgeSet.Ontology.EnrollNode(classD);
			}
			Edge cdEdge = new Edge(KnowledgeSet.Ontology.IsKindOfNode, classC, classD);
			if (KnowledgeSet.Ontology.ResolveEdge(cdEdge, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(cdEdge);
				KnowledgeSet.Ontology.EnrollEdge(cdEdge);
				cdEdge.Connect();
			}
			//Cle
			Node classE = KnowledgeSet.Ontology.ResolveNode(cat.Substring(0, 1));
			if (classE == null)
			{
				classE = new Node(cat.Substring(0, 1));
				classE.Id = KnowledgeSet.Memory.StoreNode(classE);
				KnowledgeSet.Ontology.EnrollNode(classE);
			}
			Edge deEdge = new Edge(KnowledgeSet.Ontology.IsKindOfNode, classD, classE);
			if (KnowledgeSet.Ontology.ResolveEdge(deEdge, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(deEdge);
				KnowledgeSet.Ontology.EnrollEdge(deEdge);
				deEdge.Connect();
			}
			//Thing
			Node classE0 = KnowledgeSet.Ontology.ResolveNode("[概念]");
			Edge e0eEdge = new Edge(KnowledgeSet.Ontology.IsKindOfNode, classE, classE0);
			if (KnowledgeSet.Ontology.ResolveEdge(e0eEdge, true) == null)
			{
				KnowledgeSet.Memory.StoreRelation(e0eEdge);
				KnowledgeSet.Ontology.EnrollEdge(e0eEdge);
				e0eEdge.Connect();
			}
			// The seven-character class, which the caller links each word to.
			return classA;
		}
	}
}
