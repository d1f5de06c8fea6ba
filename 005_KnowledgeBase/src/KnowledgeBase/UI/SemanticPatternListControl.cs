/*
 * Shows semantic patterns as rows of a details-mode ListView, one row per pattern. Assigning
 * Patterns appends a row for each pattern, and rows already in the list are kept. Each row carries
 * its pattern in Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Telvenex.Mind;
using Telvenex.Mind.Pattern;

namespace KnowledgeBase.UI
{
    public class SemanticPatternListControl : ListView
    {
        private System.ComponentModel.IContainer components = null;

        public SemanticPatternListControl()
        {
            InitializeComponent();
        }

        private List<SemanticPattern> _patterns;
        /// <summary>
        /// 语义模式列表。
        /// </summary>
        public List<SemanticPattern> Patterns
        {
            get { return _patterns; }
            set {
                _patterns = value;
                // Assigning null only clears the field; rows already displayed stay.
                if (value != null)
                    ShowPatterns(value);
            }
        }

        /// <summary>
        /// 显示语义模式。
        /// </summary>
        private void ShowPatterns(List<SemanticPattern> patterns)
        {
            for (int i = 0; i < patterns.Count; i++)
                ShowPattern(patterns[i],this);
        }

        /// <summary>
        /// 显示语义模式。
        /// </summary>
        private ListViewItem ShowPattern(SemanticPattern pattern,ListView listview)
        {
            // Subitems are added as Conception, Pattern, Type, InstanceNumber, Example,
            // Possibility. This follows the column order passed to AddRange, not the order in
            // which the column fields are declared.
            ListViewItem item = listview.Items.Add(pattern.PatternId.ToString());
            item.SubItems.Add(pattern.Conception);
            item.SubItems.Add(pattern.Pattern);
            item.SubItems.Add(pattern.Type.ToString());
            item.SubItems.Add(pattern.InstanceNumber.ToString());
            item.SubItems.Add(pattern.Example);
            // F8 always prints eight decimals, so 0.5 shows as 0.50000000.
            item.SubItems.Add(pattern.Possibility.ToString("F8"));
            // The item keeps a reference to its pattern, so the SemanticPattern can be recovered
            // from a selected row.
            item.Tag = pattern;
            return item;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is not assigned anywhere in this class, so only the base ListView
            // disposal runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnExamples;
        private System.Windows.Forms.ColumnHeader columnType;
        private System.Windows.Forms.ColumnHeader columnProbability;
        private System.Windows.Forms.ColumnHeader columnInstances;

        /// <summary>
        /// The column order is fixed by the AddRange call below; ShowPattern's subitems must follow
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnType = new System.Windows.Forms.ColumnHeader();
            this.columnExamples = new System.Windows.Forms.ColumnHeader();
            this.columnProbability = new System.Windows.Forms.ColumnHeader();
            this.columnInstances = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();

            this.columnHeader1.Text = "PatternId";
            this.columnHeader1.Width = 50;
            this.columnHeader2.Text = "Conception";
            this.columnHeader2.Width = 80;
            this.columnHeader3.Text = "Pattern";
            this.columnHeader3.Width = 216;

            this.columnType.Text = "Type";
            this.columnType.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnType.Width = 80;

            this.columnExamples.Text = "Example";
            this.columnExamples.Width = 150;

            this.columnProbability.Text = "Possibility";
            this.columnProbability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnProbability.Width = 80;

            this.columnInstances.Text = "Instances";
            this.columnInstances.Width = 50;

            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnType,
            this.columnInstances,
            this.columnExamples,
            this.columnProbability});
            this.FullRowSelect = true;
            this.GridLines = true;
            this.View = System.Windows.Forms.View.Details;

            this.ResumeLayout(false);
        }
        #endregion
    }
}
