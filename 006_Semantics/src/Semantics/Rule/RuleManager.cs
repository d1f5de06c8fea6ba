using System;
using System.Collections;
using System.Data;
using Telvenex.Mind.DataAccess;

namespace Semantics.Rule
{
	/// <summary>
	/// 规则管理器: the grammar rules (left -> right), indexed by their right side for the bottom-up
	/// parsers, with the node types of their right sides. Rules come from the database
	/// (CoSemanticRule) and from the trees analysed since (ApplyRule).
	/// </summary>
	public class RuleManager
	{
		/// <summary>
		/// The most nodes a right side may have for the parsers.
		/// </summary>
		public const int MaxRightNodes = 4;

		private Hashtable RightToLefts = new Hashtable();
		private Hashtable NodeTypes = new Hashtable();
		private Hashtable Rules = new Hashtable();

		/// <summary>
		/// Loads the rules of the database. A rule's Possibility is its share of the sentences
		/// (sources) of all rules with the same left side; while none of them has a source, they
		/// share evenly.
		/// </summary>
		public void Initialize()
		{
			RightToLefts.Clear();
			NodeTypes.Clear();
			Rules.Clear();

			DataSet ds = new DataSet();
			new CoSemanticRule().GetSemanticRules(ds);
			Hashtable leftSources = new Hashtable();
			Hashtable leftRules = new Hashtable();
			foreach (DataRow row in ds.Tables[0].Rows)
			{
				string left = ((string)row["Conception"]).Trim();
				leftSources[left] = (leftSources[left] == null ? 0 : (int)leftSources[left]) + (int)row["Sources"];
				leftRules[left] = (leftRules[left] == null ? 0 : (int)leftRules[left]) + 1;
			}
			foreach (DataRow row in ds.Tables[0].Rows)
			{
				SemanticRule rule = new SemanticRule();
				rule.RuleId = (int)row["RuleId"];
				rule.Left = ((string)row["Conception"]).Trim();
				rule.Right = ((string)row["RightSide"]).Trim();
				rule.Roles = rule.Right.Split(' ');
				for (int i = 0; i < rule.Roles.Length; i++)
				{
					if (rule.Roles[i] == rule.Left)
					{
						rule.CoreRole = i;
						rule.CenterConception = rule.Roles[i];
					}
				}
				if (!row.IsNull("Attributes"))
					rule.AttributesString = ((string)row["Attributes"]).Trim();
				rule.ShortWin = row["ShortWin"];
				int sources = (int)leftSources[rule.Left];
				if (sources > 0)
					rule.Possibility = (double)(int)row["Sources"] / sources;
				else
					rule.Possibility = 1.0 / (int)leftRules[rule.Left];
				ApplyRule(rule);
			}
		}

		/// <summary>
		/// Enrolls a rule under its right side; a rule already enrolled (by id) is left as it is.
		/// </summary>
		public void ApplyRule(SemanticRule rule)
		{
			if (Rules.ContainsKey(rule.RuleId))
				return;
			Rules.Add(rule.RuleId, rule);
			string[] types = rule.Right.Split(' ');
			RightToLeft rl = FindRuleByRight(rule.Right);
			if (rl == null)
			{
				NodeType[] righttypes = new NodeType[types.Length];
				for (int i = 0; i < types.Length; i++)
				{
					righttypes[i] = (NodeType)NodeTypes[types[i]];
					if (righttypes[i] == null)
					{
						righttypes[i] = new NodeType(types[i]);
						NodeTypes.Add(types[i], righttypes[i]);
					}
				}
				rl = new RightToLeft(rule.Right, righttypes);
				RightToLefts.Add(rule.Right, rl);
			}
			rl.Rules.Add(rule);
			for (int i = 0; i < types.Length && i < MaxRightNodes; i++)
				rl.RightTypes[i].RulesNumberOfRole[i]++;
		}

		/// <summary>
		/// The rules whose right side is right (its node types joined by single spaces), or null.
		/// </summary>
		public RightToLeft FindRuleByRight(string right)
		{
			return (RightToLeft)RightToLefts[right];
		}

		/// <summary>
		/// The node type of that name; a type no rule names takes no role.
		/// </summary>
		public NodeType GetNodeType(string type)
		{
			NodeType nodetype = (NodeType)NodeTypes[type];
			if (nodetype == null)
				return new NodeType(type);
			return nodetype;
		}

		/// <summary>
		/// Priority of rule over the rule with the id competent: the more probable one wins; an
		/// unknown rival, the rule itself or an equal probability decide nothing.
		/// </summary>
		public SemanticRule.RulePKResult PK(SemanticRule rule, int competent)
		{
			SemanticRule rival = (SemanticRule)Rules[competent];
			if (rival == null || rival == rule || rival.Possibility == rule.Possibility)
				return SemanticRule.RulePKResult.Undetermined;
			return rule.Possibility > rival.Possibility ? SemanticRule.RulePKResult.Win : SemanticRule.RulePKResult.Lost;
		}
	}
}
