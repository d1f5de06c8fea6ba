/*
 * Splits a word matrix into segments and marks the ambiguous ones. FindPath and FindPathes
 * enumerate, depth first, every chain of parentless nodes that starts in row 0 and reaches the
 * last column, reading each next node from the row just past the previous word. Segmentor then
 * counts how many paths start a word at each position and cuts the text wherever all paths agree.
 */
using System;
using System.Collections;

namespace Semantics.Base.WordSegment
{
	public class PathFinder
	{
		public Seg[] FindPath(DynamicMatrix matrix) {	
			ArrayList pathes = new ArrayList();
			for(int i = 0; i < matrix.Dimension; i++) {
				Node node = matrix[0, i];
				if(node != null && node.Parents.Count == 0) {
					Path path = new Path();
					path.Children.Add(node);
					if(node.Column == matrix.Dimension - 1) {
						pathes.Add(path);
						continue;
					}
					ArrayList t = FindPathes(matrix, node.Word.Length, path);					
					pathes.AddRange(t);					
				}
			}
			if(pathes.Count == 0)
				throw new Exception("分词失败");
				
			Seg[] segs = this.Segmentor(pathes, matrix.Dimension);

			return segs;
		}
		
		public Seg[] Segmentor(ArrayList pathes, int dimension) {
			int[] array = new int[dimension];
			for(int i = 0; i < pathes.Count; i++) {
				Path path = (Path)pathes[i];
				for(int j = 0; j < path.Children.Count; j++) {
					Node node = (Node)path.Children[j];
					array[node.Row]++;
				}
			}
			
			int begin = 0;			
			ArrayList list = new ArrayList();			
			// A position where every path starts a word is a boundary. For example, take dimension
			// 5 with paths [0-1][2-4] and [0-1][2-2][3-4]: the counts are row0=2, row2=2 and
			// row3=1, so the segments are 0..1 and 2..4.
			for(int i = 1; i < dimension; i++) {
				if(array[i] == pathes.Count) {	
					Seg segment = new Seg();
					segment.Begin = begin;
					segment.End = i - 1; 
					list.Add(segment);
					begin = i;
				}
			}
			Seg segment2 = new Seg();
			segment2.Begin = begin;
			segment2.End = dimension - 1; 
			list.Add(segment2);
			
			for(int i = 0; i < list.Count; i++) {
				Seg segment = (Seg)list[i];
				// Segments spanning fewer than three positions are never marked. Wider ones are
				// ambiguous when some, but not all, paths start a word inside them, as row 3 does
				// for 2..4 above.
				if(segment.End - segment.Begin < 2) {
				}
				else {						
					for(int j = segment.Begin + 1; j <= segment.End; j++) {
						if(array[j] > 0) {
							segment.IsAmbiguity = true;
							list[i] = segment;
							break;
						}
					}
				}				
			}
			
			return (Seg[])list.ToArray(typeof(Seg));
		}
		
		private ArrayList FindPathes(DynamicMatrix matrix, int currentRow, Path path) {
			ArrayList pathes = new ArrayList();			
			for(int i = currentRow; i < matrix.Dimension; i++) {
				Node node = matrix[currentRow, i];
				if(node != null && node.Parents.Count == 0) {
					// Each branch copies the path, so sibling branches do not share appended
					// nodes.
					Path newpath = path.Copy();
					newpath.Children.Add(node);					
					if(node.Column == matrix.Dimension - 1) {
						pathes.Add(newpath);
					}
					else {
						ArrayList temp = FindPathes(matrix, currentRow + node.Word.Length, newpath);
						pathes.AddRange(temp);
					}
				}
			}
			return pathes;
		}			
	}
}
