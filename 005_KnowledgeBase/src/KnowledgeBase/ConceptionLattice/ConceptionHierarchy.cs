/*
 * Builds an in-memory concept tree from the rows loaded by ConceptionStorage and answers
 * subsumption, common-ancestor and attribute lookups over it. Init_Load must run first: it loads
 * storage, and then FillConceptionHierarchy creates every Conception, stores it in the Conceptions
 * table under its Value and links each one to its parent under a synthetic root. Parent links that
 * would close a cycle are reported through CyclicInherenceEvent and left unlinked. The constructor
 * registers this instance as the label matcher, so MatchLabel answers from whatever has been
 * loaded when it is called.
 */
using System;
using Telvenex.Mind;
using System.Data;
using System.Collections;
using System.Collections.Generic;


namespace KnowledgeBase.ConceptionLattice
{
	/// <summary>
	/// ConceptionHierarchy 的摘要说明。
	/// </summary>
	public class ConceptionHierarchy:IConceptionHierarchy,IConceptionStorage,ILabelMatch
	{
		/// <summary>
		/// Event data for a parent link that would make Offspring its own ancestor; Ancestor is the
		/// chain member where the loop was found, and setting Cancel stops CheckCyclicInherence
		/// from removing Ancestor from Offspring's sub-concepts.
		/// </summary>
		public class CyclicInherenceEventArgs : EventArgs 
		{
			public Conception Offspring;
			public Conception Ancestor;
			public bool Cancel;
		}
		public delegate void CyclicInherenceEventHandler(ConceptionHierarchy sender,CyclicInherenceEventArgs e);
		ConceptionStorage thisConceptionStorag; 
		/// <summary>
		/// Number of concept rows after FillConceptionHierarchy; the synthetic root is not counted.
		/// </summary>
		public int count = 0;
		public Conception RootConception=null;
		/// <summary>
		/// Every loaded Conception keyed by its Value, including the root; Hashtable.Add throws on
		/// a repeated key, so duplicate concept rows make loading fail.
		/// </summary>
		private Hashtable Conceptions = new Hashtable();
		private Telvenex.Mind.DataAccess.CoConceptions coSemanticWeb = new Telvenex.Mind.DataAccess.CoConceptions();

		public ConceptionHierarchy()
		{
			Semantics.Base.Reference.RegisterLabelMatcher(this);
		}

		#region IConceptionHierarchy 成员
		void IConceptionHierarchy.Init_Load()
		{
			thisConceptionStorag = new ConceptionStorage();
			thisConceptionStorag.Init_Load();
			FillConceptionHierarchy();
		}



		/// <summary>
		/// Equal labels match directly; otherwise sub must be a loaded concept and its own Is test
		/// decides, so an unknown sub never matches a different super.
		/// </summary>
		bool Telvenex.Mind.ILabelMatch.MatchLabel(string sub, string super)
		{
			if(sub == super) return true;
			Conception c = (Conception)Conceptions[sub];
			if(c == null) 
			{
				return false;
			}
			return c.Is(super);
		}
		private void FillConceptionHierarchy()
		{
			count = thisConceptionStorag.thisDataTable.Rows.Count;

			RootConception = new Conception("[概念]");
			RootConception.Text = "[概念]";
			Conceptions.Add(RootConception.Value,RootConception);

			// The first pass only creates and registers nodes with their attributes, so the second
			// pass can find every parent by key whatever the row order.
			for(int i=0;i<count;i++)
			{
				DataRow row = thisConceptionStorag.thisDataTable.Rows[i];
				Conception c = new Conception(((string)row["Conception"]).TrimEnd());
				if(!(row["EngWord"] is DBNull)) c.EngWord = ((string)row["EngWord"]).TrimEnd();
				Conceptions.Add(c.Value,c);
				InitConceptionAttribute(c);

			}

			// The second pass links parents: rows with a null Parent go under the root, and a
			// Parent naming no loaded concept throws.
			for(int i=count-1;i>=0;i--)
			{
				DataRow row = thisConceptionStorag.thisDataTable.Rows[i];
				Conception c = (Conception)Conceptions[((string)row["Conception"]).TrimEnd()];
				if(row["Parent"] is DBNull)
				{
					RootConception.SubConceptions.Add(c);
					c.Parent = RootConception;
				}
				else
				{
					string parent = ((string)row["Parent"]).TrimEnd();
					Conception pc = (Conception)Conceptions[parent];
					if(pc == null) throw new Exception("Unexpected!");
					CyclicInherenceEventArgs e = CheckCyclicInherence(c,pc);
					// Any non-null result, whether cancelled or not, means a cycle was found, so
					// this link is skipped.
					if(e != null) continue;
					c.Parent = pc;
					pc.SubConceptions.Add(c);
				}

			}
		}
		/// <summary>
		/// Climbs from the proposed parent. Example: linking A under C where C.Parent is B and
		/// B.Parent is A: C fails both tests, then B matches because its parent is A, so Ancestor
		/// is B and, unless cancelled, B is removed from A's sub-concepts.
		/// </summary>
		private CyclicInherenceEventArgs CheckCyclicInherence(Conception conception, Conception parentconception)
		{
			Conception pconception = parentconception;
			CyclicInherenceEventArgs args = null;
			while(pconception != null) 
			{
				if(pconception == conception || (pconception.Parent != null && pconception.Parent == conception)) 
				{
					args = new CyclicInherenceEventArgs();
					args.Ancestor = pconception;
					args.Offspring = conception;
					cyclicInherence(this,args);
					if(args.Cancel == true) return args;
					conception.SubConceptions.Remove(pconception);
					break;
				}
				pconception = pconception.Parent;
			}
			return args;
		}
		private CyclicInherenceEventHandler cyclicInherence;
		public event CyclicInherenceEventHandler CyclicInherenceEvent
		{
			// Synchronized accessors lock on this instance while subscribers are added or removed.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add
			{
				cyclicInherence += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove
			{
				cyclicInherence -= value;
			}
		}
		/// <summary>
		/// Recursive loader: selects rows whose Parent equals str, or is null when str is null via
		/// the Isnull sentinel, and doubles single quotes so the value stays a valid filter
		/// literal; each child is recursed into before it is registered, so descendants enter
		/// Conceptions before their parent.
		/// </summary>
		private void InitConceptionHierarchy(Conception parent,List<Conception> children,string str)
		{
			DataView dataView = new DataView();
			dataView.Table = thisConceptionStorag.thisDataTable;
			if (str==null)
				dataView.RowFilter="Isnull(Parent,'Null Column') = 'Null Column'";
			else
			{
				str="'"+str.Replace("'","''")+"'";
				dataView.RowFilter="Parent="+str; 
			}
			for (int i=0;i<dataView.Count;i++)
			{
				string _str=dataView[i][0].ToString().Trim();
				Conception cpt=new Conception(_str);
				children.Add(cpt);
				cpt.Parent = parent;
				InitConceptionHierarchy(cpt,cpt.SubConceptions,_str);
				Conceptions.Add(cpt.Value,cpt);
				InitConceptionAttribute(cpt);
			}
		}
		/// <summary>
		/// Attribute rows are matched on their Conception column and column 1 gives the attribute
		/// name; a concept with no rows keeps an empty attribute list.
		/// </summary>
		private void InitConceptionAttribute(Conception conception)
		{
			DataView dataView=new DataView();
			dataView.Table = thisConceptionStorag.attributeDataTable;
			string str="'"+conception.Value.Replace("'","''")+"'";
			dataView.RowFilter="Conception="+str;
			for (int i=0;i<dataView.Count;i++)
			{
				string _str=dataView[i][1].ToString().Trim();
				ConceptionAttribute attribute=new ConceptionAttribute();
				attribute.Name=_str;
				conception.Attributes.Add(attribute);
			}
		}

		#endregion

		#region IConceptionHierarchy 成员

		Conception IConceptionHierarchy.FindConception(string conception)
		{
			return (Conception)Conceptions[conception];
		}

		DataRow IConceptionHierarchy.GetConception(string conception)
		{
			return coSemanticWeb.GetConception(conception);
		}
		// 找出两个概念的公共上层概念,如果没有公共祖先，则返回null;
		// 如果两个概念内涵相同，且为该领域中最‘浅’概念，则有公共祖先，公共祖先为概念本身。
		// 如果两个概念内涵相同，且为该领域中相对‘深’的概念，则，公共祖先为该概念。
		private Conception FindCommonAncestor(Conception c1,Conception c2)
		{
			// A tie in Generation makes c2 the shallow side. The shallow concept's chain is
			// climbed until the deep one Is a node; e.g. with c1 at generation 3 and c2 at 2, c2,
			// then its parent and so on are tested against c1.
			Conception shallow = c1.Generation < c2.Generation ? c1 : c2;
			Conception deep = c1.Generation < c2.Generation ? c2 : c1;
			Conception pointer = shallow;
			while(pointer != null)
			{
				if(deep.Is(pointer.Value))
				{
					return pointer;
				}
				pointer = pointer.Parent;
			}
			return null;
		}

		/// <summary>
		/// Searches with left as the target first and falls back to right, so when both would
		/// succeed the left-side answer wins.
		/// </summary>
		Conception IConceptionHierarchy.FindCommonAncestor(Conception left,Conception right)
		{
			Conception ancestor = FindCommonAncestorInTarget(left,right);
			if(ancestor != null) return ancestor;
			ancestor = FindCommonAncestorInTarget(right,left);
			return ancestor;
		}

		/// <summary>
		/// Returns left itself when right already is a left; otherwise tries each direct
		/// super-concept of left in list order and returns the first common ancestor it finds with
		/// right.
		/// </summary>
		private Conception FindCommonAncestorInTarget(Conception left,Conception right)
		{
			if(right.Is(left.Value)) return left;
			for(int i=0; i<left.SuperConceptions.Count; i++)
			{
				Conception ancestor = FindCommonAncestor((Conception)left.SuperConceptions[i], right);
				if(ancestor != null) return ancestor;
			}
			return null;
		}

		/// <summary>
		/// Folds pairwise starting from the first two entries, so the array needs at least two
		/// elements; a null at any step ends the fold with null.
		/// </summary>
		Conception IConceptionHierarchy.FindCommonAncestor(Conception[] conceptions)
		{
			Conception ancestor = FindCommonAncestor(conceptions[0],conceptions[1]);
			for(int i=2; i<conceptions.Length; i++)
			{
				if(ancestor == null) return null;
				ancestor = FindCommonAncestor(ancestor,conceptions[i]);
			}
			return ancestor;
		}

		/// <summary>
		/// Climbs the Parent chain, looking each label up again in Conceptions so the registered
		/// node's attribute template is used even when the chain holds copies; returns the first
		/// chain node with an attribute that the given attribute Is, and throws if there is none.
		/// </summary>
		Conception IConceptionHierarchy.GetConceptionAttributeAttachingPoint(Conception conception, Conception attribute)
		{
			Conception pointer = conception;
			Conception cpt = null;
			while(pointer!= null)
			{
				cpt = (Conception)Conceptions[pointer.Value];
				if(cpt != null)
				{
					foreach(ConceptionAttribute att in cpt.Attributes)
					{
						if(attribute.Is(att.Name)) return pointer;
					}
				}
				pointer = pointer.Parent;
			}
			throw new Exception("在'" + conception + "'的框架模版中找不到'" + attribute + "'属性");
		}

		#endregion

		/// <summary>
		/// Rebuilds c's ancestor chain from the ontology as fresh copies, then numbers generations
		/// downward from c. Example: chain c→A→B with B at the top gives p=2, so c gets 2, the A
		/// copy 1 and the B copy 0. An unknown node, or one with no parent, gets a root copy and
		/// generation 1.
		/// </summary>
		private int Test(Conception c)
		{
			Pyramid.Node node = Reference.KnowledgeSet.Ontology.ResolveNode(c.Value);
			if(node == null || node.Parent == null)
			{
				c.Parent = new Conception(RootConception.Value);
				c.Generation = 1;
				return 1;
			}

			Pyramid.Node parent = node.Parent;
			Conception pointer = c;
			int p = 0;
			while(parent != null)
			{
				pointer.Parent = new Conception(parent.Value);
				pointer.Parent.Text = parent.Text;
				parent = parent.Parent;
				pointer = pointer.Parent;
				p++;
			}

			int g = p;
			pointer = c;
			while(pointer != null)
			{
				pointer.Generation = g;
				g--;
				pointer = pointer.Parent;
			}
			return p;
		}

		
		/// <summary>
		/// Same chain copying and numbering as Test, but the chain comes from the loaded
		/// Conceptions; an unregistered concept is hung directly on the shared RootConception
		/// instance with generation 1.
		/// </summary>
		private int MakeConceptionHierarchy2(Conception c)
		{
			string[] conceptionpath = coSemanticWeb.GetConceptionHierarchy(c.Value);
			Conception conception = (Conception)Conceptions[c.Value];
			if(conception == null)
			{
				c.Parent = RootConception;
				c.Generation = 1;
				return 1;
			}
			Conception parent = conception.Parent;
			Conception pointer = c;
			int p = 0;
			while(parent != null)
			{
				pointer.Parent = new Conception(parent.Value);
				pointer.Parent.Text = parent.Text;
				parent = parent.Parent;
				pointer = pointer.Parent;
				p++;
			}

			int g = p;
			pointer = c;
			while(pointer != null)
			{
				pointer.Generation = g;
				g--;
				pointer = pointer.Parent;
			}
			return p;
		}

		#region IConceptionHierarchy 成员

		/// <summary>
		/// Only concepts that are a 组织 count as named entities here.
		/// </summary>
		bool IConceptionHierarchy.IsNamedEntity(Conception c)
		{
			if(c.Is("组织") == true) return true;
			return false;
		}

		#endregion

		#region IConceptionHierarchy 成员

		void IConceptionHierarchy.InsertConception(string conception, string parent)
		{
		}

		void IConceptionHierarchy.MoveConception(string conception, string parent)
		{
		}

		#endregion

	}
}
