using System.Collections.Generic;
using System.Collections;
using System;
using System.Xml.Serialization;
using Pyramid;

namespace Telvenex.Mind
{
	[Serializable]
	public class Conception
	{
		public string Value;
		public string Text;
		public string EngWord;
		public string Hash;
		public int Generation;
		public bool IsRadiation;
		public bool IsSubsumed;
		public int ID;
		public int SourceId;
		public bool IsAccepted;
		public List<Conception> SuperConceptions = new List<Conception>();
		public List<Conception> SubConceptions = new List<Conception>();
		public Pyramid.Node Node;
		public ConnectionCollection Neighbors = new ConnectionCollection();
		public ConnectionCollection LocalRelations = new ConnectionCollection();
		public ConnectionCollection Parents = new ConnectionCollection();
		public Conception ChildConception;
		public Conception Parent;
		public ConceptionAttributeCollection Attributes;

		public Conception()
		{
			this.Attributes = new ConceptionAttributeCollection(this);
		}


		public Conception(Pyramid.Node node)
		{
			if (node == null)
				throw new ArgumentNullException("Node is null!");
			Attributes = new ConceptionAttributeCollection(this);
			this.Node = node;
			Value = Node.Value;
		}

		public Conception(string value)
		{
			Attributes = new ConceptionAttributeCollection(this);
			Value = value;
		}

		public Hashtable GetParents()
		{
			Hashtable parents = null;
			List<Pyramid.Node> list = new List<Pyramid.Node>();
			Conception temp = this;
			for (; temp.Node == null; temp = temp.Parent)
			{
				list.Add(new Pyramid.Node(0, temp.Value));
				if (temp.Parent == null)
				{
					break;
				}
			}
			if (temp.Node == null)
			{
				parents = new Hashtable();
			}
			else
				parents = temp.Node.GetParents();



			for (int i = 0; i < list.Count; i ++)
				parents.Add(list[i].Value, list[i]);
			
			return parents;
		}

		public Conception FindSuperConception(string value)
		{
			return FindSuperConception(this, value);
		}
		private Conception FindSuperConception(Conception current, string value)
		{
			if (current.Value == value)
				return current;
			for (int i = 0; i < current.SuperConceptions.Count; i ++)
			{
				Conception res = FindSuperConception(current.SuperConceptions[i], value);
				if (res != null)
					return res;
			}
			return null;
		}
		public Conception Copy()
		{
			Conception copy = LocalCopy();
			Hashtable visited = new Hashtable();
			CopySuperConceptions(this, copy, visited);
			return copy;
		}
		private void CopySuperConceptions(Conception current, Conception currentCopy, Hashtable visited)
		{
			for(int i = 0; i < current.SuperConceptions.Count; i ++)
			{
				Conception superCon = current.SuperConceptions[i];
				Conception copiedSuper = (Conception)visited[superCon.Value];
				if (copiedSuper == null)
				{
					copiedSuper = superCon.LocalCopy();
					visited.Add(superCon.Value, copiedSuper);
					CopySuperConceptions(superCon, copiedSuper, visited);
				}
				currentCopy.Parent = copiedSuper;
				currentCopy.SuperConceptions.Add(copiedSuper);
				copiedSuper.SubConceptions.Add(currentCopy);
			}
		}


		public Conception LocalCopy()
		{
			Conception copy = null;
			if (this is ConceptionSet)
			{
				copy = new ConceptionSet(this.Value);
				for (int i = 0; i < ((ConceptionSet)this).Members.Count; i ++)
				{
					((ConceptionSet)copy).Members.Add(((ConceptionSet)this).Members[i].Copy()); 	
				}
			}
			else
				copy = new Conception(this.Value);
			copy.Text = Text;
			copy.Hash = Hash;
			copy.Generation = Generation;
			copy.Node = Node;
			copy.SourceId = SourceId;
			copy.IsAccepted = IsAccepted;
			foreach (ConceptionAttribute att in this.Attributes)
				copy.Attributes.Add(att.Copy());
			return copy;
		}
		
		public override string ToString()
		{
#if DEBUG
			try
			{
#endif
				string s = Value;
				if (this.Text != null)
					s += ":" + this.Text;
				if (this.Attributes.Count > 0)
				{
					s += "(";
					foreach (ConceptionAttribute att in this.Attributes)
						s += att.Name + ":" + att.Value + ";";
					s += ")";
				}
				s += "[" + Hash + "]";
				return s;
#if DEBUG
			}
			catch (Exception e)
			{
				throw e;
			}
#endif
		}
		public override int GetHashCode()
		{
			return ID;
		}
		public string ToString(string format)
		{
			return Text + "(" + Value + ")";
		}
		public virtual bool IsEqual(Conception target)
		{
			if (Value != target.Value)
				return false;
			if (Attributes.Count != target.Attributes.Count)
				return false;
			for (int i = 0; i < Attributes.Count; i ++)
			{
				ConceptionAttribute att = target.Attributes[Attributes[i].Name];
				if (att == null)
					return false;
				if (!att.Value.IsEqual(Attributes[i].Value))
					return false;
			}
			if (this is ConceptionSet )
			{
				if (!(target is ConceptionSet ))
					return false;
				if (!((ConceptionSet)this).IsEqual((ConceptionSet)target))
					return false;
			}
			if (Parent == null && target.Parent == null)
					return true;
			if ((Parent == null && target.Parent != null) || (Parent != null && target.Parent == null))
				return false;

			return Parent.IsEqual(target.Parent);
		}


		public bool Is(string conception)
		{
			if (Value == conception)
				return true;
			for (int i = 0; i < SuperConceptions.Count; i ++)
			{
				if (SuperConceptions[i].Is(conception))
					return true;
			}
			return false;
		}
		public bool IsParent(string parent)
		{
			Conception parentConception = this.Parent;
			while (parentConception != null)
			{
				if (parentConception.Value == parent)
					return true;
				parentConception = parentConception.Parent;
			}
			return false;
		}
		public ConceptionAttribute FindAttributeThroughHierarchy(string attribute)
		{
			Conception current = this;
			while (current != null)
			{
				ConceptionAttribute att = current.Attributes[attribute];
				if (att != null)
					return att;
				current = current.Parent;
			}
			return null;
		}

		public void RemoteAttributeThroughHierarchy(string attribute)
		{
			Conception current = this;
			while (current != null)
			{
				ConceptionAttribute att = current.Attributes[attribute];
				if (att != null)
				{
					current.Attributes.Remove(att);
					return;
				}
				current = current.Parent;
			}
			throw new Exception("No such attribute '" + attribute + "' in " + this.ToString());
		}
	}
}
