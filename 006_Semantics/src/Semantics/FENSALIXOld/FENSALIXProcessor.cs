using System.Collections;
using Semantics.Base;

namespace Semantics.FENSALIXOld
{
	internal class FENSALIXProcessor
	{

		/// <summary>
		/// Lists every way to cut the elements into 1 to n-1 contiguous segments. For example,
		/// three elements give [abc], [ab][c] and [a][bc].
		/// </summary>
		public ArrayList[] SegmentElements(Element[] elements)
		{
			return this.SegmentElements(elements, 0, elements.Length);
		}

		public ArrayList[] SegmentElements(Element[] elements, int begin, int elementnumber)
		{
			ArrayList list = new ArrayList();
			// i is the segment count. It stops at n-1, so the split into n single elements is
			// never produced.
			for (int i=1;i<elementnumber;i++)
			{
				ArrayList[] subsegsarr = this.SegmentElements(elements, begin, elementnumber, i);
				list.AddRange(subsegsarr);
			}
			return (ArrayList[]) list.ToArray(typeof(ArrayList));
		}


		public ArrayList[] SegmentElements(Element[] Elements, int begin, int elementnumber, int segnumber)
		{
			ArrayList list = new ArrayList();
			if ( segnumber == 1)
			{
				
				Segment seg = new Segment();
				for (int i=begin;i<begin+elementnumber;i++)
				{
					seg.Elements.Add(Elements[i]);
				}
				ArrayList subsegslist = new ArrayList();
				list.Add(subsegslist);
				subsegslist.Add(seg);
				
					
				return (ArrayList[]) list.ToArray(typeof(ArrayList));
			}
			else //segnumber>1
			{			
				// i is where the last segment starts, tried from the latest start backwards. At
				// least segnumber-1 elements must remain before it.
				for (int i=begin+elementnumber-1;i>=begin+segnumber-1;i--)
				{
					Segment curseg = new Segment();
					for(int j=i;j<begin+elementnumber;j++) curseg.Elements.Add(Elements[j]);
					int preelementnumber = i-begin;

					//segment the rest elements into (segnumber-1) segments
					if( preelementnumber>segnumber-1)
					{
						ArrayList[] subsegsarr = this.SegmentElements(Elements, begin, preelementnumber, segnumber-1);
						for( int j=0;j<subsegsarr.Length;j++)
						{
							subsegsarr[j].Add(curseg);
							list.Add(subsegsarr[j]);
						}
					}
					else
					{
						ArrayList subsegslist = new ArrayList();
						for (int j=begin;j<begin+preelementnumber;j++)
						{
							Segment seg = new Segment();
							seg.Elements.Add(Elements[j]);
							subsegslist.Add(seg);
						}
						subsegslist.Add(curseg);
						list.Add(subsegslist);
					}
				}
					
				return (ArrayList[]) list.ToArray(typeof(ArrayList));
			}
		}

		// inner class pattern
		private class Pattern
		{
			public Pattern()
			{
				
			}

		}
		
		/// <summary>
		/// One element is returned as is. Two are wrapped in a new parent. More are built for every
		/// segmentation. level is only passed down.
		/// </summary>
		public ArrayList BuildTrees(Element[] elements,int level) //Build element tree
		{
			ArrayList list = new ArrayList();
			//level is the segment level of the elements in this invoke
			if (elements.Length == 1) 
			{
				list.Add( elements[0] );
				return list;
			}
			else if( elements.Length==2)
			{
				Element element = new Element();
				element.Children.Add(elements[0]);
				element.Children.Add(elements[1]);
				list.Add(element);
				return list;
			}
			else	//elements.Length>2
			{
				ArrayList[] segs = this.SegmentElements(elements);
				for (int j=0;j<segs.Length;j++)	//For each segment
				{
					ArrayList segmentarray = segs[j];
					//Build all the possible subtree for this segment array
					ArrayList subtreearray = this.BuildTreeOfSegmentArray(segmentarray, level);
					list.AddRange(subtreearray);											
				}				 
			}
			return list;
		}

		/// <summary>
		/// Process an array of segments and give all the possible result
		/// </summary>
		/// <param name="segarray"> An array of segment </param>
		private ArrayList BuildTreeOfSegmentArray(ArrayList segarray, int level)
		{
			ArrayList list = new ArrayList();
			// A single segment becomes one flat parent holding all its elements.
			if ( segarray.Count == 1)
			{
				Element element= new Element();
				element.Children.AddRange(((Segment)segarray[0]).Elements);
				list.Add(element);
				return list;
			}
			else
			{
				ArrayList ssublist = new ArrayList();

				for (int i=0;i<segarray.Count;i++)
				{
					Segment curseg = ((Segment)segarray[i]);
					curseg.SubTrees = this.BuildTrees((Element[])curseg.Elements.ToArray(typeof(Element)),level+1);
					ssublist.Add(curseg.SubTrees);
				}
				// Seeds the results with one parent per subtree of the first segment.
				// BuildResultTree then appends the subtrees of the remaining segments.
				ArrayList restlist = (ArrayList)ssublist[0]; //use the first as base
				for(int i=0;i<restlist.Count;i++)
				{
					Element element = new Element();
					element.Children.Add(restlist[i]);
					list.Add(element);
				}

				// Produces the cross product of all segments' subtrees. For example, segments with
				// 2 and 3 subtrees give 6 trees.
				return this.BuildResultTree((ArrayList[])ssublist.ToArray(typeof(ArrayList)), 1, list);
				

			}
		}
		/// <summary>
		/// Merge the subtrees of the segment array (except the first one)
		/// </summary>
		/// <param name="subtreearray"> This array of element's array is arranged into the orders of the segment </param>
		/// <param name="pos">The position of which begin merge.</param>
		private ArrayList BuildResultTree(ArrayList[] subtreearray, int pos, ArrayList resultarray)
		{
			ArrayList newresultarray = new ArrayList();

			for (int i=0;i<resultarray.Count;i++)
			{
				for(int j=0;j<subtreearray[pos].Count;j++)
				{
					// Each combination starts from a copy of the partial tree, so adding a child
					// does not alter the entry in resultarray.
					Element element = ((Element) resultarray[i]).Copy();
					element.Children.Add(subtreearray[pos][j]);
					newresultarray.Add(element);
				}
			}




			// Recursion ends after the last segment. At least two segments are needed, which the
			// caller guarantees.
			if (pos == subtreearray.Length -1 ) return newresultarray;
			else return BuildResultTree( subtreearray, pos+1, newresultarray);
		}
	}
}
