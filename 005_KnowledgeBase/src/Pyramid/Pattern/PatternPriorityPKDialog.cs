/*
 * A Windows Forms dialog lists the given semantic patterns and lets the user mark one as taking
 * priority over all the others. Load adds one row per pattern and keeps the pattern in the row's
 * Tag. The set-prior click reads the selected row's pattern, writes one (selected, other) pair
 * through SetPrior for every other row, shows the chosen pattern in the read-only box and moves
 * its row to the top. The list must be given to the constructor, because Load reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Telvenex.Mind;

namespace Pyramid.Pattern
{
    public class PatternPriorityPKDialog : Form
    {
        private List<SemanticPattern> Patterns;
        private Telvenex.Mind.DataAccess.CoBase coBase = new Telvenex.Mind.DataAccess.CoBase();
        private Button buttonSetPrior;
        private Button buttonClose;
        private IContainer components;
        private ImageList imageList1;
        private ListView listViewPatterns;
        private ColumnHeader columnHeader1;
        private TextBox textBox1;
        private Label label1;
        private Label label2;

        public PatternPriorityPKDialog(List<SemanticPattern> patterns)
        {
            this.InitializeComponent();
            this.Patterns = patterns;
        }


        private void PatternPriorityPKDialog_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < this.Patterns.Count; i++)
            {
                SemanticPattern pattern = this.Patterns[i];
                // The row text comes from ToString, and the Tag keeps the pattern so the click
                // handler can cast it back.
                ListViewItem lvItem = this.listViewPatterns.Items.Add(pattern.ToString());
                lvItem.Tag = pattern;
            }
        }

        private void buttonSetPrior_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so this check mainly catches the case where no row is selected.
            if (this.listViewPatterns.SelectedIndices.Count != 1)
            {
                MessageBox.Show("请选择一个语义模式");
                return;
            }

            try
            {
                ListViewItem lvi = this.listViewPatterns.SelectedItems[0];
                SemanticPattern priorPattern = (SemanticPattern)lvi.Tag;
                int num = 0;
                // For example, with three rows and row 1 selected, this loop writes the pairs (p1,
                // p0) and (p1, p2) and sets image 0 on rows 0 and 2.
                while (num < this.listViewPatterns.Items.Count)
                {
                    if (num == lvi.Index)
                    {
                    }
                    else
                    {
                        this.listViewPatterns.Items[num].ImageIndex = 0;
                        SemanticPattern pattern2 = (SemanticPattern)this.listViewPatterns.Items[num].Tag;
                        this.SetPrior(priorPattern.PatternId, pattern2.PatternId);
                    }
                    num++;
                }
                this.textBox1.Text = priorPattern.ToString();
                lvi.ImageIndex = 1;
                // The row is moved only after the loop, so the loop walks the rows in their shown
                // order with a fixed selected index.
                if (lvi.Index != 0)
                {
                    this.listViewPatterns.Items.Remove(lvi);
                    this.listViewPatterns.Items.Insert(0, lvi);
                }
            }
            catch (Exception exception)
            {
                // Pairs and image changes made before the exception are not undone.
                MessageBox.Show(exception.ToString());
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void SetPrior(int priorPatternId, int lowerPatternId)
        {
            // The pair is enrolled in the loaded set's patterns before its row is inserted. If
            // either call throws, the loop stops and the pairs already written stay.
            KnowledgeBase.Reference.KnowledgeSet.PatternSet.EnrollPKPair(priorPatternId, lowerPatternId);
            // The two ids are joined in the same order as the columns PatternHigh, PatternLow.
            this.coBase.InsertRow("SemanticPatternPK", "PatternHigh, PatternLow", priorPatternId + "," + lowerPatternId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Image 0 marks a lower row and image 1 marks the priority row. This method also wires the
        /// click and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PatternPriorityPKDialog));
            this.buttonSetPrior = new Button();
            this.buttonClose = new Button();
            this.imageList1 = new ImageList(this.components);
            this.listViewPatterns = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.textBox1 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            base.SuspendLayout();
            this.buttonSetPrior.Location = new System.Drawing.Point(420, 0x57);
            this.buttonSetPrior.Name = "buttonSetPrior";
            this.buttonSetPrior.Size = new System.Drawing.Size(0x4b, 0x17);
            this.buttonSetPrior.TabIndex = 0;
            this.buttonSetPrior.Text = "设为优先";
            this.buttonSetPrior.UseVisualStyleBackColor = true;
            this.buttonSetPrior.Click += new EventHandler(this.buttonSetPrior_Click);
            this.buttonClose.Location = new System.Drawing.Point(420, 0x10b);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(0x4b, 0x17);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "关闭";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ARW07DN.ICO");
            this.imageList1.Images.SetKeyName(1, "ARW07UP.ICO");
            this.listViewPatterns.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            this.listViewPatterns.GridLines = true;
            this.listViewPatterns.Location = new System.Drawing.Point(12, 0x42);
            this.listViewPatterns.MultiSelect = false;
            this.listViewPatterns.Name = "listViewPatterns";
            this.listViewPatterns.Size = new System.Drawing.Size(0x192, 0xb9);
            this.listViewPatterns.SmallImageList = this.imageList1;
            this.listViewPatterns.TabIndex = 1;
            this.listViewPatterns.UseCompatibleStateImageBehavior = false;
            this.listViewPatterns.View = View.Details;
            this.columnHeader1.Text = "Pattern";
            this.columnHeader1.Width = 370;
            this.textBox1.Location = new System.Drawing.Point(12, 0x1a);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(0x192, 0x15);
            this.textBox1.TabIndex = 2;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 0x34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x65, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "待比较的语义模式";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x4d, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "优先语义模式";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0x1fb, 0x13c);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.listViewPatterns);
            base.Controls.Add(this.buttonClose);
            base.Controls.Add(this.buttonSetPrior);
            base.Name = "PatternPriorityPKDialog";
            this.Text = "PatternPriorityPKDialog";
            base.Load += new EventHandler(this.PatternPriorityPKDialog_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
