/*
 * Holds a list of root semantic nodes and converts the first root to and from XML: a TreeStructure
 * element containing nested SemanticNode elements, each with a type attribute and, on leaves,
 * text. Lookups follow a '|' separated path of node values from the roots down. The word,
 * segmentation, sentence and modify methods walk the first root with TreeNodeEnumerator until its
 * current node becomes null, act only on leaves, and pair each leaf's Type with its parent's Type.
 */
using System;
using System.Xml;
using System.Collections;
using System.Text;
using System.IO;

using Telvenex.Mind;
namespace Telvenex.Mind
{
	public class SemanticTree
	{
		/// <summary>
		/// Most methods use only element 0 of this list.
		/// </summary>
		SemanticTreeNode.SemanticTreeNodeCollection _nodes=new SemanticTreeNode.SemanticTreeNodeCollection(null);
        
        public SemanticTree()
		{
			
		}

		public SemanticTree(string xml)
		{
			this.ReadXml(xml);
		}
		

		public SemanticTreeNode.SemanticTreeNodeCollection Nodes
		{
			get
			{
				return _nodes;
			}
		}

		/// <summary>
		/// Example: "a|b" picks the first root whose Value is "a", then its first child valued "b";
		/// a failed step leaves node null, which ends the loop and returns null.
		/// </summary>
		public SemanticTreeNode  SearchNode(string location)
		{
			string[] locarray=location.Split('|');
			if(locarray.Length ==0)return null;
			SemanticTreeNode node=null;
			for(int i=0;i<Nodes.Count;i++)
			{
				if(Nodes[i].Value == locarray[0])
				{
					node = Nodes[i];
					break;
				}
			}
			for(int i=1;i<locarray.Length && node!= null;i++)
			{
				SemanticTreeNode found=null;
				for(int j=0;j<node.ChildNodes.Count;j++)
				{
					if(node.ChildNodes[j].Value == locarray[i])
					{
						found=node.ChildNodes[j];
						break;
					}
				}
				node =found;
			}
			return node;
		}

		/// <summary>
		/// 复制一个树
		/// </summary>
		/// <returns></returns>
		public SemanticTree Copy()
		{
			SemanticTree tree =new SemanticTree();
			foreach(SemanticTreeNode node in this.Nodes)
			{
				SemanticTreeNode newnode =node.Copy();
				tree.Nodes.Add(newnode);
			}
			return tree;
		}

		#region read/write XML

		public void WriteXml(Stream outstream)
		{
			XmlDocument doc=new XmlDocument();
			XmlElement tree =doc.CreateElement("TreeStructure");
			doc.AppendChild(tree);
			
			// Only the first root is written; other roots are left out.
			WriteNode(doc,tree,Nodes[0],0);
			XmlTextWriter textwriter =new XmlTextWriter(outstream,Encoding.UTF8);
			doc.WriteTo(textwriter);
			textwriter.Flush();
		}

		public string WriteToXmlString()
		{
			XmlDocument doc=new XmlDocument();
			XmlElement tree =doc.CreateElement("TreeStructure");
			doc.AppendChild(tree);
			//并不一定是一个独立的句子,也不一定是单个对象
			if(Nodes.Count ==1)//只有一个对象的时候才能写入
				WriteNode(doc,tree,Nodes[0],0);

			// With zero or several roots the result is an empty TreeStructure element.
			StringWriter strwriter =new StringWriter();
			XmlTextWriter xmlwriter =new XmlTextWriter(strwriter);
			doc.WriteTo(xmlwriter);
			string xmlstring=strwriter.ToString();
			
			return xmlstring;
		}
		private void WriteNode(XmlDocument doc,XmlElement parentelement,SemanticTreeNode node,int deepth)
		{
			deepth ++;
			// The root enters at depth 1, so at most 20 nested levels can be written.
			if(deepth > 20)throw new Exception("Too deep");
			XmlElement element = doc.CreateElement("SemanticNode");
			XmlAttribute att =doc.CreateAttribute("type");
			att.Value = node.Type;
			element.Attributes.Append(att);
			// Only leaves carry text; values of inner nodes are not written.
			if(node.ChildNodes.Count == 0)
			{
				element.InnerText  =  node.Value;		
			}
			parentelement.AppendChild(element);
			foreach(SemanticTreeNode childnode in node.ChildNodes)
			{
				WriteNode(doc,element,childnode,deepth);
			}
		}

		public void ReadXml(string xml)
		{
			XmlDocument doc=new XmlDocument();
			// A null resolver stops the document from fetching external DTDs or entities.
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			LoadXmlDocument(doc);
		}

		public void ReadXml(Stream instream)
		{
			XmlDocument doc=new XmlDocument();
			doc.XmlResolver = null;
			XmlTextReader reader =new XmlTextReader(instream);
			reader.XmlResolver = null;
			doc.Load(reader);
			LoadXmlDocument(doc);
						
		}

		private void LoadXmlDocument(XmlDocument doc)
		{
			// The first child of the document must be the TreeStructure element; its first child
			// becomes the new root, which receives only its type, not a value.
			XmlElement tree =(XmlElement)doc.ChildNodes[0];
			if(tree.Name !="TreeStructure")throw new Exception("Invalide XML!");
			XmlElement root =(XmlElement)tree.ChildNodes[0];
			string roottype =root.Attributes["type"].Value;
			SemanticTreeNode node =new SemanticTreeNode(roottype);
			// Appended, so a second read leaves earlier roots in place.
			Nodes.Add(node);
			foreach(XmlElement element in root.ChildNodes)
				ReadElement(element,node,0);
		}

		private void ReadElement(XmlElement element,SemanticTreeNode parentnode,int deepth)
		{
			deepth ++;
			// Depth counts from the root's children, so 20 levels below the root are accepted.
			if(deepth > 20)throw new Exception("Too deep");
			XmlAttribute att=element.Attributes["type"];
			if(att == null)throw new Exception("无效的节点,没有type属性");
			string type =att.Value;
			SemanticTreeNode node =new SemanticTreeNode(type);
			parentnode.ChildNodes.Add(node);
			// Element children recurse; a text child becomes this node's Value; any other node
			// kind, such as a comment, aborts the read.
			foreach(XmlNode childnode in element.ChildNodes)
			{
				if(childnode is XmlElement)
				{
					ReadElement((XmlElement)childnode,node,deepth);
				}
				else if(childnode is XmlText)
				{
					XmlText text=(XmlText)childnode;
					node.Value = text.Value;
				}
				else throw new Exception("Unexpected!");
			} 	
		}

		#endregion

		#region get sentence and words
		public Pyramid.Word[] GetWords()
		{
			ArrayList list =new ArrayList();
			TreeNodeEnumerator enumor = new TreeNodeEnumerator(Nodes[0]);
			while(enumor.CurrentSemanticTreeNode != null)
			{	
				if(enumor.CurrentSemanticTreeNode.ChildNodes.Count ==0)
				{
					// Each leaf becomes a word of its own Type, tagged with its parent's Type.
					Pyramid.Word word =new Pyramid.WordEntry(enumor.CurrentSemanticTreeNode.Type,enumor.CurrentSemanticTreeNode.ParentNode.Type);
					list.Add(word);
				}
				enumor.MoveNext();
			}
			return (Pyramid.Word[])list.ToArray(typeof(Pyramid.Word));
		}
		

		public string GetWordsSegmentation()
		{
			string text="";
			TreeNodeEnumerator enumor = new TreeNodeEnumerator(Nodes[0]);
			while(enumor.CurrentSemanticTreeNode != null)
			{	
				if(enumor.CurrentSemanticTreeNode.ChildNodes.Count ==0)
				{
					if(text.Length>0)text+=" ";
					// Example: leaf "cat" under "n" and leaf "runs" under "v" give "cat/n runs/v".
					text+=enumor.CurrentSemanticTreeNode.Type+"/"+enumor.CurrentSemanticTreeNode.ParentNode.Type;
				}
				enumor.MoveNext();
			}
			
			return text;
		}

		public string GetSentence()
		{
			string sentence="";
			TreeNodeEnumerator enumor = new TreeNodeEnumerator(Nodes[0]);
			while(enumor.CurrentSemanticTreeNode != null)
			{	
				if(enumor.CurrentSemanticTreeNode.ChildNodes.Count ==0)
				{
					// Leaf types are joined with no separator.
					sentence += enumor.CurrentSemanticTreeNode.Type;
				}
				enumor.MoveNext();
			}
			return sentence;
		}
		
		#endregion

		#region modify
		public bool ModifyWordType(string word,string oldtype,string newtype)
		{
			TreeNodeEnumerator enumor = new TreeNodeEnumerator(Nodes[0]);
			while(enumor.CurrentSemanticTreeNode != null)
			{	
				if(enumor.CurrentSemanticTreeNode.ChildNodes.Count ==0)
				{
					if(enumor.CurrentSemanticTreeNode.Type == word
						&& enumor.CurrentSemanticTreeNode.ParentNode.Type == oldtype)
					{
						// Only the first matching leaf is retagged, by changing its parent's Type;
						// false means no leaf matched both the word and the old type.
						enumor.CurrentSemanticTreeNode.ParentNode.Type = newtype;
						return true;
					}
				}
				enumor.MoveNext();
			}
			return false;
		}
		#endregion
	}
}
