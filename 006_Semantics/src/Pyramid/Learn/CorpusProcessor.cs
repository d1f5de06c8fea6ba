/*
 * Runs semantic calibration of sentence nodes against a knowledge set, either one sentence at a
 * time with optional result windows or over a whole enumerator on a worker thread. Calibrate works
 * on a position-reset copy, requires every leaf to carry a sense, and lets a Caliberator calibrate
 * it. Warnings go to a message box on the owner form; in cross-thread mode they are first
 * marshalled through the form's Invoke. CaliberateMultiple hands a worker thread and the
 * enumerator to a modal progress dialog, and the class's three events connect that thread to the
 * dialog until it closes.
 */
using System;
using System.Collections.Generic;
using KnowledgeBase;
using System.Windows.Forms;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Pyramid.TELRARA;
using Pyramid.Omni;
using System.Threading;
using Pyramid.UI;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Learn
{
	internal class CorpusProcessor
	{
		KnowledgeSet KnowledgeSet;
		Form OnwerForm;
		public CorpusProcessor(KnowledgeSet knowledgeset, Form form)
		{
			KnowledgeSet = knowledgeset;
			OnwerForm = form;
		}
		/// <summary>
		/// Builds the node that calibration works on: a Copy of the sentence node with
		/// SetAbsolutePos(0) applied, used by both Calibrate and the batch thread.
		/// </summary>
		SemanticNode MakeCaliber(SemanticNode original)
		{
			SemanticNode caliber = original.Copy();
			caliber.SetAbsolutePos(0);
			return caliber;
		}
		public Caliberator Calibrate(SemanticNode original, bool showResult, bool corssthread)
		{
			SemanticNode caliber = MakeCaliber(original);
			List<SemanticNode> leafs = caliber.GetLeafNodes();
			// Every leaf must have a non-null Ego before calibration starts; the first leaf
			// without one aborts with an exception naming it.
			for(int i = 0; i < leafs.Count; i++)
			{
				SemanticNode leaf = leafs[i];
				if(leaf.Ego == null)
					throw new Exception("Leaf word node '" + leaf + "' has no sense!");
			}
			Caliberator caliberator = new Caliberator(KnowledgeSet);
			caliberator.SentenceId = original.SentenceId;
			// In cross-thread mode the direct handler is stored in a field and the subscribed
			// handler forwards to it through the owner form's Invoke, so the message box runs on
			// the form's thread.
			if(corssthread)
			{
				caliberatorCrossThread_WarnEventHandler = new MindObject.WarningEventHandler(caliberator_WarnEvent);
				caliberator.WarnEvent+=new MindObject.WarningEventHandler(caliberatorCrossThread_WarnEvent);
			}
			else
				caliberator.WarnEvent+=new MindObject.WarningEventHandler(caliberator_WarnEvent);
			TELRARATree parsedTree = caliberator.SemanticCalibrate(caliber);
			if(showResult)
			{
				TELRARATree caliberTree = caliberator.MakeCaliberMatrix(caliber);
				TELRARAForm caliberTreeForm = new TELRARAForm(caliberTree);
				caliberTreeForm.Text = "Caliber Lattice";
				TELRARAForm parsedTreeForm = new TELRARAForm(parsedTree);
				parsedTreeForm.Text = "Parsed Lattice";
				caliberTreeForm.Show(OnwerForm);
				parsedTreeForm.Show(OnwerForm);
			}
			return caliberator;
		}
		/// <summary>
		/// Set by Calibrate in cross-thread mode and overwritten on each such call; the forwarding
		/// handler invokes it on the UI thread.
		/// </summary>
		MindObject.WarningEventHandler caliberatorCrossThread_WarnEventHandler;
		private void caliberatorCrossThread_WarnEvent(MindObject sender, MindObject.Warning warning)
		{
			OnwerForm.Invoke(caliberatorCrossThread_WarnEventHandler, sender, warning);
		}
		/// <summary>
		/// Stores the user's button choice on the warning as its Decision and sets Cancel; the
		/// warning must be an EDConflictWarning or the cast throws.
		/// </summary>
		private void caliberator_WarnEvent(MindObject sender, MindObject.Warning warning)
		{
			((SemanticPatternSet.EDConflictWarning)warning).Decision = MessageBox.Show(OnwerForm, warning.Message + "\r\n'确定'继续, '取消'终止", "Calibarator Warning", MessageBoxButtons.AbortRetryIgnore);
			warning.Cancel = true;
		}
		/// <summary>
		/// Calibrates the node as given, without making a caliber copy; an exception is shown in a
		/// message box and the caliber tree window is opened anyway.
		/// </summary>
		public Caliberator CalibrateSingle(SemanticNode original)
		{
			TELRARATree parsedTree = null;
			Caliberator caliberator = new Caliberator(KnowledgeSet);
			try
			{
				caliberator.SemanticCalibrate(original);
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(OnwerForm, ex.ToString());
			}
			TELRARAForm caliberTreeForm = new TELRARAForm(caliberator.CaliberTree, -1);
			caliberTreeForm.Text = "Caliber Tree";
			caliberTreeForm.Show();
			if(parsedTree != null)
			{
				TELRARAForm parsedTreeForm = new TELRARAForm(parsedTree, -1);
				parsedTreeForm.Text = "Parsed Tree";
				parsedTreeForm.Show();
			}
			return caliberator;
		}
		/// <summary>
		/// Blocks until the progress dialog closes; the events are then cleared so a later batch
		/// does not also report to this dialog.
		/// </summary>
		public void CaliberateMultiple(IEnumerator<SemanticNode> enumerator, int count)
		{
			ParameterizedThreadStart pts = new ParameterizedThreadStart( CaliberateMultipleThread);
			Thread workerThread = new Thread(pts);
			ProgressDialog progressDialog = new ProgressDialog("Calibrate Treebank", count, 1, workerThread, enumerator);
			ProgressEvent += new ProgressDialog.ProgressEventHandler(progressDialog.Progress);
			ThreadExceptionEvent += new ProgressDialog.InterThreadExceptionHandler(progressDialog.OnException);
			ThreadEndEvent += new ProgressDialog.ThreadEndEventHandler(progressDialog.OnThreadEnd);
			progressDialog.ShowDialog();
			ProgressEvent = null;
			ThreadExceptionEvent = null;
			ThreadEndEvent = null;
		}

		public event ProgressDialog.InterThreadExceptionHandler ThreadExceptionEvent;
		public event ProgressDialog.ProgressEventHandler ProgressEvent;
		public event ProgressDialog.ThreadEndEventHandler ThreadEndEvent;

		/// <summary>
		/// param must be the enumerator passed to the dialog. Progress is reported before the index
		/// is incremented, so the first sentence reports 0. Each sentence is parsed with the
		/// PCSGPlus grammar into a tree that trains a new caliberator.
		/// </summary>
		private void CaliberateMultipleThread(object param)
		{
			System.Threading.Thread.Sleep(200);
			IEnumerator<SemanticNode> enumerator = (IEnumerator<SemanticNode>)param;
			int i = 0;
			while(enumerator.MoveNext())
			{
				try
				{
					ProgressEvent(i, enumerator.Current.SentenceId + ":" + enumerator.Current.Value);
					++i;
					SemanticNode original = enumerator.Current;
					SemanticNode caliber = MakeCaliber(original);
					TELRARATree parsedTree = new OmniController(KnowledgeSet, EnumGrammarType.PCSGPlus).MakeTELRARATree(caliber, false);
					Caliberator caliberator = new Caliberator(KnowledgeSet);
					caliberator.SentenceId = original.SentenceId;
					caliberator.Train(caliber.SentenceId, caliber, parsedTree);
				}
				catch(ArgumentOutOfRangeException ex)
				{
					string errorMsg = ex.Message;
				}
				catch(Exception ex)
				{
					// A handler returning true moves on to the next sentence; false ends the loop,
					// and ThreadEndEvent still fires once afterwards.
					bool ignore = ThreadExceptionEvent(ex);
					if(!ignore)
					{
						break;
					}
				}
			}
			ThreadEndEvent();
		}

	}
}
