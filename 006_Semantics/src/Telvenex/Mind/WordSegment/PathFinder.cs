/*
 * Enumerates every way to cover a sentence with words from a DynamicMatrix and turns those ways
 * into segments. FindPath starts a Path at each parentless node of row 0, FindPathes extends it
 * recursively until a node ends on the last column, and Segmentor counts the words each position
 * starts to cut the sentence where all paths agree.
 */
using System;
using System.Collections;
using Semantics.Base.WordSegment;

namespace Telvenex.Mind.WordSegment
{
	/// <summary>
	/// PathFinder 是路径搜索器.
	/// 它根据矩阵找出矩阵中可能保存的所有铁路(路径),
	/// 再据此把句子划分为段, 并标记有歧义的段.
	/// </summary>
	/// <example>
	/// <code lang="C#">
	/// DynamicMatrix matrix = ...;
	/// PathFinder finder = new PathFinder();
	/// Seg[] result = finder.FindPath(matrix);
	/// foreach(Seg seg in result) Console.WriteLine(seg.ToString());
	/// </code>
	/// </example>
	public class PathFinder
	{
		/// <summary>
		/// 根据矩阵找出所有路径, 并返回划分出的段。
		/// </summary>
		/// <param name="matrix">矩阵</param>
		/// <returns></returns>

		public Seg[] FindPath(DynamicMatrix matrix)
		{
			ArrayList root = new ArrayList();

			IEnumerator dictEnum = matrix.GetEnumerator();
			DictionaryEntry entry;
			Node node;
			while(dictEnum.MoveNext())
			{
				entry = (DictionaryEntry)dictEnum.Current;
				node = (Node)entry.Value;
				if(node.Parents.Count == 0) root.Add(node);
			}

			ArrayList result = new ArrayList();

			// The code treats a node's row as where its word starts and its column as where it
			// ends, so row 0 holds the words that open the sentence.
			for(int i = 0; i < matrix.Dimension; i++)
			{
				Node first = matrix[0, i];
				if(first != null &&
					first.Parents.Count == 0)
				{
					Path path = new Path();
					path.Children.Add(first);

					// A word that already reaches the last character completes the path by itself.
					if(first.Column == matrix.Dimension - 1)
					{
						result.Add(path);
						continue;
					}

					ArrayList pathes = FindPathes(matrix, first.Word.Length, path);
					result.AddRange(pathes);
				}
			}

			// An empty result means no chain of parentless nodes covers the whole sentence.
			if(result.Count == 0)
				throw new Exception("分词失败");

			Seg[] list = Segmentor(result, matrix.Dimension);

			return list;
		}

		public Seg[] Segmentor(ArrayList pathes, int dimension)
		{
			int[] rows = new int[dimension];
			for(int i = 0; i < pathes.Count; i++)
			{
				Path path = (Path)pathes[i];
				for(int j = 0; j < path.Children.Count; j++)
				{
					Node node = (Node)path.Children[j];
					// rows[r] counts the path nodes, over all paths, whose word starts at position
					// r.
					rows[node.Row]++;
				}
			}

			bool exception = pathes.Count == rows[0];
			int begin = 0;

			ArrayList segList = new ArrayList();
			for(int i = 1; i < dimension; i++)
			{
				// A position where every path starts a word is a boundary all readings share; e.g.
				// paths (0-0, 1-3) and (0-1, 2-3) give rows 2,1,1,0 for dimension 4, so no
				// boundary is found and one segment 0-3 remains.
				if(rows[i] == pathes.Count)
				{
					Seg seg = new Seg();
					seg.Begin = begin;
					seg.End = i - 1;
					segList.Add(seg);
					begin = i;
				}
			}

			Seg tail = new Seg();
			tail.Begin = begin;
			tail.End = dimension - 1;
			segList.Add(tail);

			for(int i = 0; i < segList.Count; i++)
			{
				Seg current = (Seg)segList[i];
				// Segments shorter than three characters are never marked.
				if(current.End - current.Begin < 2)
					continue;

				for(int j = current.Begin + 1; j <= current.End; j++)
				{
					// A word starting inside the segment means some readings split it there; in
					// the example above rows[1] is 1, so 0-3 is ambiguous.
					if(rows[j] > 0)
					{ 
						current.IsAmbiguity = true;
						segList[i] = current;
						break;
					}
				}
			}

			return (Seg[])segList.ToArray(typeof(Seg));
		}

		/// <summary>
		/// 找出所有铁路
		/// </summary>
		private ArrayList FindPathes(DynamicMatrix matrix, int currentRow, Path path)
		{
			ArrayList result = new ArrayList();

			// Only parentless nodes in row currentRow can extend the path, one branch per node.
			for(int i = currentRow; i < matrix.Dimension; i++)
			{
				// 选出根铁路(即只中不转的铁路)
				Node node = matrix[currentRow, i];
				if(node != null &&
					node.Parents.Count == 0)
				{
					Path newPath = path.Copy();
					newPath.Children.Add(node);

					//如果这条铁路已经到了终点(最右行), 则结束铁路遍历
					if(node.Column == matrix.Dimension - 1)
					{

						result.Add(newPath);
					}
					else
					{
						// 否则递归寻找可能继续的路径
						ArrayList tmpList = FindPathes(matrix, currentRow + node.Word.Length, newPath);
						result.AddRange(tmpList);
					}
				}
			}

			return result;
		}

	}
}
