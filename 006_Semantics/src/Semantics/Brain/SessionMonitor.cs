namespace Semantics.Brain
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class SessionMonitor : System.Windows.Forms.TextBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SessionMonitor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Moving the caret to the end with an empty selection makes Paste append rather than
		/// replace selected text.
		/// </summary>
		public void Attach(string text)
		{
			this.SelectionStart = this.Text.Length;
			this.SelectionLength = 0;
			this.Paste(text);
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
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
