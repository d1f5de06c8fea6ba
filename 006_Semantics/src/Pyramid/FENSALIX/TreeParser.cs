/*
 * Parses a word sequence top-down by trying every way to cut it into segments, building each
 * segment's candidates recursively and combining them through the rules. Leaf positions hold each
 * word plus its unary derivations. BuildTrees splits a sequence through SegmentElements, and
 * BuildTreeOfSegmentArray builds each segment and multiplies the candidates of the segments
 * together. CalculateTree turns each child list into typed parents with probabilities, and Parse
 * picks the most probable element of type S.
 */
using System;
using System.Collections;
using Telvenex.Mind;
using Semantics.Rule;
using Semantics.Base;
using GrammarResult = Semantics.FENSALIX.GrammarResult;

namespace Pyramid.FENSALIX
{
	internal class TreeParser
	{
		private class Pattern
		{
		}

		public TreeParser()
		{
		}

		/// <summary>
		/// Each result is one pattern: a list of Segment objects that covers every position in
		/// order.
		/// </summary>
		public System.Collections.ArrayList[] SegmentElements(Position[] elements, int maxsegnumber)
		{
			return SegmentElements(elements, 0, elements.Length, maxsegnumber);
		}

		public System.Collections.ArrayList[] SegmentElements(Position[] elements, int begin, int elementnumber, int maxsegnumber)
		{
			ArrayList rslts = new ArrayList();
			// (n-1)/max+1 is n/max rounded up; e.g. 9 positions with max 4 give 3. The count stops
			// below elementnumber, so no pattern splits into all single positions.
			int minsegmentnumber = (elements.Length - 1)/maxsegnumber + 1;

			for ( int segmentnumber = minsegmentnumber; segmentnumber <= elementnumber -1 && segmentnumber <= maxsegnumber; segmentnumber ++)
			{
				System.Collections.ArrayList[] segmentrslts = SegmentElements(elements, begin, elementnumber, maxsegnumber,segmentnumber);
				rslts.AddRange(segmentrslts);
			}

			return (System.Collections.ArrayList[])rslts.ToArray(typeof(ArrayList));
		}

		private int m_iCalculateNumber = 0;
		public System.Collections.ArrayList[] SegmentElements(Position[] positions, int begin, int elementnumber, int maxsegnumber, int segnumber)
		{
			ArrayList rslts = new ArrayList();
			if(segnumber == 1) //最后一段，只有一种切分方式，即把全部词组成一段
			{
				Segment seg = new Segment();
				for ( int index = begin; index < begin + elementnumber; index ++)
				{
					seg.Positions.Add(positions[index]);
				}
				ArrayList temppatterns = new ArrayList();
				temppatterns.Add(seg);
				rslts.Add(temppatterns);
				return (ArrayList[])rslts.ToArray(typeof(ArrayList));
			}

			// The last segment starts at begin2end2 and grows from one position upward, always
			// leaving at least segnumber-1 positions before it; e.g. a, b, c in 2 segments give [a
			// b][c], then [a][b c].
			for ( int begin2end2 = begin + elementnumber - 1; begin2end2 >= begin + segnumber - 1; begin2end2 -- )
			{
				Segment endSegment = new Segment();
				for ( int index = begin2end2; index < begin + elementnumber; index ++)
					endSegment.Positions.Add(positions[index]);

				int NextelementNumber = begin2end2 - begin;
				// With more positions left than segments still needed, the prefix is split
				// recursively; otherwise exactly one position remains per segment and each becomes
				// its own segment.
				if(NextelementNumber > segnumber - 1)
				{
					ArrayList[] patternsofsubelements = SegmentElements(positions, begin, NextelementNumber, maxsegnumber,segnumber - 1);
					for ( int pindex = 0; pindex < patternsofsubelements.Length; pindex ++)
					{
						ArrayList pattern = patternsofsubelements[pindex];
						// The same endSegment object is appended to every prefix pattern of this
						// iteration.
						pattern.Add(endSegment);
						rslts.Add(pattern);
					}
				}
				else
				{
					ArrayList temppatterns = new ArrayList();
					for ( int index = begin; index < begin + NextelementNumber; index ++)
					{
						Segment seg = new Segment();
						seg.Positions.Add(positions[index]);
						temppatterns.Add(seg);
					}
					temppatterns.Add(endSegment);
					rslts.Add(temppatterns);
				}
			}
			return (ArrayList[])rslts.ToArray(typeof(ArrayList));
		}

		/// <summary>
		/// One position is returned as it is and two are combined directly; a longer array merges
		/// the candidates of every segmentation.
		/// </summary>
		public Position BuildTrees(Position[] positions, int level, int maxchildnode)
		{
			Position rslt = new Position();
			if(positions.Length == 1)
				return positions[0];
			if(positions.Length == 2)
			{
				return BuildBrandEndTree(null, positions, 0);
			}
			System.Collections.ArrayList[] subtreearrays = SegmentElements(positions, maxchildnode);
			for ( int i = 0; i < subtreearrays.Length; i ++)
			{
				System.Collections.ArrayList subtreearray = subtreearrays[i];
				Position calculateposition = BuildTreeOfSegmentArray(subtreearray,level, maxchildnode);
				rslt.Elements.AddRange(calculateposition.Elements);
			}
			return rslt;
		}

		private Position BuildTreeOfSegmentArray(System.Collections.ArrayList segarray, int level, int maxchildnode)
		{
			ArrayList resultarray = new ArrayList();
			// A one-segment pattern makes all its positions direct children of one node, so it
			// returns null beyond maxchildnode positions.
			if(segarray.Count == 1)
			{
				Segment seg = (Segment)segarray[0];
				if(seg.Positions.Count > maxchildnode) return null;
				else				
					return BuildBrandEndTree(null, (Position[])seg.Positions.ToArray(typeof(Position)),0);
			}
			else
			{
				// Each segment is parsed recursively as its own subsequence, giving one candidate
				// position per segment.
				ArrayList subpositions = new ArrayList();
				for ( int i = 0; i < segarray.Count; i ++)
				{
					Segment seg = (Segment)segarray[i];
					Position subposition = BuildTrees((Position[])seg.Positions.ToArray(typeof(Position)), level + 1, maxchildnode);
					subpositions.Add(subposition);
				}
				Position calculateposition = (Position)subpositions[0];
				for ( int index = 0; index < calculateposition.Elements.Count; index ++)
				{
					Element element = (Element)calculateposition.Elements[index];
					Element newelement = new Element();
					Element copyelement = element.Copy();
					newelement.Children.Add(copyelement);
					resultarray.Add(newelement);
				}
				// The wrapped parents in resultarray seed the Cartesian product that
				// BuildResultTree forms with the remaining subpositions.
				return BuildResultTree((Position[])subpositions.ToArray(typeof(Position)),1, resultarray);
			}
		}

		/// <summary>
		/// Recursively builds the Cartesian product of positions[pos..] onto the partial trees and,
		/// at the last position, runs CalculateTree on each complete child list. It needs at least
		/// two positions; pos 0 ignores resultarray and starts one single-child tree per element.
		/// </summary>
		private Position BuildBrandEndTree(System.Collections.ArrayList resultarray, Position[] positions, int pos)
		{
			ArrayList newresultarray = new ArrayList();

			Position position = positions[pos];
			if(pos == 0) //this's the start. special.
			{
				for ( int index = 0; index < position.Elements.Count; index ++)
				{
					Element element = new Element();
					Element childElement = (Element)position.Elements[index];
					element.Children.Add(childElement);						
					newresultarray.Add(element);
				}
				return BuildBrandEndTree(newresultarray, positions, pos + 1);
			}
			else
			{
				// Each partial tree is copied once per element of this position, e.g. 2 partials
				// and 3 elements give 6 trees.
				for ( int sameindex = 0; sameindex < resultarray.Count; sameindex ++)
				{
					for ( int index = 0; index < position.Elements.Count; index ++)
					{
						Element element = ((Element)resultarray[sameindex]).Copy();
						Element childElement = (Element)position.Elements[index];
						element.Children.Add(childElement);						
						newresultarray.Add(element);
					}
				}
				if(pos == positions.Length - 1) //this's the last. so calculate it!
				{
					Position retpos = new Position();
					for ( int index = 0; index < newresultarray.Count; index ++)
					{
						Position pos2 = CalculateTree((Element)newresultarray[index]);
						if(pos2 != null)
							retpos.Elements.AddRange(pos2.Elements);
					}
					return retpos;
				}
				else
					return BuildBrandEndTree(newresultarray, positions, pos + 1);
			}
		}

		public Position BuildResultTree(Position[] subtreearray, int pos, ArrayList resultarray)
		{
			Position descarteseposition = new Position();
			descarteseposition.Elements.AddRange(resultarray);
			// Starts at subtreearray[1] because the seed trees already hold the elements of
			// subtreearray[0] as first children.
			for ( int index = 1; index < subtreearray.Length; index ++)
			{
				descarteseposition = DescartesMultiply(descarteseposition, subtreearray[index]);
			}

			Position position = new Position();
			// Only child lists that match a rule contribute; their parents and unary derivations
			// are merged into one position.
			for ( int index = 0; index < descarteseposition.Elements.Count; index ++)
			{
				Position pos2 = CalculateTree((Element)descarteseposition.Elements[index]);
				if(pos2 != null)
					position.Elements.AddRange(pos2.Elements);
			}
			return position;
		}

		public GrammarResult Parse(Element[] elements)
		{
			Reset();
			Position[] positions = AnalyzeLeafElementTypes(elements);
			// Parsing starts at level 0 with at most 4 children per node.
			Position position = BuildTrees(positions, 0, 4);
			double dpossibility = 0;
			int maxresultelement = -1;
			// The strict > from 0 keeps the first of equal maxima and never picks an S of
			// probability 0; the index stays -1 when no S element qualifies.
			for ( int index = 0; index < position.Elements.Count; index ++)
			{
				Element element = (Element)position.Elements[index];
				if(element.Type == "S" && element.Possibility > dpossibility)
				{
					dpossibility = element.Possibility;
					maxresultelement = index;
				}
			}
			GrammarResult rslt = new GrammarResult();
			rslt.ResultTrees = position.Elements;
			rslt.ResultElement = maxresultelement;
			return rslt;
		}

		private void Reset()
		{
			m_iCalculateNumber = 0;
		}

		/// <summary>
		/// Matches rules the same way FENSALIXProcessor.CalculateTree does, but merges unary
		/// derivations into the returned position in place.
		/// </summary>
		private Position CalculateTree(Element root)
		{
			Position position = new Position();
			if(((Element)root.Children[0]).Possibility == 0) return null;
			string rightTypeString = ((Element)root.Children[0]).Type;
			for ( int index = 1; index < root.Children.Count; index ++)
			{
				if(((Element)root.Children[index]).Possibility == 0) return null;
				rightTypeString += " " + ((Element)root.Children[index]).Type;
			}

			RightToLeft rl = Reference.RuleManager.FindRuleByRight(rightTypeString);
			if(rl == null)
				return null; //没有规则
			double dpossibility = ((Element)root.Children[0]).Possibility;
			for ( int index = 1; index < root.Children.Count; index ++)
			{
				dpossibility = dpossibility *((Element)root.Children[index]).Possibility;
			}

			for ( int index = 0; index < rl.Rules.Count; index ++)
			{
				SemanticRule rule = (SemanticRule)rl.Rules[index];

				Element e = root.Copy();

				e.Type = rule.Left;
				e.Possibility = dpossibility * rule.Possibility;
				e.Rule = rule;

				// Rules with the same left side each add their own element here; only the unary
				// merge below checks for types already present.
				position.Elements.Add(e);

				FindTransitTypes(0, position, e);
			}
			return position;
		}

		/// <summary>
		/// Each leaf position holds the word first, followed by the types FindTransitTypes derives
		/// from it.
		/// </summary>
		private Position[] AnalyzeLeafElementTypes(Element[] elements)
		{
			System.Collections.ArrayList positions = new System.Collections.ArrayList();
			for ( int index = 0; index < elements.Length; index ++)
			{
				Position position = new Position();
				position.Elements.Add(elements[index]);
				FindTransitTypes(0, position, elements[index]);

				positions.Add (position);
			}
			return (Position[]) positions.ToArray(typeof(Position));
		}

		/// <summary>
		/// Pairs every left element, copied, with every right element appended as its new last
		/// child; 2 left and 3 right elements give 6.
		/// </summary>
		private Position DescartesMultiply(Position positionLeft, Position positionRight)
		{
			Position position = new Position();
			for ( int index = 0; index < positionLeft.Elements.Count; index ++)
			{
				Element element = ((Element)positionLeft.Elements[index]);
				for ( int rightindex = 0; rightindex < positionRight.Elements.Count; rightindex ++)
				{
					Element e = element.Copy();
					Element copyelement = (Element)positionRight.Elements[rightindex];
					e.Children.Add(copyelement);
					position.Elements.Add(e);
				}
			}
			return position;
		}

		/// <summary>
		/// Adds the unary derivations of baseelement to position in place, keeping one entry per
		/// type that is already there.
		/// </summary>
		private void FindTransitTypes(int deepth, Position position,Element baseelement)
		{
			if(deepth > 10)
				throw new Exception("Too deep when iterate call FindTransitTypes!");
			RightToLeft rl = Reference.RuleManager.FindRuleByRight(baseelement.Type);
			if(rl == null) return;
			for ( int index = 0; index < rl.Rules.Count; index ++)
			{
				SemanticRule rule = (SemanticRule)rl.Rules[index];
				double dpossilibity = baseelement.Possibility * rule.Possibility;
				int index2 = 0; //检验该转换是否已存在，以防循环调用。
				for ( ; index2 < position.Elements.Count; index2++)
				{
					Element e = (Element)position.Elements[index2];
					// A type already present in the position is replaced only by a more probable
					// derivation rather than added a second time, which also stops
					// cycles.
					if(e.Type == rule.Left)
					{
						// The existing element is rewritten rather than replaced, so derivations
						// added earlier from it are not recomputed.
						if(dpossilibity > e.Possibility)
						{
							e.Possibility = dpossilibity;
							e.Rule = rule;
							e.Children.Clear();
							e.Children.Add(baseelement);
						}
						break;
					}
				}
				// Only a type not yet present in the position is added and expanded further.
				if(index2 == position.Elements.Count)
				{
					Element e = new Element();
					e.Type = rule.Left;
					e.Possibility = dpossilibity;
					e.Rule = rule;
					e.Children.Add(baseelement);
					position.Elements.Add(e);

					FindTransitTypes (deepth ++, position, e);
				}
			}
		}
	}
}
