/*
 * Enumerates a list of semantic nodes by index, with every interface member implemented
 * explicitly, so it must be used through IEnumerator<SemanticNode>. The constructor calls Reset,
 * which puts the index before the first element. Each MoveNext advances it, and the generic
 * Current reads the list at that index.
 */
using System;
using System.Collections.Generic;
using Semantics.Base;
using System.Collections;
using SemanticNode = Telvenex.Mind.SemanticNode;


namespace Semantics.Learn {
    public class CaliberSemanticNodeEnumerator : IEnumerator<SemanticNode>{
        public CaliberSemanticNodeEnumerator(List<SemanticNode> calibers) {
            Calibers = calibers;
            ((IEnumerator)this).Reset();
        }
        #region IEnumerator<SemanticNode> 成员

        SemanticNode IEnumerator<SemanticNode>.Current {
            get { return Calibers[Index]; }
        }

        #endregion

        #region IEnumerator 成员
        bool IEnumerator.MoveNext() {
            // For example, with two items MoveNext returns true at indexes 0 and 1, then false at
            // 2.
            Index++;
            if (Index < Calibers.Count)
                return true;
            else
                return false;
        }

        void IEnumerator.Reset() {
            Index = -1;
        }

        object IEnumerator.Current {
            get { return null; }
        }

        #endregion

        List<SemanticNode> Calibers;

        int Index;



        #region IDisposable 成员

        void IDisposable.Dispose() {

        }

        #endregion
    }
}
