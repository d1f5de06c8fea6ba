/*
 * Dialog that lets the user combine a list of child semantic nodes into one composite node. For
 * each child the user picks a role label and a role conception, and, depending on the pattern
 * type, either a center row or a composite conception. Load adds one list row per child in
 * collection order, so row i and child i refer to the same node, and CreatePattern and
 * buttonOK_Click rely on that match. Selecting a row loads its values into the editors under the
 * list, and those editors write back into the selected row's sub-items, with InProgram muting the
 * write-back while code sets them. OK checks every row, builds, stores and enrolls a
 * SemanticPattern, then asks a Combinator for the composite node, which the caller reads from
 * CompositeNode after a DialogResult of OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using KnowledgeBase;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.TELRARA
{
    public class CompositeSemanticNodeDlg : Form
    {
        private System.Windows.Forms.ListView listViewChildNodes;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnPriority;
        private System.Windows.Forms.TextBox textBoxChildNode;
        private System.Windows.Forms.ComboBox comboBoxChildConception;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonExtension;
        private System.Windows.Forms.RadioButton radioButtonComposite;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxConception;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonSetCenterConception;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButtonCollective;
        private System.Windows.Forms.ComboBox comboBoxRole;
        private System.Windows.Forms.RadioButton radioButtonRelational;
        /// <summary>
        /// Children to be combined, held by reference as passed in; the list rows mirror it index
        /// for index.
        /// </summary>
        private Telvenex.Mind.SemanticNodeCollection ChildSemanticNodes;

        /// <summary>
        /// Set to true around code that changes a combo box selection, so the SelectedIndexChanged
        /// handlers do not copy that change into the selected row.
        /// </summary>
        private bool InProgram = false;

        public CompositeSemanticNodeDlg(Telvenex.Mind.SemanticNodeCollection childSemanticNode)
        {
            ChildSemanticNodes = childSemanticNode;
            InitializeComponent();
        }

        IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the single image in imageList1 (index 0) is the marker that flags the
        /// center row, and the relational radio button shares the extension radio's CheckedChanged
        /// handler.
        /// </summary>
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

        /// <summary>
        /// Stores the chosen conception node in the selected row's RoleNode sub-item, both as
        /// display text and as Tag; the Tag is what OK and CreatePattern read later.
        /// </summary>
        private void comboBoxChildConception_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InProgram)
                return;

            if (listViewChildNodes.SelectedItems.Count == 0)
                return;

            Node node = (Node)comboBoxChildConception.SelectedItem;
            ListViewItem listViewItem = listViewChildNodes.SelectedItems[0];
            ListViewItem.ListViewSubItem listViewSubItem = listViewItem.SubItems[(int)ListViewColumn.RoleNode];
            listViewSubItem.Text = node.ToString();
            listViewSubItem.Tag = node;
        }

        /// <summary>
        /// Loads the selected row into the editors: child value, role label, and a conception list
        /// drawn from the child's grammar hierarchy, preselecting the node already stored in the
        /// row.
        /// </summary>
        private void listViewChildNodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewChildNodes.SelectedItems.Count == 0)
                return;

            ListViewItem listViewItem = listViewChildNodes.SelectedItems[0];
            SemanticNode node = (SemanticNode)listViewItem.SubItems[(int)ListViewColumn.SemanticNode].Tag;
            textBoxChildNode.Text = node.Value;
            // Clearing and re-setting the role combo would otherwise fire
            // comboBoxRole_SelectedIndexChanged and overwrite the row's role with an empty or
            // echoed value.
            InProgram = true;
            comboBoxRole.SelectedIndex = -1;
            comboBoxRole.Text = listViewItem.SubItems[(int)ListViewColumn.NodeRole].Text;
            InProgram = false;
            comboBoxChildConception.Items.Clear();

            IEnumerator<Node> enumNode = new NodeHieararchyEnumerator(node.GrammarNode);
            while (enumNode.MoveNext())
            {
                int index = comboBoxChildConception.Items.Add(enumNode.Current);
                // Matching uses == against the row's stored Tag, so the stored node must be one of
                // the enumerated instances for it to be preselected.
                if (enumNode.Current == listViewItem.SubItems[(int)ListViewColumn.RoleNode].Tag)
                {
                    InProgram = true;
                    comboBoxChildConception.SelectedIndex = index;
                    InProgram = false;
                }
            }

            // Only the first row also offers the entity hierarchy, and only the nodes the grammar
            // node does not already satisfy through Is, so no conception is listed twice.
            if (listViewItem.Index == 0 && node.EntityNode != null)
            {
                IEnumerator<Node> entityEnumNode = new NodeHieararchyEnumerator(node.EntityNode);
                while (entityEnumNode.MoveNext())
                {
                    if (!node.GrammarNode.Is(entityEnumNode.Current))
                    {
                        int index = comboBoxChildConception.Items.Add(entityEnumNode.Current);
                        if (entityEnumNode.Current == listViewItem.SubItems[(int)ListViewColumn.RoleNode].Tag)
                        {
                            InProgram = true;
                            comboBoxChildConception.SelectedIndex = index;
                            InProgram = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each row holds the index, the child's value with the child itself as Tag, then empty
        /// Role and RoleConception cells to be filled through the editors.
        /// </summary>
        private void CompositeSemanticNodeDlg_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < ChildSemanticNodes.Count; i++)
            {
                SemanticNode node = ChildSemanticNodes[i];
                ListViewItem listViewItem = listViewChildNodes.Items.Add(i.ToString());
                ListViewItem.ListViewSubItem nodeSubItem = listViewItem.SubItems.Add(node.Value);
                nodeSubItem.Tag = node;
                ListViewItem.ListViewSubItem roleSubItem = listViewItem.SubItems.Add("");
                ListViewItem.ListViewSubItem roleNodeSubItem = listViewItem.SubItems.Add("");
            }
        }

        /// <summary>
        /// Checks the input in order and stops at the first failure with a message, leaving the
        /// dialog open: a pattern type must be chosen, every row needs a role and a role
        /// conception, extension needs exactly one center row, and composite needs a conception
        /// picked through Select.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!radioButtonExtension.Checked && !radioButtonComposite.Checked && 
                !radioButtonCollective.Checked && !radioButtonRelational.Checked)
            {
                MessageBox.Show("请设置组合吸收类型");
                return;
            }

            // Trimming writes the cleaned text back into the box, so later checks and
            // CreatePattern see the trimmed value.
            if (radioButtonComposite.Checked)
            {
                textBoxConception.Text = textBoxConception.Text.Trim();
                if (textBoxConception.Text.Length == 0)
                {
                    MessageBox.Show("请设置组合节点的概念类型");
                    return;
                }
            }

            ArrayList conceptions = new ArrayList();
            NodeList roles = new NodeList();
            int centerCount = 0;

            // Example: three rows all filled, with the second marked as center, give three roles,
            // three conceptions and centerCount 1, which passes the extension check.
            for (int i = 0; i < listViewChildNodes.Items.Count; i++)
            {
                if (listViewChildNodes.Items[i].SubItems[(int)ListViewColumn.NodeRole].Text.Length == 0)
                {
                    MessageBox.Show("请设置语义节点的角色");
                    return;
                }

                if (listViewChildNodes.Items[i].SubItems[(int)ListViewColumn.RoleNode].Tag == null)
                {
                    MessageBox.Show("请选择语义节点的语义类型");
                    return;
                }

                roles.Add((Node)listViewChildNodes.Items[i].SubItems[(int)ListViewColumn.RoleNode].Tag);

                // ImageIndex 0 is the center marker set by buttonSetCenterConception_Click.
                if (listViewChildNodes.Items[i].ImageIndex == 0)
                    centerCount++;

                // Row i is paired with child i here, which holds because rows were added in
                // collection order.
                conceptions.Add(ChildSemanticNodes[i].Conception);
            }

            if (radioButtonExtension.Checked && centerCount != 1)
            {
                MessageBox.Show("请设置中心概念节点");
                return;
            }

            if (radioButtonComposite.Checked)
            {
                textBoxConception.Text = textBoxConception.Text.Trim();
                // A non-empty Tag means the conception came from the ontology picker; text typed
                // by hand leaves Tag null and is refused.
                if (textBoxConception.Text.Length == 0 || textBoxConception.Tag == null)
                {
                    MessageBox.Show("请设置组合概念类型");
                    return;
                }
            }

            // CreatePattern already inserts and enrolls the pattern, so if MakeSemanticNode throws
            // below, the pattern stays stored while the dialog stays open.
            SemanticPattern pattern = CreatePattern();
            Combinator combinator = new Combinator(KnowledgeBase.Reference.KnowledgeSet);
            try
            {
                CompositeNode = combinator.MakeSemanticNode(pattern, ChildSemanticNodes,
                                              (Conception[])conceptions.ToArray(typeof(Conception)), roles);
            }
            catch (Exception ex)
            {
                // Any failure from the combinator is shown in full and the dialog stays open for
                // correction.
                MessageBox.Show(ex.ToString());
                return;
            }

            // Setting DialogResult before Close tells ShowDialog callers to read CompositeNode.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Builds one SemanticRole per child from its row, sets the pattern type from the checked
        /// radio button, then stores the pattern to obtain its id and enrolls it in a knowledge set
        /// looked up by a fixed name.
        /// </summary>
        SemanticPattern CreatePattern()
        {
            SemanticPattern pattern = new SemanticPattern();
            System.Collections.Generic.List<SemanticRole> roles = new System.Collections.Generic.List<SemanticRole>();
            for (int i = 0; i < ChildSemanticNodes.Count; i++)
            {
                SemanticRole role = new SemanticRole();
                role.Node = (Node)listViewChildNodes.Items[i].SubItems[(int)ListViewColumn.RoleNode].Tag;
                // The role's conception is the Value of the node chosen for the row, so every row
                // must have a RoleNode Tag, which buttonOK_Click checks first.
                role.Conception = role.Node.Value;

                role.Attribute = listViewChildNodes.Items[i].SubItems[(int)ListViewColumn.NodeRole].Text;
                // Only the "[概念]" and "[SF]" labels map to a role type; any other label leaves
                // RoleType at whatever SemanticRole sets by default.
                switch (role.Attribute)
                {
                    case "[概念]":
                        role.RoleType = SemanticRole.SemanticRoleType.Conception;
                        break;
                    case "[SF]":
                        role.RoleType = SemanticRole.SemanticRoleType.SyntagmaticFunction;
                        break;
                }

                roles.Add(role);

                // At most one row carries the marker, because setting a center clears all others
                // first; with none, CoreRole is left as SemanticPattern sets it.
                if (listViewChildNodes.Items[i].ImageIndex == 0)
                    pattern.CoreRole = i;
            }

            pattern.Roles = roles.ToArray();
            if (radioButtonExtension.Checked)
            {
                // Extension patterns take their conception from the center role, so the pattern
                // itself gets the generic label and no node.
                pattern.Conception = "[概念]";
                pattern.ConceptionNode = null;
                pattern.Type = SemanticPattern.PatternType.CenterConception;
            }
            else if (radioButtonComposite.Checked)
            {
                pattern.Type = SemanticPattern.PatternType.FrameperSonality;
                pattern.ConceptionNode = (Node)textBoxConception.Tag;
                pattern.Conception = pattern.ConceptionNode.Value;
            }
            else if (radioButtonCollective.Checked)
            {
                pattern.Type = SemanticPattern.PatternType.Collective;
                // The collective radio handler has already put "[集合]" in the box, so that label
                // becomes the pattern's conception.
                pattern.Conception = textBoxConception.Text;
            }
            else if(radioButtonRelational.Checked)
            {
                pattern.Type = SemanticPattern.PatternType.Aggregate;
                pattern.Conception = "[关系]";
            }
            // Rebuilt only after type, roles and conception are all set, so the pattern string
            // reflects the final values.
            pattern.RebuildPatternString();

            Telvenex.Mind.Pattern.SemanticPatternSet patternSet = KnowledgeBase.Reference.GetKnowledgeSet("订餐小秘书").PatternSet;
            pattern.PatternLevel = patternSet.PatternType;
            // The store returns the new pattern's id, which is set on the pattern before
            // enrollment.
            int patternId = new CoSemanticPattern().InsertPattern(pattern);
            pattern.PatternId = patternId;
            patternSet.EnrollPattern(pattern);

            return pattern;
        }

        /// <summary>
        /// Starts as an empty node, so a caller reading it after Cancel or a failed combine gets an
        /// empty node rather than null.
        /// </summary>
        public SemanticNode CompositeNode = new SemanticNode();

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Composite patterns need a conception picked through Select, and no center row.
        /// </summary>
        private void radioButtonComposite_CheckedChanged(object sender, EventArgs e)
        {
            textBoxConception.Enabled = true;
            buttonSelect.Enabled = true;
            buttonSetCenterConception.Enabled = false;
        }

        /// <summary>
        /// Used by both the extension and relational radio buttons: the center row is set through
        /// the button, and the conception box is only filled from it.
        /// </summary>
        private void radioButtonExtension_CheckedChanged(object sender, EventArgs e)
        {
            textBoxConception.Enabled = false;
            buttonSelect.Enabled = false;
            buttonSetCenterConception.Enabled = true;
        }

        /// <summary>
        /// Collective patterns use a fixed conception label and neither picker.
        /// </summary>
        private void radioButtonCollective_CheckedChanged(object sender, EventArgs e)
        {
            textBoxConception.Enabled = false;
            textBoxConception.Text = "[集合]";

            buttonSelect.Enabled = false;
            buttonSetCenterConception.Enabled = false;
        }

        /// <summary>
        /// Opens the ontology picker starting from the current choice (null on first use) and keeps
        /// the result only when it is a different non-null node; any error is shown to the user.
        /// </summary>
        private void buttonSelect_Click(object sender, EventArgs e)
        {
            try
            {
                IHierarchy ontologyDictionary = new KnowledgeBase.ConceptionLattice.Ontology();
                Node oldNode = (Node)textBoxConception.Tag;
                Node node = ontologyDictionary.ChooseConception(oldNode);
                if (node != null && node != oldNode)
                {
                    // The box shows the node formatted with "H", while the node itself is kept in
                    // Tag for CreatePattern.
                    this.textBoxConception.Text = node.ToString("H");
                    textBoxConception.Tag = node;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Marks the selected row as the single center row and shows its role conception in the
        /// conception box.
        /// </summary>
        private void buttonSetCenterConception_Click(object sender, EventArgs e)
        {
            if (listViewChildNodes.SelectedItems.Count <= 0)
            {
                MessageBox.Show("请选择一个概念");
                return;
            }

            // All markers are cleared before the Tag check below, so a refused row still leaves no
            // center set.
            foreach (ListViewItem item in listViewChildNodes.Items)
                item.ImageIndex = -1;

            ListViewItem listViewItem = listViewChildNodes.SelectedItems[0];
            if (listViewItem.SubItems[(int)ListViewColumn.RoleNode].Tag == null)
            {
                MessageBox.Show("请设定中心节点的个概念");
                return;
            }

            textBoxConception.Text = ((Node)listViewItem.SubItems[(int)ListViewColumn.RoleNode].Tag).Value;
            listViewItem.ImageIndex = 0;
        }

        /// <summary>
        /// Sub-item positions within each row; NodeRole and RoleNode continue the numbering as 2
        /// and 3.
        /// </summary>
        enum ListViewColumn
        {
            Index = 0,
            SemanticNode = 1,
            NodeRole,
            RoleNode
        }

        /// <summary>
        /// Copies the chosen role label into the selected row's Role cell, unless code is setting
        /// the combo during row loading.
        /// </summary>
        private void comboBoxRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InProgram)
                return;

            if (listViewChildNodes.SelectedItems.Count == 0)
                return;

            ListViewItem listViewItem = listViewChildNodes.SelectedItems[0];
            listViewItem.SubItems[(int)ListViewColumn.NodeRole].Text = comboBoxRole.Text;
        }
    }
}
