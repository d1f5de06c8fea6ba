/*
 * A text box used as a session log. Attach appends text at the end through the clipboard-free
 * Paste(string) call rather than by reassigning Text. Dispose releases the designer component
 * container before the base text box is disposed.
 */
namespace Pyramid.Brain
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Pyramid;
    using Telvenex.Mind;
    using Telvenex.Mind.Pattern;

	/// <summary>
	/// 会话记录框
	/// </summary>
	public class SessionMonitor : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SessionMonitor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 在文本末尾追加内容
        /// </summary>
        public void Attach(string text)
        {
            // Collapsing the selection at the end makes Paste insert there instead of replacing
            // whatever text the user had selected.
            this.SelectionStart = this.Text.Length;
            this.SelectionLength = 0;
            this.Paste(text);
        }

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SessionMonitor
			// 
			this.Name = "SessionMonitor";
			this.Size = new System.Drawing.Size(277, 253);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
