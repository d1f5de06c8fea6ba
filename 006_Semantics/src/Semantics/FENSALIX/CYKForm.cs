/*
 * Shows a grid of text boxes, one per cell (i, j) with j ≥ i of a CCTree, so only the upper
 * triangle is filled. Each box displays its cell's text and keeps the cell in its Tag.
 * Double-clicking a box opens a PositionDialog for that cell. On resize, the boxes are found again
 * by their order in Controls and re-laid out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Semantics.Base;

namespace Semantics.FENSALIX
{
	/// <summary>
	/// CYKForm 的摘要说明。
	/// </summary>
	public class CYKForm : System.Windows.Forms.Form
	{
		private Pyramid.FENSALIX.CCTree CCTree;
		#region
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CYKForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 700);
			Name = "CYKForm";
			Text = "CYKForm";
			SizeChanged += new System.EventHandler(this.CYKForm_SizeChanged);
			Load += new System.EventHandler(CYKForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
		private System.ComponentModel.IContainer components = null;
		public CYKForm(Pyramid.FENSALIX.CCTree ccTree)
		{
			this.CCTree = ccTree;
			InitializeComponent();
		}
		private void CYKForm_Load(object sender, EventArgs e)
		{
			int dimension = this.CCTree.Dimension;
			// Each cell gets an equal share of the form's height and width, one row and one column
			// per dimension.
			int height = this.Height / dimension;
			int width = this.Width / dimension;

			for(int i= 0 ;i < dimension; i++)
			{
				// Starting j at i leaves the lower-left triangle empty.
				for(int j = i; j < dimension; j++)
				{
					TextBox tb = new TextBox();
					tb.Width = width;
					tb.Height = height;
					tb.Left = j * width;
					tb.Top = i * height;
					tb.Multiline = true;
					tb.ScrollBars = System.Windows.Forms.ScrollBars.Both;
					this.Controls.Add(tb);
					tb.Text = this.CCTree[i, j].ToString();
					// The Tag holds the cell itself so the double-click handler can reach it.
					tb.Tag = this.CCTree[i, j];
					tb.DoubleClick += new System.EventHandler(this.position_DoubleClick);
				}
			}
		}

		private void position_DoubleClick(object sender, EventArgs e)
		{
			Position po =  (Position)(((TextBox)sender).Tag);
			PositionDialog CP = new PositionDialog(po);
			CP.Show(this);
		}
		private void CYKForm_SizeChanged(object sender, EventArgs e)
		{
			// A scaled layout while the form is built comes before Load made the cell boxes.
			if (this.Controls.Count == 0)
				return;
			int dimension = this.CCTree.Dimension;
			int height = this.Height / dimension;
			int width = this.Width / dimension;

			for(int i= 0 ;i < dimension; i++)
			{
				for(int j = i; j < dimension; j++)
				{
					// Rows were added in order, with row i holding dimension - i boxes, so row i
					// starts at i(2·dimension - i + 1)/2. For dimension 3, row 1 starts at index 3
					// and row 2 at index 5.
					int index = (dimension + (dimension - i + 1))*i / 2 + (j - i);
					Control c = this.Controls[index];
					c.Width = width;
					c.Height = height;
					c.Left = j * width;
					c.Top = i * height;
				}
			}
		}
	}
}
