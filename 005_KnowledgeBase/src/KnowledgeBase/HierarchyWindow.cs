/*
 * Shows one ontology graph as a lazily built tree with a detail list and node editor, and writes
 * the user's edits back to the graph and, when present, to the Memory store. The roots are added
 * first, and a tree node gets its children from the graph the first time it is selected and is
 * still empty, or when ShowNode has to reach one of its descendants. Every tree node carries its
 * graph node in Tag, and the TreeNodes map from node Id to tree node must be cleared whenever the
 * tree is cleared. Through IHierarchy the form also works as a modal chooser that returns the last
 * selected node when the user confirms with OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Pyramid.SN;
using KnowledgeBase.UI;

namespace KnowledgeBase
{
	/// <summary>
	/// 本体概念层次窗口。
	/// </summary>
	public class HierarchyWindow : System.Windows.Forms.Form,IHierarchy
	{
		#region IHierarchy Members

		Pyramid.Node IHierarchy.ChooseConception(string currentconception)
		{
    		// Modal: returns the node that AfterSelect last stored in SelectedNode when
    		// ConfirmChoose closes the form with OK, and null when the form is closed any other
    		// way.
    		if (ShowDialog() != DialogResult.OK) return null;
		    else return SelectedNode;
		}

		Pyramid.Node IHierarchy.ChooseConception(Pyramid.Node original)
		{
            // Presetting SelectedNode lets ShowConception select the matching tree node when it
            // adds it to the tree.
            SelectedNode = original;
			if(ShowDialog()!=DialogResult.OK) return null;
			else return SelectedNode;
		}

		#endregion
		private Pyramid.Graph Graph;
		/// <summary>
		/// Incremented by every ShowConception call, including one that then throws for depth;
		/// nothing shown here resets it.
		/// </summary>
		public int NodeNumber = 0;
		ConceptionLattice.ConceptionStorage thisConceptionStorag;
		private KnowledgeBase.ConceptionLattice.ConceptionHierarchy ConceptionHierarchy;
		/// <summary>
		/// Found flag for Find_TreeNode(string): callers set it to 0 before the search and a match
		/// sets it to 1.
		/// </summary>
		int k = 0;
		public Pyramid.Node SelectedNode;

		Pyramid.Memory Memory;

		/// <summary>
		/// Maps node Id to its tree node for each node added through ShowConception; it is cleared
		/// together with the tree on every reload.
		/// </summary>
		public SortedList<int, TreeNode> TreeNodes = new SortedList<int,TreeNode>();

		List<Pyramid.Node> CurrentSearchResults;//当前查询结果
		int CurrentIndex;//当前返回结果的下标
		private MenuStrip menuStrip1;
		private ToolStripMenuItem 文件ToolStripMenuItem;
		private ToolStripMenuItem 编辑ToolStripMenuItem;
		private ToolStrip toolStrip1;
		private SplitContainer splitContainer1;
		private TreeView treeViewOntology;
		private ListView listView1;
		private ContextMenuStrip treeviewcontextMenuStrip1;
		private ToolStripMenuItem AddParentConception;
		private ToolStripMenuItem AddSubConception;
		private ToolStripMenuItem UpdateConceptionAttribute;
		private ToolStripMenuItem DeleteConception;
		private ToolStripMenuItem 数据ToolStripMenuItem;
		private ToolStripMenuItem ToolStripMenuItemLoad;
		private ToolStripTextBox toolStripTextBoxSearch;
		private ToolStripButton toolStripButtonSearch;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ToolStripButton toolStripButton3;
		private NodeRichControl nodeControl1;
		private ToolStripComboBox toolStripComboBoxOntologys;
		private ToolStripButton toolStripButtonSearchNext;
		private SplitContainer splitContainer2;
		private ToolStripStatusLabel toolStripStatusLabelHierarchy;
		private ToolStripButton toolStripButtonRefresh;
		private ToolStripMenuItem ToolStripMenuItemImport;
		private ToolStripMenuItem ToolStripMenuItemRename;
		private ToolStripMenuItem ToolStripMenuItemOpenNode;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Binds to the shared ontology and memory from Reference.KnowledgeSet.
		/// </summary>
		public HierarchyWindow()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			Graph = Reference.KnowledgeSet.Ontology;
			Memory = Reference.KnowledgeSet.Memory;
		}

		/// <summary>
		/// Uses the given graph, but the memory still comes from Reference.KnowledgeSet; a null
		/// graph is replaced in Form1_Load.
		/// </summary>
		public HierarchyWindow(Pyramid.Graph SN)//构造函数
		{
			InitializeComponent();
			Graph = SN;
			Memory = Reference.KnowledgeSet.Memory;
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			listView1.View = View.Details;
			// ShowSubConceptions fills only the first two columns, with the text and the node Id.
			listView1.Columns.Add("Conception", 80, HorizontalAlignment.Left);
			listView1.Columns.Add("Parentid", 80, HorizontalAlignment.Left);
			listView1.Columns.Add("Synonym", 80, HorizontalAlignment.Left);
			listView1.Columns.Add("EngWord", 80, HorizontalAlignment.Left);
			listView1.Columns.Add("UpDateTime", 80, HorizontalAlignment.Left);
			listView1.Columns.Add("IsSemantic", 80, HorizontalAlignment.Left);

			//装入概念层次
			try
			{
				// With no graph, the form falls back to the shared ontology and points Memory at
				// the "Cilin" ontology.
				if(Graph==null)
				{
					Graph=Reference.KnowledgeSet.Ontology;
					Memory.Ontology="Cilin";
				}
				ShowRootConceptions(treeViewOntology.Nodes);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Subscribed by Init_Load. Yes and No both leave e.Cancel as it is, and Cancel, or closing
		/// the box, sets it so that loading stops.
		/// </summary>
		void ConceptionHierarchy_CyclicInherenceEvent(ConceptionLattice.ConceptionHierarchy sender, ConceptionLattice.ConceptionHierarchy.CyclicInherenceEventArgs e)
		{
			switch (MessageBox.Show("从'" + e.Offspring.Value + "'到'" + e.Ancestor.Value +
				"'出现循环继承。\r\n选'是'将设的父概念为空(未实现),\r\n选'否'不做任何处理选'取消'将中止加载数据", "概念循环继承。", MessageBoxButtons.YesNoCancel))
			{
				case DialogResult.Yes:
					break;
				case DialogResult.No:
					break;
				case DialogResult.Cancel:
				default:
					e.Cancel = true;
					break;
			}
		}

		private void ShowRootConceptions(TreeNodeCollection nodes)
		{
			// Only parentless nodes go in at depth 0; deeper levels are added later by AfterSelect
			// or ShowNode.
			for (int i = 0; i < Graph.Nodes.Count; i++)
			{
				Pyramid.Node n = Graph.Nodes[i];
				if(n.Parent==null)
				ShowConception(nodes, n, 0);
			}
		}

		//将概念添加到treeView里面
		public TreeNode ShowConception(TreeNodeCollection tnc, Pyramid.Node node, int depth)
		{
			NodeNumber++;
			// Callers pass the parent tree node's Level, which starts at 0, so filling a tree node
			// at Level 21 throws when its first child is added.
			if (depth > 20) throw new Exception("Too deep!");
			// The label is "Value(Example)", so node text and Value differ.
			TreeNode current = tnc.Add(node.Value + "("+node.Example+")");
			// Setting SelectedNode on the tree raises AfterSelect for the new node.
			if(node==SelectedNode)
			{
				treeViewOntology.SelectedNode = current;
			}
			current.ContextMenuStrip = treeviewcontextMenuStrip1;
			// Every handler reads the graph node back from Tag.
			current.Tag = node;
			// Each node Id can be in the tree only once: SortedList.Add throws ArgumentException
			// on a duplicate key. So a node reachable under two parents ends in the catch of the
			// calling handler.
			TreeNodes.Add(node.Id, current);

			return current;
		}

		//新增加的树节点选中事件
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Shows the path, the children list and the node editor, then fills the tree node from
			// the graph once.
			try
			{
				toolStripStatusLabel1.Text = e.Node.FullPath;
				//选择当前节点，并且多媒体控件显示此节点的内容	
				TreeNode node = e.Node;
				treeViewOntology.SelectedNode = e.Node;//当前的概念
				if (node.Tag != null)
				{
					// This is the value ChooseConception returns.
					SelectedNode = (Pyramid.Node)node.Tag;
					ShowSubConceptions(SelectedNode); //显示子概念节点
					nodeControl1.ShowNode(SelectedNode);
					statusStrip1.Text = SelectedNode.ToString("H");
				}
				//如果没有子概念节点（节点从来就没有被单击过），则建立与该节点相关的子节点集合
				if (e.Node.Nodes.Count == 0&&SelectedNode.Children!=null)
				{
					// Runs only while the tree node has no children. After that, new graph
					// children appear only through NewNode or a reload.
					for (int i = 0; i < SelectedNode.Children.Count; i++)
					{
						// Each edge in Children points to the child through Outgoing.
						Pyramid.Node child = SelectedNode.Children[i].Outgoing;
						TreeNode chn=ShowConception(e.Node.Nodes, child, e.Node.Level);
					}
					e.Node.ExpandAll();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// 展开所有父节点，直到节点node是可见的，并返回节点node
		/// </summary>
		/// <param name="node"></param>
		private TreeNode ShowNode(Pyramid.Node node)
		{
			// Makes a node visible, building missing ancestors from the top. Example: for root A,
			// child B and grandchild C with only A in the tree, ShowNode(C) recurses to
			// ShowNode(A), fills A with B and its siblings, and then fills B with C and its
			// siblings.
			TreeNode theTreeNode;
			// Already in the tree: just expand it.
			if (TreeNodes.ContainsKey(node.Id))//节点有可能不存在
			{
				theTreeNode = TreeNodes[node.Id];
				theTreeNode.Expand();
				return theTreeNode;
			}
			else
			{
				// Every root is added at load, so a node that is not in the map must have a parent
				// to climb through.
				if (node.Parent == null) throw new Exception("Impossible!");

				// The recursion finishes first, so the parent's tree node exists before its
				// children are added.
				TreeNode parentNode = ShowNode(node.Parent);
				theTreeNode = null;
				if (parentNode.Nodes.Count == 0 && node.Parent.Children != null)
				{					
					// The parent has no tree children yet, so all siblings are added and the one
					// for node is picked out. Otherwise the siblings were added earlier and node's
					// Id is already in the map.
					for (int i = 0; i < node.Parent.Children.Count; i++)
					{
						Pyramid.Node child = node.Parent.Children[i].Outgoing;
						TreeNode current = ShowConception(parentNode.Nodes, child, parentNode.Level);
						if(child==node)
							theTreeNode = current;
					}
				}
				else
					theTreeNode = TreeNodes[node.Id];

				parentNode.Expand();
				return theTreeNode;//节点有可能不存在，所以返回null
			}
		}

		//显示概念node的子概念到listView1里
		private void ShowSubConceptions(Pyramid.Node node)
		{
			// Example: a node with 250 children lists only the first 100.
			listView1.Items.Clear();//先清除原有的数据
			if (node.Children == null) return;//新概念的子概念集为空，则无法执行查找操作
			int subConceptionCount = node.Children.Count;
			if (subConceptionCount > 100) subConceptionCount = 100;
			for (int i = 0; i < subConceptionCount; i++)
			{
				try
				{
					Pyramid.Node conception = node.Children[i].Outgoing;
					ListViewItem subconception = new ListViewItem(conception.Value+"("+conception.Example+")");
					listView1.Items.Add(subconception);
					subconception.SubItems.Add(conception.Id.ToString());
					// DragDrop reads the graph node back from this Tag.
					subconception.Tag = conception;
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
		}

		private void listView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Right-button drags are ignored. The data carries the ListViewItem itself.
			if (e.Button == MouseButtons.Right) return;
			listView1.DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
		}

		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			//做snode树的拖拽动作，按下鼠标左键时拖拽
			if (e.Button == MouseButtons.Right) return;
			// The data object carries the TreeNode, and DragDrop tells it apart from a list item
			// by its type.
			listView1.DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move); //拖拽数据并指定拖拽操作为复制和移动				
		}

		private void treeView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = e.AllowedEffect;
		}

		private void treeView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Bit 8 of KeyState is the Ctrl key. With Ctrl held and copy allowed the drop copies,
			// otherwise it moves.
			if ((((int)e.KeyState) & 8) == 8 //是ctrl键按下
				&& (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{						
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				//定位当前所在的节点
				Point mouse = new Point(0, 0);
				mouse.X = e.X;
				mouse.Y = e.Y;
				// Drop coordinates come in screen space, and GetNodeAt needs client space.
				mouse = treeViewOntology.PointToClient(mouse);
				TreeNode current = treeViewOntology.GetNodeAt(mouse);
				if (current == null) return;//没有选中节点，退出

				ListViewItem listconception = null;
				TreeNode treeconception = null;//treeView1上面选中的节点
				TreeNode source = null;		//源节点
				Pyramid.Node sourceConception = null;

				//判断概念拖拽是从概念列表listView1还是层级关系树上treeView1拖拽的
				listconception = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
				if (listconception != null)
				{
					// The list shows the children of the selected tree node, so the item's tree
					// node is searched for below that selection.
					sourceConception = (Pyramid.Node)listconception.Tag;
					source = Find_TreeNode(treeViewOntology.SelectedNode, sourceConception);
				}

				treeconception = (TreeNode)e.Data.GetData(typeof(TreeNode));
				if (treeconception != null)
				{
					sourceConception = (Pyramid.Node)treeconception.Tag;
					source = treeconception;
					//如果将某一级的概念拖到其本身，则回到该函数的调用处，其他操作不变
					if (current == treeconception) return;
				}
				//源节点始终是要拖动的概念节点
				//如果当前选中的节点是源节点或源节点的子节点，则不改变树的形状，回到拖拽事件的调用处
				TreeNode treenode = current;
				// Climbing from the target refuses a drop onto the source or any of its
				// descendants, which would make a node its own ancestor.
				while (treenode != null)
				{
					if (treenode == source)
					{
						MessageBox.Show("不能拖动到原节点及其子节点");
						return;
					}
					treenode = treenode.Parent;
				}

				//更新树视图操作定义：首先看树视图中的拖动操作，先找到源节点的父节点，然后通过该父节点指定删除子节点(父节点一定存在)
				//接着将概念按照声明的拖动效果和目标概念节点进行处理
				TreeNode sourceParent = source.Parent;
				k = 0;
				Pyramid.Node currentnode = (Pyramid.Node)source.Tag;
				Pyramid.Node sourceNode = null;
				TreeNodeCollection sourceNodeCollection = null;
				//在层级关系树中拖动节点得到源父节点，若源子节点的父节点为空，则代表源子节点为根节点。
				if (sourceParent != null)
				{
					// The source's tree parent gives the graph parent to detach from. For a
					// top-level source it stays null, and Move_Conception then only adds an edge.
					sourceNode = (Pyramid.Node)sourceParent.Tag;
					sourceNodeCollection = sourceParent.Nodes;//结点集合
				}
				else sourceNodeCollection = treeViewOntology.Nodes;

				Pyramid.Node destinationNode = (Pyramid.Node)current.Tag;
				// Move: the tree node is moved under the target first, then the graph edge is
				// re-pointed.
				if (e.Effect == DragDropEffects.Move)
				{
					if (listconception != null)
						listconception.Remove();
					//从源父概念节点集合删除源子概念节点
					sourceNodeCollection.Remove(source);
					//当前选中新的父概念节点，刷新树视图
					current.Nodes.Add(source);
					Move_Conception(currentnode, sourceNode, destinationNode);
				}
				else if (e.Effect == DragDropEffects.Copy)
				{
					// Copy: a childless tree node with the same text and Tag is added, and
					// LinkNodes gives the node a second parent. The copy is not added to
					// TreeNodes, which keeps the first tree node for that Id.
					TreeNode tn = current.Nodes.Add(source.Text);
					tn.Tag = currentnode;

					LinkNodes(currentnode, destinationNode);
				}

				current.Expand();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.ToString());
			}
		}

		public TreeNode Find_TreeNode(TreeNode treeNode, string str)
		{
			// Depth-first search by Value below treeNode. When a match sets k to 1, every
			// enclosing loop stops and hands tn up. If k is not reset beforehand, a stale 1 stops
			// the search after the first subtree. With no match the result is null.
			TreeNode tn = null;
			foreach (TreeNode tn1 in treeNode.Nodes)
			{
				if (((Pyramid.Node)tn1.Tag).Value == str)
				{
					k = 1;
					tn = tn1;
					break;
				}

				tn = Find_TreeNode(tn1, str);
				if (k == 1)
				{
					break;
				}
			}
			return tn;
		}

		public TreeNode Find_TreeNode(TreeNode treeNode, Pyramid.Node node)
		{
			// Pre-order search by reference on Tag below treeNode, excluding treeNode itself. It
			// returns the first match or null.
			foreach (TreeNode tn in treeNode.Nodes)
			{
				if (tn.Tag == node)
				{
					return tn;
				}

				TreeNode tn1 = Find_TreeNode(tn, node);
				if (tn1 != null) return tn1;
			}
			return null;
		}

		//增加父概念
		private void AddParentConception_Click(object sender, System.EventArgs e)
		{
			// Adds the concept only if IsRepeat reports its value unused and the dialog's status
			// is 1.
			ConceptionLattice.ConceptionDialog cd1 = new ConceptionLattice.ConceptionDialog();
			Telvenex.Mind.Conception c1;
			TreeNode currentNode = treeViewOntology.SelectedNode;
			c1 = cd1.conception;
			cd1.ShowDialog();

				int i = IsRepeat(c1);
				if (i == 1)
				{
					//判断 先添加概念再储存
					if (cd1.status == 1)
						Add_ParentConception(currentNode, c1);
				}
				else
					MessageBox.Show("概念重复");
		}

		//增加子概念
		private void AddSubConception_Click(object sender, System.EventArgs e)
		{
			NewNode();
		}

		/// <summary>
		/// Creates a node with SNNodeForm, links it to the selected node as a kind of it, and
		/// stores the node and the edge in Memory. It returns the node, or null on cancel or error.
		/// </summary>
		private Pyramid.Node NewNode()
		{
			//根据当前节点在概念树上的层次添加子节点
			TreeNode currentnode = treeViewOntology.SelectedNode;
			try
			{
				SNNodeForm nf = new SNNodeForm(Graph);
				if (nf.ShowDialog() == DialogResult.OK)
				{
					Graph.EnrollNode(nf.Node);
					// The edge runs from the new node through IsKindOfNode to the selected node's
					// graph node.
					Pyramid.Edge e1 = Pyramid.Edge.ConnectNode(nf.Node, Graph.IsKindOfNode, (Pyramid.Node)currentnode.Tag);
					Graph.EnrollEdge(e1);
					if (Memory != null)
					{
						// The Ids handed out by the store replace the node and edge Ids, so the Id
						// that ShowConception records below is the stored one.
						nf.Node.Id = Memory.StoreNode(nf.Node, -1);

						((Pyramid.Node)e1).Id = Memory.StoreRelation(e1, -1);
					}

					// Once the tree node has children, AfterSelect no longer fills it from the
					// graph.
					ShowConception(currentnode.Nodes, nf.Node, 0);
					return nf.Node;
				}
				else return null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.ToString());
				return null;
			}

		}

		private void NewConception()
		{
			//根据当前节点在概念树上的层次添加子节点
			TreeNode currentnode = treeViewOntology.SelectedNode;
			ConceptionLattice.ConceptionDialog cd1 = new ConceptionLattice.ConceptionDialog();
			Telvenex.Mind.Conception c1;
			c1 = cd1.conception;
			cd1.ShowDialog();
			// The same duplicate and status checks as AddParentConception_Click apply.
			int i = IsRepeat(c1);
			if (i == 1)
			{
				//判断 先添加概念再储存
				if (cd1.status == 1)
					Add_SubConception(currentnode, c1);
			}
			else
				MessageBox.Show("概念重复");
		}

		/// <summary>
		/// 1 when no node of the graph has the concept's value (so it may be added), 0 when one has.
		/// </summary>
		public int IsRepeat(Telvenex.Mind.Conception conception)
		{
			// Example: if any node already has the value, FindNode returns a non-empty list and
			// the result is 0.
			return Graph.FindNode(conception.Value).Count == 0 ? 1 : 0;
		}

		private void UpdateConceptionAttribute_Click(object sender, System.EventArgs e)
		{
			//更改属性
			try
			{
				Telvenex.Mind.Conception c;

				TreeNode currentnode = treeViewOntology.SelectedNode;
				// The node is wrapped in a Conception for the dialog. Show is modeless, so this
				// handler returns at once and reads nothing back.
				c = new Telvenex.Mind.Conception((Pyramid.Node)currentnode.Tag);
				ConceptionLattice.ConceptionDialog cd = new ConceptionLattice.ConceptionDialog(c);
				cd.Show();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void DeleteConception_Click(object sender, System.EventArgs e)
		{
			//只用于删除概念树上的概念，并且这些概念必须是叶子节点
			try
			{

				TreeNode currentnode = treeViewOntology.SelectedNode;
				Pyramid.Node currentconception = (Pyramid.Node)currentnode.Tag;

				// Only tree children are counted. A node whose tree node was never filled has none
				// here, even if the graph has children.
				if (currentnode.Nodes.Count != 0)
				{
					MessageBox.Show("被删除的概念节点必须是叶节点");
					return;
				}
				// Every edge is removed from the store, the graph and its other end before the node
				// itself.
				IEnumerator<Pyramid.Edge> edges = new Pyramid.NodeEdgeEnumerator(currentconception);
				while (edges.MoveNext())
				{
					// An edge's store Id is read through its Node view.
					if(Memory!=null)
						Memory.RemoveEdge(((Pyramid.Node)edges.Current).Id);
					Graph.RemoveEdge(edges.Current);
					edges.Current.Disconnect();
				}
				if (Memory != null)
					Memory.RemoveNode(currentconception.Id);
				Graph.RemoveNode(currentconception);
				// A top-level tree node sits in the tree's own collection, not under a parent.
				if (currentnode.Parent == null)
				{
					treeViewOntology.Nodes.Remove(currentnode);
				}
				else
				{
					currentnode.Parent.Nodes.Remove(currentnode);
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void treeView1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			TreeNode node = e.Node;
			// A node labelled "概念模型" is never renamed.
			if (node.Text != "概念模型")
			{
				// A null label means the edit was cancelled, and an empty label is ignored.
				if (e.Label != null && e.Label != "")
				{
					Pyramid.Node conception = (Pyramid.Node)node.Tag;
					string str1 = e.Label;
					if(node.Text==e.Label)	return;
					k = 0;
					TreeNode tn = Find_TreeNode(treeViewOntology.Nodes[0], e.Label);
					e.Node.Text = e.Label;
					e.Node.EndEdit(false);//true表示节点修改而取消
					// Only the graph node's Value changes; nothing is written to Memory here.
					conception.Value = e.Label;//节点名称修改，同时修改概念名称
				}
			}
		}

		//将childConception添加进parentConception里。并且储存起来
		public void LinkNodes(Pyramid.Node child, Pyramid.Node parent)
		{
			// Builds an IsKindOf edge by hand from child to parent, stores it (Memory must be
			// set), and registers it on both ends.
			Pyramid.Edge e = new Pyramid.Edge();
			e.Outgoing = child;
			e.Incoming = parent;
			((Pyramid.Node)e).Ego = Graph.IsKindOfNode;
			((Pyramid.Node)e).Id = Memory.StoreRelation(e, -1);
			child.Parents.Add(e);
			parent.Children.Add(e);
		}

		/// <summary>
		/// 将节点node从源父节点source的孩子结点列表中移除，然后加到目的父节点destination的孩子节点列表中
		/// </summary>
		/// <param name="node"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public void Move_Conception(Pyramid.Node node, Pyramid.Node source, Pyramid.Node destination)
		{
			// A destination is required, while a null source means the node has no current parent.
			if (destination == null)
			{
				throw new ArgumentNullException();
			}

			if (source == null)//原本没有父节点,则直接加入目的地节点
			{
				// With no old parent, a new IsKindOf edge is made, stored when Memory exists, and
				// enrolled.
				Pyramid.Edge e1 = Pyramid.Edge.ConnectNode(node, Graph.IsKindOfNode, destination);
				if (Memory != null)
					((Pyramid.Node)e1).Id = Memory.StoreRelation(e1, -1);
				Graph.EnrollEdge(e1);
			}
			else//有父节点，将原先的父节点断掉，加入新的目的父节点
			{
				Pyramid.Edge e = null;
				// Takes the first parent edge whose Incoming end is source.
				for (int i = 0; i < node.Parents.Count; i++)
				{
					if (node.Parents[i].Incoming == source)
					{
						e = node.Parents[i];
						break;
					}
				}
				// The same edge object is detached and re-attached, so it keeps its store Id.
				source.DisconnectEdge(e, Pyramid.Edge.EdgeDirection.In);
				destination.ConnectEdge(e, Pyramid.Edge.EdgeDirection.In);
				e.Incoming = destination;
				if (Memory != null)
				{
					// When MoveNode reports false, the edge is stored as a new relation.
					bool b = Memory.MoveNode(e, destination);
					//新的关系加入数据库
					if (!b)
						Memory.StoreRelation(e, -1);
				}


			}

		}
		/// <summary>
		/// 在currentnode的treenode的父节点添加新概念conception类;
		/// </summary>
		/// <param name="conception"></param>
		public void Add_ParentConception(TreeNode currentnode, Telvenex.Mind.Conception conception)
		{
			// Inserts the new concept between the current one and its parent: the new node is a
			// kind of the old parent, and the current node's edge moves to the new node. A node
			// with no parent gets a new edge to it.
			Pyramid.Node curconception = (Pyramid.Node)currentnode.Tag;
			// Read before any edge changes.
			Pyramid.Node parent = curconception.Parent;
			Pyramid.Node node = new Pyramid.Node(conception.Value);
			node.Text = conception.Text;
			if (Memory != null)
				node.Id = Memory.StoreNode(node, -1);
			Graph.EnrollNode(node);

			// The tree is changed before the graph: removing the selected tree node selects
			// another, whose AfterSelect fills it from the graph when it has no tree children yet.
			// currentnode must have a parent tree node here; a top-level node has none.
			TreeNode newconceptiontree = ShowConception(currentnode.Parent.Nodes, node, 0);
			currentnode.Parent.Nodes.Remove(currentnode);
			newconceptiontree.Nodes.Add(currentnode);

			if (parent != null)
				Move_Conception(node, null, parent);
			// Example: with B a kind of A, adding parent N links N to A, then B's edge moves from
			// A to N, giving A, then N, then B.
			Move_Conception(curconception, parent, node);
		}
		/// <summary>
		/// 在currentnode的treenode下添加新子概念conception类
		/// </summary>
		/// <param name="conception"></param>
		public void Add_SubConception(TreeNode currentnode, Telvenex.Mind.Conception conception)
		{
			//此时的currentnode是当前选中的概念节点
			Telvenex.Mind.Conception curconception = (Telvenex.Mind.Conception)currentnode.Tag;
			// Both branches rely on Init_Load, which creates ConceptionHierarchy and
			// thisConceptionStorag.
			if (curconception == null)//为根节点时
			{
				ConceptionHierarchy.RootConception.SubConceptions.Add(conception);
				conception.Parent = null;
			}
			else
			{
				curconception.SubConceptions.Add(conception);
				conception.Parent = curconception;
			}

			TreeNode newconceptiontree = new TreeNode();
			newconceptiontree.Tag = conception;
			newconceptiontree.Text = conception.Value;
			newconceptiontree.ContextMenuStrip = treeviewcontextMenuStrip1;
			currentnode.Nodes.Add(newconceptiontree);
			//添加当前概念为子概念，以及子概念的信息
			thisConceptionStorag.AddConception(conception);
		}

		private void Form1_Leave(object sender, System.EventArgs e)
		{
		}

		private void Init_Load()
		{
			// The hierarchy is made once, and its cycle event is subscribed before its load so
			// cycles found while loading reach the handler.
			if (ConceptionHierarchy == null)
			{
				ConceptionHierarchy = new ConceptionLattice.ConceptionHierarchy();
				ConceptionHierarchy.CyclicInherenceEvent += new ConceptionLattice.ConceptionHierarchy.CyclicInherenceEventHandler(ConceptionHierarchy_CyclicInherenceEvent);
				((IConceptionHierarchy)ConceptionHierarchy).Init_Load();
			}
			thisConceptionStorag = new ConceptionLattice.ConceptionStorage();
			// Tree and map are cleared together, since ShowConception's map Add throws on an Id
			// that is still present.
			treeViewOntology.Nodes.Clear();
			TreeNodes.Clear();
			ShowRootConceptions(treeViewOntology.Nodes);

		}

		#region 常用工具栏按钮事件代码

		private void ToolStripMenuItemLoad_Click(object sender, EventArgs e)
		{
			try
			{
				this.Init_Load();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.ToString());
			}
		}

		/// <summary>
		/// Imports a Tongyici Cilin file (one code and its words a line) into the Cilin ontology,
		/// then shows that ontology.
		/// </summary>
		private void ToolStripMenuItemImport_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "同义词词林 (*.txt)|*.txt|所有文件 (*.*)|*.*";
			if (dialog.ShowDialog(this) != DialogResult.OK) return;
			try
			{
				ImportCilin(dialog.FileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.ToString());
			}
		}

		public void ImportCilin(string filename)
		{
			// The importer fills the "Cilin" ontology in the pool, the form then switches to it,
			// and the tree is rebuilt from its roots.
			new Pyramid.Learn.InporterTongyiciCilin().Inport(filename);
			Graph = Reference.OntologyPool.GetOntology("Cilin");
			if (Memory != null)
				Memory.Ontology = "Cilin";
			treeViewOntology.Nodes.Clear();
			TreeNodes.Clear();
			ShowRootConceptions(treeViewOntology.Nodes);
		}

		#endregion

		//搜索新概念时使用;
		private void Search(object sender, EventArgs e)
		{
			try
			{
				// Cleared first so that a failed lookup also disables search-next.
				CurrentSearchResults = null;
				// The lookup is an exact key match on the text.
				if (Graph.Dictionary.ContainsKey(toolStripTextBoxSearch.Text))
				{
					CurrentSearchResults = Graph.Dictionary[toolStripTextBoxSearch.Text];
					Pyramid.Node FirstNode = CurrentSearchResults[0];
					CurrentIndex = 0;
					// ShowNode adds any missing ancestors, so the result can be selected.
					TreeNode tn = ShowNode(FirstNode);
					tn.EnsureVisible();
					treeViewOntology.SelectedNode = tn;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.ToString());
			}
		}

		private void toolStripButtonSearchNext_Click(object sender, EventArgs e)
		{
			// Stops at the last result without wrapping: with 3 results, index 2 does nothing.
			if (CurrentSearchResults != null && CurrentIndex < CurrentSearchResults.Count - 1)
			{
				CurrentIndex++;
				TreeNode tn = ShowNode(CurrentSearchResults[CurrentIndex]);
				tn.EnsureVisible();
				this.treeViewOntology.SelectedNode = tn;
			}
		}
		
		//获得下一个节点
		private TreeNode GetNextTreeNode(TreeNode current)
		{


			// Pre-order successor: the first child, else the next sibling of the nearest node up
			// the chain that has one, else null at the end of the tree.
			if (current.Nodes.Count > 0) return current.Nodes[0];
			else
			{
				while (current != null)
				{
					if (current.NextNode == null) current = current.Parent;
					else return current.NextNode;
				}
				return null;
			}
		}

		private void ConfirmChoose(object sender, EventArgs e)
		{
			//确定选中概念
				TreeNode treenode = treeViewOntology.SelectedNode;
			// ChooseConception returns SelectedNode when the result is OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		#region 多媒体属性改变相关事件
		private void nodeControl1_DeleteEdgeEvent(NodeRichControl sender, NodeRichControl.DeleteEdgeEventArgs e)
		{
			// As in DeleteConception, the edge leaves the store and the graph before it is
			// disconnected.
			if (Memory != null)
				Memory.RemoveEdge(((Pyramid.Node)e.Edge).Id);
			Graph.RemoveEdge(e.Edge);
			e.Edge.Disconnect();
		}

		private void nodeControl1_AddEdgeEvent(NodeRichControl sender, NodeRichControl.AddEdgeEventArgs e)
		{
			// The edge is stored first so that it is enrolled with its store Id.
			if(Memory!=null)
				((Pyramid.Node)e.Edge).Id = Memory.StoreRelation(e.Edge, 1);
			Graph.EnrollEdge(e.Edge);
		}

		private void toolStripComboBoxOntologys_SelectedIndexChanged(object sender, EventArgs e)
		{
			// An index of -1 means nothing is selected.
			if (toolStripComboBoxOntologys.SelectedIndex == -1) return;
			try
			{
				string o = (string)toolStripComboBoxOntologys.SelectedItem;
				// Switches to the named ontology and points Memory at it, then rebuilds the tree.
				Graph = Reference.OntologyPool.GetOntology(o);
				Memory.Ontology = o;
				treeViewOntology.Nodes.Clear();
				TreeNodes.Clear();
				ShowRootConceptions(treeViewOntology.Nodes);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.ToString());
			}
		}

		private void toolStripComboBoxOntologys_Click(object sender, EventArgs e)
		{


		}

		private void toolStripButtonRefresh_Click(object sender, EventArgs e)
		{
			// The tree is rebuilt from the current graph's roots, so expanded levels are lost.
			treeViewOntology.Nodes.Clear();
			TreeNodes.Clear();
			ShowRootConceptions(treeViewOntology.Nodes);
		}
		#endregion

		private void ToolStripMenuItemRename_Click(object sender, EventArgs e)
		{
			// The editor starts from the bare Value rather than the "Value(Example)" label.
			treeViewOntology.SelectedNode.Text = ((Pyramid.Node)treeViewOntology.SelectedNode.Tag).Value;
			treeViewOntology.SelectedNode.BeginEdit();
		}

		private void ToolStripMenuItemOpenNode_Click(object sender, EventArgs e)
		{
			OpenSelectedNode();
		}
		private void OpenSelectedNode()
		{
			if (treeViewOntology.SelectedNode == null) return;

			Pyramid.Node node = (Pyramid.Node)treeViewOntology.SelectedNode.Tag;


			// The dialog is modal, so the event below is raised after it closes, with whatever is
			// selected then.
			NodeRichDialog nrc = new NodeRichDialog(node);
			nrc.ShowDialog();


			if(OpenNodeEvent!=null)
			{
				OpenNodeEvent.Invoke((Pyramid.Node)treeViewOntology.SelectedNode.Tag);
			}
		}
		public delegate void OpenNodeEventHandler(Pyramid.Node node);
		//节点打开事件
		public event OpenNodeEventHandler OpenNodeEvent;

		private void treeViewOntology_DoubleClick(object sender, EventArgs e)
		{
			OpenSelectedNode();
		}

		private void treeViewOntology_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// The tree's menu items act on SelectedNode, so a right-click selects its node first.
			if (e.Button == MouseButtons.Right && e.Node != null)
				treeViewOntology.SelectedNode = e.Node;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchyWindow));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.编辑ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemLoad = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemImport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSearchNext = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
			this.toolStripComboBoxOntologys = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.treeViewOntology = new System.Windows.Forms.TreeView();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.listView1 = new System.Windows.Forms.ListView();
			this.nodeControl1 = new NodeRichControl();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelHierarchy = new System.Windows.Forms.ToolStripStatusLabel();
			this.treeviewcontextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.AddParentConception = new System.Windows.Forms.ToolStripMenuItem();
			this.AddSubConception = new System.Windows.Forms.ToolStripMenuItem();
			this.UpdateConceptionAttribute = new System.Windows.Forms.ToolStripMenuItem();
			this.DeleteConception = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemRename = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemOpenNode = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.treeviewcontextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.文件ToolStripMenuItem,
			this.编辑ToolStripMenuItem,
			this.数据ToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(792, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// 文件ToolStripMenuItem
			// 
			this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
			this.文件ToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
			this.文件ToolStripMenuItem.Text = "文件";
			// 
			// 编辑ToolStripMenuItem
			// 
			this.编辑ToolStripMenuItem.Name = "编辑ToolStripMenuItem";
			this.编辑ToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
			this.编辑ToolStripMenuItem.Text = "编辑";
			// 
			// 数据ToolStripMenuItem
			// 
			this.数据ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ToolStripMenuItemLoad,
			this.ToolStripMenuItemImport});
			this.数据ToolStripMenuItem.Name = "数据ToolStripMenuItem";
			this.数据ToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
			this.数据ToolStripMenuItem.Text = "数据";
			// 
			// ToolStripMenuItemLoad
			// 
			this.ToolStripMenuItemLoad.Name = "ToolStripMenuItemLoad";
			this.ToolStripMenuItemLoad.Size = new System.Drawing.Size(100, 22);
			this.ToolStripMenuItemLoad.Text = "读入";
			this.ToolStripMenuItemLoad.Click += new System.EventHandler(this.ToolStripMenuItemLoad_Click);
			// 
			// ToolStripMenuItemImport
			// 
			this.ToolStripMenuItemImport.Name = "ToolStripMenuItemImport";
			this.ToolStripMenuItemImport.Size = new System.Drawing.Size(100, 22);
			this.ToolStripMenuItemImport.Text = "导入";
			this.ToolStripMenuItemImport.Click += new System.EventHandler(this.ToolStripMenuItemImport_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripTextBoxSearch,
			this.toolStripButtonSearch,
			this.toolStripButtonSearchNext,
			this.toolStripButton3,
			this.toolStripComboBoxOntologys,
			this.toolStripButtonRefresh});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(792, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripTextBoxSearch
			// 
			this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
			this.toolStripTextBoxSearch.Size = new System.Drawing.Size(150, 25);
			// 
			// toolStripButtonSearch
			// 
			this.toolStripButtonSearch.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSearch.Image")));
			this.toolStripButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSearch.Name = "toolStripButtonSearch";
			this.toolStripButtonSearch.Size = new System.Drawing.Size(53, 22);
			this.toolStripButtonSearch.Text = "搜索";
			this.toolStripButtonSearch.Click += new System.EventHandler(this.Search);
			// 
			// toolStripButtonSearchNext
			// 
			this.toolStripButtonSearchNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSearchNext.Image")));
			this.toolStripButtonSearchNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSearchNext.Name = "toolStripButtonSearchNext";
			this.toolStripButtonSearchNext.Size = new System.Drawing.Size(92, 22);
			this.toolStripButtonSearchNext.Text = "搜索下一个";
			this.toolStripButtonSearchNext.Click += new System.EventHandler(this.toolStripButtonSearchNext_Click);
			// 
			// toolStripButton3
			// 
			this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
			this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton3.Name = "toolStripButton3";
			this.toolStripButton3.Size = new System.Drawing.Size(79, 22);
			this.toolStripButton3.Text = "确定选择";
			this.toolStripButton3.Click += new System.EventHandler(this.ConfirmChoose);
			// 
			// toolStripComboBoxOntologys
			// 
			this.toolStripComboBoxOntologys.Items.AddRange(new object[] {
			"Knowledge",
			"ChineseTreebank",
			"Cilin"});
			this.toolStripComboBoxOntologys.Name = "toolStripComboBoxOntologys";
			this.toolStripComboBoxOntologys.Size = new System.Drawing.Size(121, 25);
			this.toolStripComboBoxOntologys.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxOntologys_SelectedIndexChanged);
			this.toolStripComboBoxOntologys.Click += new System.EventHandler(this.toolStripComboBoxOntologys_Click);
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
			this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonRefresh.Text = "Refresh";
			this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 49);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.treeViewOntology);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(792, 409);
			this.splitContainer1.SplitterDistance = 203;
			this.splitContainer1.TabIndex = 2;
			// 
			// treeViewOntology
			// 
			this.treeViewOntology.AllowDrop = true;
			this.treeViewOntology.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewOntology.LabelEdit = true;
			this.treeViewOntology.Location = new System.Drawing.Point(0, 0);
			this.treeViewOntology.Name = "treeViewOntology";
			this.treeViewOntology.Size = new System.Drawing.Size(203, 409);
			this.treeViewOntology.TabIndex = 0;
			this.treeViewOntology.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
			this.treeViewOntology.DoubleClick += new System.EventHandler(this.treeViewOntology_DoubleClick);
			this.treeViewOntology.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewOntology_NodeMouseClick);
			this.treeViewOntology.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			this.treeViewOntology.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeViewOntology.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
			this.treeViewOntology.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeViewOntology.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.listView1);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.nodeControl1);
			this.splitContainer2.Size = new System.Drawing.Size(585, 409);
			this.splitContainer2.SplitterDistance = 202;
			this.splitContainer2.TabIndex = 3;
			// 
			// listView1
			// 
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.LabelEdit = true;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(585, 202);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
			// 
			// nodeControl1
			// 
			this.nodeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nodeControl1.Location = new System.Drawing.Point(0, 0);
			this.nodeControl1.Name = "nodeControl1";
			this.nodeControl1.ReadOnly = false;
			this.nodeControl1.Size = new System.Drawing.Size(585, 203);
			this.nodeControl1.TabIndex = 2;
			this.nodeControl1.AddEdgeEvent += new NodeRichControl.AddEdgeEventHandler(this.nodeControl1_AddEdgeEvent);
			this.nodeControl1.DeleteEdgeEvent += new NodeRichControl.DeleteEdgeEventHandler(this.nodeControl1_DeleteEdgeEvent);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel1,
			this.toolStripStatusLabelHierarchy});
			this.statusStrip1.Location = new System.Drawing.Point(0, 458);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(792, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(33, 17);
			this.toolStripStatusLabel1.Text = "层次";
			// 
			// toolStripStatusLabelHierarchy
			// 
			this.toolStripStatusLabelHierarchy.Name = "toolStripStatusLabelHierarchy";
			this.toolStripStatusLabelHierarchy.Size = new System.Drawing.Size(70, 17);
			this.toolStripStatusLabelHierarchy.Text = "Hierarchy";
			// 
			// treeviewcontextMenuStrip1
			// 
			this.treeviewcontextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.AddParentConception,
			this.AddSubConception,
			this.UpdateConceptionAttribute,
			this.DeleteConception,
			this.ToolStripMenuItemRename,
			this.ToolStripMenuItemOpenNode});
			this.treeviewcontextMenuStrip1.Name = "treeviewcontextMenuStrip1";
			this.treeviewcontextMenuStrip1.Size = new System.Drawing.Size(140, 136);
			// 
			// AddParentConception
			// 
			this.AddParentConception.Name = "AddParentConception";
			this.AddParentConception.Size = new System.Drawing.Size(152, 22);
			this.AddParentConception.Text = "增加父概念";
			this.AddParentConception.Click += new System.EventHandler(this.AddParentConception_Click);
			// 
			// AddSubConception
			// 
			this.AddSubConception.Name = "AddSubConception";
			this.AddSubConception.Size = new System.Drawing.Size(152, 22);
			this.AddSubConception.Text = "增加子概念";
			this.AddSubConception.Click += new System.EventHandler(this.AddSubConception_Click);
			// 
			// UpdateConceptionAttribute
			// 
			this.UpdateConceptionAttribute.Name = "UpdateConceptionAttribute";
			this.UpdateConceptionAttribute.Size = new System.Drawing.Size(152, 22);
			this.UpdateConceptionAttribute.Text = "修改属性";
			this.UpdateConceptionAttribute.Click += new System.EventHandler(this.UpdateConceptionAttribute_Click);
			// 
			// DeleteConception
			// 
			this.DeleteConception.Name = "DeleteConception";
			this.DeleteConception.Size = new System.Drawing.Size(152, 22);
			this.DeleteConception.Text = "删除概念";
			this.DeleteConception.Click += new System.EventHandler(this.DeleteConception_Click);
			// 
			// ToolStripMenuItemRename
			// 
			this.ToolStripMenuItemRename.Name = "ToolStripMenuItemRename";
			this.ToolStripMenuItemRename.Size = new System.Drawing.Size(152, 22);
			this.ToolStripMenuItemRename.Text = "重命名";
			this.ToolStripMenuItemRename.Click += new System.EventHandler(this.ToolStripMenuItemRename_Click);
			// 
			// ToolStripMenuItemOpenNode
			// 
			this.ToolStripMenuItemOpenNode.Name = "ToolStripMenuItemOpenNode";
			this.ToolStripMenuItemOpenNode.Size = new System.Drawing.Size(152, 22);
			this.ToolStripMenuItemOpenNode.Text = "打开";
			this.ToolStripMenuItemOpenNode.Click += new System.EventHandler(this.ToolStripMenuItemOpenNode_Click);
			// 
			// HierarchyWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 480);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "HierarchyWindow";
			this.Text = "Ontology";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Leave += new System.EventHandler(this.Form1_Leave);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.treeviewcontextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
