/*
 * Turns a parsed semantic tree into rules: each inner node becomes a rule Left->Right, stored
 * through CoSemanticRule, registered with Reference.RuleManager and recorded by id in
 * RulesOfSentenceHashtable. Apply does this for a whole sentence, deleting its stored rule sources
 * first and then merging in the earlier stored rules that were not regenerated. AnalyzePattern
 * builds a SemanticPattern from one node without storing anything.
 */
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Telvenex.Mind.Pattern;
using Semantics.Rule;
using System;
using System.Collections;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.TELRARA
{
	internal class TELRARARuleAnalyzer
	{
		private CoSemanticRule  _coSemanticRule = null;
		/// <summary>
		/// Created on first use and reused after that.
		/// </summary>
		private CoSemanticRule coSemanticRule
		{
			get
			{
				if(_coSemanticRule == null)
					_coSemanticRule = new CoSemanticRule();
				return _coSemanticRule;
			}
		}
		#region AnalyzeRules
		/// <summary>
		/// Tree paths are dotted child indexes: the root with order 0 gets "0", its third child
		/// "0.2", and that child's second child "0.2.1". Leaves are not visited, because
		/// AnalyzeRule rejects them.
		/// </summary>
		public void AnalyzeRules(int sentenceid,SemanticNode node,int order,string parenttreepath)
		{
			string treepath=null;
			if(parenttreepath == null)
				treepath=order.ToString();
			else
			{
				treepath = parenttreepath+"."+order.ToString();
			}
			SemanticRule currentrule = AnalyzeRule(node,sentenceid,treepath);
			for(int i = 0; i< node.Children.Count;i++)
			{
				SemanticConnection child = node.Children[i];
				if(child.Child.Children.Count>0)
					AnalyzeRules(sentenceid,child.Child,i,treepath);
			}
		}

		public SemanticPattern AnalyzePattern(SemanticNode node)
		{
			if(node.Children.Count ==0)throw new Exception("分析节点模式时错误:叶结点(Children.Count==0)不包含规则");
			if(node.NodeConception == null)throw new ArgumentException("分析节点模式时错误:节点没有设定NodeConception成员!");
			string left =node.NodeConception;
			SemanticPattern pattern =new SemanticPattern();
			System.Collections.Generic.List<SemanticRole> roles =new System.Collections.Generic.List<SemanticRole>();
			for(int i = 0; i< node.Children.Count;i++)
			{
				SemanticConnection child = node.Children[i];
				SemanticRole newrole =new SemanticRole();
				if(child.Attribute == null)throw new Exception("分析节点模式时错误:子节点没有设定角色！");
				newrole.Attribute = child.Attribute;
				if(child.Node != null)
					newrole.Conception= child.Node.Value;
				else if(child.Conception!=null)
					newrole.Conception = child.Conception.Value;
				else
					throw new Exception("分析节点模式时错误:子节点没有设定有效概念！");
				newrole.Node = child.Node;
				roles.Add(newrole);
			}
			pattern.Conception = left;
			pattern.Roles = roles.ToArray();
			pattern.MakePatternString();
			int Count=0;
			int CoreRole=-1;
			// The pattern is Core only when exactly one role's conception equals the node's own.
			// Left X with roles X, Y gives CoreRole 0; roles X, X, or no match, give Child.
			for(int i=0;i<pattern.Roles.Length;i++)
			{
				if(pattern.Roles[i].Conception== pattern.Conception)
				{
					CoreRole = i;
					Count++;
				}
			}
			if(Count==1)
			{
				pattern.CoreRole = CoreRole;
				pattern.Type = Telvenex.Mind.SemanticPattern.PatternType.Core;
			}
				
			else
				pattern.Type = Telvenex.Mind.SemanticPattern.PatternType.Child;
			pattern.Example = node.Value;
			System.Collections.Generic.List<SemanticPattern.ExampleClass> list = new System.Collections.Generic.List<SemanticPattern.ExampleClass>();
			SemanticPattern.ExampleClass item = new SemanticPattern.ExampleClass();
			item.Text = node.Value;
			item.Tag = node;
			list.Add(item);
			pattern.Examples = list.ToArray();
			return pattern;
		}

		#endregion
		public SemanticRule AnalyzeRule(SemanticNode node)
		{
			return  AnalyzeRule(node,-1,null);
		}
		/// <summary>
		/// Right joins the child conceptions with spaces, and attributes joins
		/// index:attribute:conception items with ";". Example: left V with children A (attribute a)
		/// and B (attribute b) gives Right "A B", attributes "0:a:A;1:b:B" and rule text "V-&gt;A
		/// B".
		/// </summary>
		public SemanticRule AnalyzeRule(SemanticNode node,int sentenceid,string path)
		{
			//获取新的规则。
			if(node.Children.Count ==0)throw new Exception("叶结点(Children.Count==0)不包含规则");
			string left =node.NodeConception;
			string right="";
			string attributes = "";
			ArrayList roles = new ArrayList();
			for(int i = 0; i< node.Children.Count;i++)
			{
				SemanticConnection attribute = (SemanticConnection)node.Children[i];

				if(i>0) right +=" ";
				right +=attribute.Conception.Value;
				roles.Add(attribute.Conception.Value);


				if(attributes.Length>0)attributes+=";";
				attributes+=i+":"+attribute.Attribute+":"+attribute.Conception.Value;

			}
			string ruletail = left+"->"+right;

			int RuleId = coSemanticRule.AddRule(sentenceid,ruletail,left,
				right, attributes, path);

			SemanticRule newrule =new SemanticRule();
			newrule.RuleId = RuleId;
			newrule.Left = left;
			newrule.Right = right;
			newrule.Roles = (string[])roles.ToArray(typeof(string));
			newrule.AttributesString = attributes;
			//根据规则的left确定corerole的层次。
			for(int i = 0; i<newrule.Roles.Length;i++)
			{
				//根据创建rule的方式，corerole等于lefts中的conception
				if(newrule.Roles[i] == newrule.Left)
				{
					// The loop has no break, so when several roles equal Left, the last one
					// becomes CoreRole.
					newrule.CoreRole = i;
					newrule.CenterConception = newrule.Roles[i];
				}
			}

			Reference.RuleManager.ApplyRule(newrule);
			if(RulesOfSentenceHashtable[RuleId] == null)
			{
				RulesOfSentenceHashtable.Add(RuleId,ruletail);
			}
			return newrule;
		}

		Hashtable RulesOfSentenceHashtable = new Hashtable();
		/// <summary>
		/// Loads the sentence's stored rules before deleting its rule sources, then regenerates
		/// them from the tree. The loop runs backwards so that RemoveAt does not shift rows still
		/// to be visited. Rows whose RuleId was regenerated are dropped, and the rest go into the
		/// table with trimmed text. Example: stored ids 5 and 7 with only 7 regenerated leave 5
		/// added to the table.
		/// </summary>
		public void Apply(int sentenceid,SemanticNode semanticNode)
		{
			RulesOfSentenceHashtable.Clear();
			System.Data.DataSet ds = new System.Data.DataSet();
			int count = coSemanticRule.GetSemanticRuleOfSentence(sentenceid,ds);
			int deletecount=coSemanticRule.DeleteRuleSource("SentenceId="+sentenceid);

			AnalyzeRules(sentenceid,semanticNode,0,null);
			//反向遍历，如果存在的话删除它。
			for(int i = ds.Tables[0].Rows.Count-1;i>=0;i--)
			{
				System.Data.DataRow row = ds.Tables[0].Rows[i];
				int RuleId = (int)row["RuleId"];
				if(RulesOfSentenceHashtable[RuleId] != null)
				{
					ds.Tables[0].Rows.RemoveAt(i);
				}			
				else 
				{
				RulesOfSentenceHashtable[RuleId]=((string)row["Rule"]).Trim();
				}
			}
		}

	}
}
