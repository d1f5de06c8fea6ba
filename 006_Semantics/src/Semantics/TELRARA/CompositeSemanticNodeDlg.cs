/*
 * A Windows Forms dialog that merges a list of child semantic nodes into one composite node. On
 * load, each child becomes a list row. Selecting a row fills a role combo and a conception combo,
 * built from the node's grammar hierarchy and, for row 0, also its entity hierarchy. The user
 * picks a pattern kind with a radio button, sets a role and a conception node for every row, and
 * for the extension kind marks one center row. OK checks the rows, builds, inserts and enrolls a
 * SemanticPattern, then has a Combinator make the node into CompositeNode. InProgram stops the
 * combo handlers from writing back while code sets their selections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telvenex.Mind.Knowledge;

using Semantics.Base;
using Semantics.Knowledge;
using Semantics.DataStructure;
using Semantics.AuxiliaryStructure;
using KnowledgeBase;
using Semantics.Data;
using Telvenex.Mind.Pattern;
using KnowledgeBase.ConceptionLattice;
namespace Semantics.TELRARA
{
    public class CompositeSemanticNodeDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each row keeps the index text in sub-item 0, the child value with its SemanticNode in
        /// the Tag of sub-item 1, the role text in sub-item 2 and the chosen conception Node in the
        /// Tag of sub-item 3; ImageIndex 0 marks the center row.
        /// </summary>
        private System.Windows.Forms.ListView listViewChildNodes;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.TextBox textBoxChildNode;
        private System.Windows.Forms.ComboBox comboBoxChildConception;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonExtension;
        private System.Windows.Forms.RadioButton radioButtonComposite;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxConception;
        private ImageList imageList1;
        private System.Windows.Forms.Button buttonSetCenterConception;
        private GroupBox groupBox2;
        private RadioButton radioButtonCollective;
        private GroupBox groupBox1;
        private ComboBox comboBoxRole;
        private RadioButton radioButtonRelational;
        private ColumnHeader columnPriority;
        /// 
        /// 清理正在使用的资源。
        /// 
        /// 如果应释放托管资源，为 true；否则为 false。
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositeSemanticNodeDlg));
            this.listViewChildNodes = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnPriority = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.textBoxChildNode = new System.Windows.Forms.TextBox();
            this.comboBoxChildConception = new System.Windows.Forms.ComboBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonSetCenterConception = new System.Windows.Forms.Button();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxConception = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonComposite = new System.Windows.Forms.RadioButton();
            this.radioButtonExtension = new System.Windows.Forms.RadioButton();
            this.radioButtonCollective = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxRole = new System.Windows.Forms.ComboBox();
            this.radioButtonRelational = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewChildNodes
            // 
            this.listViewChildNodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnPriority});
            this.listViewChildNodes.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewChildNodes.FullRowSelect = true;
            this.listViewChildNodes.GridLines = true;
            this.listViewChildNodes.Location = new System.Drawing.Point(0, 43);
            this.listViewChildNodes.Name = "listViewChildNodes";
            this.listViewChildNodes.Size = new System.Drawing.Size(563, 157);
            this.listViewChildNodes.SmallImageList = this.imageList1;
            this.listViewChildNodes.TabIndex = 7;
            this.listViewChildNodes.UseCompatibleStateImageBehavior = false;
            this.listViewChildNodes.View = System.Windows.Forms.View.Details;
            this.listViewChildNodes.SelectedIndexChanged += new System.EventHandler(this.listViewChildNodes_SelectedIndexChanged);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Index";
            this.columnHeader3.Width = 45;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Node";
            this.columnHeader4.Width = 120;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Role";
            this.columnHeader5.Width = 80;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "RoleConception";
            this.columnHeader6.Width = 100;
            // 
            // columnPriority
            // 
            this.columnPriority.Text = "优先级";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "helpBig.gif");
            // 
            // textBoxChildNode
            // 
            this.textBoxChildNode.Location = new System.Drawing.Point(26, 206);
            this.textBoxChildNode.Name = "textBoxChildNode";
            this.textBoxChildNode.Size = new System.Drawing.Size(115, 21);
            this.textBoxChildNode.TabIndex = 10;
            // 
            // comboBoxChildConception
            // 
            this.comboBoxChildConception.FormattingEnabled = true;
            this.comboBoxChildConception.Location = new System.Drawing.Point(291, 206);
            this.comboBoxChildConception.Name = "comboBoxChildConception";
            this.comboBoxChildConception.Size = new System.Drawing.Size(121, 20);
            this.comboBoxChildConception.TabIndex = 9;
            this.comboBoxChildConception.SelectedIndexChanged += new System.EventHandler(this.comboBoxChildConception_SelectedIndexChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(291, 270);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(210, 270);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "确认";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonSetCenterConception);
            this.panel1.Controls.Add(this.buttonSelect);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textBoxConception);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 43);
            this.panel1.TabIndex = 14;
            // 
            // buttonSetCenterConception
            // 
            this.buttonSetCenterConception.Location = new System.Drawing.Point(436, 7);
            this.buttonSetCenterConception.Name = "buttonSetCenterConception";
            this.buttonSetCenterConception.Size = new System.Drawing.Size(120, 32);
            this.buttonSetCenterConception.TabIndex = 8;
            this.buttonSetCenterConception.Text = "设为角色概念 SetRoleConception";
            this.buttonSetCenterConception.UseVisualStyleBackColor = true;
            this.buttonSetCenterConception.Click += new System.EventHandler(this.buttonSetCenterConception_Click);
            // 
            // buttonSelect
            // 
            this.buttonSelect.Location = new System.Drawing.Point(355, 10);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(75, 23);
            this.buttonSelect.TabIndex = 7;
            this.buttonSelect.Text = "选择";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(214, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "词义";
            // 
            // textBoxConception
            // 
            this.textBoxConception.Location = new System.Drawing.Point(249, 10);
            this.textBoxConception.Name = "textBoxConception";
            this.textBoxConception.Size = new System.Drawing.Size(100, 21);
            this.textBoxConception.TabIndex = 5;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonComposite);
            this.groupBox2.Controls.Add(this.radioButtonRelational);
            this.groupBox2.Controls.Add(this.radioButtonExtension);
            this.groupBox2.Controls.Add(this.radioButtonCollective);
            this.groupBox2.Location = new System.Drawing.Point(3, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(205, 37);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "节点类型";
            // 
            // radioButtonComposite
            // 
            this.radioButtonComposite.AutoSize = true;
            this.radioButtonComposite.Location = new System.Drawing.Point(10, 13);
            this.radioButtonComposite.Name = "radioButtonComposite";
            this.radioButtonComposite.Size = new System.Drawing.Size(47, 16);
            this.radioButtonComposite.TabIndex = 0;
            this.radioButtonComposite.TabStop = true;
            this.radioButtonComposite.Text = "组合";
            this.radioButtonComposite.UseVisualStyleBackColor = true;
            this.radioButtonComposite.CheckedChanged += new System.EventHandler(this.radioButtonComposite_CheckedChanged);
            // 
            // radioButtonExtension
            // 
            this.radioButtonExtension.AutoSize = true;
            this.radioButtonExtension.Location = new System.Drawing.Point(110, 13);
            this.radioButtonExtension.Name = "radioButtonExtension";
            this.radioButtonExtension.Size = new System.Drawing.Size(47, 16);
            this.radioButtonExtension.TabIndex = 0;
            this.radioButtonExtension.TabStop = true;
            this.radioButtonExtension.Text = "吸收";
            this.radioButtonExtension.UseVisualStyleBackColor = true;
            this.radioButtonExtension.CheckedChanged += new System.EventHandler(this.radioButtonExtension_CheckedChanged);
            // 
            // radioButtonCollective
            // 
            this.radioButtonCollective.AutoSize = true;
            this.radioButtonCollective.Location = new System.Drawing.Point(60, 13);
            this.radioButtonCollective.Name = "radioButtonCollective";
            this.radioButtonCollective.Size = new System.Drawing.Size(47, 16);
            this.radioButtonCollective.TabIndex = 0;
            this.radioButtonCollective.TabStop = true;
            this.radioButtonCollective.Text = "集合";
            this.radioButtonCollective.UseVisualStyleBackColor = true;
            this.radioButtonCollective.CheckedChanged += new System.EventHandler(this.radioButtonCollective_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(163, 37);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "节点类型";
            // 
            // comboBoxRole
            // 
            this.comboBoxRole.FormattingEnabled = true;
            this.comboBoxRole.Items.AddRange(new object[] {
            "[概念]",
            "[成员]",
            "[关系]",
            "[SF]",
            "[主体]",
            "[客体]",
            "[属性]",
            "[Owner]"});
            this.comboBoxRole.Location = new System.Drawing.Point(164, 206);
            this.comboBoxRole.Name = "comboBoxRole";
            this.comboBoxRole.Size = new System.Drawing.Size(121, 20);
            this.comboBoxRole.TabIndex = 15;
            this.comboBoxRole.SelectedIndexChanged += new System.EventHandler(this.comboBoxRole_SelectedIndexChanged);
            // 
            // radioButtonRelational
            // 
            this.radioButtonRelational.AutoSize = true;
            this.radioButtonRelational.Location = new System.Drawing.Point(156, 13);
            this.radioButtonRelational.Name = "radioButtonRelational";
            this.radioButtonRelational.Size = new System.Drawing.Size(47, 16);
            this.radioButtonRelational.TabIndex = 0;
            this.radioButtonRelational.TabStop = true;
            this.radioButtonRelational.Text = "关系";
            this.radioButtonRelational.UseVisualStyleBackColor = true;
            this.radioButtonRelational.CheckedChanged += new System.EventHandler(this.radioButtonExtension_CheckedChanged);
            // 
            // CompositeSemanticNodeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(563, 305);
            this.Controls.Add(this.comboBoxRole);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxChildNode);
            this.Controls.Add(this.comboBoxChildConception);
            this.Controls.Add(this.listViewChildNodes);
            this.Controls.Add(this.panel1);
            this.Name = "CompositeSemanticNodeDlg";
            this.Text = "CompositeSemanticNodeDlg";
            this.Load += new System.EventHandler(this.CompositeSemanticNodeDlg_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds a blank node until OK succeeds, when it is replaced by the Combinator's result.
        /// </summary>
        public SemanticNode CompositeNode = new SemanticNode();
        /// <summary>
        /// The values 0 to 3 match the sub-item positions that the handlers index directly.
        /// </summary>
        private enum ListViewColumn
        {
            Index,
            SemanticNode,
            NodeRole,
            RoleNode,
        }
        /// <summary>
        /// Set around programmatic SelectedIndex or Text changes so the combo handlers return at
        /// once instead of overwriting the selected row.
        /// </summary>
        private bool InProgram = false;
        /// <summary>
        /// Row i of the list view is element i of this collection; OK and CreatePattern pair them
        /// by position, which relies on Load adding rows in collection order.
        /// </summary>
        private SemanticNodeCollection ChildSemanticNodes;

        /// <summary>
        /// Rows are not built here but in the Load handler, after the controls exist.
        /// </summary>
        public CompositeSemanticNodeDlg(SemanticNodeCollection childSemanticNode)
        {
            ChildSemanticNodes = childSemanticNode;
            InitializeComponent();
        }

        /// <summary>
        /// Writes the picked Node into sub-item 3 of the selected row, with its string as text and
        /// the node itself as Tag; does nothing with no selection or a null item.
        /// </summary>
        private void comboBoxChildConception_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (InProgram) return;
            Node n = (Node)this.comboBoxChildConception.SelectedItem;
            if ((object)n == null || this.listViewChildNodes.SelectedItems.Count == 0) return;
            ListViewItem lvi = this.listViewChildNodes.SelectedItems[0];
            ListViewItem.ListViewSubItem lvsi = lvi.SubItems[3];
            lvsi.Text = n.ToString();
            lvsi.Tag = n;
        }

        /// <summary>
        /// Loads the selected row into the editors below the list and rebuilds the conception
        /// choices from scratch.
        /// </summary>
        private void listViewChildNodes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.listViewChildNodes.SelectedItems.Count == 0) return;
            ListViewItem lvi = this.listViewChildNodes.SelectedItems[0];
            SemanticNode sn = (SemanticNode)lvi.SubItems[1].Tag;
            this.textBoxChildNode.Text = sn.Value;
            this.InProgram = true;
            // Clearing the index first means a row whose role text matches no item still shows
            // that text rather than the previous selection.
            this.comboBoxRole.SelectedIndex = -1;
            this.comboBoxRole.Text = lvi.SubItems[2].Text;
            this.InProgram = false;
            this.comboBoxChildConception.Items.Clear();
            NodeHieararchyEnumerator nhe = new NodeHieararchyEnumerator(sn.GrammarNode);
            int index;
            while (nhe.MoveNext())
            {
                index = this.comboBoxChildConception.Items.Add(nhe.Current);
                // Reference comparison reselects the conception already stored for this row, so
                // revisiting a row keeps its choice visible.
                if ((object)nhe.Current == lvi.SubItems[3].Tag)
                {
                    this.InProgram = true;
                    this.comboBoxChildConception.SelectedIndex = index;
                    this.InProgram = false;
                }
            }
            // Only the first row also offers entity-hierarchy nodes, skipping any for which the
            // grammar node's Is returns true.
            if (lvi.Index == 0 && sn.EntityNode != null)
            {
                NodeHieararchyEnumerator nhe1 = new NodeHieararchyEnumerator(sn.EntityNode);
                while (nhe1.MoveNext())
                {
                    if (sn.GrammarNode.Is(nhe1.Current))
                    {
                        continue;
                    }
                    index = this.comboBoxChildConception.Items.Add(nhe1.Current);
                    if ((object)nhe1.Current == lvi.SubItems[3].Tag)
                    {
                        this.InProgram = true;
                        this.comboBoxChildConception.SelectedIndex = index;
                        this.InProgram = false;
                    }
                }
            }            
        }
      
        /// <summary>
        /// Role and conception sub-items start empty; OK treats empty role text or a null Tag as
        /// not yet set.
        /// </summary>
        private void CompositeSemanticNodeDlg_Load(object sender, System.EventArgs e)
        {
            for (int i = 0; i < this.ChildSemanticNodes.Count; i++)
            {
                SemanticNode sn = this.ChildSemanticNodes[i];
                ListViewItem lvi = this.listViewChildNodes.Items.Add(i.ToString());
                ListViewItem.ListViewSubItem lvsi = lvi.SubItems.Add(sn.Value);
                lvsi.Tag = sn;
                lvi.SubItems.Add("");
                lvi.SubItems.Add("");
            }
        }

        /// <summary>
        /// Checks run in order and the first failure shows a message and keeps the dialog open: a
        /// pattern kind must be chosen, then every row needs a role and a conception, then the
        /// center count is checked.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (!this.radioButtonExtension.Checked && !this.radioButtonComposite.Checked
                && !this.radioButtonCollective.Checked && !this.radioButtonRelational.Checked)
            {
                System.Windows.Forms.MessageBox.Show("请设置组合吸收类型");
                return;
            }
            if (this.radioButtonComposite.Checked)
            {
                this.textBoxConception.Text = this.textBoxConception.Text.Trim();
                // For the composite kind the Tag must come from the Select button; typed text
                // alone is rejected.
                if (this.textBoxConception.Text.Length == 0 || this.textBoxConception.Tag == null)
                {
                    System.Windows.Forms.MessageBox.Show("请设置组合节点的概念类型");
                    return;
                }
            }
            SemanticNodeCollection childSNs = new SemanticNodeCollection();
            System.Collections.ArrayList conceptions = new System.Collections.ArrayList();
            NodeList childNodes = new NodeList();
            int coreRoleIndex = 0;
            for (int i = 0; i < this.listViewChildNodes.Items.Count; i++)
            {
                if (this.listViewChildNodes.Items[i].SubItems[2].Text.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("请设置语义节点的角色");
                    return;
                }
                if (this.listViewChildNodes.Items[i].SubItems[3].Tag == null)
                {
                    System.Windows.Forms.MessageBox.Show("请选择语义节点的语义类型");
                    return;
                }
                // The chosen conception nodes and the children's own Conception values are
                // gathered in row order for the Combinator.
                childNodes.Add((Node)this.listViewChildNodes.Items[i].SubItems[3].Tag);
                if (this.listViewChildNodes.Items[i].ImageIndex == 0) coreRoleIndex++;
                conceptions.Add(this.ChildSemanticNodes[i].Conception);
            }
            // The extension kind needs exactly one marked row; for example no marked row gives a
            // count of 0 and is rejected.
            if (this.radioButtonExtension.Checked && coreRoleIndex != 1)
            {
                System.Windows.Forms.MessageBox.Show("请设置中心概念节点");
                return;
            }
            if (this.radioButtonComposite.Checked)
            {
                this.textBoxConception.Text = this.textBoxConception.Text.Trim();
                if (this.textBoxConception.Text.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("请设置组合概念类型");
                    return;
                }
            }

            // The pattern is inserted and enrolled before the Combinator runs, so an exception
            // caught below leaves it enrolled while the dialog stays open.
            Semantics.Base.SemanticPattern pattern = CreatePattern();

            Semantics.TELRARA.Combinator co = new Semantics.TELRARA.Combinator(KnowledgeBase.Reference.KnowledgeSet);
            try
            {
                // On success only, the result replaces CompositeNode and the dialog closes with
                // OK.
                this.CompositeNode = co.MakeSemanticNode(pattern, this.ChildSemanticNodes,
                        (Conception[]) conceptions.ToArray(typeof (Conception)), childNodes);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        /// <summary>
        /// Builds one role per child row, sets the pattern kind from the radio buttons, then stores
        /// it and returns it with its new id.
        /// </summary>
        private SemanticPattern CreatePattern()
        {
            Semantics.Base.SemanticPattern pattern = new SemanticPattern();
            List<SemanticRole> roles = new List<SemanticRole>();
            for (int i = 0; i < this.ChildSemanticNodes.Count; i++)
            {
                SemanticRole sr = new SemanticRole();
                sr.Node = (Node)this.listViewChildNodes.Items[i].SubItems[3].Tag;
                // The role's Conception is the Value of the node chosen in sub-item 3, not the
                // child's own conception.
                sr.Conception = sr.Node.Value;
                //初始角色，抵触时为语义角色
                sr.Attribute = this.listViewChildNodes.Items[i].SubItems[2].Text;
                // Only the two listed role texts set a RoleType; every other role keeps the
                // default.
                switch (sr.Attribute)
                {
                    case "[概念]":
                        sr.RoleType = SemanticRole.SemanticRoleType.Noun;
                        break;
                    case "[SF]":
                        sr.RoleType = SemanticRole.SemanticRoleType.Sf;
                        break;
                }
                roles.Add(sr);
                // CoreRole takes the index of the marked row; with no row marked it keeps its
                // default.
                if (this.listViewChildNodes.Items[i].ImageIndex == 0) pattern.CoreRole = i;
            }
            pattern.Roles = roles.ToArray();
            // Extension uses a fixed "[概念]" conception with no node, composite takes the node
            // picked by Select, collective takes the text box, which its handler sets to "[集合]",
            // and relational uses a fixed "[关系]".
            if (this.radioButtonExtension.Checked)
            {
                pattern.Conception = "[概念]";
                pattern.ConceptionNode = null;
                pattern.Type = SemanticPattern.PatternType.OrdinaryComposite;
            }
                //Composite：组合的只能是特定的语义词性。
            else if (this.radioButtonComposite.Checked)
            {
                pattern.Type = SemanticPattern.PatternType.SpecialComposite;
                pattern.ConceptionNode = (Node)this.textBoxConception.Tag;
                pattern.Conception = pattern.ConceptionNode.Value;
            }
            //Collective组合的只能是概念而非词性
            else if (this.radioButtonCollective.Checked)
            {
                pattern.Type = SemanticPattern.PatternType.Collective;
                pattern.Conception = this.textBoxConception.Text;
            }
            else if (this.radioButtonRelational.Checked)
            {
                pattern.Type = SemanticPattern.PatternType.SemanticRole;
                pattern.Conception = "[关系]";
            }
            // Runs after the roles, kind and conception are all set, and before the insert, so the
            // stored pattern has its string.
            pattern.RebuildPatternString();
            //保存模式到知识库
            SemanticPatternSet psSet = KnowledgeBase.Reference.GetKnowledgeSet("订餐小秘书").PatternSet;
            // The id returned by InsertPattern is assigned before EnrollPattern, so the enrolled
            // pattern carries it.
            pattern.PatternLevel = psSet.PatternType;
            int patternId = new CoSemanticPattern().InsertPattern(pattern);
            pattern.PatternId = patternId;
            psSet.EnrollPattern(pattern);
            return pattern;
        }
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// CheckedChanged also fires when a button is unchecked, so each of these handlers can run
        /// on leaving a kind as well as on choosing it.
        /// </summary>
        private void radioButtonComposite_CheckedChanged(object sender, System.EventArgs e)
        {
            this.textBoxConception.Enabled = true;
            this.buttonSelect.Enabled = true;
            this.buttonSetCenterConception.Enabled = false;
        }

        /// <summary>
        /// The relational radio button is also wired here, so choosing it disables the conception
        /// box and enables the center button.
        /// </summary>
        private void radioButtonExtension_CheckedChanged(object sender, System.EventArgs e)
        {
            this.textBoxConception.Enabled = false;
            this.buttonSelect.Enabled = false;
            this.buttonSetCenterConception.Enabled = true;
        }

        private void radioButtonCollective_CheckedChanged(object sender, System.EventArgs e)
        {
            this.textBoxConception.Enabled = false;
            this.textBoxConception.Text = "[集合]";
            this.buttonSelect.Enabled = false;
            this.buttonSetCenterConception.Enabled = false;
        }

        /// <summary>
        /// Opens an Ontology chooser starting from the current Tag and updates the box only when a
        /// different, non-null node comes back; the text shows the "H" format while the Tag keeps
        /// the node for OK.
        /// </summary>
        private void buttonSelect_Click(object sender, System.EventArgs e)
        {
            try
            {
                IHierarchy hierarchy = new Ontology();
                Node n = (Node)this.textBoxConception.Tag;
                Node node = hierarchy.ChooseConception(n);
                if ((object)node != null && (object)node != (object)n)
                {
                    this.textBoxConception.Text = node.ToString("H");
                    this.textBoxConception.Tag = node;
                }
            }
            catch (System.Exception exp)
            {
                System.Windows.Forms.MessageBox.Show(this, exp.ToString());
            }
        }

        /// <summary>
        /// Marks the selected row as center by setting its image, after clearing every other mark
        /// so at most one row is marked.
        /// </summary>
        private void buttonSetCenterConception_Click(object sender, System.EventArgs e)
        {
            if (this.listViewChildNodes.SelectedItems.Count <= 0)
            {
                System.Windows.Forms.MessageBox.Show("请选择一个概念");
                return;
            }
            foreach (ListViewItem lvi in this.listViewChildNodes.Items) lvi.ImageIndex = -1;
            ListViewItem item = this.listViewChildNodes.SelectedItems[0];
            // The marks are already cleared when this check fails, so no row stays marked.
            if (item.SubItems[3].Tag == null)
            {
                System.Windows.Forms.MessageBox.Show("请设定中心节点的个概念");
                return;
            }
            // The text box takes the center row's conception value.
            this.textBoxConception.Text = ((Node)item.SubItems[3].Tag).Value;
            item.ImageIndex = 0;
        }

        /// <summary>
        /// Copies the role combo's text into sub-item 2 of the selected row; skipped while a row is
        /// being loaded.
        /// </summary>
        private void comboBoxRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InProgram) return;
            if (this.listViewChildNodes.SelectedItems.Count == 0) return;
            ListViewItem lvi = this.listViewChildNodes.SelectedItems[0];
            lvi.SubItems[2].Text = this.comboBoxRole.Text;
        }        
    }
}
