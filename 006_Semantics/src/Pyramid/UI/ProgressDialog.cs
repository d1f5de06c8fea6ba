using System;
using System.Threading;
using System.Windows.Forms;

namespace Pyramid.UI
{
	/// <summary>
	/// Runs a worker thread once it is shown, and shows its progress (steps of count) until the
	/// thread reports its end. The worker's events arrive on its own thread and are passed to the
	/// dialog's thread.
	/// </summary>
	public class ProgressDialog : Form
	{
		public delegate void ProgressEventHandler(int index, string text);
		/// <summary>
		/// True goes on with the next item, false stops the run.
		/// </summary>
		public delegate bool InterThreadExceptionHandler(Exception exception);
		public delegate void ThreadEndEventHandler();

		private Thread WorkerThread;
		private object Parameter;
		private Label label = new Label();
		private ProgressBar progressBar = new ProgressBar();

		public ProgressDialog(string title, int count, int step, Thread workerthread, object parameter)
		{
			Text = title;
			WorkerThread = workerthread;
			Parameter = parameter;
			ClientSize = new System.Drawing.Size(400, 60);
			label.Dock = DockStyle.Top;
			progressBar.Dock = DockStyle.Bottom;
			progressBar.Maximum = count;
			progressBar.Step = step;
			Controls.Add(label);
			Controls.Add(progressBar);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			WorkerThread.IsBackground = true;
			WorkerThread.Start(Parameter);
		}

		public void Progress(int index, string text)
		{
			Invoke(new ProgressEventHandler(ShowProgress), index, text);
		}

		private void ShowProgress(int index, string text)
		{
			label.Text = text;
			progressBar.Value = Math.Min(index, progressBar.Maximum);
		}

		public bool OnException(Exception exception)
		{
			return (bool)Invoke(new InterThreadExceptionHandler(AskToGoOn), exception);
		}

		private bool AskToGoOn(Exception exception)
		{
			return MessageBox.Show(this, exception.Message + "\r\n继续?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes;
		}

		public void OnThreadEnd()
		{
			BeginInvoke(new MethodInvoker(Close));
		}
	}
}
