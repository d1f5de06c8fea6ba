/*
 * Builds semantic nodes bottom-up over a TELRARATree by incremental pattern matching. Deserialize
 * feeds each diagonal cell's nodes into OnSemanticNodeAdded, which starts chart nodes at
 * pattern-tree roots and extends partial matches ending just left of the node. When a chart node
 * completes a pattern, MakeSemanticNode scores candidates and PK ranks each one in its cell,
 * defeating weaker rivals. Every surviving node is fed back in, so matches grow recursively. A cut
 * of the tree unwinds through TreeCutException and rewinds the row loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Semantics.KnowledgeBase; 

using Telvenex.Mind.Pattern;
using TelvenexLib.Util;

using Semantics.Base;
using Semantics.Base.Restraint;
using Semantics.Learn;

namespace Semantics.TELRARA
{
		/// <summary>
		/// Drives pattern matching over an TELRARATree, turning chart nodes into scored semantic
		/// nodes. It feeds each diagonal cell's nodes in, then extends partial pattern matches
		/// leftward.
		/// </summary>
		internal class Deserializer : Charter
		{
				#region Constructor
				
				/// <summary>
				/// Uses the knowledge set's own pattern set and the PCSGMinus grammar.
				/// </summary>
				public Deserializer(KnowledgeSet knowledgeset)
						: this(knowledgeset, knowledgeset.PatternSet, EnumGrammarType.PCSGMinus)
				{     
				}
				
				public Deserializer(KnowledgeSet knowledgeset, SemanticPatternSet patternset, EnumGrammarType grammartype)
						: base(knowledgeset, patternset, grammartype)
				{  
						this.KnowledgeSet = knowledgeset;
						
						//优先级为：接收进来 > KnowledgeSet指向的
						if(patternset == null)
								this.PatternSet = this.KnowledgeSet.PatternSet;			  
						else
								this.PatternSet = patternset;
						
						this.GrammarType = grammartype;
	
				}
				
				#endregion

				#region Serialize/Deserialize
				
				public void Deserialize(Caliberator caliberator, TELRARATree hccctree)
				{
						// With a Caliberator, PK calibrates each valid node, and MakeSemanticNode
						// stops new nodes that have no Caliber from being fed back in.
						Caliberator = caliberator;
						Deserialize(hccctree);
				}
				
				private bool IsValidSemanticNode(SemanticNode semanticnode)
				{
						return (semanticnode.Type == SliceType.WordList 
							      || semanticnode.Type == SliceType.ConceptionList 
							      || semanticnode.Type == SliceType.ConceptionListWithVariable)
								      && semanticnode.IsValidNode();
				}

				public void Deserialize(TELRARATree hccctree)
				{
						this.ParseTree = hccctree;
						for(int row = 0; row < hccctree.Dimension; row++) {
								SemanticPosition position = hccctree[row, row];
								foreach(SemanticNode node in position.SemanticNodes) {
										// Conception lists are not fed in themselves; only their
										// Default-role parents of type ImpliedConceptionList are.
										if(node.Type == SliceType.ConceptionList || node.Type == SliceType.ConceptionListWithVariable) {												
												try {
												foreach(SemanticConnection connection in node.Parents) {
														if(connection.Role == SemanticPattern.SemanticRoleType.Default &&
															 connection.Parent.Type == SliceType.ImpliedConceptionList)
																OnSemanticNodeAdded(connection.Parent);															
												}																						
												}
												catch(TreeCutException e) {
														// Steps back by the width of the cut span and leaves
														// this cell, whose node list may have changed. With
														// cut 3 at row 4, the loop's increment resumes at
														// row 2.
														row -= e.Cut;
														break;
												}
										}
										else {
												try {
														OnSemanticNodeAdded(node);
												}
												catch(TreeCutException e) {
														row -= e.Cut;
														break;
												}
										}
								}								
						}
				}

				/// <summary>
				/// Carries the width of a span removed from the tree, so that Deserialize can step
				/// back by it.
				/// </summary>
				private class TreeCutException : Exception
				{
						public int Cut;
						public TreeCutException(int cut) {
								this.Cut = cut;
						}
				}
				
				/// <summary>
				/// Yields the chart nodes in column Row-1 of the node's position, that is, partial
				/// matches ending right before it. It visits cells from the diagonal upward to row
				/// 0 and skips empty ones. Only the generic Current works; the non-generic one
				/// throws.
				/// </summary>
				private class PrevisousChartNodesEnumerator : IEnumerator<ChartNode>
				{
						private SemanticNode SemanticNode;
						private SemanticPosition CurrentPosition;
						private int CurrentIndex;
						
						public PrevisousChartNodesEnumerator(SemanticNode semanticnode) {
								if(semanticnode.Position == null)
										throw new ArgumentNullException("SemanticNode.Position is null!");
								this.SemanticNode = semanticnode;
						}
						
						ChartNode IEnumerator<ChartNode>.Current {
								get {
										return CurrentPosition.ChartNodes[CurrentIndex];
								}
						}
						
						object IEnumerator.Current {
								get {
										throw new Exception("overriden!");
								}
						}
						
						void IEnumerator.Reset() {
								CurrentPosition = null;
								CurrentIndex = -1;
						}
						
						bool IEnumerator.MoveNext() {
								if(SemanticNode.Position.Row == 0)
										return false;
								
								TELRARATree pyramid = SemanticNode.Position.Pyramid;
								// On the first call, it begins at the diagonal cell just left of
								// the node.
								if(CurrentPosition == null) {
										int row = SemanticNode.Position.Row - 1;
										CurrentPosition = pyramid[row, row];
										while(CurrentPosition.ChartNodes.Count == 0) {
												if(CurrentPosition.Row == 0)
														return false;
												CurrentPosition = pyramid[CurrentPosition.Row - 1, CurrentPosition.Column];
										}
										CurrentIndex = 0;
								}
								else if(CurrentIndex < CurrentPosition.ChartNodes.Count - 1) {
										CurrentIndex++;
								}
								else {
										// Once the current cell is exhausted, it climbs the column
										// to the next non-empty cell.
										while(CurrentPosition.Row > 0) {
												CurrentPosition = pyramid[CurrentPosition.Row - 1, CurrentPosition.Column];
												if(CurrentPosition.ChartNodes.Count > 0) {
														CurrentIndex = 0;
														return true;
												}
										}
										return false;
								}
								return true;
						}
						
						void IDisposable.Dispose() {
						}
				}
				
				/// <summary>
				/// A grammar node is required. A '，' node only extends earlier matches, using its
				/// Class. Any other node walks its grammar hierarchy: each yielded node extends
				/// earlier matches and, when it is a pattern-tree root, also starts a new
				/// parentless chart node here.
				/// </summary>
				protected virtual void OnSemanticNodeAdded(SemanticNode semanticnode)
				{
						if(semanticnode.GrammarNode == null)
								throw new Exception("SemanticNode '" + semanticnode + "' has no grammar node!");
						if(semanticnode.Value == "，") {
								ChartPrevisous(semanticnode, semanticnode.Class);
        		}
						else {			
								IEnumerator<Node> grammarnodes = new NodeHieararchyEnumerator(semanticnode.GrammarNode);
								while(grammarnodes.MoveNext()) {
										Node lastnode = grammarnodes.Current;
										ChartPrevisous(semanticnode, lastnode);
										if(PatternSet.PatternTree.ContainsKey(lastnode.Id)) {
												PatternTreeNode patternnode = PatternSet.PatternTree[lastnode.Id];
												ChartNode chartnode = new ChartNode(null, patternnode, semanticnode);
												OnChartNodeAdded(chartnode);
										}
								}
						
								// Entity hierarchy nodes only start new matches and never extend
								// earlier ones. A pattern node already started here for this
								// semantic node, for example by the grammar hierarchy, is skipped.
								if(semanticnode.EntityNode != null && semanticnode.EntityNode != semanticnode.GrammarNode) {
										IEnumerator<Node> entitynodes = new NodeHieararchyEnumerator(semanticnode.EntityNode);
										while(entitynodes.MoveNext()) {
												Node lastnode = entitynodes.Current;
												if(PatternSet.PatternTree.ContainsKey(lastnode.Id)) {
														PatternTreeNode patternnode = PatternSet.PatternTree[lastnode.Id];
														int i = 0;
														for(; i < semanticnode.Position.ChartNodes.Count; i++) {
																ChartNode cnode = semanticnode.Position.ChartNodes[i];
																if(cnode.PatternNode == patternnode && cnode.SemanticNode == semanticnode) {
																		break;
																}
														}
														if(i == semanticnode.Position.ChartNodes.Count) {
																ChartNode chartnode = new ChartNode(null, patternnode, semanticnode);
																OnChartNodeAdded(chartnode);
														}
												}
										}
								} 
						}
				}		
				
				/// <summary>
				/// Extends only the partial matches stored at row 0 of the column just left of the
				/// separator, using the separator's Class as the next element.
				/// </summary>
				private void OnSeparatorNodeAdded(SemanticNode separatornode)
				{	
						SemanticPosition position = separatornode.Position.Pyramid[0, separatornode.Position.Column - 1];
						Node lastnode = separatornode.Class;					
						for(int i = 0; i < position.ChartNodes.Count; i++) {														
								ChartNode chartnode = position.ChartNodes[i];
								if(!chartnode.SemanticNode.IsValidNode()) 
										continue;
								if(chartnode.PatternNode.Children.ContainsKey(lastnode.Id)) {
										ChartNode newChartnode = new ChartNode(chartnode, chartnode.PatternNode.Children[lastnode.Id], separatornode);
										OnChartNodeAdded(newChartnode);
								}						
						}			
				}			
				
				/// <summary>
				/// Every chart node is stored at its semantic node's cell, which is where later
				/// nodes find it. A semantic node is built only for a chart node that has a parent,
				/// so at least two elements, and whose pattern node ends a pattern.
				/// </summary>
				private void OnChartNodeAdded(ChartNode chartnode)	
				{ 
						chartnode.SemanticNode.Position.ChartNodes.Add(chartnode);					
						
						if(chartnode.Parent != null && (chartnode.PatternNode.AmbiguousPatterns.Count > 0 || chartnode.PatternNode.Pattern != null))
							MakeSemanticNode(chartnode);
				}
				
				private bool IsClauseSeparator(char interpunction)
				{
						char[] clauseseparators = new char[]{'。', '！', '？', '；', '，', '：'};
						for(int i = 0; i < clauseseparators.Length; i++) {
								if(interpunction == clauseseparators[i])
										return true;
						}
						return false;
				}
				
				/// <summary>
				/// For each earlier partial match whose pattern node has a child keyed by
				/// lastnode's Id, adds a child chart node that links back to that match and covers
				/// semanticnode. Matches over invalid nodes are skipped.
				/// </summary>
				private void ChartPrevisous(SemanticNode semanticnode, Node lastnode)
				{
						IEnumerator<ChartNode> chartnodes = new PrevisousChartNodesEnumerator(semanticnode);
						while(chartnodes.MoveNext()) {
								ChartNode chartnode = chartnodes.Current;
								if(!chartnode.SemanticNode.IsValidNode())
										continue;
								if(chartnode.PatternNode.Children.ContainsKey(lastnode.Id)) {
										ChartNode newChartnode = new ChartNode(chartnode, chartnode.PatternNode.Children[lastnode.Id], semanticnode);
										OnChartNodeAdded(newChartnode);
								}
						}
				}
				
				protected void MakeSemanticNode(ChartNode chartnode)
				{										
						// A MaxSemanticNodeNumber of -1 disables the limit; otherwise, too many
						// valid nodes abort the parse with ExplosionException.
						if(PKer.MaxSemanticNodeNumber != -1 && ValidSemanticNodeNumber > PKer.MaxSemanticNodeNumber)
								throw new ExplosionException("Exploded!");											
								
						SemanticNodeCollection semanticnodes = new SemanticNodeCollection();
						List<Conception> conceptions = new List<Conception>();
						// Walks the parent chain from the last element back to the first,
						// inserting at 0 so both lists end up in left-to-right order. The base.
						// prefix picks Charter's check, not the private one here, and any element
						// that fails it abandons the match.
						ChartNode tnode = chartnode;
						while(true) {						
								if(!base.IsValidSemanticNode(tnode.SemanticNode))
										return;						
								semanticnodes.InsertAt(0, tnode.SemanticNode);
								conceptions.Insert(0, tnode.SemanticNode.Conception);						
								
								if(tnode.Parent == null)
										break;
								tnode = tnode.Parent;
						}
						
						List<SemanticPattern> patterns = null;
						if(chartnode.PatternNode.Pattern == null) {
								patterns = chartnode.PatternNode.AmbiguousPatterns;
						}
						else {
								patterns = new List<SemanticPattern>();
								patterns.Add(chartnode.PatternNode.Pattern);
						}
						
						// The new node spans from the first element's row to the last element's
						// column.
						int row = semanticnodes[0].Position.Row;
						int column = chartnode.SemanticNode.Position.Column;
						SemanticPosition v = chartnode.SemanticNode.Position.Pyramid[row, column];
						// A span whose first node is already an implied conception list is not
						// built again.
						if(v.SemanticNodes.Count > 0 && v.SemanticNodes[0].Type == SliceType.ImpliedConceptionList) {												
								return;
						}
						
						for(int t = 0; t < patterns.Count; t++) {
								if(!patterns[t].IsValid) {
										continue;
								}
														
								if(!IsPatternMeetSemanticNodes(patterns[t], semanticnodes))
										continue;

								SemanticNode newnode = MakeSemanticNode(patterns[t], v, semanticnodes, conceptions);	
								
								if(newnode != null &&
									 newnode.Pattern.Type == SemanticPattern.PatternType.Simple && 
									 newnode.Pattern.ConceptionNode != null &&
									 newnode.Pattern.ConceptionNode.Value == "[注释]") {
										// A simple pattern whose conception is '[注释]' removes the
										// whole span from the tree, with cut holding its width,
										// and unwinds to Deserialize.
										int cut = v.Column - v.Row + 1;
										v.Pyramid.Cut(v);
										throw new TreeCutException(cut);
								}

								if(newnode == null)
										continue;

								PK(newnode, v);

								// With a Caliberator, nodes left without a Caliber after PK are
								// not fed back in.
								if(Caliberator != null && newnode.Caliber == null)
										continue;

								if(IsValidSemanticNode(newnode)) {
										OnSemanticNodeAdded(newnode);	
								}
						}					
				}
				
				/// <summary>
				/// Inserts newnode before the first node with lower possibility, so each cell stays
				/// sorted from highest to lowest, with ties placed after older nodes. Nodes passed
				/// on the way, up to and including that first lower one, that share newnode's class
				/// value are defeated by whichever scores higher, while newnode.DefeatedBy is null;
				/// equal scores defeat neither. Example: with scores 5 and 3 and a new node of 4 in
				/// the 3-node's class, the new node goes at index 1 and defeats that node.
				/// </summary>
				private void PK(SemanticNode newnode, SemanticPosition position)
				{
						int index = 0;
						for(; index < position.SemanticNodes.Count; index++) {
								SemanticNode oldnode = position.SemanticNodes[index];
								if(newnode.DefeatedBy == null && oldnode.Class != null && oldnode.Class.Value == newnode.Class.Value) {
									if(oldnode.Possibility > newnode.Possibility) {
										DefeatNode(newnode, oldnode, SemanticNode.DefeatedReasonType.LowerPossibility);
									}					            	
									else if(oldnode.Possibility < newnode.Possibility) {
											DefeatNode(oldnode, newnode, SemanticNode.DefeatedReasonType.LowerPossibility);					  	
							    }							
								}
								if(oldnode.Possibility < newnode.Possibility) {
									break;
								}
						}
						position.SemanticNodes.InsertAt(index, newnode);
						newnode.Position = position;		

						// ValidSemanticNodeNumber feeds the explosion check in MakeSemanticNode,
						// and SN records creation order.
						this.SemanticNodeNumber++;
						this.ValidSemanticNodeNumber++;
						newnode.SN = this.SemanticNodeNumber;
						
						PKHierarchy(newnode, position);
						
						if(!IsValidSemanticNode(newnode)) {
								return;
						}
						
						if(Caliberator != null)
								Caliberator.Caliberate(newnode);

						// Under PCSGMinus, the one-argument PK overload is also applied to each
						// valid node.
						if(GrammarType == EnumGrammarType.PCSGMinus)
								PK(newnode);						
				}
				
				/// <summary>
				/// Scores a candidate, builds it with the three-argument overload, then overwrites
				/// its Possibility.
				/// </summary>
				protected SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticPosition position, SemanticNodeCollection semanticnodes, List<Conception> conceptions)
				{								
						double possibility = pattern.Possibility;
						switch(GrammarType) {
								case EnumGrammarType.PCFG:
										{
												possibility = pattern.Possibility;
												// A nonzero pattern score is increased by the
												// elements' scores. A candidate under 1% of the
												// cell's current best, which PK keeps at index 0,
												// returns null. For example, 0.5+0.2+0.3=1.0 against
												// a best of 200 gives 0.005 and is pruned.
												if(possibility != 0 && position != null) {						
														for(int i = 0; i < semanticnodes.Count; i++)
																possibility += semanticnodes[i].Possibility;
														if(position.SemanticNodes.Count > 0 && possibility / position.SemanticNodes[0].Possibility < 0.01)
																return null;
												}
										}
										break;
								case EnumGrammarType.PCSG:
								case EnumGrammarType.PCSGPlus:
								case EnumGrammarType.PCSGMinus:
										{
												// Adds each element's score. Where a collocation
												// entry exists for this pattern, the element's
												// pattern and its index, the entry's score replaces
												// that element's pattern score: a pattern of 0.4
												// with a collocation of 0.7 adds 0.3.
												for(int i = 0; i < semanticnodes.Count; i++) {													
														possibility += semanticnodes[i].Possibility;							
														if(semanticnodes[i].Pattern == null)
																continue;
																
														PatternCollocation pc = null;
														if(PatternSet.CollocationSet != null) {
																pc = PatternSet.CollocationSet.GetPatternCollocation(pattern.PatternId, semanticnodes[i].Pattern.PatternId, i);
														}
														
														if(pc != null) {
																possibility += pc.Possibility - semanticnodes[i].Pattern.Possibility;	
														}										 
												} 
										}
										break;
								default:
										break;
						}						
						
						SemanticNode newnode = MakeSemanticNode(pattern, semanticnodes, conceptions.ToArray());
						newnode.Possibility = possibility;

						return newnode;
				}
				#endregion
		}
}
