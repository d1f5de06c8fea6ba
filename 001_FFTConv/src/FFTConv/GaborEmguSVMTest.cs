/*
 * Recognizes a single character from a bitmap. Each image is converted to gray and filtered with
 * one 9x9 Gabor kernel pair, and the per-pixel response magnitude becomes an SVM feature vector.
 * Training reads *.bmp files from one directory per symbol and numbers classes from 1 in directory
 * order. It then scales the features, keeps that scaling, and trains the model. SVMtest repeats
 * the same feature and scaling steps, so Train must run before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;
using System.IO;

namespace FFTConv
{
    class GaborEmguSVMTest
    {
        /// <summary>
        /// Model and range are set together by Train and both are read by SVMtest.
        /// </summary>
        SVM.Model model = null;
        SVM.RangeTransform range = null;
        SVM.Problem problem = null;
        /// <summary>
        /// Entry i holds the symbol for class label i + 1.
        /// </summary>
        List<char> Symbols = new List<char>();
        public void Train()
        {
            //获取样本的路径
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetCallingAssembly();
            // Strips the file name to get the calling assembly's directory, then its parent, and
            // looks for GaborRec/Training under that parent.
            int index = asm.Location.LastIndexOf(Path.DirectorySeparatorChar);
            string path = asm.Location.Substring(0, index);
            string path2 = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
            string path3 = Path.Combine(path2, "GaborRec", "Training");
            if (!Directory.Exists(path3))
            {
                // Fallback is a "training" folder beside the assembly; an exception is thrown only
                // when neither folder exists.
                string p4 = Path.Combine(path, "training");
                if (!Directory.Exists(p4))
                {
                    throw new Exception("找不到目录‘" + path3 + "’或目录‘" + p4 + "’！");
                }
                else path3 = p4;
            }

            Train(path3);
        }
        public void Train(string sampledirbase)
        {            
            string[] dirs = Directory.GetDirectories(sampledirbase);
            Train(dirs);
        }
        public void Train(string[] sampledirs)
        {
            int TrainingSetCount = 150;
            Symbols.Clear();
            List<EmguSample> list = new List<EmguSample>();
            List<SVM.Node[]> ta = new List<SVM.Node[]>();
            List<double> ca = new List<double>();
            for (int i = 0; i < sampledirs.Length; i++)
            {
                // The class symbol is the last character of the directory path, so a path ending
                // in a separator would yield that separator.
                char sym=sampledirs[i][sampledirs[i].Length - 1];
                Symbols.Add(sym);
                // Only .bmp files are read; a directory with none still adds its symbol and keeps
                // its label slot.
                string[] files = Directory.GetFiles(sampledirs[i],"*.bmp");
                for (int j = 0; j < files.Length; j++)
                {
                    try
                    {
                        Bitmap bitmap = new Bitmap(files[j]);
                        GaborEmgu gaborEmgu = new GaborEmgu();
                        EmguSample sample = new EmguSample(bitmap);
                        sample.Gabor = gaborEmgu.GaborTransform(sample.Image);

                        ta.Add(sample.ToNodes());
                        // Labels are 1-based, so the first directory is class 1; CategoryToSymbol
                        // subtracts 1 to undo this.
                        ca.Add((double)(i + 1));
                        list.Add(sample);
                    }
                    catch (Exception)
                    {
                        throw new Exception();
                    }
                }
            }
            Matrix<float> trainingdata = new Matrix<float>(TrainingSetCount, 2);
            Matrix<float> trainingLabels = new Matrix<float>(TrainingSetCount, 1);
            SVM.Problem problem = new SVM.Problem(ta.Count, ca.ToArray(), ta.ToArray(), 1024);
            SVM.RangeTransform rage = SVM.RangeTransform.Compute(problem);
            // The scaling is computed from the unscaled problem and kept in the field, so SVMtest
            // can apply the same per-feature ranges to new samples.
            range=SVM.RangeTransform.Compute(problem);
            problem = SVM.Scaling.Scale(rage, problem);

            SVM.Parameter parameter = new SVM.Parameter();
            parameter.C = 2.0;
            // Gamma is the reciprocal of the highest feature index; for example, a 32x32 image
            // gives 1024 features and gamma 1/1024.
            parameter.Gamma = 1.0 / problem.MaxIndex;

            model = SVM.Training.Train(problem, parameter);
        }
        private char CategoryToSymbol(int category)
        { 
            return Symbols[category-1];
        }
        public char SVMtest(Bitmap bmp)
        {
            GaborEmgu gaborEmgu = new GaborEmgu();
            EmguSample sample = new EmguSample(bmp);
            sample.Gabor = gaborEmgu.GaborTransform(sample.Image);

            SVM.Node[] nodes = sample.ToNodes();
            // Features must go through the training range before prediction; unscaled values would
            // not match what the model learned.
            SVM.Node[] nodes2 = range.Transform(nodes);

            double res = SVM.Prediction.Predict(model, nodes2);

            // Predict returns the label as a double, and the cast restores the 1-based class
            // number.
            return CategoryToSymbol((int)res);
        }       
    }


    class GaborEmgu
    {
        private int GaborWidth = 9;
        private int GaborHeight = 9;

        private Matrix<double> KernelRealData;
        private Matrix<double> KernelImgData;

        public void Init()
        {
            // Each call allocates fresh zeroed kernels; CalculateKernel calls this and then fills
            // every cell.
            KernelRealData = new Matrix<double>(GaborWidth, GaborHeight);
            KernelImgData = new Matrix<double>(GaborWidth, GaborHeight);
        }

        private void CalculateKernel(int Orientation, int Frequency)
        {
            Init();
            // x and y run from -4 to 4 and are shifted by 4 into matrix indices 0..8, which
            // centres the kernel.
            for (int x = -(GaborWidth - 1) / 2; x <= (GaborWidth - 1) / 2; x++)
            {
                for (int y = -(GaborHeight - 1) / 2; y <= (GaborHeight - 1) / 2; y++)
                {
                    double r = this.KernelRealPart(x, y, Orientation, Frequency);
                    double i = this.KernelImgPart(x, y, Orientation, Frequency);
                    KernelRealData[x + (GaborWidth - 1) / 2, y + (GaborHeight - 1) / 2] = r;
                    KernelImgData[x + (GaborWidth - 1) / 2, y + (GaborHeight - 1) / 2] = i;
                }
            }
        }

        private double KernelRealPart(int x, int y, int Orientation, int Frequency)
        {
            double o = Convert.ToDouble(Orientation);
            double f = Convert.ToDouble(Frequency);
            double delta = 19.739208802178716; //2 * PI * PI

            // h equals PI * 2^(-(f + 2) / 2); f is a double, so the halving is not truncated. For
            // f = 0 this gives PI / 2.
            double h = Convert.ToDouble(Math.PI * Math.Exp(-(f + 2) / 2 * Math.Log(2, Math.E)));
            // Orientation steps in eighths of PI, so o = 0 is angle 0 and o = 4 is PI / 2.
            double u = Convert.ToDouble(o * Math.PI / 8);
            // The Gaussian envelope shrinks as h grows; at the centre (0,0) it is 1.
            double i = Math.Exp(-(h * h * (x * x + y * y) / (2 * delta)));
            // Subtracts exp(-delta/2) from the cosine wave, then scales by h^2/delta.
            double k = Math.Cos(h * Math.Cos(u) * x + h * Math.Sin(u) * y) - Math.Exp(-(double)delta / (double)2);

            double result = i * k * h * h / delta;

            return result;
        }
        private double KernelImgPart(int x, int y, int Orientation, int Frequency)
        {
            double o = Convert.ToDouble(Orientation);
            double f = Convert.ToDouble(Frequency);
            double delta = 19.739208802178716;

            double h = Convert.ToDouble(Math.PI * Math.Exp(-(f + 2) / 2 * Math.Log(2, Math.E)));
            double u = Convert.ToDouble(o * Math.PI / 8);
            double i = Math.Exp(-(h * h * (x * x + y * y) / (2 * delta)));
            // Same as the real part except that sine replaces cosine.
            double k = Math.Sin(h * Math.Cos(u) * x + h * Math.Sin(u) * y) - Math.Exp(-(double)delta / (double)2);

            double result = i * k * h * h / delta;

            return result;
        }

        public Matrix<double> GaborTransform(Image<Gray, byte> image)
        {
            Init();
            // Only orientation 0 and frequency 0 are used.
            CalculateKernel(0, 0);

            Emgu.CV.Image<Emgu.CV.Structure.Gray, byte> img1 = new Image<Gray, byte>(image.Width, image.Height);
            CvInvoke.cvFilter2D(image.Ptr, img1.Ptr, KernelRealData.Ptr, new Point(-1, -1));

            Emgu.CV.Image<Emgu.CV.Structure.Gray, byte> img2 = new Image<Gray, byte>(image.Width, image.Height);
            CvInvoke.cvFilter2D(image.Ptr, img2.Ptr, KernelImgData.Ptr, new Point(-1, -1));

            // The result is rows x columns (height x width), matching the Image indexer's [row,
            // col] order used below.
            Matrix<double> MagData = new Matrix<double>(image.Height, image.Width);
            for (int i = 0; i < image.Width; i++)
            {
                for (int j = 0; j < image.Height; j++)
                {
                    try
                    {
                        double a = img1[j, i].Intensity;
                        double b = img2[j, i].Intensity;
                        // Magnitude of the complex response, for example a = 3, b = 4 gives 5.
                        MagData[j, i] = Math.Sqrt(a * a + b * b);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            return MagData;
        }
    }

    class EmguSample
    {
        public Image<Gray, byte> Image;
        private Bitmap bitmap;
        public Matrix<double> Gabor;
        public double Category;
        /// <summary>
        /// Category is stored only here; the other constructor leaves it at 0.
        /// </summary>
        public EmguSample(double category,Bitmap bitmap)
        {
            Category = category;
            PrepareImage(bitmap);
        }
        public EmguSample(Bitmap bitmap)
        {
            PrepareImage(bitmap);
        }
        public void PrepareImage(Bitmap bitmap)
        {
            Image = new Image<Gray, byte>(bitmap.Width, bitmap.Height);
            for (int i = 0; i < bitmap.Height; i++)
            {
                for (int j = 0; j < bitmap.Width; j++)
                {
                    // GetPixel takes (x, y) = (column, row), while the Image indexer takes [row,
                    // column], so both indices are swapped.
                    Image[i, j] = new Gray(ColorToGray(bitmap.GetPixel(j, i)));
                }
            }
        }
        public static double ColorToGray(Color color)
        {
            double gray;
            // The weights sum to 256, so this is a weighted average; integer division truncates,
            // so white (255,255,255) gives exactly 255.
            gray = (color.R * 77 + color.G * 151 + color.B * 28) / 256;
            if (gray < 0) gray = 0;
            if (gray > 255) gray = 255;
            return gray;
        }

        public SVM.Node[] ToNodes()
        {
            List<SVM.Node> list = new List<SVM.Node>();
            for (int i = 0; i < Gabor.Height; i++)
            {
                for (int j = 0; j < Gabor.Width; j++)
                {
                    try
                    {
                        // Row-major numbering shifted to start at 1; with width 20, row 1 column 3
                        // becomes index 24.
                        int index = i * Gabor.Width + j;
                        list.Add(new SVM.Node(index + 1, Gabor[i, j]));
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            return list.ToArray();
        }
    }
}
