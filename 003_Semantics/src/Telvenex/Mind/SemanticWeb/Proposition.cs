/*
 * Holds one analysed sentence: its text, sentence type, segmentation result, the conceptions and
 * semantic roles found in it, and the SemanticTree built for it. GetEnumerator wraps Structure in
 * a TreeEnumerator, and because of that method name a foreach over a Proposition walks the tree.
 */
using System;
using System.Collections;
using Telvenex.Mind;
using Telvenex.Mind.SemanticWeb;
using Pyramid;
using System.Xml.Serialization;
using Semantics.Base;

namespace Telvenex.Mind.SemanticWeb
{
    public class Proposition
    {
        public enum SentenceType { Unknown, Phrase, Solicitation, Question, Statement };
        public string Text;
        public Information Information;
        public ArrayList Conceptions = new ArrayList();
        public Hashtable SementicRoles = new Hashtable();
        public ArrayList RolePattern = new ArrayList();

        public SentenceType Type;


        public ProcessResult.SegmentResult SegResult;
        public SemanticTree Structure;
        private ArrayList Relations = new ArrayList();

        public TreeEnumerator GetEnumerator()
        {
            return new TreeEnumerator(Structure);
        }
    }

}
