/*
 * Shows one SemanticPattern across seven tabs and lets the user edit it: its detail and language
 * roles, its PK neighbours, its source instances, its hierarchy, its raw node, its semantic-star
 * graph, and a summary. Assigning Pattern resets the star and summary caches and renders only the
 * tab that is selected; switching tabs renders the new tab on demand through
 * ShowCurrentPatternPage. Most edits write straight into the pattern's roles, attribute patterns
 * and fields, rebuild its pattern string, and raise PatternEvent so the host can persist the
 * change. Saving and parsing the example sentence are likewise handed to the host through
 * SaveExampleEvent and ParseExampleEvent. The InProgram flag is raised while this code fills
 * controls itself, so that change handlers fired by that filling skip writing back into the
 * pattern.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Telvenex.Mind.DataAccess;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Pyramid;
using KnowledgeBase;
using KnowledgeBase.Pattern;
using KnowledgeBase.UI;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using Element = Semantics.GraphGrammar.Element;

namespace KnowledgeBase.Pattern
{
    public partial class SemanticPatternControl : UserControl
    {
       
        /// <summary>
        /// Only builds the controls; the pattern-type and role-type combo lists stay empty until
        /// the Load handler fills them.
        /// </summary>
        public SemanticPatternControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Values match the order of the tab pages added to tabControl1 (PatternDetail, PatternPK,
        /// Source/Example, Hierarchy, Node, Graph, Summary). SelectedIndex is compared against
        /// them, so reordering tabs in the designer means renumbering these values.
        /// </summary>
        private enum TabPages{Pattern=0, PatternPK=1, Source=2 , Hierarchy=3, Node=4,Graph=5, Summary=6 }
        /// <summary>
        /// Null means no pattern is shown, and tabControl1_SelectedIndexChanged then does nothing.
        /// </summary>
        SemanticPattern _pattern=null;
        public SemanticPattern Pattern
        {
            get
            {
                return _pattern;
            }
            set
            {
                // Assigning the same reference again returns here, so the caches are not reset and
                // nothing is redrawn even if that object was changed elsewhere.
                if (_pattern == value) return;
                // Clearing both flags makes ShowSemanticStar and ShowSummary rebuild for the new
                // pattern the next time their tabs are shown.
                this.bSemanticStarInitialized = false;
                this.IsSummaryShowed = false;
                _pattern = value;
                if (value != null)
                {
                    // Rendering selects combo items, which fires their SelectedIndexChanged
                    // handlers; with InProgram true those handlers do not treat the selection as a
                    // user edit.
                    InProgram = true;
                    ShowCurrentPatternPage();
                    InProgram = false;
                }
                else
                {
                    // Only these four views are emptied; the text boxes and other tabs keep
                    // whatever they last showed.
                    semanticNodeControl1.Nodes.Clear();
                    listViewSemanticStarAttributes.Items.Clear();
                    listViewLanguageNodesSequence.Items.Clear();
                    instancesListControl1.Items.Clear();
                }
                
            }
        }
        /// <summary>
        /// Maps only to the example text box; every other editor in the control stays writable.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.textBoxExample.ReadOnly;
            }
            set
            {
                this.textBoxExample.ReadOnly = value;
            }
        }


        /// <summary>
        /// Set to true by textBoxNodeConception_Leave and comboBoxPatternType_SelectedIndexChanged
        /// and never cleared in this class, so the host has to reset it.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// Guard flag: every writer in this class sets it around programmatic updates, and handlers
        /// that edit the pattern return early while it is true.
        /// </summary>
        public bool InProgram = false;

        /// <summary>
        /// 模式集对象
        /// </summary>
        public SemanticPatternSet PatternSet;
        #region 模式Pattern页面
        /// <summary>
        /// 显示模式
        /// </summary>
        /// <param name="_pattern"></param>
        private void ShowPattern(SemanticPattern _pattern)
        {
            // Fills the PatternDetail tab; InProgram stops the pattern-type selection below from
            // running its edit logic.
            this.InProgram = true;

            textBoxRuleId.Text = _pattern.PatternId.ToString();
            textBoxNodeConception.Text = _pattern.Conception;
            if (_pattern.ConceptionNode != null)
                textBoxConceptionNode.Text = _pattern.ConceptionNode.ToString("H");
            this.textBoxRule.Text = _pattern.ToString();
            listViewLanguageNodesSequence.Items.Clear();
            // This matches by enum value, so it relies on the Load handler having already added
            // the PatternType values.
            comboBoxPatternType.SelectedItem = _pattern.Type;
            // Rows are added in Roles order, so a row's index equals the role's position in Roles;
            // buttonSetCenterNode_Click depends on this when it stores a selected index as
            // CoreRole.
            for (int i = 0; i < _pattern.Roles.Length; i++)
            {
                SemanticRole role = _pattern.Roles[i];
                // Subitem order is Index, Conception, Attribute, RoleType, then Node if there is
                // one. Other handlers update SubItems[1], [2] and [3] by these positions.
                ListViewItem item = listViewLanguageNodesSequence.Items.Add(role.Index.ToString());
                item.SubItems.Add(role.Conception);
                item.SubItems.Add(role.Attribute);
                item.SubItems.Add(role.RoleType.ToString());
                if (role.Node != null) item.SubItems.Add(role.Node.ToString());
                // Image 0 marks the core role; when CoreRole is -1, no row gets it.
                if (i == _pattern.CoreRole) item.ImageIndex = 0;
                // The Tag holds the live role object, so the selection and edit handlers change
                // the pattern's own role directly.
                item.Tag = role;


            }
            this.  textBoxExample.Text = this.Pattern.Example;
            this.InProgram = false;
        }

        /// <summary>
        /// 显示语义星形图模式
        /// </summary>
        /// <param name="_pattern"></param>
        private void ShowPatternSemanticStart(SemanticPattern _pattern)
        {
            // Lists the pattern's attribute (edge) patterns on the Graph tab; a null list leaves
            // the view empty.
            listViewSemanticStarAttributes.Items.Clear();
            if (_pattern.AttributePatterns != null)
                for (int i = 0; i < _pattern.AttributePatterns.Count; i++)
                {
                    SemanticPattern.AttributePattern att = _pattern.AttributePatterns[i];
                    ShowEdgePattern(att);
                }
        }

        /// <summary>
        /// Adds one row per attribute pattern. Its first cell is the row count before the add, so
        /// the rows are numbered 0, 1, 2 and so on.
        /// </summary>
        private void ShowEdgePattern(SemanticPattern.AttributePattern edgepattern)
        {
            ListViewItem item;
            item = listViewSemanticStarAttributes.Items.Add(listViewSemanticStarAttributes.Items.Count.ToString());
            // listViewSemanticStarAttributes_SelectedIndexChanged reads this Tag to load the three
            // edge roles.
            item.Tag = edgepattern;
            item.SubItems.Add(edgepattern.Type.ToString());
            // An implicit attribute has no relation role to show, so its name is shown in that
            // column instead.
            if (edgepattern.Type == SemanticPattern.AttributePattern.AttributeType.Implicit)
                item.SubItems.Add(edgepattern.ImplicitAttributeName);
            else
                item.SubItems.Add(edgepattern.RelationRole.ToString());

            item.SubItems.Add(edgepattern.IncomingRole.ToString());
        }
        #endregion 模式Pattern页面

        #region 语言角色列表

        /// <summary>
        /// 当选中一个语言角色时，显示语言角色的当前详细信息
        /// </summary>
        private void listViewLanguageNodesSequence_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the selection is cleared, which leaves nothing
            // to show.
            if (listViewLanguageNodesSequence.SelectedItems.Count==0) return;
            try
            {
                this.InProgram = true;
                SemanticRole role = (SemanticRole)listViewLanguageNodesSequence.SelectedItems[0].Tag;
                
                textBoxRoleNode.Text = role.Node == null ? "" : role.Node.ToString("H");
                // This fires comboBoxRoleType_SelectedIndexChanged. That handler still enables or
                // disables the attribute combo, but it returns before changing the role because
                // InProgram is true.
                comboBoxRoleType.SelectedItem = role.RoleType;
                    // Shows the role index and attribute together; for example, RoleIndex 2 with
                    // Attribute "[SF]" shows "2:[SF]".
                    comboBoxAttribute.Text = role.RoleIndex+":"+role.Attribute;
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }
            finally
            {
                // Resets the flag even when the cast or a display call throws, so later user edits
                // are not ignored.
                this.InProgram = false;
            }
        }
        #endregion 语言角色列表
        #region Save Parse

        /// <summary>
        /// 保存例子事件
        /// </summary>
        public event PatternEventHandler SaveExampleEvent;
        /// <summary>
        /// 保存例子
        /// </summary>
        private void buttonSaveExample_Click(object sender, EventArgs e)
        {
          

            // The trimmed text is written back to the box; an empty result is rejected before
            // anything changes.
            textBoxExample.Text = this.textBoxExample.Text.Trim();
            if (textBoxExample.Text.Length == 0)
            {
                MessageBox.Show("请输入例句!");
                return;
            }
            // The example is stored on the pattern before the event is raised; storing it anywhere
            // else is left to the subscriber.
            this.Pattern.Example = textBoxExample.Text;
            if (SaveExampleEvent != null)
                SaveExampleEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.SaveExample));

        }
        /// <summary>
        /// 解析语句事件
        /// </summary>
        public event PatternEventHandler ParseExampleEvent;
        /// <summary>
        /// 解析语句
        /// </summary>
        private void buttonParseExample_Click(object sender, EventArgs e)
        {
      

            // Same validation as saving. The parse itself happens in the ParseExampleEvent
            // subscriber, which receives the updated pattern.
            this.textBoxExample.Text = this.textBoxExample.Text.Trim();
            if (this.textBoxExample.Text.Length == 0)
            {
                MessageBox.Show("请输入例句!");
                return;
            }
            this.Pattern.Example = this.textBoxExample.Text;
           
            if (ParseExampleEvent != null)
                ParseExampleEvent(this, new PatternEventArgs(Pattern, PatternEventArgs.SemanticPatternEventType.ParseExample));;
        }
        #endregion
        #region 修改模式
        /// <summary>
        /// 模式变化事件
        /// </summary>
        public event PatternEventHandler PatternEvent;
        /// <summary>
        /// Makes the selected role the pattern's core role, moves the image marker to its row, and
        /// then persists the change.
        /// </summary>
        private void buttonSetCenterNode_Click(object sender, EventArgs e)
        {
            if (listViewLanguageNodesSequence.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "请选择语言节点!");
                return;
            }
            try
            {
                // The row index is used as the role's position in Roles, which holds because
                // ShowPattern adds rows in Roles order.
                Pattern.CoreRole = listViewLanguageNodesSequence.SelectedIndices[0];
                // Clears every marker first, so only one row shows the core-role image.
                for (int i = 0; i < listViewLanguageNodesSequence.Items.Count; i++)
                    listViewLanguageNodesSequence.Items[i].ImageIndex = -1;
                listViewLanguageNodesSequence.SelectedItems[0].ImageIndex = 0;
                // A PatternEvent subscriber takes precedence. Without one, the change is saved
                // through PatternSet, and with neither it stays only in memory.
                if (this.PatternEvent == null)
                {
                    if (this.PatternSet != null)
                      this.PatternSet.coSemanticPattern.SavePatternCoreRole (this.Pattern);
                }
                else
                    this.PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.SetCoreRole));
                return;
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }

        }




        #endregion 确认修改
        #region Source Example 指称
        /// <summary>
        /// 显示某一模式的指称
        /// </summary>
        /// <param name="pattern"></param>
        private void ShowPatternSource(SemanticPattern pattern)
        {
            // Lists the semantic instances linked to the pattern through incoming
            // RelationNodeInstance_Pattern edges. The outgoing end of each edge is the instance
            // node.
            instancesListControl1.Items.Clear();

            List<Edge> es = pattern.GetEdges(Semantics.Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.Incoming, false);
            if (es != null)
            {


                for (int i = 0; i < es.Count; i++)
                {
                    SemanticNode identifiedInstance = (SemanticNode)es[i].Outgoing;
                    instancesListControl1.ShowSemanticInstance(identifiedInstance);
                }
                // Shows the number of edges found. The "No instance" text appears only when
                // GetEdges returns null.
                labelSemanticInstance.Text = "Total " + es.Count;
            }
            else labelSemanticInstance.Text = "No instance";
        } //end ShowPatternInstances
        /// <summary>
        /// Shows the selected instance together with the whole corpus sentence it came from, found
        /// through the instance's SentenceId.
        /// </summary>
        private void instancesListControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (instancesListControl1.SelectedItems.Count == 0)
                return;
            try
            {
                SemanticNode semanticNode = (SemanticNode)instancesListControl1.SelectedItems[0].Tag;


                SemanticNode corpusNode = Reference.KnowledgeSet.Corpus.CorpusSemanticNodes[semanticNode.SentenceId];
                SemanticNode copied = corpusNode.Copy();
                semanticNodeControl1.Nodes.Clear();
                // The instance tree is added first and the sentence tree second, and both are
                // expanded. EnsureVisible runs last so that the instance is in view after the
                // expansion.
                TreeNode instanceNode = semanticNodeControl1.ShowSemanticNode(semanticNode, semanticNodeControl1.Nodes, 0);
                TreeNode nnode = semanticNodeControl1.ShowSemanticNode(corpusNode, semanticNodeControl1.Nodes, 0);
                nnode.ExpandAll();
                instanceNode.ExpandAll();
                instanceNode.EnsureVisible ();
            }
            catch (Exception ee)
            {
                // Any exception, whether from the cast, the corpus lookup or the display, is
                // reported here instead of being passed to the caller.
                MessageBox.Show(this, ee.ToString());
                return;
            }

        }
        /// <summary>
        /// Opens the selected instance in a modal NodeDialog.
        /// </summary>
        private void instancesListControl1_DoubleClick(object sender, EventArgs e)
        {
            if (instancesListControl1.SelectedItems.Count == 0)
                return;
            try
            {
                SemanticNode semanticNode = (SemanticNode)instancesListControl1.SelectedItems[0].Tag;

                NodeDialog d = new NodeDialog(semanticNode);
               
                d.ShowDialog(this);


            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
                return;
            }
        }
        /// <summary>
        /// Joins the GrammarNode text of the instance's direct children with no separator, skipping
        /// children without a grammar node; for example, children showing "NP" and "VP" give
        /// "NPVP", and no children give "".
        /// </summary>
        private string MakeInstanceCoreNodeText(SemanticNode instance)
        {
            string text = "";
            foreach (SemanticConnection connection in instance.Children)
            {
                if (connection.Child.GrammarNode != null)
                    text += connection.Child.GrammarNode.ToString();
            }
            return text;

        }
        #endregion

        #region PatternPK

        /// <summary>
        /// Adds one summary row (PatternId, Conception, Pattern, Type, Example) to the given list.
        /// It returns the row so the caller can overwrite cells such as SubItems[4], the Example
        /// column.
        /// </summary>
        private ListViewItem ShowPattern(SemanticPattern pattern, ListView listview)
        {
            ListViewItem item = listview.Items.Add(pattern.PatternId.ToString ());
            item.SubItems.Add(pattern.Conception);
            item.SubItems.Add(pattern.Pattern);
            item.SubItems.Add(pattern.Type.ToString());
            item.SubItems.Add(pattern.Example);
            // The delete-PK menu handlers read the pattern back from this Tag.
            item.Tag = pattern;

            return item;
        }

        /// <summary>
        /// 显示模式的示例 
        /// </summary>
        private void ShowPatternDetail(SemanticPattern pattern)
        {
            // Dispatches to the Source, PatternPK or Summary view by the current tab; on any other
            // tab it does nothing.
            switch (tabControl1.SelectedIndex)
            {
                case (int)TabPages.Source:
                    ShowPatternSource(pattern);
                    break;
                case (int)TabPages.PatternPK:
                    ShowPatternPK(pattern);
                    break;
                case (int)TabPages.Summary:
                    ShowSummary();
                       break;
            }

        }
        /// <summary>
        /// Cache flag for the Summary tab; the Pattern setter clears it.
        /// </summary>
        bool IsSummaryShowed=false;
        private void ShowSummary()
        {
            // The summary is built once per assigned pattern, so edits made afterwards do not show
            // here until Pattern is set to a different object.
            if (IsSummaryShowed) return;
            IsSummaryShowed = true;
            listViewDetails.Items.Clear();
            ListViewItem item;
            item = listViewDetails.Items.Add("PatternId");
            item.SubItems.Add(this.Pattern.PatternId .ToString ());

            item = listViewDetails.Items.Add("Pattern");
            item.SubItems.Add(this.Pattern.ToString());


            item = listViewDetails.Items.Add("Type");
            item.SubItems.Add(this.Pattern.Type .ToString());


            item = listViewDetails.Items.Add("IsTransitive");
            item.SubItems.Add(this.Pattern.IsTransitive .ToString());

            item = listViewDetails.Items.Add("CoreRole");
            // -1 means no core role; any other value indexes Roles and shows that role's text.
            if (this.Pattern.CoreRole== -1) item.SubItems.Add("-1");
            else item.SubItems.Add( this.Pattern.Roles[this.Pattern.CoreRole].ToString());


            item = listViewDetails.Items.Add("StarCenter");
            // CenterRole follows the same convention as CoreRole: -1 means none, and any other
            // value is a position in Roles.
            if (this.Pattern.CenterRole == -1) item.SubItems.Add("-1");
            else item.SubItems.Add( this.Pattern.Roles[this.Pattern.CenterRole].ToString());




        }

        /// <summary>
        /// 显示模式的PK关系
        /// </summary>
        /// <param name="pattern"></param>
        private void ShowPatternPK(SemanticPattern pattern)
        {
            // Outgoing refine edges go into the under list and incoming ones into the over list,
            // with the Example cell replaced by the refine relation's value.
            List<Edge> es = pattern.GetEdges(Semantics.Context.SpecialNodes.RelationNodePatternRefine, Edge.EdgeDirection.Outgoing, false);
            if (es != null)
            {
                for (int i = 0; i < es.Count; i++)
                {
                    ListViewItem item=ShowPattern((SemanticPattern)es[i].Outgoing, this.listViewUnderPatterns);
                    item.SubItems[4].Text = Semantics.Context.SpecialNodes.RelationNodePatternRefine.Value;
                }
            }
            es = pattern.GetEdges(Semantics.Context.SpecialNodes.RelationNodePatternRefine, Edge.EdgeDirection.Incoming, false);
            if (es != null)
            {
                for (int i = 0; i < es.Count; i++)
                {
                    ListViewItem item = ShowPattern((SemanticPattern)es[i].Outgoing, this.listViewOverPatterns);
                    item.SubItems[4].Text = Semantics.Context.SpecialNodes.RelationNodePatternRefine.Value;
                }
            }

            // Requires PatternSet to be set. Each list is cleared just before the
            // GetContextPattern results are added, so what each list finally holds is those Over
            // or Under results.
            List<SemanticPattern> overPatterns = this.PatternSet.GetContextPattern(pattern, SemanticPattern.PKResult.Over);
            listViewOverPatterns.Items.Clear();
            for (int i = 0; i < overPatterns.Count; i++)
            {
                ShowPattern(overPatterns[i], this.listViewOverPatterns);
            }
            List<SemanticPattern> underPatterns = this.PatternSet.GetContextPattern(pattern, SemanticPattern.PKResult.Under);
            listViewUnderPatterns.Items.Clear();
            for (int i = 0; i < underPatterns.Count; i++)
            {

                ShowPattern(underPatterns[i], this.listViewUnderPatterns);
            }


        }

        /// <summary>
        /// Removes the PK between the selected over-list pattern and this one. The listed pattern
        /// is passed first and the current pattern second, the reverse of
        /// ToolStripMenuItemDeleteDefeatedPK_Click.
        /// </summary>
        private void ToolStripMenuItemDeleteOverPattern_Click(object sender, EventArgs e)
        {
            if (listViewOverPatterns.SelectedItems.Count == 0) return;
            SemanticPattern overPattern = (SemanticPattern)listViewOverPatterns.SelectedItems[0].Tag;
            Reference.PatternManager.DeletePatternPK(overPattern, this.Pattern );
            // The row is removed only after DeletePatternPK returns, so an exception there leaves
            // the row in place.
            listViewOverPatterns.Items.Remove(listViewOverPatterns.SelectedItems[0]);
        }

        /// <summary>
        /// Removes the PK between this pattern and the selected under-list pattern, with the
        /// current pattern passed first.
        /// </summary>
        private void ToolStripMenuItemDeleteDefeatedPK_Click(object sender, EventArgs e)
        {
            if (listViewUnderPatterns.SelectedItems.Count == 0) return;
            SemanticPattern overPattern = (SemanticPattern)listViewUnderPatterns.SelectedItems[0].Tag;
            Reference.PatternManager.DeletePatternPK(this.Pattern , overPattern);
            listViewUnderPatterns.Items.Remove(listViewUnderPatterns.SelectedItems[0]);
        }



        #endregion PatternPK


        /// <summary>
        /// Each tab is rendered when it is shown rather than when Pattern is assigned; with no
        /// pattern there is nothing to render.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_pattern == null) return;
            try
            {
                this.ShowCurrentPatternPage();
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }

        }

        /// <summary>
        /// Renders the selected tab from _pattern. The detail, PK, source and hierarchy tabs are
        /// rebuilt on every visit, while the Graph and Summary tabs use their one-time flags.
        /// </summary>
        private void ShowCurrentPatternPage()
        {
            switch (tabControl1.SelectedIndex)
            {
                case (int)TabPages.Pattern:
                    ShowPattern(_pattern);
                    break;
                case (int)TabPages.PatternPK:
                    ShowPatternDetail(_pattern);
                    break;
                case (int)TabPages.Source:
                    // Patterns with an id of 0 or less skip the instance lookup, and the list
                    // keeps its previous contents.
                    if (_pattern.PatternId > 0)
                        ShowPatternSource(_pattern);
                    break;
                case (int)TabPages.Hierarchy:
                    // The hierarchy tree is cleared and rebuilt under the RelationNodeHierarchy
                    // relation each time the tab is shown.
                    this.graphLatticeTreeControl1.Nodes.Clear();
                    this.graphLatticeTreeControl1.ShowGraphLatticeTree(Semantics.Context.SpecialNodes.RelationNodeHierarchy, this.Pattern);
                    break;
                case (int)TabPages.Node:
                    // Shows the pattern as a plain Node, which requires SemanticPattern to be a
                    // Node.
                    this.nodeControl1.Node = (Node)this.Pattern;
                    break;
                case (int)TabPages.Graph:
                    ShowSemanticStar();
                    break;
                case (int)TabPages.Summary:
                    ShowSummary();
                    break;
            }
        }
        /// <summary>
        /// Cache flag for the Graph tab; the Pattern setter clears it.
        /// </summary>
        bool bSemanticStarInitialized = false;

        /// <summary>
        /// Fills the Graph tab once per pattern. Both combos get the roles in Roles order, so a
        /// combo index equals a role position.
        /// </summary>
        private void ShowSemanticStar()
        {
            if (bSemanticStarInitialized) return;
            comboBoxStarCenterRole.Items.Clear();
            comboBoxSequence.Items.Clear();
            comboBoxStarCenterRole.Text = "";
            for (int i = 0; i < this.Pattern.Roles.Length; i++)
            {
                comboBoxStarCenterRole.Items.Add(this.Pattern.Roles[i]);
                comboBoxSequence.Items.Add(this.Pattern.Roles[i]);
            }
            // CenterRole is used directly as the combo index; -1 leaves it unselected. InProgram
            // stops comboBoxStarCenterRole_SelectedIndexChanged from writing the value back and
            // raising PatternEvent.
            InProgram = true;
            comboBoxStarCenterRole.SelectedIndex = this.Pattern.CenterRole;
            bSemanticStarInitialized = true;
            ShowPatternSemanticStart(this.Pattern);
            InProgram = false;

        }

        #region Pattern ConceptionNode
        /// <summary>
        /// Fills the type combos with enum values. ShowPattern and the selection handlers select
        /// and cast these items by value, so the item objects must stay the enum values themselves.
        /// </summary>
        private void SemanticPatternControl_Load(object sender, EventArgs e)
        {
            comboBoxPatternType.Items.Add(SemanticPattern.PatternType.RelationPattern);
            comboBoxPatternType.Items.Add(SemanticPattern.PatternType.NodePattern);
            comboBoxPatternType.Items.Add(SemanticPattern.PatternType.StarPattern);
            comboBoxPatternType.Items.Add(SemanticPattern.PatternType.SetPattern);
            comboBoxPatternType.Items.Add(SemanticPattern.PatternType.VirtualPattern);
            comboBoxPatternType.Items.Add(SemanticPattern.PatternType.ClausePattern);

            comboBoxRoleType.Items.Add(SemanticRole.SemanticRoleType.Role);
            comboBoxRoleType.Items.Add(SemanticRole.SemanticRoleType.ClauseStruction);
            comboBoxRoleType.Items.Add(SemanticRole.SemanticRoleType.SetStruction);
            comboBoxRoleType.Items.Add(SemanticRole.SemanticRoleType.VirtualRole);
            comboBoxRoleType.Items.Add(SemanticRole.SemanticRoleType.Word);
            comboBoxRoleType.Items.Add(SemanticRole.SemanticRoleType.MemberOfStruction);
        }



        private void textBoxNodeConception_TextChanged(object sender, EventArgs e)
        {

        }

        #region ResolveConceptionNode


        /// <summary>
        /// Resolves typed conception text to an ontology node when the box loses focus. Dirty is
        /// set before any check, so even an unchanged value marks the control dirty.
        /// </summary>
        private void textBoxNodeConception_Leave(object sender, EventArgs e)
        {
            if (InProgram) return;
            this.Dirty  = true;
            this.textBoxNodeConception.Text = this.textBoxNodeConception.Text.Trim();
            // Empty text and text equal to the current Conception leave the pattern unchanged.
            if (this.textBoxNodeConception.Text.Length == 0 ||
                this.textBoxNodeConception.Text == this.Pattern.Conception) return;
            try
            {
                // An unresolved name only shows a message, leaving ConceptionNode and Conception
                // as they were.
                Node newNode = PatternSet.KnowledgeSet.Ontology.ResolveNode(this.textBoxNodeConception.Text);
                if (newNode == null)
                {
                    MessageBox.Show(this, "模式概念‘" + this.textBoxNodeConception.Text + "’在本体中没有解析到节点！");
                    return;
                }
                this.Pattern.ConceptionNode = newNode;

                textBoxConceptionNode.Text = newNode.ToString("H");

                // Unlike buttonSelectNode_Click, this path does not rebuild the pattern string or
                // refresh textBoxRule.
                this.Pattern.Conception = this.textBoxNodeConception.Text;
                if (PatternEvent != null)
                    PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));
                return;
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }
          
        }


        /// <summary>
        /// Opens the ontology chooser at the current conception node. A null result, such as a
        /// cancelled choice, or the same node changes nothing.
        /// </summary>
        private void buttonSelectNode_Click(object sender, EventArgs e)
        {
            try
            {
                IHierarchy ontology = new KnowledgeBase.ConceptionLattice.Ontology();
                Node begin = this.Pattern.ConceptionNode;
                Node node= ontology.ChooseConception(begin);

                if (node != null && node != begin)
                {
                    this.textBoxConceptionNode.Text = node.ToString("H");
                    this.Pattern.ConceptionNode = node;
                    this.Pattern.Conception = node.Value;
                    // The pattern string is rebuilt so the rule text reflects the new conception.
                    this.Pattern.RebuildPatternString();
                    this.textBoxRule.Text = this.Pattern.ToString();
                    if (PatternEvent != null)
                        PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));

                }

            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }
        }

        #endregion ResolveConceptionNode


        /// <summary>
        /// Applies a user-chosen pattern type and derives the conception from it. The type is
        /// stored before any check, so it stays changed even when a branch below stops early.
        /// </summary>
        private void comboBoxPatternType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.InProgram) return;
            this.Dirty = true;
            try
            {
                this.Pattern.Type = (SemanticPattern.PatternType)comboBoxPatternType.SelectedItem;
                switch (this.Pattern.Type)
                {
                    // Copies the core role's conception and node; for example, with CoreRole 1 it
                    // copies Roles[1].Conception. Without a core role it only warns, and
                    // PatternEvent is still raised.
                    case SemanticPattern.PatternType.NodePattern:
                        this.textBoxNodeConception.ReadOnly = true;
                        if (this.Pattern.CoreRole == -1)
                        {
                            MessageBox.Show("请设置核心角色节点!");
                        }
                        else
                        {
                            this.Pattern.Conception = this.Pattern.Roles[this.Pattern.CoreRole].Conception;
                            this.Pattern.ConceptionNode = this.Pattern.Roles[this.Pattern.CoreRole].Node;
                            this.textBoxNodeConception.Text = this.Pattern.Conception;
                        }
                        break;
                    case SemanticPattern.PatternType.SetPattern:
                        // A set pattern has no core role and gets the fixed conception "[集合]" with
                        // no node.
                        this.Pattern.CoreRole = -1;
                        this.textBoxNodeConception.ReadOnly = true;

                        this.textBoxNodeConception.Text = "[集合]";
                        this.Pattern.Conception = "[集合]";
                        this.Pattern.ConceptionNode = null;
                        break;
                    case SemanticPattern.PatternType.ClausePattern:
                        this.textBoxNodeConception.ReadOnly = true;
                        // Without a core role this returns before PatternEvent, leaving the new
                        // Type unannounced.
                        if (this.Pattern.CoreRole == -1)
                        {
                            MessageBox.Show("请设置核心角色节点!");
                            return;
                        }
                        this.Pattern.Conception = "[子句]";
                        this.Pattern.ConceptionNode = null;

                        this.textBoxNodeConception.ReadOnly = true;
                        textBoxNodeConception.Text = this.Pattern.Conception;
                        break;
                    // Other types clear the core role and let the conception be typed by hand.
                    default:
                        this.Pattern.CoreRole =-1 ;
                        this.textBoxNodeConception.ReadOnly = false;
                        break;
                }
                if (PatternEvent != null)
                    PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }
        }

        /// <summary>
        /// Reassigns the sense of a leaf word node in the instance tree. The change is saved by
        /// rewriting the corpus sentence tree found through the node's SentenceId.
        /// </summary>
        private void resolveWordConceptionNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (semanticNodeControl1.SelectedNode == null)
            {
                MessageBox.Show("请选择词语节点!");
                return;
            }
            SemanticNode node = (SemanticNode)semanticNodeControl1.SelectedNode.Tag;
            // Only nodes without children count as words.
            if (node.Children.Count > 0)
            {
                MessageBox.Show("请选择词语节点!");
                return;
            }
            List<Node> senses = this.PatternSet.KnowledgeSet.Ontology.Dictionary[node.Value];
            Node newNode = null;
            // Dictionary senses are offered first. The general hierarchy chooser is used only when
            // the dictionary returns no list.
            if (senses != null)
            {
                WordSensesDialog d = new WordSensesDialog(node.Value, node.Ego, senses);
                if (d.ShowDialog(this) != DialogResult.OK)
                    return;
                newNode = d.SelectedSense;
            }
            else
            {
               
                    HierarchyWindow dlg = new HierarchyWindow ();
                    dlg.SelectedNode = node.Ego;
                    if (dlg.ShowDialog() != DialogResult.OK) return;
                    newNode = dlg.SelectedNode;
            }
            // Nothing is saved when the chosen sense is the one already attached.
            if (node.Ego != newNode)
            {
                node.Ego = newNode;
                node.Conception.Value = node.Ego.Value;
                node.Conception.Text = node.Ego.Value;
                SemanticNode sentenceNode = Reference.KnowledgeSet.Corpus.CorpusSemanticNodes[node.SentenceId];
                // The whole corpus sentence is serialized to XML and saved as a revised tree under
                // its sentence id.
                new CoSentence().SaveRevisedTree(node.SentenceId, (new XmlSemanticNode(sentenceNode)).ToXml());
            }


        }
        #endregion

        /// <summary>
        /// Opens a modal EdgeDialog on the first selected role.
        /// </summary>
        private void listViewLanguageNodesSequence_DoubleClick(object sender, EventArgs e)
        {
            SemanticRole role = (SemanticRole)listViewLanguageNodesSequence.SelectedItems[0].Tag;
            EdgeDialog dialog = new EdgeDialog(role);
            dialog.ShowDialog(this);
        }

        private void nodeControl1_Load(object sender, EventArgs e)
        {

        }

        private void comboBoxRole_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Changes the selected role's type. Enabling or disabling the attribute combo runs before
        /// the InProgram check, so the combo also follows the type when a role is merely being
        /// shown.
        /// </summary>
        private void comboBoxRoleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewLanguageNodesSequence.SelectedItems.Count == 0) return;
            SemanticRole.SemanticRoleType roleType = (SemanticRole.SemanticRoleType)comboBoxRoleType.SelectedItem;
            switch (roleType)
            {
                case SemanticRole.SemanticRoleType.ClauseStruction:
                case SemanticRole.SemanticRoleType.SetStruction:
                // These types take their attribute from the type itself, so the attribute cannot
                // be picked.
                case SemanticRole.SemanticRoleType.VirtualRole :
                    comboBoxAttribute.Enabled = false;
                    break;
                default:
                    comboBoxAttribute.Enabled = true;
                    break;
            }
            if (InProgram) return;
            ListViewItem item = listViewLanguageNodesSequence.SelectedItems[0];
            SemanticRole role = (SemanticRole)item.Tag;
            role.RoleType = roleType;
           
            switch (role.RoleType)
            {
                // A virtual role gets the attribute "[SF]" and a set structure gets "[成员]"; both
                // lose their attribute name node.
                case SemanticRole.SemanticRoleType.VirtualRole:
                    role.Attribute = "[SF]";
                    role.AttributeNameNode = null;
                    comboBoxAttribute.SelectedText = role.Attribute;
                    break;
                case SemanticRole.SemanticRoleType.SetStruction:
                    role.Attribute = "[成员]";
                    role.AttributeNameNode = null;
                     comboBoxAttribute.SelectedText = role.Attribute;
                    break;
            }
            // The rule text and the row's Attribute and RoleType cells are refreshed after the
            // change.
            this.Pattern.RebuildPatternString();
            this.textBoxRule.Text = this.Pattern.ToString();
            item = listViewLanguageNodesSequence.SelectedItems[0];
            item.SubItems[2].Text = role.Attribute;
            item.SubItems[3].Text = role.RoleType.ToString();

            if (PatternEvent != null)
                PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));

        }

        /// <summary>
        /// Runs a new PatternRefiner on the selected instance; it needs both a selection and a
        /// PatternSet.
        /// </summary>
        private void toolStripMenuItemRefineInstance_Click(object sender, EventArgs e)
        {
            if (this.instancesListControl1.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a instance!");
            }
            else if (this.PatternSet == null)
            {
                MessageBox.Show("PatternSet is not set for this SemanticPatternControl!");
            }
            else
            {
                SemanticNode semanticNode = (SemanticNode)instancesListControl1.SelectedItems[0].Tag ;
                PatternRefiner patternRefiner = new PatternRefiner(this.PatternSet.KnowledgeSet , this.PatternSet);
                try
                {
                    patternRefiner.RefineInstance(semanticNode);
                }
                catch (Exception ee)
                {
                    System.Windows.Forms.MessageBox.Show(this, ee.ToString());
                }
            }
        }

        /// <summary>
        /// Fills only the center-role combo with the roles, without setting a selection or touching
        /// comboBoxSequence.
        /// </summary>
        private void ShowPatternStar()
        {
            comboBoxStarCenterRole.Items.Clear();
            comboBoxStarCenterRole.Text = "";
            for (int i = 0; i < this.Pattern.Roles.Length; i++)
            {
                comboBoxStarCenterRole.Items.Add(this.Pattern.Roles[i]);
            }
        }

        /// <summary>
        /// Appends an empty edge pattern whose three ends are new Elements; the list is created on
        /// first use. No PatternEvent is raised here.
        /// </summary>
        private void buttonAddEdge_Click(object sender, EventArgs e)
        {
            SemanticPattern.AttributePattern attribute = new SemanticPattern.AttributePattern();
            attribute.OutgoingRole = new Element();
            attribute.RelationRole = new Element();
            attribute.IncomingRole = new Element();
            if (this.Pattern.AttributePatterns == null) this.Pattern.AttributePatterns = new List<SemanticPattern.AttributePattern>();
            this.Pattern.AttributePatterns .Add(attribute);
            ShowEdgePattern(attribute);
        }

        private void buttonDeleteEdge_Click(object sender, EventArgs e)
        {

        }




        /// <summary>
        /// Loads the selected edge pattern's three ends into the fixed rows of listViewStarEdge: 0
        /// Outgoing, 1 Relation, 2 Incoming.
        /// </summary>
        private void listViewSemanticStarAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewSemanticStarAttributes.SelectedItems.Count == 0) return;
            ListViewItem item = listViewSemanticStarAttributes.SelectedItems[0];
            SemanticPattern.AttributePattern attribute = (SemanticPattern.AttributePattern)item.Tag;
            ShowEdgePatternRole(0, attribute.OutgoingRole);
            ShowEdgePatternRole(1, attribute.RelationRole);
            ShowEdgePatternRole(2, attribute.IncomingRole);

        }
        /// <summary>
        /// Pads the row to three cells so the cells at positions 1 and 2 exist, then shows the
        /// explicit role and element type. A null role leaves the row and its previous Tag
        /// unchanged.
        /// </summary>
        private void ShowEdgePatternRole(int index, Element role)
        {
            if (role == null) return;
            ListViewItem item = listViewStarEdge.Items[index];
            if (item.SubItems.Count == 1)
                item.SubItems.Add("");
            if (item.SubItems.Count == 2)
                item.SubItems.Add("");
            if (role.ExplicitRole == null) item.SubItems[1].Text = "";
            else item.SubItems[1].Text = role.ExplicitRole.ToString();
            item.SubItems[2].Text = role.Type.ToString();


            // The star-edge handlers below cast this Tag to Element and edit it in place.
            item.Tag = role;
        }
        /// <summary>
        /// Attaches an element to a row without changing the displayed text.
        /// </summary>
        private void ShowGraphGrammarElement(int index, Element element)
        {
            ListViewItem item = listViewStarEdge.Items[index];

            item.Tag = element;

        }
        /// <summary>
        /// A row whose Tag was never set gives null here; the exception that follows in
        /// ShowSelectedGraphGrammarElement is reported in the message box.
        /// </summary>
        private void listViewStarEdge_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewStarEdge.SelectedItems.Count == 0) return;

            ListViewItem item = listViewStarEdge.SelectedItems[0];


            try
            {
                Element element = (Element)item.Tag;
                ShowSelectedGraphGrammarElement(element);
            }
            catch (Exception ee)
            {
                System.Windows.Forms.MessageBox.Show(this, ee.ToString());
            }

        }
        /// <summary>
        /// Sets the radio buttons and combos from the element's type. InProgram keeps their change
        /// handlers from writing back while this runs.
        /// </summary>
        private void ShowSelectedGraphGrammarElement(Element element)
        {
            this.InProgram = true;
            radioButtonSubsuming.Checked = false;
            radioButtonExplicit.Checked = false;
            radioButtonImplicit.Checked = false;

            textBoxImplicitNode.Text = null;
            this.comboBoxSequence.SelectedIndex = -1;
            switch (element.Type)
            {
                case Element.ElementType.Variable:
                    radioButtonSubsuming.Checked = true;
                    // ExplicitRole.RoleIndex is used as a position in Roles; for example,
                    // RoleIndex 2 selects the third role in comboBoxSequence.
                    if (element.ExplicitRole != null)
                        this.comboBoxSequence.SelectedItem = Pattern.Roles[element.ExplicitRole.RoleIndex];
                    else this.comboBoxSequence.SelectedIndex = -1;
                    this.comboBoxSequence.Enabled = true;
                    buttonSelectImplicitNode.Enabled = false;

                    break;
                case Element.ElementType.Explicit:
                    radioButtonExplicit.Checked = true;
                    if (element.ExplicitRole != null)
                    {
                        this.comboBoxSequence.SelectedItem = Pattern.Roles[element.ExplicitRole.RoleIndex];
                    }
                    else this.comboBoxSequence.SelectedIndex = -1;
                    this.comboBoxSequence.Enabled = true;
                    buttonSelectImplicitNode.Enabled = false;
                    break;
                // An implicit element names a node instead of a role, so the role combo is
                // disabled and the node selector button is enabled.
                case Element.ElementType.Implicit:
                    radioButtonImplicit.Checked = true;
                    textBoxImplicitNode.Text = element.ImplicitNode.ToString("H");
                    this.comboBoxSequence.Enabled = false;
                    buttonSelectImplicitNode.Enabled = true;
                    break;

            }
            this.InProgram = false;

        }
        /// <summary>
        /// Stores the chosen role as the element's explicit role. The cell at position 2, which
        /// otherwise shows the element type, is overwritten with the role index.
        /// </summary>
        private void comboBoxSequence_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InProgram) return;
            if (listViewStarEdge.SelectedItems.Count == 0) return;
            ListViewItem item = listViewStarEdge.SelectedItems[0];
            Element element = (Element)item.Tag;
            element.ExplicitRole = (SemanticRole)(this.comboBoxSequence.SelectedItem);
            while (item.SubItems.Count < 3)
            {
                item.SubItems.Add("");
            }
            item.SubItems[1].Text = element.ExplicitRole.ToString();
            item.SubItems[2].Text = element.ExplicitRole.RoleIndex.ToString();
        }

        /// <summary>
        /// The enabled states are set on both check and uncheck; the element type changes to
        /// Variable only when this button becomes checked.
        /// </summary>
        private void radioButtonSubsuming_CheckedChanged(object sender, EventArgs e)
        {
            if (InProgram) return;
            this.comboBoxSequence.Enabled = true;
            buttonSelectImplicitNode.Enabled = false;
            if (!radioButtonSubsuming.Checked || listViewStarEdge.SelectedItems.Count == 0) return;
            ListViewItem item = listViewStarEdge.SelectedItems[0];
            Element element = (Element)item.Tag;
            element.Type = Element.ElementType.Variable;
            item.SubItems[2].Text = element.Type.ToString();
        }

        /// <summary>
        /// Sets the element type to Explicit and re-enables role selection.
        /// </summary>
        private void radioButtonExplicit_CheckedChanged(object sender, EventArgs e)
        {
            if (InProgram) return;
            if (!radioButtonExplicit.Checked) return;
            if (listViewStarEdge.SelectedItems.Count == 0) return;
            ListViewItem item = listViewStarEdge.SelectedItems[0];
            Element element = (Element)item.Tag;
            element.Type = Element.ElementType.Explicit;
            item.SubItems[2].Text = element.Type.ToString();
            this.comboBoxSequence.Enabled = true;
            buttonSelectImplicitNode.Enabled = false;
        }

        /// <summary>
        /// Only switches which input is enabled; the element's type is not changed here.
        /// </summary>
        private void radioButtonImplicit_CheckedChanged(object sender, EventArgs e)
        {
            if (InProgram) return;
            this.comboBoxSequence.Enabled = false;
            buttonSelectImplicitNode.Enabled = true;

        }




        /// <summary>
        /// Applies the picked attribute to the selected role and resolves an attribute name node
        /// for it through the ontology, which requires PatternSet.
        /// </summary>
        private void buttonApplynNodeRole_Click(object sender, EventArgs e)
        {
            if (listViewLanguageNodesSequence.SelectedItems.Count == 0) return;
            if (this.comboBoxAttribute.SelectedIndex == -1)
            {
                MessageBox.Show(this, "请选择节点的角色");
                return;
            }
            try
            {
                ListViewItem item = listViewLanguageNodesSequence.SelectedItems[0];
                SemanticRole role = (SemanticRole)item.Tag;
                // The stored attribute is the combo item text, such as "[主体]", not the
                // "index:attribute" text shown on selection.
                role.Attribute  = (string)comboBoxAttribute.SelectedItem;
                 role.AttributeNameNode = this.PatternSet.KnowledgeSet.Ontology.ResolveNode(role.Attribute);
                this.Pattern.RebuildPatternString();
                this.textBoxRule.Text = this.Pattern.ToString();

                item.SubItems[2].Text = role.Attribute;
                if (this.PatternEvent != null)
                      this.PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }
        }

        /// <summary>
        /// Lets the user pick a new ontology node for the selected role, starting from its current
        /// node. Cancelling or choosing the same node changes nothing.
        /// </summary>
        private void buttonSelecteRoleNode_Click(object sender, EventArgs e)
        {
            if (listViewLanguageNodesSequence.SelectedItems.Count == 0) return;
            ListViewItem item = listViewLanguageNodesSequence.SelectedItems[0];
            SemanticRole role = (SemanticRole)item.Tag;
            try
            {
                IHierarchy ontology = new KnowledgeBase.ConceptionLattice.Ontology();
                Node begin = role.Node;
                Node node= ontology.ChooseConception(begin);

                if (node != null && node != begin)
                {
                    this.textBoxRoleNode.Text = node.ToString("H");
                    role.Node  = node;
                    // The role's conception follows the new node's value, and the Node cell of the
                    // row is refreshed to match.
                    role.Conception = role.Node.Value;
                    this.Pattern.RebuildPatternString();
                    this.textBoxRule.Text = this.Pattern.ToString();
                    item.SubItems[1].Text = role.Node.ToString();
                    if (PatternEvent != null)
                        PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));

                }

            }
            catch (Exception ee)
            {
                MessageBox.Show(this, ee.ToString());
            }
        }

        /// <summary>
        /// Uses the same checks and persistence path as the center-node button.
        /// </summary>
        private void setCoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            buttonSetCenterNode_Click(sender, e);
        }

        /// <summary>
        /// The entity role is the pattern's in memory only: the pattern's row has no column for it.
        /// </summary>
        private void setAsEntityRoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listViewLanguageNodesSequence.SelectedItems.Count == 0) return;
            this.Pattern.EntityRole = (SemanticRole)listViewLanguageNodesSequence.SelectedItems[0].Tag;
        }

        private void listViewDetails_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Because the combo lists the roles in Roles order, SelectedIndex is the new CenterRole;
        /// -1 means none.
        /// </summary>
        private void comboBoxStarCenterRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.InProgram == false)
            {
                this.Pattern.CenterRole = this.comboBoxStarCenterRole.SelectedIndex;
                if (PatternEvent != null)
                    PatternEvent(this, new PatternEventArgs(this.Pattern, PatternEventArgs.SemanticPatternEventType.PatternChanged));
            }
        }

        /// <summary>
        /// Links exactly two selected roles with an identity relation, in the order they appear in
        /// SelectedItems.
        /// </summary>
        private void relateRolesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listViewLanguageNodesSequence.SelectedItems.Count != 2)
            {
                MessageBox.Show("请选择关系的两个节点!");
                return;
            }
            SemanticRoleRelation roleRelation = new SemanticRoleRelation();
          
            roleRelation.ForeRole  =(SemanticRole)listViewLanguageNodesSequence.SelectedItems[0].Tag;
            roleRelation.BackRole = (SemanticRole)listViewLanguageNodesSequence.SelectedItems[1].Tag;
            roleRelation.RelationType = Semantics.Context.SpecialNodes.RelationNodeIdentical;
            // The list is created on first use. Pairs are not checked for duplicates, and no
            // PatternEvent is raised.
            if (this.Pattern.RoleRelations == null) this.Pattern.RoleRelations = new List<SemanticRoleRelation>();
            this.Pattern.RoleRelations.Add(roleRelation);
        }
    }
}
