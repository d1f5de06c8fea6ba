/*
 * Builds a parent–child hierarchy over the patterns of a SemanticPatternSet. Clustering() first
 * registers every pattern as a lattice node, then compares every ordered pair and connects a child
 * to a parent when the child's conception and each role equal or specialize the parent's. Lattice
 * warnings of the redundant-path kind are cancelled and any other kind throws.
 */
using System;
using System.Collections;
using Pyramid;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Semantics;
using MindObject = Semantics.Base.MindObject;
using Semantics.Base;

namespace KnowledgeBase.Pattern {

  public class PatternClusterLattice : Semantics.Lattice {
    private SemanticPatternSet PatternSet;
    public PatternClusterLattice( SemanticPatternSet patternset )  {
      this.PatternSet = patternset;
      this.WarnEvent += new MindObject.WarningEventHandler(this.PatternClusterLattice_WarnEvent);
    }
    private void PatternClusterLattice_WarnEvent(MindObject sender, MindObject.Warning warning) {
      if ( warning is Semantics.Lattice.RedundantPathWarning )
        warning.Cancel = true;
      else
        throw(new NotImplementedException());
    }
    private void ConnectPatterns( SemanticPattern parent, SemanticPattern child ) {
      // The edge is built only when InsertConnection reports success. It runs from child to parent
      // under the hierarchy relation and is added to the parent's incoming list and the child's
      // outgoing list.
      if ( this.InsertConnection( parent.PatternId, child.PatternId ) ) {
        Pyramid.Edge e = new Pyramid.Edge( Context.SpecialNodes.RelationNodeHierarchy,child, parent );
        parent.GetEdges(e.Ego,Pyramid.Edge.EdgeDirection.In,true).Add(e);
        child.GetEdges(e.Ego,Pyramid.Edge.EdgeDirection.Out,true).Add(e);
      }
    }
    public void Clustering() {
      IEnumerator ie = PatternSet.PatternIdHashtable.GetEnumerator();
      SemanticPattern pattern;
      while(ie.MoveNext()) {
        pattern = (SemanticPattern) ( ( DictionaryEntry ) ie.Current ).Value;
        this.InsertNode( pattern.PatternId,pattern );
      }
      // The enumerator is reused so that every pattern is already a node before any connection is
      // inserted.
      ie.Reset();
      while(ie.MoveNext()) {
        pattern = (SemanticPattern) ( ( DictionaryEntry ) ie.Current ).Value;
        this.Clustering( pattern );
      }
    }
    private void Clustering( SemanticPattern pattern ) {
      IEnumerator ie = PatternSet.PatternIdHashtable.GetEnumerator();
      while(ie.MoveNext()) {
        SemanticPattern pattern2 = (SemanticPattern) ( ( DictionaryEntry ) ie.Current ).Value;
        // Reference equality skips comparing a pattern with itself.
        if ( pattern == pattern2 ) continue ;
        this.AnalyzePattern( pattern, pattern2 );
      }
    }
    private void AnalyzePattern( SemanticPattern pattern, SemanticPattern pattern2 ) {
      // Here pattern is tested as the child; the reversed pair is tested when the outer loop
      // reaches pattern2.
      if ( IsParent( pattern, pattern2 ) ) {
        this.ConnectPatterns( pattern2, pattern );
      } 
    }
    /// <summary>
    /// Patterns must have the same number of roles, matched by position.
    /// </summary>
    private bool IsParent( SemanticPattern child, SemanticPattern parent ) {
      if ( child.Roles.Length != parent.Roles.Length ) return false;
      // Conceptions are compared by value only when neither pattern has a conception node; if
      // exactly one has a node, the test fails.
      if ( child.ConceptionNode == null && parent.ConceptionNode == null ) {
        if ( child.Conception != parent.Conception ) return false;
      }
      else {
        if ( child.ConceptionNode == null || parent.ConceptionNode == null ) return false;
      }
      if ( child.ConceptionNode != parent.ConceptionNode && !child.ConceptionNode.Is( parent.ConceptionNode ) ) return false;
      for ( int i=0; i<child.Roles.Length; i++ ) {
        SemanticRole r1 = child.Roles[ i ];
        SemanticRole r2 = parent.Roles[ i ];
        if ( r1.Node == null || r2.Node == null ) return false;
        // If either role lacks an attribute name node, the plain Attribute values must be equal
        // instead.
        if ( r1.AttributeNameNode == null || r2.AttributeNameNode == null ) {
          if ( r1.Attribute != r2.Attribute ) return false;
        }
        else {
          if ( r1.AttributeNameNode != r2.AttributeNameNode && !r1.AttributeNameNode.Is( r2.AttributeNameNode ) ) return false;
        }
        if ( r1.Node == null || r2.Node == null ) {
          if ( r1.Conception != r2.Conception ) return false;
        }
        else {
          if ( r1.Node != r2.Node )
            if ( !r1.Node.Is( r2.Node ) ) return false;
        }
      }
      return true;
    }
  }
}
