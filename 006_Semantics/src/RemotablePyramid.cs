/*
 * Exposes the parser and dialogue engine to remote callers as a MarshalByRefObject. Session calls
 * turn the string correspondent id into an int and look the session up in the shared session pool.
 * Question answering and parsing time the work in ticks and log each result through the CoLogger.
 * Ontology browsing walks child edges of knowledge-base nodes. PyramidAnalyze also raises
 * PyramidAnalyzedEvent for local listeners and stores the log id in LastId.
 */
using System;
using System.Collections.Generic;

using Semantics.Learn;
using Semantics.Omni;
using Telvenex.Mind.DataAccess;
using Semantics.Middle;
using Semantics.Base;
using Char=System.Char;
using String=System.String;
using Semantics.Brain;
using Pyramid.Brain;
using Pyramid.Omni;
using Telvenex.Mind;

public class RemotablePyramid : MarshalByRefObject
{
    CoLogger coLogger = new CoLogger();


    /// <summary>
    /// Raised by PyramidAnalyze after parsing and before logging, whether or not a single valid
    /// node was found.
    /// </summary>
    public event RemotablePyramid.PyramidAnalyzedEventHandler PyramidAnalyzedEvent;

    //用于测试
    public class PyramidAnalyzedEventArgs : EventArgs
    {
        public String Words;
        public Semantics.Base.TELRARATree tree;
        public Telvenex.Mind.SemanticNode ResultNode;
    }

    public delegate void PyramidAnalyzedEventHandler(RemotablePyramid sender, PyramidAnalyzedEventArgs e);


    public RemotablePyramid()
    {
        // Registers each new instance with the shared Pyramid reference as soon as it is built.
        Pyramid.Reference.GetReference().OnRemoteablePyramidCreated(this);
    }
    [Serializable]
    public class TestObj
    {
        public int i1;
        public string s1;
    }

    public TestObj Test(TestObj obj)
    {
        obj.s1 = "test2";
        obj.i1++;
        return obj;
    }
    
    

    public string CreateCorrespondent(string ip)
    {
        return coLogger.CreateCorrespondent(ip).ToString();
    }

    public void SetLangauge(string cid, string language)
    {
        // A null cid maps to session id -1. A non-numeric string makes Convert.ToInt32 throw
        // FormatException before any session is touched.
        int id = cid == null ? -1 : Convert.ToInt32(cid);

        DialogueSession session = SessionPool.GetSesssionPool().GetDialogueSession(id);
        session.Language = language;
    }

    //api
    public Pyramid.RemotableIOParam Input(string cid, string words)
    {
        int id = cid == null ? -1 : Convert.ToInt32(cid);

        DialogueSession session = SessionPool.GetSesssionPool().GetDialogueSession(id);
        Pyramid.RemotableIOParam output = session.OnInput(words);

        return output;
    }

    public Pyramid.RemotableIOParam GetRemoteIOParam(String useremail, String ioid)
    {
        // A null or empty account is rejected before the session pool is asked for a correspondent
        // session.
        if (useremail == null || useremail.Length == 0)
            throw new ArgumentException("GetRemoteIOParam Eception: 用户账号空!");
        DialogueSession session=SessionPool.GetSesssionPool().GetCorrespondentSession(useremail, null);
        return session.GetRemoteIOParam(Convert.ToInt32(ioid));
    }
    public string GetNodeHtml(string nodeid)
    {
        Semantics.Brain.ContentPlan content = new Semantics.Brain.ContentPlan("cn");
        return content.GetNodeHtml(nodeid);
    }
    public string GetCorrespondentScore(string cid)
    {
        // Unlike the other session calls, a null cid is not mapped to -1 here, and
        // Convert.ToInt32(null) yields 0.
        DialogueSession session = SessionPool.GetSesssionPool().GetDialogueSession(Convert.ToInt32(cid));
        return session.Correspondent.TotalScore.ToString();
    }
    /// <summary>
    /// Detect the question, answer, test by QA Engine to infect the knowledge structure
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="question"></param>
    /// <returns></returns>
    public string QuestionAnswer(string cid, string question)
    {
        // Ticks are 100 ns units, so a 0.5 s answer gives a duration of 5,000,000. That value is
        // cast to int for the log.
        long startAnalyzeTime = DateTime.Now.Ticks;
        int id = cid == null ? -1 : Convert.ToInt32(cid);
        Pyramid.Brain.QuestionAnswer.QAEventArgs e = Mind.QA.Answer(question);
        long endAnalyzeTime = DateTime.Now.Ticks;
        RemoteQAParameter remoteqa = new RemoteQAParameter(e);
        // A null result is logged as a failure with a null answer. The question node text is read
        // from the RemoteQAParameter built from the same result.
        int qid = coLogger.SaveQA(e != null, question, remoteqa["QNODE"], e != null ? e.Answer : null, (int)(endAnalyzeTime - startAnalyzeTime), id);
        if (e != null)
            e.QId = qid;
        // The log id is written into both the event args and the returned parameter, so the caller
        // can refer to this QA record later.
        remoteqa["QID"] = qid.ToString();
        return remoteqa.ToString();
    }

    public Pyramid.Node[] GetSubNodes(int nodeid)
    {
        Pyramid.Node node = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(nodeid);
        return GetSubNodes(node);
    }

    /// <summary>
    /// Collects the Outgoing end of each child edge in child order. A node with no children gives
    /// an empty array.
    /// </summary>
    public Pyramid.Node[] GetSubNodes(Pyramid.Node node) {
        List<Pyramid.Node> subnodes=new List<Pyramid.Node>();
        for(int i=0;i<node.Children.Count;++i) {
            subnodes.Add(node.Children[i].Outgoing);
        }
        return subnodes.ToArray();
    }
    public Pyramid.Node[] GetRootNodes()
    {
        return GetSubNodes(KnowledgeBase.Reference.KnowledgeSet.Ontology.RootNode);
    }
    /// <summary>
    /// Set by every PyramidAnalyze call to the id returned by SaveParseResult, and read back
    /// through GetLastId.
    /// </summary>
    public int LastId;

    public int GetLastId()
    {
        return LastId;
    }


    public Telvenex.Mind.SemanticNode PyramidAnalyze(string words)
    {
        OmniController omni = new OmniController();
        long startAnalyzeTime=DateTime.Now.Ticks;
        Semantics.Base.TELRARATree tree = omni.Process(words);
        // Takes the position at row 0, column Dimension - 1 of the tree. Only nodes stored there
        // are considered as results.
        Semantics.Base.SemanticPosition pos = tree[0, tree.Dimension - 1];

        int matchcount = 0;
        Telvenex.Mind.SemanticNode result = null;

        // Counts every valid node, but result ends up holding the last one seen. For example, two
        // valid nodes give matchcount 2 and result set to the second.
        foreach (Telvenex.Mind.SemanticNode node in pos.SemanticNodes)
        {
            if (node.IsValidNode())
            {
                result = node;
                matchcount++;
            }
        }
        if (PyramidAnalyzedEvent != null)
        {
            PyramidAnalyzedEventArgs e = new PyramidAnalyzedEventArgs();
            e.Words = words;
            e.tree = tree;
            e.ResultNode = result;
            PyramidAnalyzedEvent(this, e);
        }
        long endAnalyzeTime = DateTime.Now.Ticks;
        // Only an unambiguous single match is serialized to XML and returned. With zero or several
        // matches the parse is logged without XML and null is returned. Both branches pass true as
        // the first log argument.
        if (matchcount == 1)
        {
            String osresult = new XmlSemanticNode(result).ToXml();
            LastId=coLogger.SaveParseResult(true, words, osresult, (int)(endAnalyzeTime-startAnalyzeTime));
            return result;
        }
        else
        {
            LastId=coLogger.SaveParseResult(true, words, null, (int)(endAnalyzeTime - startAnalyzeTime));
        }
        return null;
    }

    //model
    public SemanticPattern SaveSemanticPattern(SemanticPattern pattern)
    {
        // Saves through the pattern manager and hands the same instance back to the caller.
        KnowledgeBase.Reference.PatternManager.SaveSemanticPattern(pattern);
        return pattern;
    }
    public SemanticPattern AnalyzePatternExample(SemanticPattern pattern)
    {
        // Returns the given pattern unchanged.
        return pattern;
    }
}
