/*
 * Enumerates every way to group a sequence of elements, in order, into trees whose nodes have at
 * most a given number of children. BuildTrees splits the sequence into contiguous segments with
 * SegmentElements and builds each segment's trees recursively. BuildResultTree then takes the
 * cartesian product of those subtree lists under new parent nodes. Each Segment holds its elements
 * and receives its SubTrees during building.
 */
using System;
using System.Collections;
using Semantics.Base;

namespace Semantics.FENSALIXOld
{
	internal class TreeProducer
	{
		private class Pattern
		{
			public Pattern()
			{
			}
		}

		public System.Collections.ArrayList[] SegmentElements(Element[] elements, int maxsegnumber)
		{
			return SegmentElements(elements,0,elements.Length,maxsegnumber);
			
		}
		#region ConstructTreeByElements

		/// <summary>
		/// Collects the partitions for every segment count from 1 up to the smaller of
		/// elementnumber and maxsegnumber. Each returned list is one partition into contiguous
		/// Segments, kept in sequence order.
		/// </summary>
		public System.Collections.ArrayList[] SegmentElements(Element[] elements, int begin,int elementnumber, int maxsegnumber)
		{
			//按照最大片断数进行分割
			ArrayList resultarray = new ArrayList();
			for (int i=1; i<=elementnumber; i++)
			{
				if (i>maxsegnumber)
				{
					break;
				}
				System.Collections.ArrayList[] subresult = SegmentElements(elements,begin,elementnumber,maxsegnumber,i);
				resultarray.AddRange(subresult);
			}

			return (System.Collections.ArrayList[])resultarray.ToArray(typeof(ArrayList));
		}
		

		/// <summary>
		/// Returns every split of elements[begin..begin+elementnumber) into exactly segnumber
		/// contiguous segments. The last segment starts at i, and the i-begin elements before it
		/// are split recursively into segnumber-1 segments. For example, a,b,c with segnumber 2
		/// gives [a,b][c] when i=2 and [a][b,c] when i=1.
		/// </summary>
		public System.Collections.ArrayList[] SegmentElements(Element[] Elements, int begin, int elementnumber, int maxsegnumber, int segnumber)
		{
			//按照片断数进行分割
			ArrayList resultarray = new ArrayList();
			if (segnumber == 1)
			{
				//结束条件,最后一个片断,返回结果集
				Segment seg = new Segment();
				for (int i=begin; i<begin+elementnumber; i++)
				{
					seg.Elements.Add(Elements[i]);
				}
				ArrayList arr = new ArrayList();
				arr.Add(seg);
				resultarray.Add(arr);
				return (System.Collections.ArrayList[])resultarray.ToArray(typeof(ArrayList));
			}
			else
			{
				// i stops at begin+segnumber-1, so at least one element is left for each of the
				// remaining segments.
				for (int i=begin+elementnumber-1; i>=begin+segnumber-1; i--)
				{
					//取得这一个片断
					Segment seg = new Segment();
					for (int j=i; j<begin+elementnumber; j++)
					{
						seg.Elements.Add(Elements[j]);
					}
					int remainelementpos = (i-begin);
					if (remainelementpos > segnumber-1)
					{
						System.Collections.ArrayList[] subsegresult = SegmentElements(Elements,begin,remainelementpos,maxsegnumber,segnumber-1);
						for (int j=0; j<subsegresult.Length; j++)
						{
							// The last segment is appended after the recursively built ones, which
							// keeps the segments in sequence order.
							subsegresult[j].Add(seg);
							resultarray.Add(subsegresult[j]);
						}
					}
					else
					{
						// When exactly segnumber-1 elements remain, the only possible split is one
						// segment per element, so no recursion is needed.
						ArrayList segarr = new ArrayList();
						for (int j=begin; j<begin+remainelementpos; j++)
						{
							Segment newseg = new Segment();
							newseg.Elements.Add(Elements[j]);
							segarr.Add(newseg);
						}
						segarr.Add(seg);
						resultarray.Add(segarr);
					}
				}
				return (System.Collections.ArrayList[])resultarray.ToArray(typeof(ArrayList));
			}
		}

		/// <summary>
		/// Extends each partial node in resultarray with each subtree in subtreearray[pos], then
		/// recurses on pos+1 and returns at the last position. For example, 2 partial nodes and 3
		/// subtrees yield 6 nodes.
		/// </summary>
		private System.Collections.ArrayList BuildResultTree(System.Collections.ArrayList[] subtreearray, int pos, System.Collections.ArrayList resultarray)
		{
			ArrayList newresultarray = new ArrayList();
			for (int j=0; j<resultarray.Count; j++)
			{
				//与resultarray中的每个结果集进行组合
				//将partarray与结果集中找到对应的Segment对象进行组合
				for (int k=0; k<subtreearray[pos].Count; k++)
				{
					// The partial node is copied once per subtree so that the combinations do not
					// add into one shared Children list.
					Element newelement = ((Element)resultarray[j]).Copy();
					newelement.Children.Add(subtreearray[pos][k]);
					newresultarray.Add(newelement);
				}
				
			}
			if (pos == subtreearray.Length-1)
			{
				return newresultarray;
			}
			return BuildResultTree(subtreearray,pos+1,newresultarray);
		}
		#endregion

		#region BuildTreeByMultiSequence

		/// <summary>
		/// Returns all trees over the elements in order. One element is returned as it is, and two
		/// elements get a single parent. Longer sequences are tried with every segmentation into at
		/// most maxchildnode segments.
		/// </summary>
		public System.Collections.ArrayList BuildTrees(Element[] elements, int level, int maxchildnode)
		{
			ArrayList result = new ArrayList();
			if (elements.Length == 1)
			{
				result.Add(elements[0]);
				return result;
			}
			else if (elements.Length == 2)
			{
				Element element = new Element();
				element.Children.Add(elements[0]);
				element.Children.Add(elements[1]);
				result.Add(element);
				return result;
			}
			else
			{
				//按照maxchildnode的要求获取分割
				System.Collections.ArrayList[] maxsegarray = SegmentElements(elements,maxchildnode);
				//构建子树
				for (int i=0; i<maxsegarray.Length; i++)
				{
					ArrayList maxsegs = maxsegarray[i];
					ArrayList result1 = BuildTreeOfSegmentArray(maxsegs,level,maxchildnode);
					result.AddRange(result1);
				}
				
			}

			return result;
		}
		
		private ArrayList BuildTreeOfSegmentArray(ArrayList segarray, int level, int maxchildnode)
		{
			ArrayList result = new ArrayList();

			if (segarray.Count == 1)//叶子节点，分支到头
			{
				// A single segment becomes one flat node only if it fits within maxchildnode;
				// otherwise this segmentation yields no tree.
				Segment segment = (Segment)segarray[0];
				if (segment.Elements.Count <= maxchildnode)
				{
					Element newchildren = new Element();
					newchildren.Children.AddRange(segment.Elements);
					result.Add(newchildren);
				}
				return result;
			}
			else
			{
				ArrayList subtreearray = new ArrayList();
				for (int i=0; i<segarray.Count; i++)
				{
					Segment segment = (Segment)segarray[i];

					// The recursion ends because each segment here is shorter than the sequence
					// being built.
					segment.SubTrees = BuildTrees((Element[])segment.Elements.ToArray(typeof(Element)),level+1,maxchildnode);
					//将子树加入到subtreearray
					subtreearray.Add(segment.SubTrees);
				}
				//遍历此片断中的子树
				ArrayList subtree = (ArrayList)subtreearray[0];//第一个片段的所有子树
				// Each subtree of the first segment starts its own root. BuildResultTree then
				// appends the subtrees of the remaining segments, starting from position 1.
				for (int i=0; i<subtree.Count; i++)
				{
					//新建一个节点
					Element element = new Element();
					element.Children.Add(subtree[i]);
					result.Add(element);
				}

				return BuildResultTree((System.Collections.ArrayList[])subtreearray.ToArray(typeof(ArrayList)),1,result);
			}
		}
	
			#endregion
		

	}
}
