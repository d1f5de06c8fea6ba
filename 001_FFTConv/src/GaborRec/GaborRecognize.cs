/*
 * Wraps a single GaborEmguSVMTest instance and forwards training and recognition calls to it.
 * Recognize works only after one of the Train overloads has run.
 */
using System.Drawing;

namespace GaborRec
{
    public class GaborRecognize
    {
        /// <summary>
        /// One instance holds the trained model, so training and recognition share state.
        /// </summary>
        FFTConv.GaborEmguSVMTest test = new FFTConv.GaborEmguSVMTest();
        public GaborRecognize()
        {
        }
        public void Train()
        {
            test.Train();
        }
        public void Train(string sampledirectory)
        {
            test.Train(sampledirectory);
        }
        public void Train(string[] sampledirs)
        {
            test.Train(sampledirs);
        }
        public char Recognize(Bitmap bmp)
        {
            return test.SVMtest(bmp);
        }
    }
}
