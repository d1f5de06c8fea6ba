/*
 * Turns a semantic tree into grammar rules stored for a sentence. Apply clears the per-sentence
 * table, snapshots the sentence's existing rules and deletes its rule sources. It then walks the
 * tree with AnalyzeRules to add one rule per inner node, drops unchanged rules from the snapshot
 * and records the rest in the table.
 */
using System;
using System.Collections;
using System.Data;
using Semantics.Base;
using Telvenex.Mind.DataAccess;
using Telvenex.Mind;

namespace Semantics.Rule
{
	/// <summary>
	/// 规则分析器
	/// </summary>
	public class RuleAnalyzer
	{
		private Hashtable   RulesOfSentenceHashtable    =   new Hashtable();    //当前句子的规则
		private CoSemanticRule coSemanticRule           =   new CoSemanticRule();     //规则管理器

		public void AnalyzeRules(int sentenceid,SemanticTreeNode node,int order)
		{
			string path = null;

			//节点路径，格式如："0”、“0.1”、“0.3.1.2"
			if(node.ParentNode==null)
				path = order.ToString();
			else
			{
				// The parent's path is set before its children are visited, so the second child of
				// root "0" gets "0.1".
				path = (string)node.ParentNode.Attributes["TreePath"] + "." + order.ToString();
			}
			node.Attributes["TreePath"] = path;


			string ruleEnter = node.Type;

			string rule = "";
			for(int i=0;i<node.ChildNodes.Count;i++)
			{
				SemanticTreeNode child = node.ChildNodes[i];
				char c = child.Type[0];
				// A leaf child ends this node's analysis: no rule is added here and later siblings
				// are skipped, though earlier children were already recursed into.
				if(child.ChildNodes.Count==0)
					//失效词，不加入规则中
					return;
				if(i>0)
					rule += " ";
				rule += child.Type;
				if(child.ChildNodes.Count>0)
					AnalyzeRules(sentenceid,child,i);
			}

			// For example, an S node with NP and VP children yields "S->NP VP".
			string fullRule = ruleEnter + "->" + rule;
			int ruleid = coSemanticRule.AddRule(sentenceid,fullRule,ruleEnter,rule,null,path);
			
			if(RulesOfSentenceHashtable[ruleid]==null)
				RulesOfSentenceHashtable.Add(ruleid,fullRule);
		}
		public void Apply(int sentenceid,SemanticTree semanticTree)
		{
			RulesOfSentenceHashtable.Clear();

			DataSet dataset = new DataSet();
			
			//保存旧的对应关系
			int hr = coSemanticRule.GetSemanticRuleOfSentence(sentenceid,dataset);

			//删除所有对应关系
			int hr1 = coSemanticRule.DeleteRuleSource("SentenceId="+sentenceid);

			//保存树中的对应关系
			AnalyzeRules(sentenceid,semanticTree.Nodes[0],0);

			//移除没有变化的规则
			for(int i=dataset.Tables[0].Rows.Count-1;i>=0;i--)
			{
				DataRow row = dataset.Tables[0].Rows[i];
				int ruleid = (int)row["RuleId"];
				// Rows are visited from the end so RemoveAt does not shift those still to come; a
				// row whose id was re-added is unchanged and removed, and any other row is kept
				// and recorded with its trimmed rule text.
				if(RulesOfSentenceHashtable[ruleid]!=null)
				{
					dataset.Tables[0].Rows.RemoveAt(i);
				}
				else
				{
					RulesOfSentenceHashtable[ruleid] = ((string)row["Rule"]).Trim();
				}
			}

		}

	}
}
