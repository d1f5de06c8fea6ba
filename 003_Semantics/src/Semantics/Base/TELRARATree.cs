/*
 * Holds a sentence's analysis as a triangular matrix of SemanticPosition cells, where cell (row,
 * column) spans segments row through column and the diagonal holds single segments. Cells are
 * addressed in one of two ways: by a flat row-major list when no ridge has been appended, or by
 * start offset and summed length once AddRidgePosition has been used. Every position inserted
 * through InsertSemanticPosition is also registered by start offset and length. For each start
 * offset, RidgePositions keeps the shortest such position. Collapse and Cut shrink the matrix
 * around an anchor cell. MakeTELRARATreeFromLeafHead and the node-list constructor build a tree
 * from parsed SemanticNode chains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind;

namespace Semantics.Base
{
	/// <summary>
	///  All descendants of TELRARATree form the semantic pyramid. TELRARATree store the bottom edge of the semantic pyramid.
	///  The TELRARATree is a triangular data structure which is actually an element of the matrix of a sentence.
	/// </summary>
	public class TELRARATree
	{
		/// <summary>
		/// Side length of the triangle. While no explicit value has been set (still -1), it falls
		/// back to the number of ridge positions, which is how a tree grown only through
		/// AddRidgePosition reports its size.
		/// </summary>
		public int Dimension 
        {
            get
            {
                if (dimension == -1) return RidgePositions.Count;
                return dimension;
            }
            set
            {
                dimension = value;
            }
        }
		public string Text;
		int dimension = -1;
		TELRARATree BaseTree;

        ArrayList TELRARANodes = new ArrayList(); // A one-dimension array containing all nodes in the TELRARATree
        SortedList<int, SemanticPosition> Positions = new SortedList<int, SemanticPosition>(); // All semantic positions, distinguished by absolutepos & look length
        public SortedList<int, SemanticPosition> RidgePositions = new SortedList<int, SemanticPosition>(); // All semantic positions that not contained in any smaller semantic pyramid; the bottom edge
        public List<int> RidgeLengths = new List<int>(); // The length of semantic-views in every ridge position
        public List<int> RidgeAbsolutePos = new List<int>(); // The absolute position of every ridge position

		public TELRARATree() {}
		
		/// <summary>
		/// Fills TELRARANodes row by row, (0,0),(0,1)..(0,n-1),(1,1).., which is the order the
		/// triangular branch of the indexer expects; dimension 3 gives six empty cells.
		/// </summary>
		public TELRARATree(int dimension)
		{
			Dimension = dimension;
			for(int j = 0; j < dimension; j ++)
			{
				for(int k = j; k < dimension; k ++)
				{
					SemanticPosition pos = new SemanticPosition(j, k);
					pos.Pyramid = this;
					TELRARANodes.Add(pos);
				}
			}
		}

        /// <summary>
        /// Appends a ridge directly after the last one, so segments tile the text. After "ab" at 0,
        /// the next ridge starts at 0 + 2 = 2, and a third after "c" starts at 3.
        /// </summary>
        public SemanticPosition AddRidgePosition(string value)
        {
            int absolutepos = 0;
            if(RidgeAbsolutePos.Count > 0)
                absolutepos = RidgeAbsolutePos[RidgeAbsolutePos.Count - 1] + RidgeLengths[RidgeLengths.Count - 1];
            

            SemanticPosition pos = InsertSemanticPosition(absolutepos, value);
            RidgeLengths.Add(value.Length);
            RidgeAbsolutePos.Add(absolutepos);
            return pos;
        }

        public SemanticPosition GetSemanticPosition(int absolutepos, int length)
        {
            // Packs the start offset into the high 16 bits and the length into the low bits, e.g.
            // start 3, length 2 gives 196610. Lengths must stay below 65536 for keys to stay
            // distinct.
            int key = absolutepos << 16;
            key += length;
            if (Positions.ContainsKey(key))
                return Positions[key];
            else return null;
        }
        public SemanticPosition InsertSemanticPosition(int absolutepos, string value)
        {
            
            SemanticPosition newpos = new SemanticPosition();
            newpos.AbsolutePos = absolutepos;
            newpos.Value = value;
            newpos.Pyramid = this;
            // SortedList.Add throws if a position with the same key is already registered, so each
            // start/length pair can be inserted only once.
            Positions.Add(newpos.Key, newpos);

            // Keeps only the shortest position per start offset as the ridge. Inserting "ab" then
            // "a" at offset 0 leaves "a"; a later "abc" at 0 leaves "a" in place.
            if (RidgePositions.ContainsKey(absolutepos))
            {
                SemanticPosition current = RidgePositions[absolutepos];
                if (current.Value.Length > value.Length)
                {
                    RidgePositions[absolutepos] = newpos; // only significant semantic position can be in the RidgeSemanticPositions
                }
            }
            else RidgePositions[absolutepos] = newpos;
            return newpos;
        }

        /// <summary>
        /// Drops the position from the key table and also drops the ridge entry at the same start
        /// offset.
        /// </summary>
        public void RemoveSemanticPosition(SemanticPosition pos)
        {
            Positions.Remove(pos.Key);
            if (RidgePositions.ContainsKey(pos.AbsolutePos))
                RidgePositions.Remove(pos.AbsolutePos);
        }

		/// <summary>
		/// A cell is a peak when no semantic node anywhere in its sub-triangle (rows Row..Column,
		/// columns up to Column) has a parent whose position reaches left of Row or right of
		/// Column.
		/// </summary>
		public bool IsPeakPos(SemanticPosition pos)
		{
			for(int i = pos.Row; i <= pos.Column; i ++)
			{
				for(int j = i; j <= pos.Column; j ++)
				{
					SemanticPosition current = this[i, j];
					if(current.SemanticNodes.Count == 0)
						continue;
					foreach(Telvenex.Mind.SemanticNode node in current.SemanticNodes)
					{
						foreach(SemanticConnection currentparentconn in node.Parents)
						{
							if(currentparentconn.Parent.Position.Column > pos.Column ||
								currentparentconn.Parent.Position.Row < pos.Row)
								return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Collapse the semantic pyramid by anchorPos. The anchorPos will be replaced by this[anchorPos.Row, anchorPos.Row]
		///  and the right part and bottom part of the pyramid will be collapsed.
		/// </summary>
		/// <param name="anchorPos">The anchor position where the collapse take effect.</param>
		public void Collapse(SemanticPosition anchorPos)
		{
			// Shrinks the dimension by Column - Row so the anchor's span becomes one diagonal
			// cell. For Dimension 5 and anchor (1,3): new dimension 3, (0,0) kept, (1,1) is the
			// anchor, (0,1) takes old (0,3)'s text, (1,2) old (1,4)'s, and (2,2) is old (4,4).
			int diffIndex = anchorPos.Column - anchorPos.Row;
			ArrayList arr = new ArrayList();
			int newDimension = Dimension - (anchorPos.Column - anchorPos.Row);
			for(int i = 0; i < newDimension; i ++)
			{
				for(int j = i; j < newDimension; j ++)
				{
					if(i < anchorPos.Row && j < anchorPos.Row) // collapse only by row indeed
					{
						arr.Add(this[i, j]);
					}
					else if(i == anchorPos.Row && j == anchorPos.Row) // this is the anchorPos
					{
						arr.Add(anchorPos);
					}
					else if(i <= anchorPos.Row && j >= anchorPos.Row) // remain the bottom edge of the pyramid
					{
						// Cells crossing the anchor are recreated rather than moved; they copy
						// text and start offset from the old cell shifted right by diffIndex, but
						// carry no semantic nodes.
						SemanticPosition pos = new SemanticPosition(i, j);
						pos.Pyramid = this;
						// It spans the text of the old position (i, j + diffIndex).
						pos.Value = this[i, j + diffIndex].Value;
						pos.AbsolutePos = this[i, j + diffIndex].AbsolutePos;
						arr.Add(pos);
					}
					else // else collapse
					{
						// Cells wholly right of the anchor are reused, moved diagonally up-left by
						// diffIndex.
						SemanticPosition pos = this[i + diffIndex, j + diffIndex];
						pos.Row = i;
						pos.Column = j;
						arr.Add(pos);
					}
				}
			}
			// The old list and dimension must stay in place until the loop ends, since every
			// this[...] read above addresses the old layout.
			TELRARANodes = arr;
			Dimension = newDimension;

			// Renumbers every cell, including kept and anchor cells, so Row and Column match the
			// new layout.
			for(int i = 0; i < Dimension; i ++)
			{
				for(int j = i; j < Dimension; j ++)
				{
					SemanticPosition pos = this[i, j];
					pos.Row = i;
					pos.Column = j;
				}
			}
		}

		/// <summary>
		/// Removes the anchor's whole span, shrinking the dimension by Column - Row + 1. For
		/// Dimension 5 and anchor (1,2): new dimension 3, (1,1) becomes old (3,3), and (2,2)
		/// becomes old (4,4).
		/// </summary>
		public void Cut(SemanticPosition anchorPos)
		{
			int diffIndex = anchorPos.Column - anchorPos.Row + 1;
			ArrayList arr = new ArrayList();
			int newDimension = Dimension - diffIndex;
			for(int i = 0; i < newDimension; i ++)
			{
				for(int j = i; j < newDimension; j ++)
				{
					if(i < anchorPos.Row && j < anchorPos.Row) // collapse only by row indeed
					{
						arr.Add(this[i, j]);
					}
					else if(i < anchorPos.Row && j >= anchorPos.Row) // remain the bottom edge of the pyramid
					{
						// Cells crossing the removed span become fresh positions with no text or
						// start offset set.
						SemanticPosition pos = new SemanticPosition(i, j);
						pos.Pyramid = this;
						arr.Add(pos);
					}
					else // else collapse
					{
						SemanticPosition pos = this[i + diffIndex, j + diffIndex];
						pos.Row = i;
						pos.Column = j;
						arr.Add(pos);
					}
				}
			}
			TELRARANodes = arr;
			Dimension = newDimension;

			for(int i = 0; i < Dimension; i ++)
			{
				for(int j = i; j < Dimension; j ++)
				{
					SemanticPosition pos = this[i, j];
					pos.Row = i;
					pos.Column = j;
				}
			}
		}

		/// <summary>
		/// Builds the triangle from a segment list: each node sits on its diagonal cell, and each
		/// cell (i,j) carries the concatenated text of nodes i..j at node i's start offset. Nodes
		/// "a","bc","d" give Text "abcd" and (1,2) = "bcd" at offset 1. An empty or null value
		/// throws.
		/// </summary>
		public TELRARATree(List<Telvenex.Mind.SemanticNode> nodes)
		{
			Dimension = nodes.Count;
			int currentabspos = 0;
			for(int i = 0; i < Dimension; i ++)
			{
				if(nodes[i].Value == null || nodes[i].Value.Length == 0)
					throw new Exception("Invalid!");

                if (GetSemanticPosition(currentabspos, nodes[i].Value.Length) != null)
                    throw new Exception("Impossible!");

				SemanticPosition spos = InsertSemanticPosition(currentabspos, nodes[i].Value); // this is a ridge
				spos.Row = i;
				spos.Column = i;
				
				Text += spos.Value;
				spos.AbsolutePos = currentabspos; 
				spos.Pyramid = this;
				spos.SemanticNodes.Add(nodes[i]);
				nodes[i].Position = spos;
				TELRARANodes.Add(spos);
				string boundValue = spos.Value;
				// Bounds extend the ridge one node at a time in row-major order, matching the
				// indexer's layout.
				for(int j = i + 1; j < Dimension; j ++)
				{
					boundValue += nodes[j].Value;
                    if (GetSemanticPosition(currentabspos, boundValue.Length) != null)
                        throw new Exception("Impossible!");

                    // Being longer than the ridge at the same offset, bounds never replace it in
                    // RidgePositions.
                    SemanticPosition pos = InsertSemanticPosition(currentabspos, boundValue);// this is a bound
					pos.Row = i;
					pos.Column = j;
					pos.AbsolutePos = spos.AbsolutePos;
					pos.Value = boundValue;
					pos.Pyramid = this;
					TELRARANodes.Add(pos);
				}

				// Advances the offset by the ridge's length so the next node starts right after
				// this one.
				currentabspos += spos.Length;
			}
		}

        /// <summary>
        /// Reuses the given positions as the diagonal, overwriting their Row, Column and Pyramid.
        /// Off-diagonal cells are new and are not registered in the key table, so
        /// GetSemanticPosition cannot find them.
        /// </summary>
        public TELRARATree(SemanticPosition[] positions)
        {
            Dimension = positions.Length;
            for (int i = 0; i < Dimension; i++)
            {
                positions[i].Row = i;
                positions[i].Column = i;
                positions[i].Pyramid = this;
                TELRARANodes.Add(positions[i]);
                for (int j = i + 1; j < Dimension; j++)
                {
                    SemanticPosition pos = new SemanticPosition(i, j);
                    pos.AbsolutePos = positions[i].AbsolutePos;
                    for (int k = i; k <= j; k++)
                    {
                        pos.Value += positions[k].Value;
                    }
                    pos.Pyramid = this;
                    TELRARANodes.Add(pos);
                }
            }
        }

        public SemanticPosition this[int row, int column]
		{
			get
			{
                // Triangular mode: row r starts after rows of length n, n-1, .., n-r+1. For n = 3,
                // (1,2) maps to (3+3)*1/2 + 1 = 4 and (2,2) to 5.
                if (RidgeAbsolutePos.Count == 0)
                {
                    if (row > column)
                        throw new InvalidOperationException("row number should not great than column number");

                    /*
                     * 等差数列求和 n + (n - 1)+ .... + (n - row)
                     */
                    int index = (Dimension + (Dimension - row + 1)) * row / 2 + (column - row);

                    return (SemanticPosition)TELRARANodes[index];
                }
                else
                {
                    // Ridge mode: start at the row-th ridge's offset and sum ridge lengths
                    // row..column. With ridges "ab" at 0 and "c" at 2, [0,1] looks up offset 0,
                    // length 3; it yields null if no such position was inserted.
                    int absolutepos = RidgeAbsolutePos[row];
                    int length = 0;
                    for (int i = row; i <= column; i++)
                        length += RidgeLengths[i];

                    return GetSemanticPosition(absolutepos, length);
                } 
			}
		}

		/// <summary>
		/// Starts at the diagonal cell just right of current (or (0,0) when current is null) and
		/// climbs ParentPosition to the topmost cell. Returns null once current reaches the last
		/// column; a column beyond it throws.
		/// </summary>
		public SemanticPosition GetNextPeakPosition(SemanticPosition current)
		{
			if(current == null)
			{
				SemanticPosition retVal = this[0, 0];
				for(; retVal.ParentPosition != null; retVal = retVal.ParentPosition){};
				return retVal;
			}
			else if(current.Column < Dimension - 1)
			{
				SemanticPosition retVal = this[current.Column + 1, current.Column + 1];
				for(; retVal.ParentPosition != null; retVal = retVal.ParentPosition){};
				return retVal;
			}
			else if(current.Column == Dimension - 1)
				return null;

			throw new Exception("Unexpected!");
		}

		/// <summary>
		/// Looks only at the whole-sentence cell. It returns a node only if exactly one there
		/// passes IsValidNode; none or several valid readings yield null.
		/// </summary>
		public Telvenex.Mind.SemanticNode GetParsingResult()
		{
			SemanticPosition pos = this[0, Dimension - 1];
			if(pos == null) return null;
			
			List<Telvenex.Mind.SemanticNode> validnodes = new List<Telvenex.Mind.SemanticNode>();
			foreach(Telvenex.Mind.SemanticNode node in pos.SemanticNodes)
			{
				if(node.IsValidNode())
				{
					validnodes.Add(node);
				}
			}

			if (validnodes.Count == 0) 
				return null;
			else if(validnodes.Count == 1)
				return validnodes[0];
			else
				return null;
		}
		
		/// <summary>
		/// Walks the Next chain from head and builds a triangular tree sized to the chain. Each
		/// leaf is enrolled on its diagonal cell, and split parents are enrolled recursively.
		/// </summary>
		public static TELRARATree MakeTELRARATreeFromLeafHead(Telvenex.Mind.SemanticNode head)
		{
			List<Telvenex.Mind.SemanticNode> nodes = new List<Telvenex.Mind.SemanticNode>();

			Telvenex.Mind.SemanticNode current = head;
			int abspos = 0;
			while(current != null)
			{
				// AbsolutePos here is the token index (0, 1, 2..), not a character offset, so
				// EnrollSemanticNode can use it directly as row and column.
				current.AbsolutePos = abspos;
				nodes.Add(current);
				current = current.Next;
				abspos ++;
			}

			TELRARATree tree = new TELRARATree(nodes.Count);
			for(int i = 0; i < nodes.Count; i ++)
			{
				SemanticPosition pos = tree[i, i];
				tree.EnrollSemanticNode(pos, nodes[i]);
			}
			return tree;
		}

		/// <summary>
		/// Places a node on the cell spanning its leaves, from LeafHead's index to LeafTail's
		/// index.
		/// </summary>
		private void EnrollSemanticNode(Telvenex.Mind.SemanticNode semanticnode)
		{
			int start = semanticnode.LeafHead.AbsolutePos;
			int end = semanticnode.LeafTail.AbsolutePos;

			SemanticPosition pos = this[start, end];
			EnrollSemanticNode(pos, semanticnode);
		}

		private void EnrollSemanticNode(SemanticPosition position, Telvenex.Mind.SemanticNode semanticnode)
		{
			position.AddSemanticNode(semanticnode);
			// Only parents linked by the split role are carried up into the tree; other parent
			// links are left alone.
			foreach(SemanticConnection conn in semanticnode.Parents)
			{
				if(conn.Role == SemanticConnectionRole.split)
				    EnrollSemanticNode(conn.Parent);
			}
		}
	}
}
