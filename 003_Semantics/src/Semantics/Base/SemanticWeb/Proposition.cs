using System;
using System.Collections;
using Semantics;
using Semantics.Base;
using Semantics.Base.SemanticWeb;

namespace Semantics.Base.SemanticWeb
{
    /// <summary>
    /// An analysed sentence: its text, its kind, and the semantic tree built for it.
    /// </summary>
    public class Proposition
    {
        /// <summary>
        /// Unknown is zero, so a freshly created proposition reports Unknown until Type is set.
        /// </summary>
        public enum SentenceType:int{Unknown=0,Phrase,Solicitation,Question,Statement};
        public string        Text;             // The proposition text
         
        public Information   Information;      // The semantic-free information
        
        public SentenceType  Type;             // The proposition type
        
        public ProcessResult.SegmentResult
                             SegResult;
        
        public SemanticTree  Structure;        // The semantic structure of the proposition

        /// <summary>
        /// Walks the Structure tree, so Structure must be set before enumerating.
        /// </summary>
        public TreeEnumerator GetEnumerator()
        {
            return new TreeEnumerator(this.Structure);
        }
        public ArrayList     Conceptions=new ArrayList();   // Conceptions contained in the proposition
        public Hashtable SementicRoles = new Hashtable();
        public ArrayList RolePattern = new ArrayList();
        /// <summary>
        /// Private with no member reading or writing it, so it stays an empty list.
        /// </summary>
        private ArrayList    Relations=new ArrayList();     // Binary relations between conceptions contained in the proposition

    }
}
