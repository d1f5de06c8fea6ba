/*
 * Stores a sparse square grid of Node cells in a hashtable, keyed by both indices packed into one
 * long, and exposes the stored entries as a collection. Split walks the diagonal and cuts the grid
 * into smaller grids wherever the diagonal nodes switch between defeated and not defeated, or
 * change which node defeats them. GetSubDynamicArray builds each smaller grid and renumbers the
 * shared Node objects to its local coordinates, so the source grid's nodes no longer carry their
 * old positions.
 */
using System;
using System.Collections;

namespace Semantics.Base.WordSegment
{
	/// <summary>
	/// 由代表字元素按行列构成的二维数组
	/// </summary>
	public class DynamicMatrix : ICollection
	{
		public int Dimension;//维数
		/// <summary>
		/// Only occupied cells are stored; the key is the first index shifted left 32 bits plus the
		/// second, e.g. (2,5) gives 2*2^32+5.
		/// </summary>
		public Hashtable Nodes = new Hashtable();
    
		public DynamicMatrix(int dimension)
		{
			this.Dimension=dimension;
		}

		/// <summary>
		/// 取得第i行第j列的Node
		/// </summary>
		public Node this[int column,int row]
		{
			get
			{
				if(column<0 || column>=this.Dimension) throw new ArgumentOutOfRangeException("column参数越界");
				if(row<0 || row>=this.Dimension) throw new ArgumentOutOfRangeException("row参数越界");

				long key=column;
				key=key<<32;
				key=key+row;
				object node=Nodes[key];
				if(node==null)
					return null;
				else
					return (Node)node;
			}
			set
			{
				long key=column;
				key=key<<32;
				key=key+row;
				// Assigning null clears a cell; assigning a node to an occupied cell makes
				// Hashtable.Add throw, so a cell must be cleared before it is refilled.
				if(value == null)
					Nodes.Remove(key);
				else
					Nodes.Add(key,value);
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return Nodes.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return Nodes.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			Nodes.CopyTo(array,index);
		}

		public object SyncRoot
		{
			get
			{
				return Nodes.SyncRoot;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return Nodes.GetEnumerator();
		}

		public void RemoveNode(Node node)
		{
			// Walks backwards because each pass removes the current connection from the same list
			// it is indexing.
			for(int i=node.Children.Count-1;i>=0;i--)
			{
				Connection conn=(Connection)node.Children[i];
				conn.Child.Parents.Remove(conn);
				node.Children.Remove(conn);
			}
			this[node.Row,node.Column]=null;
		}		

		/// <summary>
		/// 按对角线节点的推翻状态将DynamicMatrix分割成若干个DynamicMatrix,每个DynamicMatrix之间的状态有突变点
		/// </summary>
		/// <returns>DynamicMatrix数组</returns>
		public DynamicMatrix[] Split()
		{
			ArrayList arrays=new ArrayList();

			int index=1;//左边当前突变点检测下限
			int roleindex=1;//右边当前突变点检测下限
			// Every diagonal cell must hold a node, since each one's DefeatBy is read here and in
			// the loop.
			bool state=(this[0,0].DefeatBy!=null);//保存状态值,不为空表示被推翻state=true;
			Node curdefeatnode=null;
			if(state)curdefeatnode=this[0,0].DefeatBy;//突变点比较方式的状态2
			for(int i=1;i<Dimension;i++)
			{
				if((this[i,i].DefeatBy!=null)==state)//当前对角线状态保持不变
				{
					//检测状态2下的本身改变状态(指defeatednode改变了，比如从规则1到规则2)
					if (state && curdefeatnode!=this[i,i].DefeatBy)
					{
						DynamicMatrix array=GetSubDynamicArray(index-roleindex,roleindex);
						arrays.Add(array);
						roleindex=1;//"new" subdynamicarray
						curdefeatnode=this[i,i].DefeatBy;
					}
					else
					{
						roleindex++;//检测小突变点下限++
					}
				}
				else //当前对角线改变状态
				{
					DynamicMatrix array=GetSubDynamicArray(index-roleindex,roleindex);
					arrays.Add(array);
					roleindex=1;//"new" subdynamicarray
					state=!state;

					curdefeatnode=this[i,i].DefeatBy;
				}
				index++;
			}
			// After the loop index equals Dimension and roleindex is the length of the last run;
			// e.g. in a 4x4 grid with diagonal states not, not, defeated, defeated (same
			// defeater), the sub-grids start at 0 and 2 and are each 2 wide.
			DynamicMatrix dynamicmatrix=GetSubDynamicArray(index-roleindex,roleindex);
			arrays.Add(dynamicmatrix);

			return (DynamicMatrix[])arrays.ToArray(typeof(DynamicMatrix));
		}

		private DynamicMatrix GetSubDynamicArray(int begin,int dimension)
		{
			// Asking for the whole range returns this grid itself, with no copy and no
			// renumbering.
			if(begin==0 && dimension==this.Dimension)
			{
				return this;
			}
			DynamicMatrix topnode=new DynamicMatrix(dimension);
			for(int i=0;i<dimension;i++)
			{
				for(int j=i;j<dimension;j++)
				{
					Node thenode=this[begin+i,begin+j];
					if(thenode!=null)
					{
						thenode.Row=i;
						thenode.Column=j;
						topnode[i,j]=thenode;
					}
				}
			}
			return topnode;
		}
	}
}
