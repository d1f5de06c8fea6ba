using System;
using System.Collections.Generic;
using Telvenex.Mind;
using Pyramid.Graphs;
using KnowledgeBase.Pattern;
using Semantics;
using Semantics.Graphs;
namespace Pyramid.Brain
{
	class PragmaticClassifier
	{
		/// <summary>
		/// 把每个节点出边的上位替换为上位的上位
		/// </summary>
		/// <param name="sn"></param>
		private void PushBaseNodes(Graph sn)
		{
			for(int i=0;i<sn.Nodes.Count;i++)
			{
				Node node=sn.Nodes[i];
				for(int j=0;j<node.OutEdges.Count;j++)
				{
					Edge outedge=node.OutEdges[j];
					if(outedge.Ego!=null)
						outedge.Ego=outedge.Ego.Ego;

				}
			}
		}

		public PragmaticUnit ParseWords(string words,int correspondentid)
		{
			PragmaticUnit pu=new PragmaticUnit();
			pu.Text=words;
			// The length test runs first so that Substring(0,2) cannot throw on a one-character
			// input; marked input returns before any structural analysis.
			if((words.Length>=2) && ((words.Substring(0,2)=="!!") || (words.Substring(0,2)=="??")))
			{
				pu.PragmaticType=PragmaticType.ERROR;
				return pu;
			}
			//结构分析
			Structuralizer sr=new Structuralizer(KnowledgeBase.Reference.KnowledgeSet);
			sr.Structuralize(pu);
			//设置匹配器
			//语用分析
			pu.SN.Matcher=new Matcher(KnowledgeBase.Reference.KnowledgeSet.Ontology);
			pu.CorrespondentId=correspondentid;
			if(!PreRecognize(pu))
				RecognizePragmaticPattern(pu);
			switch(pu.PragmaticType)
			{
				case PragmaticType.ASK:
				{
					// QuestionPattern and SN both end up referring to the unit's own graph.
					Question question=new Question();
					question.Pattern=pu.Pattern;
					question.Text=pu.Text;
					question.SemanticNode=pu.SemanticNode;
					question.SN=pu.SN;
					question.QuestionPattern=pu.SN;
					question.PatternCorrespondents=pu.PatternCorrespondents;
					return question;
					
				}
				default:
					return pu;
			}
		}

		public bool PreRecognize(PragmaticUnit unit)
		{

			// A one-node graph sets its root here: GREET if the node or its Ego is 问候语, otherwise
			// CONCEPT.
			if(unit.SN.Nodes.Count==1)
			{
				unit.RootNode=(Node) (unit.SN.Nodes[0]);
				if(unit.RootNode.Is("问候语") || unit.RootNode.Ego!=null && unit.RootNode.Ego.Is("问候语"))
				{
					unit.PragmaticType=PragmaticType.GREET;
				}
				else
				{
					unit.PragmaticType=PragmaticType.CONCEPT;
				}
				return true;
			}
			int i=0;
			// For larger graphs RootNode is dereferenced without being set here, so it must
			// already be non-null. A 请求 root is peeled off: its [行为] edge and the root itself are
			// removed, and that edge's Incoming node becomes the new root.
			if(unit.RootNode.Is("请求"))
			{
				unit.PragmaticType=PragmaticType.COMMAND;
				Edge action=unit.SN.GetAttribute(unit.RootNode,"[行为]");
				unit.SN.RemoveEdge(action);
				unit.SN.RemoveNode(unit.RootNode);
				unit.RootNode=action.Incoming;
				return true;
			}
			// Any node whose Value IsQuestionaire makes the unit ASK, and this test runs before
			// the sentence test, so a question word overrides a sentence pattern.
			for(;i<unit.SN.Nodes.Count;i++)
			{
				if(Brain.IsQuestionaire(unit.SN.Nodes[i].Value))
				{
					unit.PragmaticType=PragmaticType.ASK;
					return true;
					
				}
			}
			if(unit.SemanticNode.Pattern.IsSentence)
			{
				unit.PragmaticType=PragmaticType.POSTULATE;
				return true;
			}
			// Reaching this point means the loop above found no question node, so i equals the
			// node count and the root's type picks GREET, POSTULATE or KNOW.
			if(i==unit.SN.Nodes.Count)
			{
				if(unit.RootNode.Is("问候语")||unit.RootNode.Ego!=null && unit.RootNode.Ego.Is("问候语"))
					unit.PragmaticType=PragmaticType.GREET;
				else if (unit.RootNode.Is("关系") || unit.RootNode.Ego!=null && unit.RootNode.Ego.Is("关系"))
					unit.PragmaticType=PragmaticType.POSTULATE;
				else
					unit.PragmaticType=PragmaticType.KNOW;
				return true;
			}
			return false;
			

		}

		public class UnknowPragmaticPatternException:Exception
		{
			public UnknowPragmaticPatternException()
			{
			}
		}
		public class MisunderstandingException:Exception
		{
			public MisunderstandingException(string message):base(message)
			{
			}
		}
		public bool RecognizePragmaticPattern(PragmaticUnit unit)
		{
			SNPatternSet set=Reference.SNPatternSet;
			Pyramid.Graphs.GraphExplorer explorer=new Pyramid.Graphs.GraphExplorer();
			//设置匹配器
			unit.SN.Matcher=new Matcher(KnowledgeBase.Reference.KnowledgeSet.Ontology);
			// Patterns are tried in list order; the first one with at least one match wins and
			// supplies its first result's matched nodes.
			for(int i=0;i<set.SNPatternList.Count;i++)
			{
				SNPattern pattern=set.SNPatternList[i];
				List<Node> correspondents=new List<Node>();
				try
				{
					List<MatchedResult> results=explorer.MatchGraph(unit.SN,pattern.Graph,pattern.StartNode,correspondents);
					if(results.Count>0)
					{
						unit.Pattern=pattern;
						unit.PatternCorrespondents=results[0].MatchedNodes;
						unit.PragmaticType=pattern.PragmaticType;
						return true;
					}
				}
				catch(Semantics.Base.MindObject.WarningException e)
				{
					// A missing node only disqualifies the current pattern and the search moves
					// on; any other warning is rethrown.
					if(e.Warning is GraphExplorer.NodeNotFoundWarning)
						continue;
					else
						throw;
				}
			}
			return false;
			
		}

		/// <summary>
		/// Expects relNode to have at least two out-edges, [0] leading to the reference and [1] to
		/// the feature. The feature node is replaced by the reference node before the edges and
		/// both nodes are removed.
		/// </summary>
		private void IdenticalRelationProcessor(Graph graph,Node relNode)
		{
			Edge idRef=relNode.OutEdges[0];
			Edge idFeature=relNode.OutEdges[1];
			Node idRefNode=idRef.Incoming;
			Node idFeatureNode=idFeature.Incoming;
			graph.ReplaceNode(idFeatureNode,idRefNode);
			graph.RemoveEdge(idRef);
			graph.RemoveEdge(idFeature);
			graph.RemoveNode(idFeatureNode);
			graph.RemoveNode(relNode);
			return;
		}
		private delegate void RelationNodeProcessor(Graph graph,Node relNode);

		private struct RelationNodeProcessorMap
		{
			public string Relation;
			public RelationNodeProcessor Processor;
			public RelationNodeProcessorMap(string relation,RelationNodeProcessor processor)
			{
				Relation=relation;
				Processor=processor;
			}
		}
		public bool ComputeEdge(Graph graph,Node rel)
		{
			// Maps a relation node's Value to its handler; only "是" is listed, and the first match
			// is applied and reported as handled.
			RelationNodeProcessorMap[] map={
											 new RelationNodeProcessorMap("是",new RelationNodeProcessor(IdenticalRelationProcessor)),
									  };
			for(int i=0;i<map.Length;i++)
			{
				if(rel.Value==map[i].Relation)
				{
					map[i].Processor(graph,rel);
					return true;
				}
			}
			return false;
		}
		public void TransformRelationNodeToEdge(Graph graph)
		{
			// Walking backwards keeps the lower indexes still to be visited valid after node i is
			// removed.
			for(int i=graph.Nodes.Count-1;i>=0;i--)
			{
				Node node=graph.Nodes[i];
				// Once ComputeEdge handles any node, the method returns at once, leaving later
				// nodes and the transform rule below unapplied.
				if(ComputeEdge(graph,node))
					return;
				// A relation node becomes one edge from its first out-edge target to its second.
				// For example, a node whose Ego is 在 yields an edge whose Ego is the ontology node
				// for 位置.
				if(node.Ego!=null && node.Ego.Is("关系"))
				{
					Edge edge=new Edge();
					edge.Ego=RelationSwap(node.Ego);
					edge.Outgoing=node.OutEdges[0].Incoming;
					edge.Incoming=node.OutEdges[1].Incoming;
					graph.RemoveEdge(node.OutEdges[1]);
					graph.RemoveEdge(node.OutEdges[0]);
					graph.RemoveNode(node);
					graph.EnrollEdge(edge);
				}
			}
			SubgraphToTriple[] subgraph2triple={
				new SubgraphToTriple(
				new string[]{"人","职位","组织"},
				new string[]{"人","是","职位"},
				new string[]{"职位","组织","组织"}),
				new SubgraphToTriple(
				new string[]{"事物","角色","事物"},
				new string[]{"角色","所有者","事物"},
				new string[]{"事物","是","角色"})
											   };
			GraphTransformer trans=new GraphTransformer();
			// After the loop, the fixed rule from TestCreateRule2 is applied to the whole graph.
			GraphTransformRule rule=GraphTransformRule.TestCreateRule2();
			trans.Transform(rule,graph);
		}
		public Node RelationSwap(Node rel)
		{
			// Pairs are resolved through the ontology on every call and compared by reference; an
			// unmapped relation is returned unchanged.
			string[][] relationMap={
									   new string[]{"在","位置"}
								   };
			List<List<Node>> swapMap=new List<List<Node>>();
			for(int i=0;i<relationMap.Length;i++)
			{
				List<Node> nodes=new List<Node>();
				Node node1=KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(relationMap[i][0]);
				nodes.Add(node1);
				Node node2=KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(relationMap[i][1]);
				nodes.Add(node2);
				swapMap.Add(nodes);
			}
			for(int i=0;i<swapMap.Count;i++)
			{
				if(rel==swapMap[i][0])
					return swapMap[i][1];
			}
			return rel;
			
		}



	}
}
