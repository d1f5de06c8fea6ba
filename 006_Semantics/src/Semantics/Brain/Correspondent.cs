using System;
using System.Collections.Generic;
using Semantics.Base;
using Telvenex.Mind.DataAccess;
using System.Data;
using SemanticComputing.Shell;
using KnowledgeBase;
using Semantics.Graphs;
using Pyramid;
using Pyramid.Brain;
using Pyramid.Graphs;
using Telvenex.Mind;

namespace Semantics.Brain
{
    /// <summary>
    /// Correspondnt represents a user participating the QA, who is a client when set as a server state
    /// </summary>
    public sealed class Correspondent
    {
        /// <summary>
        /// Filled from the constructor's domainid and used both as the Correspondents row key and
        /// as the SourceId stamped on learned nodes.
        /// </summary>
        private int CorrespondentId;
        /// <summary>
        /// Email as the identifier of a correspondent
        /// </summary>
        public String Email;
        public String NickName;
        private DialogueSession Session;
        //only used for contribution

        public int EdgeContribution = 0;
        public int NodeContribution = 0;

        public CoLogger coLogger = new CoLogger();
        public Correspondent(DialogueSession session, int domainid)
        {
            this.Session = session;
            CorrespondentId = domainid;
            // Runs immediately, so the contribution counters reflect the stored row once the
            // constructor returns.
            Init();
        }

        public void Init()
        {
            DataSet ds = new DataSet();
            CoBase cobase = new CoBase();
            cobase.FillDataSetWithCondition("Correspondents", "CorrespondentId=" + CorrespondentId, ds);
            // Counters load only when exactly one row matches; otherwise both stay 0. The int
            // casts throw if a column holds DBNull.
            if (ds.Tables[0].Rows.Count == 1)
            {
                DataRow row = ds.Tables[0].Rows[0];
                this.NodeContribution = (int)row["NewNode"];
                this.EdgeContribution = (int)row["NewEdge"];
            }
        }


        public int TotalScore
        {
            get
            {
                // For example, 3 new nodes and 5 new edges give a score of 8.
                return this.NodeContribution + this.EdgeContribution;
            }
        }


        #region Learn

        /// <summary>
        /// Stamps SourceId on each node, on each out-edge target and on each parent, casting these
        /// to Node. The brain then fills the new node and edge counts by ref, and those counts are
        /// what gets logged. NodeContribution and EdgeContribution themselves are not changed here.
        /// </summary>
        public QuestionAnswer.QAEventArgs Learn(Telvenex.Mind.PragmaticUnit narration)
        {
            narration.Response = "知道了";
            for (int i = 0; i < narration.SN.Nodes.Count; i++)
            {
                Node node = narration.SN.Nodes[i];
                node.SourceId = this.CorrespondentId;
                for (int j = 0; j < node.OutEdges.Count; j++)
                {
                    ((Node)node.OutEdges[j]).SourceId = this.CorrespondentId;
                }
                for (int j = 0; j < node.Parents.Count; j++)
                {
                    ((Node)node.Parents[j]).SourceId = this.CorrespondentId;
                }
            }
            QuestionAnswer.QAEventArgs e = new QuestionAnswer.QAEventArgs();

            Mind.Brain.AbsorbSN(narration.SN, narration.WordsId,
                ref e.NewNodeNumber, ref e.NewEdgeNumber);
            coLogger.RecordContribution(narration.WordsId, e.NewNodeNumber, e.NewEdgeNumber);

            e.Answer = narration.Response;
            e.Success = true;
            return e;
        }

        #endregion
        #region Greet
        public QuestionAnswer.QAEventArgs Greet(PragmaticUnit unit)
        {
            QuestionAnswer.QAEventArgs e = new QuestionAnswer.QAEventArgs();
            String node = unit.RootNode.Value;
            String[][] greets = new String[2][]{
                new String[] {"你好","你好"},
                new String[]{"再见","再见"}
            };
            int i;
            for(i=0;i<greets.Length;i++){
                // Compares the root node's value against the first column of the table. A match
                // copies the reply from the second column and stops the loop.
                if(node==greets[i][0]){
                    e.Success=true;
                    e.Answer=greets[i][1];
                    break;
                }
            }
            // i equals the table length only when the loop finished without a break, meaning no
            // greeting matched.
            if(i==greets.Length)
            {
                e.Success=false;
                e.Answer="不知道如何应答!";
            }
            return e;
        }


        public QuestionAnswer.QAEventArgs Act(PragmaticUnit unit)
        {
            QuestionAnswer.QAEventArgs e = new QuestionAnswer.QAEventArgs();
            switch (unit.PragmaticType)
            {
                case PragmaticType.Enquiry:
                    {
                        return e;
                    }
                case PragmaticType.Greet:
                    {
                        return this.Greet(unit);
                    }
                case PragmaticType.Question:
                    {
                        return this.Answer((Question)unit);
                    }
            }
            // Cleared because handler_Response appends to this buffer, so it must be empty before
            // a handler runs.
            this.handlerrepsonse = "";
            // An active handler takes precedence over the 记录 and 交易 checks, so once a transaction
            // starts, later units go to it.
            if (this.CurrentDialogueHandler != null)
            {
                handlerrepsonse = "";
                this.CurrentDialogueHandler.OnInput(unit);
                e.Answer = this.handlerrepsonse;
                return e;
            }
            else if (unit.RootNode.Is("记录"))
            {
                // Copies the 客体 attribute's value into a fresh expectation graph, then asks about
                // the first edge of that graph found missing.
                Node objective = unit.SN.GetAttribute(unit.RootNode, "客体");
                Node negateobjective=this.CreateNode(objective);
                e.Answer = Interrogate(negateobjective);
                return e;
            }
            else if (unit.RootNode.Is("交易"))
            {
                // Sets the current handler, so this branch is reached only for the first 交易 unit
                // while no handler is active.
                this.CurrentDialogueHandler = GetDialogueHandler(unit.RootNode);
                this.CurrentDialogueHandler.OnInput(unit);
                e.Answer = this.handlerrepsonse;
                return e;
            }
            else
            {
                
                return e;
            }
        }
        String handlerrepsonse = "";
        SortedList<int, IDialogueHandler> DialogueHandlers = new SortedList<int, IDialogueHandler>();
        /// <summary>
        /// Caches handlers by topic id. Only a 交易 topic creates a new one, and any other uncached
        /// topic throws. The Response subscription is added once, at creation, so a cached handler
        /// is never subscribed twice.
        /// </summary>
        private IDialogueHandler GetDialogueHandler(Node topic)
        {
            if (DialogueHandlers.ContainsKey(topic.Id))
                return DialogueHandlers[topic.Id];
            else if (topic.Is("交易"))
            {
                IDialogueHandler handler = new DialogueManager(KnowledgeBase.Reference.KnowledgeSet);
                handler.Response += new ResponseHandler(handler_Response);
                DialogueHandlers.Add(topic.Id, handler);
                return handler;
            }
            else
                throw new Exception("Unhandled");
        }
        void handler_Response(string text)
        {
            this.handlerrepsonse += text;
        }

        #endregion
        #region inquire
        private IDialogueHandler CurrentDialogueHandler=null;

        /// <summary>
        /// Replaces currentExpection with a new graph holding a single new node that carries the
        /// objective's value.
        /// </summary>
        private Node CreateNode(Node objective)
        {
            currentExpection = new Graph();
            //Expection must have Newly Created node
            Node entity = new Node();
            entity.Value = objective.Value;
            currentExpection.EnrollNode(entity);
            return entity;
        }

        private string Interrogate(Node node)
        {
            Graph missing=GetMissingInfo(node, currentExpection);
            // edgesHash is enumerated as DictionaryEntry items, so the edge asked about is simply
            // the first entry the enumeration yields. If there are no entries, an empty string is
            // returned.
            System.Collections.IEnumerator en=missing.edgesHash.GetEnumerator();
            if (!en.MoveNext())
                return String.Empty;
            Edge edge=(Edge)((System.Collections.DictionaryEntry)(en.Current)).Value;
            String res=AskInfo(edge);
            return res;
        }

        private Graph currentExpection=null;

        private String AskInfo(Edge edge)
        {
            // For example, an edge with Value B whose Outgoing node has Value A gives "A的B是什么?".
            string response = edge.Outgoing.Value + "的" + edge.Value + "是什么?";
            return response;
        }

        /// <summary>
        /// Works on a snapshot, so currentExpection itself is not altered. Exactly one match is
        /// required; the matched subgraph is removed and what remains is the missing part.
        /// Interrogate passes currentExpection as available too.
        /// </summary>
        private Graph GetMissingInfo(Node node, Graph available)
        {
            Graph expection = currentExpection;
            Graph residual = expection.Snapshot();
            GraphExplorer explorer = new GraphExplorer();
            List<Node> startnodes = new List<Node>();
            List<MatchedResult> results = explorer.MatchGraph(residual, available, node, startnodes);
            if (results.Count == 1)
            {
                residual.RemoveSubgraph(results[0].Subgraph);
                return residual;
            }
            else
                throw new Exception("Unexpected!");
        }
        #endregion
        #region Query
        /// <summary>
        /// Only the first node of the unit's network is used. If it has no Class, an explanatory
        /// message is returned with Success left at its default.
        /// </summary>
        public QuestionAnswer.QAEventArgs Search(Telvenex.Mind.PragmaticUnit unit)
        {
            Semantics.Brain.ContentPlan content = new ContentPlan("cn");
            Node node = unit.SN.Nodes[0];
            QuestionAnswer.QAEventArgs e = new QuestionAnswer.QAEventArgs();
            if(node.Class==null)
            {
                e.Answer = "没有关于'" + node.Value+ "'的信息";
                return e;
            }
            String result = content.Travel(node.Class);
            e.Answer = result;
            e.Success = true;
            e.Hits.Add(node.Class);
            return e;
        }

        #endregion
        #region Answer
        /// <summary>
        /// The QuestionBuilder prepares the question in place before the same object is passed to
        /// the QA engine.
        /// </summary>
        public QuestionAnswer.QAEventArgs Answer(Telvenex.Mind.Question question)
        {
            QuestionBuilder builder = new QuestionBuilder();
            builder.BuildQuestion(question);
            QuestionAnswer.QAEventArgs e = Mind.QA.Answer(question);
            return e;
        }
        #endregion
    }
}
