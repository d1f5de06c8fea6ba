/*
 * Calibrates semantic node trees against a knowledge set with Caliberator, one tree at a time or a
 * whole treebank on a worker thread. Calibrate works on a copy and checks that every leaf has a
 * class. It routes the caliberator's warnings to a message box owned by OnwerForm, through Invoke
 * when asked to, and can show the resulting lattices. CaliberateMultiple hands a worker thread and
 * the sentence enumerator to a modal ProgressDialog and wires this object's three events to the
 * dialog. The thread trains a Caliberator per sentence and reports progress, errors and completion
 * through those events. The events are cleared once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using Telvenex.Mind.Knowledge;
using Telvenex.Mind.Pattern.SemanticPatternSet;
using Telvenex.Mind.Pattern.ClassIndependent;

using Semantics.UI;
using Semantics.Base;
using Semantics.Omni;
using Semantics.Knowledge;
using Semantics.TELRARA;

namespace Semantics.Learn
{
    class CorpusProcessor
    {
        KnowledgeBase.KnowledgeSet KnowledgeSet;
        Form OnwerForm;

        public event ProgressDialog.InterThreadExceptionHandler ThreadExceptionEvent;
        public event ProgressDialog.ProgressEventHandler ProgressEvent;
        public event ProgressDialog.ThreadEndEventHandler ThreadEndEvent;

        public CorpusProcessor(KnowledgeBase.KnowledgeSet knowledgeset, Form form)
        {
            KnowledgeSet = knowledgeset;
            OnwerForm = form;
        }

        SemanticNode MakeCaliber(SemanticNode original)
        {
            // Calibration runs on the result of Copy, and SetAbsolutePos(0) is applied to that
            // rather than to original.
            SemanticNode caliber = original.Copy();
 
            caliber.SetAbsolutePos(0);
            return caliber;
        }

        /// <summary>
        /// calibrate a semantic node tree
        /// </summary>
        public Caliberator Calibrate(SemanticNode original,bool showResult,bool corssthread)
        {
            SemanticNode node = MakeCaliber(original);
            List<SemanticNode> leaves = node.GetLeafNodes();
            // The first leaf whose Class is null stops calibration with an exception naming the
            // leaf.
            for (int i = 0; i < leaves.Count; i++)
            {
                SemanticNode leaf = leaves[i];
                if(((Semantics.Node)leaf).Class == null)
                    throw new Exception("Leaf word node '" + leaf + "' has no sense!");
            }
            
            Caliberator caliber = new Caliberator(KnowledgeSet);
            caliber.SentenceId = original.SentenceId;
            // Stores the real handler in the shared field and subscribes the relay, which runs it
            // through OnwerForm.Invoke. Invoke waits for the UI thread, so Decision is set before
            // the caliberator goes on. Each cross-thread call overwrites the field.
            if(corssthread)
            {
                caliberatorCrossThread_WarnEventHandler = new MindObject.WarningEventHandler(caliberator_WarnEvent);
                caliber.WarnEvent += new MindObject.WarningEventHandler(this.caliberatorCrossThread_WarnEvent);
            }
            else
                caliber.WarnEvent += new MindObject.WarningEventHandler(caliberator_WarnEvent);
            TELRARATree tree = caliber.SemanticCalibrate(node);

            if (showResult)
            {
                TELRARATree caliberMatrix = caliber.MakeCaliberMatrix(node);
                TELRARAForm hcccform = new TELRARAForm(caliberMatrix);
                hcccform.Text = "Caliber Lattice";
                TELRARAForm hcccform2 = new TELRARAForm(tree);
                hcccform2.Text = "Parsed Lattice";
                
                hcccform.Show(OnwerForm);
                hcccform2.Show(OnwerForm);
            }
            return caliber;
        }

        Base.MindObject.WarningEventHandler caliberatorCrossThread_WarnEventHandler;//意思是calibrator所在的线程与linguabot的线程不同，必须用这个委托以交互实现
        void caliberatorCrossThread_WarnEvent(MindObject sender, Base.MindObject.Warning warning)
        {
            OnwerForm.Invoke(caliberatorCrossThread_WarnEventHandler, new object[2] { sender, warning });
        }

        /// <summary>
        /// Expects an EDConflictWarning; any other warning fails the cast. The Abort, Retry or
        /// Ignore result is stored in Decision, and Cancel is always set to true.
        /// </summary>
        private void caliberator_WarnEvent(MindObject sender, MindObject.Warning warning)
        {
            EDConflictWarning edconflictWarning = (EDConflictWarning)warning;
            edconflictWarning.Decision = MessageBox.Show(this.OnwerForm, warning .Message+ "\r\n'确定'继续, '取消'终止", "Calibarator Warning", MessageBoxButtons.AbortRetryIgnore);
            warning.Cancel = true;
        }


        public Caliberator CalibrateSingle(SemanticNode original)
        {
            TELRARATree parsedTree = null;

            Caliberator caliber = new Caliberator(KnowledgeSet);
            // Exceptions from SemanticCalibrate are shown and swallowed, so the Caliber Tree form
            // still opens with whatever CaliberTree holds.
            try
            {
                caliber.SemanticCalibrate(original);
            }
            catch (Exception e)
            {
                MessageBox.Show(this.OnwerForm, e.ToString());

            }

            TELRARAForm caliborTELRARAForm = new TELRARAForm(caliber.CaliberTree, -1);
            caliborTELRARAForm.Text = "Caliber Tree";
            caliborTELRARAForm.Show();
            if (parsedTree != null)
            {
                TELRARAForm parsedTELRARAForm = new TELRARAForm(parsedTree, -1);
                parsedTELRARAForm.Text = "Parsed Tree";
                parsedTELRARAForm.Show();
            }
            return caliber;
        }
        /// <summary>
        /// caliber corpus tree in a dedicated thread
        /// </summary>
        public void CaliberateMultiple(IEnumerator<SemanticNode> enumerator, int count)
        {
            ParameterizedThreadStart threadStart = new ParameterizedThreadStart(CaliberateMultipleThread);
            Thread thread = new Thread(threadStart);

            // The dialog receives the thread, which is not started here, and the enumerator.
            // ShowDialog blocks until the dialog closes. The events are nulled afterwards so that
            // a later run does not also call this dialog's handlers.
            ProgressDialog progress = new ProgressDialog("Calibrate Treebank",count,1,thread,enumerator);

            this.ProgressEvent += new ProgressDialog.ProgressEventHandler(progress.Progress);
            this.ThreadExceptionEvent += new ProgressDialog.InterThreadExceptionHandler(progress.OnException);
            this.ThreadEndEvent += new ProgressDialog.ThreadEndEventHandler(progress.OnThreadEnd);

            progress.ShowDialog();

            ThreadExceptionEvent = null;
            ProgressEvent = null;
            ThreadEndEvent = null;
        }

        /// <summary>
        /// Raises ProgressEvent and ThreadEndEvent without null checks, so it relies on
        /// CaliberateMultiple having wired them. The first progress report has sequence 0. Each
        /// sentence gets its own PCSGPlus TELRARA tree from OmniController and a fresh Caliberator
        /// trained on it.
        /// </summary>
        private void CaliberateMultipleThread(object param)
        {
            System.Threading.Thread.Sleep(200);//?不知道为什么，必须SLEEP 10MS以上才能显示PROGRESS DIALOG的初始状态。
            IEnumerator<SemanticNode> enumerator = (IEnumerator<SemanticNode>)param;  //perpare a node tree enumerator
            int sequence = 0;
            while (enumerator.MoveNext())
            {
                // An ArgumentOutOfRangeException skips only the current sentence. Any other
                // exception goes to ThreadExceptionEvent, and a false reply ends the loop.
                try
                {
                    ProgressEvent(sequence, enumerator.Current.SentenceId + ":" + enumerator.Current.Value);
                    sequence++;
                    SemanticNode node = enumerator.Current;
                    SemanticNode copy = this.MakeCaliber(node);
                    Omni.OmniController omni = new OmniController(KnowledgeSet, EnumGrammarType.PCSGPlus);
                    TELRARATree caliberMatrix = omni.MakeTELRARATree(copy, false);
                    Caliberator caliberator = new Caliberator(KnowledgeSet);
                    caliberator.SentenceId = node.SentenceId;

                    caliberator.Train(copy.SentenceId, copy, caliberMatrix);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    String s = e.Message;
                }
                catch(Exception e)
                {
                    if (!this.ThreadExceptionEvent(e))
                        break;
                }
            }
            // Raised once the loop ends, whether the enumerator ran out or the exception handler
            // returned false.
            this.ThreadEndEvent();
        }
    }
}
