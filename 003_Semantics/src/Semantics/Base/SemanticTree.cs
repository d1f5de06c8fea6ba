/*
 * Holds a forest of SemanticTreeNode objects and converts it to and from XML: a TreeStructure root
 * wraps nested SemanticNode elements, whose type attribute is the node Type and whose text, on
 * leaves, is the Value. Most methods use only Nodes[0], walking it with TreeNodeEnumerator and
 * treating a leaf's Type as a word and its parent's Type as that word's class. ReadXml appends a
 * root without clearing Nodes.
 */
using System;
using System.Xml ;
using System.IO;
using System.Text;
namespace Semantics.Base
{
	/// <summary> Semantic Tree 语义树
	/// </summary>
	public class SemanticTree
	{
		public SemanticTree(){}	
		public SemanticTree(string xml) 
		{
			this.ReadXml(xml);
		}

		#region Properties 属性
		
		private SemanticTreeNode.SemanticTreeNodeCollection _nodes = new SemanticTreeNode.SemanticTreeNodeCollection(null);

		/// <summary> 树结构中的顶层节点集合
		/// </summary>
		public SemanticTreeNode.SemanticTreeNodeCollection Nodes
		{
			get {return _nodes;}
		}
		#endregion

		#region 方法
		/// <summary> 在树中查找某个位置的节点
		/// </summary>
		/// <param name="location">Type1|Type2|Type3</param>
		/// <returns></returns>
		public SemanticTreeNode SearchNode(string location)
		{
			string strLocation = location ;
			// Segments are matched against node Value, not Type: the first against top-level
			// nodes, each later one against the previous match's children, taking the first equal
			// node; "A|B" finds child "B" of top-level "A", and any unmatched segment returns
			// null.
			string[] strs = strLocation.Split('|') ;
			if(strs.Length ==0) return null ;
			SemanticTreeNode node = null  ;
			for(int i=0;i<this.Nodes.Count ;i++)
			{
				if(this.Nodes[i].Value == strs[0]) 
				{
					node = this.Nodes[i] ;
					break ;
				}
			}

			int m = 1 ;
			while(node !=null&&m<strs.Length)
			{
				SemanticTreeNode found = null ;
				for(int i=0;i<node.ChildNodes.Count ;i++)
				{
					if(node.ChildNodes[i].Value == strs[m]) 
					{
						found = node.ChildNodes[i] ;
						break ;
					}
				}
				node = found ;
				m++ ;
			}

			return node ;
		}

		/// <summary> 复制该树的对象
		/// </summary>
		/// <returns></returns>
		public SemanticTree Copy()
		{
			// Each top-level node is duplicated through its own Copy and added to the new tree in
			// order.
			SemanticTree tree = new SemanticTree() ;
			foreach(SemanticTreeNode snode in this.Nodes)
			{
				SemanticTreeNode node = snode.Copy() ;
				tree.Nodes.Add(node) ;

			}
			return tree ;
		}

		/// <summary>
		/// 将树结构写为XML文档
		/// </summary>
		public void WriteXml(Stream outstream)
		{
			System.Xml.XmlDocument doc = new XmlDocument() ;
			XmlElement root = doc.CreateElement("TreeStructure");
			doc.AppendChild(root) ;
			// Only Nodes[0] is written; any other top-level nodes are left out.
			WriteNode(doc,root,this.Nodes[0],0) ;
			System.Xml.XmlTextWriter writer = new XmlTextWriter (outstream, Encoding.UTF8) ;
			doc.WriteTo(writer) ;
			writer.Flush() ;
		}

		public string WriteToXmlString()
		{
			System.Xml.XmlDocument doc = new XmlDocument() ;
			XmlElement root = doc.CreateElement("TreeStructure");
			doc.AppendChild(root) ;
			// The root is written only when there is exactly one top-level node; otherwise the
			// result is an empty TreeStructure element.
			if(this.Nodes.Count ==1)
			{
				WriteNode(doc,root,this.Nodes[0],0) ;
			}
			StringWriter sw = new StringWriter();
			doc.WriteTo(new XmlTextWriter (sw)) ;
			string str = sw.ToString() ;
			return str ;
		}


		private void WriteNode(XmlDocument doc, XmlElement parentelement,SemanticTreeNode node,int deepth)
		{
			// The root, passed in at depth 0, counts as level 1, so more than 20 nested levels
			// including the root throws.
			deepth++ ;
			if(deepth>20) 
			{
				throw new Exception("Too deep");
			}
			XmlElement ele = doc.CreateElement("SemanticNode") ;
			XmlAttribute attr  = doc.CreateAttribute("type");
			attr.Value = node.Type ;
			ele.Attributes.Append(attr) ;
			// Only leaves write their Value as element text; an inner node's Value is not saved.
			if(node.ChildNodes.Count ==0)
			{
				ele.InnerText = node.Value ;
			}
			parentelement.AppendChild(ele) ;
			foreach(SemanticTreeNode nd in node.ChildNodes)
			{
				this.WriteNode(doc, ele ,nd,deepth) ;
			}
		}

		/// <summary> 从XML文档读取树结构
		/// </summary>
		public void ReadXml(string xml)
		{
			System.Xml.XmlDocument doc = new XmlDocument() ;
			// A null XmlResolver stops the document from resolving external DTDs or entities while
			// it loads.
			doc.XmlResolver = null ;
			doc.LoadXml(xml) ;
			this.LoadXmlDocument(doc) ;
		}
		public void ReadXml(Stream instream)
		{
			System.Xml.XmlDocument doc = new XmlDocument() ;
			doc.XmlResolver = null ;
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(instream) ;
			reader.XmlResolver = null ;
			doc.Load(reader) ;
			this.LoadXmlDocument(doc) ;
		}
		private void LoadXmlDocument(XmlDocument doc)
		{
			// Expects TreeStructure as the document's first child and reads only its first
			// SemanticNode, keeping that element's type but not its text.
			XmlElement element = (XmlElement)doc.ChildNodes[0];

			if(element.Name != "TreeStructure")  throw new Exception("Invalide XML!") ;
			XmlElement subElement = (XmlElement)element.ChildNodes[0];
			string type = subElement.Attributes["type"].Value ;
			SemanticTreeNode rootNode = new SemanticTreeNode(type) ;
			this.Nodes.Add(rootNode) ;
			foreach(XmlElement ele in subElement.ChildNodes) 
				ReadElement(ele ,rootNode,0) ;
		}
		private void ReadElement(XmlElement element,SemanticTreeNode parentnode,int deepth) 
		{
			// The root's children enter at depth 1, so up to 20 levels below the root are
			// accepted.
			deepth++ ;
			if(deepth>20) //限制一下条件
			{
				throw new Exception("Too deep");
			}
			XmlAttribute attrType = element.Attributes["type"];
			if(attrType == null) 
			{
				throw new Exception("无效的节点,没有type属性") ;
			}
			string type = attrType.Value ;
			SemanticTreeNode node = new SemanticTreeNode(type);
			parentnode.ChildNodes.Add(node) ;
			// Element children recurse one level deeper, a text child becomes the Value (the last
			// one wins if there are several), and any other node kind, such as a comment or CDATA
			// section, throws.
			foreach(XmlNode child in element.ChildNodes) 
			{
				if(child is XmlElement)
				{
					ReadElement((XmlElement)child ,node ,deepth);
				}
				else if(child is XmlText)
				{
					XmlText txt = (XmlText)child;
					node.Value = txt.Value ;
				}
				else throw new Exception("Unexpected!") ;
			}
		}

		
		/// <summary> 获取分词结果
		/// </summary>
		/// <returns></returns>
		public Word[] GetWords()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			TreeNodeEnumerator myEnum = new TreeNodeEnumerator(this.Nodes[0]);
			// Each leaf yields a WordEntry with its own Type as the word and its parent's Type as
			// the class, in the order TreeNodeEnumerator visits them.
			while(myEnum.CurrentSemanticTreeNode !=null) 
			{
				if(myEnum.CurrentSemanticTreeNode.ChildNodes.Count ==0) 
				{
					Word word = new WordEntry(myEnum.CurrentSemanticTreeNode.Type ,myEnum.CurrentSemanticTreeNode.ParentNode.Type);
					list.Add(word) ;
				}
				myEnum.MoveNext() ;
			}
			return (Word [])list.ToArray(typeof(Word)) ;
		}

		/// <summary> 获得带词类的分词
		/// </summary>
		/// <returns></returns>
		public string GetWordsSegmentation()
		{
			string text = "" ;
			TreeNodeEnumerator myEnum = new TreeNodeEnumerator(this.Nodes[0]);
			while(myEnum.CurrentSemanticTreeNode !=null) 
			{
				if(myEnum.CurrentSemanticTreeNode.ChildNodes.Count ==0) 
				{
					// Pairs are separated by single spaces with none leading: leaves "cat" under
					// "n" and "runs" under "v" give "cat/n runs/v".
					if(text.Length >0)text+=" " ;
					text += myEnum.CurrentSemanticTreeNode.Type +"/" + myEnum.CurrentSemanticTreeNode.ParentNode.Type ;
				}
				myEnum.MoveNext() ;
			}
			return text ;
		}



		/// <summary> 获取原句子
		/// </summary>
		/// <returns></returns>
		public string GetSentence()
		{
			string text = "" ;
			TreeNodeEnumerator myEnum = new TreeNodeEnumerator(this.Nodes[0]);
			while(myEnum.CurrentSemanticTreeNode !=null) 
			{
				if(myEnum.CurrentSemanticTreeNode.ChildNodes.Count ==0) 
				{
					// Leaf Types are joined with no separator, so the same leaves give "catruns".
					text+=myEnum.CurrentSemanticTreeNode.Type  ;
				}
				myEnum.MoveNext() ;
			}
			return text ;
		}

		/// <summary> 修改树中词的类别 返回是否修改成功
		/// </summary>
		/// <param name="word"></param>
		/// <param name="oldtype"></param>
		/// <param name="newtype"></param>
		/// <returns></returns>
		public bool ModifyWordType(string word, string oldtype,string newtype)
		{
			TreeNodeEnumerator myEnum = new TreeNodeEnumerator(this.Nodes[0]);
			while(myEnum.CurrentSemanticTreeNode !=null) 
			{
				if(myEnum.CurrentSemanticTreeNode.ChildNodes.Count ==0) 
				{
					// Only the first leaf matching both the word and the old class is changed, and
					// the change goes to the parent's Type, so every leaf under that parent takes
					// the new class.
					if(myEnum.CurrentSemanticTreeNode.Type == word && myEnum.CurrentSemanticTreeNode.ParentNode.Type ==oldtype)
					{
						myEnum.CurrentSemanticTreeNode.ParentNode.Type = newtype ;
						return true ;
					}
				}
				myEnum.MoveNext() ;
			}
			return false ;
		}
		#endregion
	}
}
