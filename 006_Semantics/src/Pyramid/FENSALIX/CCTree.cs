/*
 * Keeps an upper-triangular matrix of Position cells in one flat list, row by row, with row r
 * holding columns r to Dimension-1; the indexer maps a (row, column) pair back to its list index.
 */
using System;
using System.Collections;
using Telvenex.Mind;
using Semantics.Base;

namespace Pyramid.FENSALIX
{
	public class CCTree
	{
		public int Dimension;
		System.Collections.ArrayList CCNodes = new System.Collections.ArrayList();
		public CCTree(int dimension)
		{
			//建立一维数组CCNodes
			Dimension = dimension;
			for ( int row = 0; row < dimension; row ++)
			{
				for ( int column = row; column < dimension; column ++)
				{
					Position item = new Position(row,column);
					CCNodes.Add(item);
				}
			}
		}

		/// <summary>
		/// The given positions become the diagonal cells, and each one has its Row and Column
		/// overwritten with its own index.
		/// </summary>
		public CCTree(Position[] positions)
		{
			//建立一维数组CCNodes
			Dimension = positions.Length;
			for ( int row = 0; row < Dimension; row ++)
			{
				positions[row].Row  = row;
				positions[row].Column = row;

				CCNodes.Add(positions[row]);
				for ( int column = row + 1; column < positions.Length; column ++)
				{
					Position item = new Position(row , column);
					CCNodes.Add(item);
				}
			}			
		}

		public Position this[int row,int column]
		{
			get
			{
				if(row > column)
					throw new InvalidOperationException("row number should not great than column number");
				// Rows before row r hold r*(2*Dimension-r+1)/2 cells, a product that is always
				// even; e.g. Dimension 4, cell (1,2): (4+4)*1/2 + (2-1) = 5.
				int rindex = (Dimension + (Dimension - row + 1))* row / 2 + (column - row);
				return (Position)CCNodes[rindex];
			}
		}

	}
}
