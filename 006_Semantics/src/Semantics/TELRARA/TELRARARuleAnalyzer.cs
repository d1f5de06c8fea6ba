/*
 * Derives grammar rules and patterns from a semantic tree whose inner nodes carry a conception and
 * whose child connections carry conceptions and attributes. AnalyzeRules walks the tree depth
 * first and turns each inner node into a rule through AnalyzeRule. AnalyzeRule stores the rule
 * through CoSemanticRule, applies it to the rule manager and records its id in
 * RulesOfSentenceHashtable. Apply handles a whole sentence: it reads the sentence's stored rules,
 * deletes them from the store, re-derives the rules, then keeps only the old rows whose ids were
 * not produced again. AnalyzePattern builds a pattern for one node without touching storage.
 */
using System;
using System.Collections;
using Semantics.Base;
using Semantics.Data;
using Semantics.Rule;
using Semantics.Knowledge;
using System.Data;

namespace Semantics.TELRARA
{
	/// <summary>
	/// 将语义树节点、语义规则、样板作自动化
	/// </summary>
	class TELRARARuleAnalyzer
	{
		Semantics.Data.CoSemanticRule _coSemanticRule;
		private Semantics.Data.CoSemanticRule coSemanticRule
		{
			get
			{
				// The data object is created on first use and then reused.
				if(_coSemanticRule==null) _coSemanticRule=new Semantics.Data.CoSemanticRule();
				return _coSemanticRule;
			}
		}

		#region Analyze Semantic Rules
		/// <summary>
		/// 递归分析节点及其子节点的语义规则
		/// </summary>
		/// <param name="node"></param>
		public void AnalyzeRules(int sentenceid,SemanticNode node,int order,string parenttreepath)
		{
			string treepath=null;
			// Paths are dotted child indices from the root, e.g. the root is "0" and its second
			// child is "0.1".
			if(parenttreepath==null) treepath=order.ToString();
			else treepath=parenttreepath+"."+order.ToString();
			SemanticRule thecurrentsemanticrule=AnalyzeRule(node,sentenceid,treepath);
			for(int i=0;i<node.Children.Count ;i++)
			{
				SemanticConnection child=(SemanticConnection)node.Children[i];
				// Leaves are not visited because a node without children has no rule.
				if(child.Child.Children.Count>0)
				{
					AnalyzeRules(sentenceid,child.Child,i,treepath);
				}
			}
		}
		#endregion

		/// <summary>
		/// 分析语义关系作为模板，分析得到的模式表达式串不用作动词名词划分，即 谓词和名词都只返回同一个串
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public SemanticPattern AnalyzePattern(SemanticNode node)
		{
			if(node.Children.Count==0)
			{
				throw new Exception("分析节点模式时错误:叶结点(Children.Count==0)不包含规则");
			}
			if(node.NodeConception==null)
			{
				throw new ArgumentException("分析节点模式时错误:节点没有设定NodeConception成员!");
			}
			string _ConceptionString=node.NodeConception;
			
			SemanticPattern result=new SemanticPattern();
			System.Collections.Generic.List<SemanticRole> roles= new System.Collections.Generic.List<SemanticRole>();
			for(int i=0;i<node.Children.Count;i++)
			{
				SemanticConnection childconnection=(SemanticConnection)node.Children[i];
				SemanticRole role=new SemanticRole();
				if(childconnection.Attribute==null)
				{
					throw new Exception("分析节点模式时错误:子节点没有设定角色！");
				}
				role.Attribute=childconnection.Attribute;
				// A child's own node value takes precedence over the connection's conception.
				if(childconnection.Node!=null)
					role.Conception=childconnection.Node.Value;
				else if(childconnection.Conception!=null)
					role.Conception=childconnection.Conception.Value;
				else 
					throw new Exception("分析节点模式时错误:子节点没有设定有效概念！");
				role.Node=childconnection.Node;
				roles.Add(role);
			}
			result.Conception=_ConceptionString;
			result.Roles=roles.ToArray();
			result.MakePatternString();
			int coreRoleCount=0;
			int coreRoleIndex=-1;
			for(int i=0;i<result.Roles.Length;i++)
			{
				// The core role is the role whose conception equals the node's; exactly one match
				// makes the pattern Named with that index, while zero or several matches leave it
				// Normal.
				if(result.Roles[i].Conception==result.Conception)
				{
					coreRoleIndex=i;
					coreRoleCount++;
				}
			}
			if(coreRoleCount==1)
			{
				result.CoreRole=coreRoleIndex;
				result.Type=Semantics.Base.SemanticPattern.PatternType.Named;
			}
			else result.Type=Semantics.Base.SemanticPattern.PatternType.Normal;

			result.Example=node.Value;
			System.Collections.Generic.List<SemanticPattern.ExampleClass> listexamples=new System.Collections.Generic.List<SemanticPattern.ExampleClass>();
			SemanticPattern.ExampleClass example=new SemanticPattern.ExampleClass();
			example.Text=node.Value;
			example.Tag=node;
			result.Examples=listexamples.ToArray();
			return result;
		}

		#region AnalyzeRule
		/// <summary>
		/// 从一个节点计算得到语义规则
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public SemanticRule AnalyzeRule(SemanticNode node)
		{
			return AnalyzeRule(node,-1,null);
		}
		
		/// <summary>
		/// 从一个未确定左部属性的结点计算得到语义规则
		/// </summary>
		/// <param name="node">语义分组形成的节点</param>
		/// <param name="sentenceid">规则来源的句子编码</param>
		/// <param name="path">节点在语义树中的路径</param>
		/// <returns>返回语义规则</returns>
		public SemanticRule AnalyzeRule(SemanticNode node,int sentenceid,string path)
		{
			if(node.Children.Count==0)
			{
				throw new Exception("叶结点(Children.Count==0)不包含规则");
			}

			//推导原来的句法规则
			string _ConceptionString=node.NodeConception;
			string ruleString="";
			string attributesString="";
			System.Collections.ArrayList roleconceptions=new System.Collections.ArrayList();
			for(int i=0;i<node.Children.Count;i++)
			{
				SemanticConnection child=(SemanticConnection)node.Children[i];
				if(i>0) ruleString+=" ";
				// Each child's conception must be set, since its Value is read directly.
				ruleString+=child.Conception.Value;		// 构造字符串"NP VP TO"
				roleconceptions.Add(child.Conception.Value);
				if(attributesString.Length>0)attributesString+=";";
				// e.g. two children with attributes x and y and conceptions A and B give the right
				// side "A B" and the attributes "0:x:A;1:y:B".
				attributesString=attributesString+i+":"+child.Attribute+":"+child.Conception.Value;
			}
			string wholerule=_ConceptionString+"->"+ruleString;
			// The rule text is stored with the sentence id and tree path, and the returned id
			// becomes the rule's RuleId.
			int ruleid=coSemanticRule.AddRule(sentenceid,wholerule,_ConceptionString,ruleString,attributesString,path);
				

			SemanticRule summarizedsemanticrule=new SemanticRule();
			summarizedsemanticrule.RuleId=ruleid;
			summarizedsemanticrule.Left=_ConceptionString;
			summarizedsemanticrule.Right=ruleString;
			summarizedsemanticrule.Roles=(string[])roleconceptions.ToArray(typeof(string));
			summarizedsemanticrule.AttributesString=attributesString;
			for(int i=0;i<summarizedsemanticrule.Roles.Length;i++)
			{
				// The loop does not stop at a match, so when several roles share the left
				// conception the last one becomes the core role.
				if(summarizedsemanticrule.Roles[i]==summarizedsemanticrule.Left)
				{
					summarizedsemanticrule.CoreRole=i;
					summarizedsemanticrule.CenterConception=summarizedsemanticrule.Roles[i];
				}
			}
			
			#region 释义：新规则生效
			Reference.RuleManager.ApplyRule(summarizedsemanticrule);

			// An id already recorded in this run is not added a second time.
			if(RulesOfSentenceHashtable[ruleid]==null)
			{
				RulesOfSentenceHashtable.Add(ruleid,wholerule);
			}
			#endregion
			return summarizedsemanticrule;
		}
		#endregion

		/// <summary>
		/// 分析指定节点的规则,并应用到词典
		/// </summary>
		/// <param name="sentenceid">规则来源的句子编码</param>
		/// <param name="semanticNode">要分析的节点</param>
		public void Apply(int sentenceid,SemanticNode semanticNode)
		{
			RulesOfSentenceHashtable.Clear();
			DataSet rulesource=new System.Data.DataSet();
			// Existing rules are read into the data set before the delete, because they are
			// compared against the re-analysis afterwards.
			int rulesnumber=coSemanticRule.GetSemanticRuleOfSentence(sentenceid,rulesource);
			int deletedrows=coSemanticRule.DeleteRuleSource("SentenceId="+sentenceid);
			AnalyzeRules(sentenceid,semanticNode,0,null);
			//分析得到的相同规则在[以前也]已得到了则去掉以前分析得到的规则，置为刚分析得到的规则
			for(int i=rulesource.Tables[0].Rows.Count-1;i>=0;i--)
			{
				DataRow row=rulesource.Tables[0].Rows[i];
				int ruleid=(int)row["RuleId"];
				//去除相同的已经设定的规则
				if(RulesOfSentenceHashtable[ruleid]!=null)
				{
					rulesource.Tables[0].Rows.RemoveAt(i);
					continue;
				}
				RulesOfSentenceHashtable[ruleid]=((string)row["Rule"]).Trim();
			}
		}

		/// <summary>
		/// Maps rule id to rule text for the current Apply run; it is cleared at the start of
		/// Apply.
		/// </summary>
		Hashtable RulesOfSentenceHashtable=new Hashtable();
	}
}
