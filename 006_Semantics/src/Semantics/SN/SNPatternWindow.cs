/*
 * Keeps a list of texts and shows their semantic networks. Rows arrive in two ways: from
 * question-answer events raised by Mind.QA, or from SNPattern rows loaded through coSNPatern. A
 * row's Tag holds its database id, the event's QNode, or a SemanticNode once parsed. Selecting a
 * row with an int Tag loads the stored pattern graph into snUserControl1. Parse, Retrieve and New
 * Pattern run the text through OmniController and open a parse-tree or network dialog. The QA
 * subscription is added in Load and removed in FormClosing, so the Mind.QA event holds no handler
 * for a closed window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Semantics.Base;
using Semantics.Data;
using Semantics.TELRARA;
using Semantics.Brain;
using Semantics.IR;
using Semantics.Omni;


namespace Semantics.SN
{
    public partial class SNPatternWindow : Form
    {
        public SNPatternWindow()
        {
            InitializeComponent();
        }

        private KnowledgeBase.Pattern.SNPatternSet SNPatternSet;
        /// <summary>
        /// Data access for this window: it fills the list, loads a pattern graph by id and deletes
        /// rows.
        /// </summary>
        private KnowledgeBase.Pattern.CoSNPattern coSNPatern = new KnowledgeBase.Pattern.CoSNPattern();

        private void SNPatternWindow_Load(object sender, System.EventArgs e)
        {
            FormClosing += new FormClosingEventHandler(SNPatternWindow_FormClosing);
            // The delegate is kept in a field so FormClosing can unsubscribe this same instance.
            QAEventHandler = new QuestionAnswer.QAEventHandler(QA_QAEvent);
            Mind.QA.QAEvent += QAEventHandler;
        }


        #region QAEvent

        QuestionAnswer.QAEventHandler QAEventHandler;
        void QA_QAEvent(QuestionAnswer sender, QuestionAnswer.QAEventArgs e)
        {
            // The event may be raised off the UI thread, so the handler marshals to the form's
            // thread with Invoke. Invoke waits until the row has been added. The delegate is
            // created once and then reused.
            if (InterThreadQA == null)
                InterThreadQA = new CrossThreadQADelegate(CrossThreadQA);
            this.Invoke(InterThreadQA, new object[] { sender, e }); ;
        }

        void SNPatternWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            Mind.QA.QAEvent -= QAEventHandler;
        }

        private CrossThreadQADelegate InterThreadQA;
        private delegate void CrossThreadQADelegate(QuestionAnswer sender, QuestionAnswer.QAEventArgs e);
        private void CrossThreadQA(QuestionAnswer sender, QuestionAnswer.QAEventArgs e)
        {
            // The first column is left blank for QA rows. Their Tag is the QNode, not an int, so
            // selecting them does not load a pattern.
            ListViewItem itm = listViewTexts.Items.Add("");

            itm.SubItems.Add(DateTime.Now.ToString("MM-dd HH:mm:ss"));
            itm.SubItems.Add(e.QuestionText);
            itm.SubItems.Add(e.Answer);
            itm.SubItems.Add(e.Success.ToString());
            itm.Tag = e.QNode;
        }

        #endregion

        private void listViewTexts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewTexts.SelectedItems.Count == 0)
                return;

            // Only rows loaded from the database carry an int id, provided the SNPatternId column
            // is an int.
            if (!(listViewTexts.SelectedItems[0].Tag is int))
                return;

            int id = (int)listViewTexts.SelectedItems[0].Tag;
            Graph g = coSNPatern.LoadSNPattern(id);

            snUserControl1.ShowSemanticNetwork(g);

        }

        private void ToolStripMenuItemParse_Click(object sender, EventArgs e)
        {
            if (listViewTexts.SelectedItems.Count == 0)
                return;

            ListViewItem lvItem = listViewTexts.SelectedItems[0];
            // SubItems[2] is the Text column: subitem 0 is the ID, subitem 1 the date or label.
            string txt = lvItem.SubItems[2].Text;

            try
            {
                OmniController omni = new OmniController();
                TELRARATree tree = omni.Process(txt);
                // The parse tree is shown modelessly whether or not parsing succeeded.
                TELRARAForm dlg = new TELRARAForm(tree,-1);
                dlg.Show(this);

                SemanticNode sn = omni.GetParsingResult(tree);
                if (sn != null)
                {
                    // Caching the node lets Retrieve skip reparsing. It replaces any database id
                    // in the Tag, so after this, selecting the row no longer loads the stored
                    // pattern.
                    lvItem.Tag = sn;
                    lvItem.ImageIndex = 0;
                }
                else
                {
                    lvItem.ImageIndex = -1;
                    lvItem.Tag = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the row's cached SemanticNode, or parses its text when the Tag holds none. A
        /// freshly parsed node is not written back to the Tag, so the next call parses it again.
        /// Returns null when nothing is selected or parsing fails; on a failed parse it shows the
        /// parse tree.
        /// </summary>
        private SemanticNode VerifyParseCurrent()
        {
            if (listViewTexts.SelectedItems.Count == 0)
                return null;

            ListViewItem lvItem = listViewTexts.SelectedItems[0];
            SemanticNode sn = lvItem.Tag as SemanticNode;
            if (sn == null)
            {
                string txt = lvItem.SubItems[2].Text;

                OmniController omni = new OmniController();
                TELRARATree tree = omni.Process(txt);

                sn = omni.GetParsingResult(tree);
                if (sn == null)
                {
                    TELRARAForm dlg = new TELRARAForm(tree,-1);
                    dlg.Show(this);
                    return null;
                }
            }
            return sn;
        }

        

        private void ToolStripMenuItemAnswer_Click(object sender, EventArgs e)
        {
            try
            {
                SemanticNode sn = VerifyParseCurrent();
                if (sn == null)
                    return;
                
                Conception conception = sn.Conception;
                // Opens a question-answer window for the parsed node against Mind.Brain.
                QuestionAnswerForm dlg = new QuestionAnswerForm(Mind.Brain, sn);
                dlg.Show();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
        }

        private void toolStripButtonLoadFromDatabase_Click(object sender, EventArgs e)
        {
            listViewTexts.Items.Clear();

            DataSet ds = new DataSet();
            // Reads the whole [Pattern].[SNPattern] table into ds.Tables[0], replacing the current
            // list.
            coSNPatern.FillDataSet("[Pattern].[SNPattern]", ds);

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow dr = ds.Tables[0].Rows[i];
                ListViewItem itm = listViewTexts.Items.Add(dr["SNPatternId"].ToString());
                itm.Tag = dr["SNPatternId"];
                // Label goes into the DateTime column, and the trimmed Text into the Text column
                // that Parse and Retrieve read.
                itm.SubItems.Add(dr["Label"].ToString());
                itm.SubItems.Add(dr["Text"].ToString().Trim());
            }

            // Scrolls to the last loaded row; skipped when the table is empty, since index -1
            // would be invalid.
            if (listViewTexts.Items.Count > 0)
                listViewTexts.EnsureVisible(listViewTexts.Items.Count - 1);
        }

        private void ToolStripMenuItemRetrieve_Click(object sender, EventArgs e)
        {

            SemanticNode sn = VerifyParseCurrent();
            if (sn == null)
                return;

            Retriever retriever = new Retriever();
            try
            {
                // Retrieval starts from Copy() of the node's conception, not the node's own
                // conception. The result dialog opens even when Retrieve throws, with whatever
                // graph the retriever holds.
                retriever.Retrieve(sn.Conception.Copy(), 0);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
            SemanticNetworkForm dlg = new SemanticNetworkForm(retriever.Graph);
            dlg.SemanticNode = sn;
            dlg.ShowDialog(this);

        }

        private void ToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确认删除这些记录！", "", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            string ids = null;
            foreach (ListViewItem itm in listViewTexts.SelectedItems)
            {
                if (ids != null) ids += ",";
                // Builds a comma-separated id list from the ID column, e.g. rows 3 and 7 give
                // "3,7". With no selection ids stays null and nothing is deleted.
                ids += itm.Text;
            }
            if (ids == null)
                return;


            try
            {
                coSNPatern.DeleteSNPatterns(ids);
            }
            catch (System.Data.SqlClient.SqlException exp)
            {
                // 547 is SQL Server's constraint-conflict error. Here it shows a message, and the
                // rows stay in both the database and the list.
                if (exp.Number == 547)
                {
                    MessageBox.Show("问题有相应的教学记录,删除问题先要删除教学记录！");
                    return;
                }
                throw exp;
            }

            // Iterates backwards because each Remove also shrinks SelectedItems.
            for (int i = listViewTexts.SelectedItems.Count - 1; i >= 0; i--)
            {
                listViewTexts.Items.Remove(listViewTexts.SelectedItems[i]);
            }
        }

        private void toolStripButtonNewPattern_Click(object sender, EventArgs e)
        {
            try
            {
                // The trimmed text is written back to the box, and it becomes the dialog title.
                toolStripTextBoxPatternWords.Text = toolStripTextBoxPatternWords.Text.Trim();
                Graph g = null;
                SemanticNode sn = null;
                // Empty input opens an empty graph with no SemanticNode, for building a pattern by
                // hand.
                if (toolStripTextBoxPatternWords.Text.Length == 0)
                    g = new Graph();
                else
                {
                    string txt = toolStripTextBoxPatternWords.Text;

                    OmniController omni = new OmniController();
                    TELRARATree tree = omni.Process(txt);
                    sn = omni.GetParsingResult(tree);
                    if (sn == null)
                    {
                        TELRARAForm dlg = new TELRARAForm(tree,-1);
                        dlg.ShowDialog(this);
                        return;
                    }
                    Retriever retriever = new Retriever();
                    // Unlike Retrieve, this passes sn.Conception itself rather than a copy.
                    retriever.Retrieve(sn.Conception, 0);  
                    g = retriever.Graph;
                }

                SemanticNetworkForm svf = new SemanticNetworkForm(g);
                svf.Text = toolStripTextBoxPatternWords.Text;
                svf.SemanticNode = sn;
                svf.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
