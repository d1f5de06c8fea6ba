// A stand-in for Emgu CV (the .NET wrapper of OpenCV), which is not served here: managed code with only
// the members that 001's GaborEmgu and EmguSample call. Image<Gray, byte> is a grey image held in memory,
// Matrix<T> a matrix, and CvInvoke.cvFilter2D filters an image with a kernel as OpenCV's does: correlation,
// anchor (-1, -1) at the kernel's centre, border pixels replicated, results rounded and saturated to bytes.
// Ptr is a handle that cvFilter2D turns back into the image or matrix.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    public abstract class CvArray
    {
        private GCHandle handle;

        public IntPtr Ptr
        {
            get
            {
                if (!handle.IsAllocated) handle = GCHandle.Alloc(this, GCHandleType.Weak);
                return GCHandle.ToIntPtr(handle);
            }
        }

        ~CvArray()
        {
            if (handle.IsAllocated) handle.Free();
        }

        internal static T FromPtr<T>(IntPtr ptr) where T : class
        {
            return (T)GCHandle.FromIntPtr(ptr).Target;
        }
    }

    public class Matrix<T> : CvArray
    {
        private readonly T[,] data;

        public Matrix(int rows, int cols) { data = new T[rows, cols]; }

        public int Height { get { return data.GetLength(0); } }
        public int Width { get { return data.GetLength(1); } }

        public T this[int row, int col]
        {
            get { return data[row, col]; }
            set { data[row, col] = value; }
        }
    }

    public class Image<TColor, TDepth> : CvArray
    {
        private readonly TColor[,] data;

        public Image(int width, int height) { data = new TColor[height, width]; }

        public int Width { get { return data.GetLength(1); } }
        public int Height { get { return data.GetLength(0); } }

        public TColor this[int row, int col]
        {
            get { return data[row, col]; }
            set { data[row, col] = value; }
        }
    }

    public static class CvInvoke
    {
        public static void cvFilter2D(IntPtr src, IntPtr dst, IntPtr kernel, Point anchor)
        {
            Image<Gray, byte> s = CvArray.FromPtr<Image<Gray, byte>>(src);
            Image<Gray, byte> d = CvArray.FromPtr<Image<Gray, byte>>(dst);
            Matrix<double> k = CvArray.FromPtr<Matrix<double>>(kernel);
            int ax = anchor.X < 0 ? k.Width / 2 : anchor.X;
            int ay = anchor.Y < 0 ? k.Height / 2 : anchor.Y;
            for (int y = 0; y < s.Height; y++)
            {
                for (int x = 0; x < s.Width; x++)
                {
                    double sum = 0;
                    for (int ky = 0; ky < k.Height; ky++)
                    {
                        int sy = Math.Min(s.Height - 1, Math.Max(0, y + ky - ay));
                        for (int kx = 0; kx < k.Width; kx++)
                        {
                            int sx = Math.Min(s.Width - 1, Math.Max(0, x + kx - ax));
                            sum += k[ky, kx] * s[sy, sx].Intensity;
                        }
                    }
                    d[y, x] = new Gray(Math.Min(255, Math.Max(0, Math.Round(sum))));
                }
            }
        }
    }
}

namespace Emgu.CV.Structure
{
    public struct Gray
    {
        private double intensity;

        public Gray(double intensity) { this.intensity = intensity; }

        public double Intensity { get { return intensity; } set { intensity = value; } }
    }
}
