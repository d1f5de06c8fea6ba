/*
 * Shows one dialogue session's exchanges in a text box: the ones already logged when it opens,
 * then each new one as the session raises IOEvent, passed to the window's thread; the handler is
 * removed when the window closes.
 */
using System.Windows.Forms;
using Pyramid.Brain;

namespace Semantics.Brain
{
	/// <summary>
	/// A dialogue session's exchanges, the past ones and then each new one as it happens.
	/// </summary>
	public class DialogueSessionWindow : Form
	{
		private DialogueSession Session;
		private SessionMonitor sessionMonitor = new SessionMonitor();

		public DialogueSessionWindow(DialogueSession session)
		{
			Session = session;
			Text = "会话 " + session.CorrespondentId;
			ClientSize = new System.Drawing.Size(420, 300);
			sessionMonitor.Name = "sessionMonitor";
			sessionMonitor.Multiline = true;
			sessionMonitor.Dock = DockStyle.Fill;
			Controls.Add(sessionMonitor);
			// The logged exchanges are shown first, in list order, before the window subscribes
			// for new ones.
			foreach (DialogueSession.IOEventArgs io in session.IOEventsList)
				Show(io);
			session.IOEvent += new DialogueSession.IOEventHandler(Session_IOEvent);
			FormClosed += new FormClosedEventHandler(DialogueSessionWindow_FormClosed);
		}

		private void DialogueSessionWindow_FormClosed(object sender, FormClosedEventArgs e)
		{
			// A new delegate with the same target and method removes the one added in the
			// constructor.
			Session.IOEvent -= new DialogueSession.IOEventHandler(Session_IOEvent);
		}

		private delegate void ShowEventHandler(DialogueSession.IOEventArgs io);

		private void Session_IOEvent(DialogueSession sender, DialogueSession.IOEventArgs e)
		{
			// the session raises it on the thread of the input
			Invoke(new ShowEventHandler(Show), e);
		}

		private void Show(DialogueSession.IOEventArgs io)
		{
			sessionMonitor.Attach(io.IOParam.QId + " 问: " + io.IOParam.QuestionText + "\r\n答: " + io.IOParam.Answer + "\r\n");
		}
	}
}
