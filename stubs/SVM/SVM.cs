// A stand-in for the SVM library that 001's GaborEmguSVMTest uses (namespace SVM), which is not served here:
// only the members it calls. A support vector machine of the kind that C and Gamma set, C-SVC with the RBF
// kernel exp(-Gamma |x - y|^2), trained by SMO (the maximal violating pair) for each pair of labels and
// predicting by one-against-one voting; RangeTransform scales each feature to [-1, 1] by the range it has in
// a problem.
using System;
using System.Collections.Generic;

namespace SVM
{
    public class Node
    {
        public int Index;
        public double Value;

        public Node(int index, double value)
        {
            Index = index;
            Value = value;
        }
    }

    public class Problem
    {
        public int Count;
        public double[] Y;
        public Node[][] X;
        public int MaxIndex;

        public Problem(int count, double[] y, Node[][] x, int maxIndex)
        {
            Count = count;
            Y = y;
            X = x;
            MaxIndex = maxIndex;
        }
    }

    public class Parameter
    {
        public double C;
        public double Gamma;
    }

    public class RangeTransform
    {
        private readonly Dictionary<int, double> min = new Dictionary<int, double>();
        private readonly Dictionary<int, double> max = new Dictionary<int, double>();

        public static RangeTransform Compute(Problem prob)
        {
            RangeTransform range = new RangeTransform();
            for (int i = 0; i < prob.Count; i++)
            {
                foreach (Node n in prob.X[i])
                {
                    double v;
                    if (!range.min.TryGetValue(n.Index, out v) || n.Value < v) range.min[n.Index] = n.Value;
                    if (!range.max.TryGetValue(n.Index, out v) || n.Value > v) range.max[n.Index] = n.Value;
                }
            }
            return range;
        }

        /// <summary>A feature that had one value only, or none, becomes 0.</summary>
        public Node[] Transform(Node[] input)
        {
            Node[] output = new Node[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                double lo, hi, v = 0;
                if (min.TryGetValue(input[i].Index, out lo) && max.TryGetValue(input[i].Index, out hi) && hi > lo)
                    v = -1 + 2 * (input[i].Value - lo) / (hi - lo);
                output[i] = new Node(input[i].Index, v);
            }
            return output;
        }
    }

    public static class Scaling
    {
        public static Problem Scale(RangeTransform range, Problem prob)
        {
            Node[][] x = new Node[prob.Count][];
            for (int i = 0; i < prob.Count; i++) x[i] = range.Transform(prob.X[i]);
            return new Problem(prob.Count, prob.Y, x, prob.MaxIndex);
        }
    }

    public class Model
    {
        internal double Gamma;
        internal List<double> Labels = new List<double>();
        internal List<Decision> Decisions = new List<Decision>();

        /// <summary>Separates Labels[First] (positive side) from Labels[Second].</summary>
        internal class Decision
        {
            internal int First, Second;
            internal List<Node[]> Vectors = new List<Node[]>();
            internal List<double> Coefficients = new List<double>();
            internal double Rho;
        }

        internal static double Kernel(Node[] a, Node[] b, double gamma)
        {
            double sum = 0;
            int i = 0, j = 0;
            while (i < a.Length || j < b.Length)
            {
                double d;
                if (j >= b.Length || (i < a.Length && a[i].Index < b[j].Index)) d = a[i++].Value;
                else if (i >= a.Length || b[j].Index < a[i].Index) d = b[j++].Value;
                else d = a[i++].Value - b[j++].Value;
                sum += d * d;
            }
            return Math.Exp(-gamma * sum);
        }
    }

    public static class Training
    {
        public static Model Train(Problem prob, Parameter param)
        {
            Model model = new Model();
            model.Gamma = param.Gamma;
            foreach (double y in prob.Y)
                if (!model.Labels.Contains(y)) model.Labels.Add(y);
            // Unlike the library, which computes kernel rows on demand into a bounded cache, this
            // stub fills the whole Count by Count kernel matrix before training, so memory grows
            // with the square of the number of training vectors.
            double[,] k = new double[prob.Count, prob.Count];
            for (int i = 0; i < prob.Count; i++)
                for (int j = 0; j <= i; j++)
                    k[i, j] = k[j, i] = Model.Kernel(prob.X[i], prob.X[j], param.Gamma);
            for (int a = 0; a < model.Labels.Count; a++)
            {
                for (int b = a + 1; b < model.Labels.Count; b++)
                {
                    List<int> members = new List<int>();
                    for (int i = 0; i < prob.Count; i++)
                        if (prob.Y[i] == model.Labels[a] || prob.Y[i] == model.Labels[b]) members.Add(i);
                    model.Decisions.Add(Solve(prob, members, model.Labels[a], k, param.C, a, b));
                }
            }
            return model;
        }

        // SMO for min 1/2 a'Qa - e'a with 0 <= a <= C and y'a = 0, Q[i,j] = y[i] y[j] K[i,j]; G is the gradient.
        private static Model.Decision Solve(Problem prob, List<int> members, double positive, double[,] k, double c, int first, int second)
        {
            int l = members.Count;
            double[] y = new double[l], alpha = new double[l], g = new double[l];
            for (int t = 0; t < l; t++)
            {
                y[t] = prob.Y[members[t]] == positive ? 1 : -1;
                g[t] = -1;
            }
            double m = 0, mm = 0;
            for (int iter = 0; iter < 10000000; iter++)
            {
                int i = -1, j = -1;
                m = double.NegativeInfinity;
                mm = double.PositiveInfinity;
                for (int t = 0; t < l; t++)
                {
                    bool up = y[t] > 0 ? alpha[t] < c : alpha[t] > 0;
                    bool low = y[t] > 0 ? alpha[t] > 0 : alpha[t] < c;
                    if (up && -y[t] * g[t] > m) { m = -y[t] * g[t]; i = t; }
                    if (low && -y[t] * g[t] < mm) { mm = -y[t] * g[t]; j = t; }
                }
                if (i < 0 || j < 0 || m - mm < 1e-3) break;
                int ki = members[i], kj = members[j];
                double eta = Math.Max(k[ki, ki] + k[kj, kj] - 2 * k[ki, kj], 1e-12);
                double step = (m - mm) / eta;
                step = Math.Min(step, y[i] > 0 ? c - alpha[i] : alpha[i]);
                step = Math.Min(step, y[j] > 0 ? alpha[j] : c - alpha[j]);
                alpha[i] += y[i] * step;
                alpha[j] -= y[j] * step;
                for (int t = 0; t < l; t++)
                    g[t] += y[t] * step * (k[members[t], ki] - k[members[t], kj]);
            }

            Model.Decision d = new Model.Decision();
            d.First = first;
            d.Second = second;
            double sum = 0;
            int free = 0;
            for (int t = 0; t < l; t++)
            {
                if (alpha[t] > 0)
                {
                    d.Vectors.Add(prob.X[members[t]]);
                    d.Coefficients.Add(y[t] * alpha[t]);
                }
                if (alpha[t] > 0 && alpha[t] < c)
                {
                    sum += y[t] * g[t];
                    free++;
                }
            }
            d.Rho = free > 0 ? sum / free : -(m + mm) / 2;
            return d;
        }
    }

    public static class Prediction
    {
        public static double Predict(Model model, Node[] x)
        {
            int[] votes = new int[model.Labels.Count];
            foreach (Model.Decision d in model.Decisions)
            {
                double f = -d.Rho;
                for (int t = 0; t < d.Vectors.Count; t++)
                    f += d.Coefficients[t] * Model.Kernel(d.Vectors[t], x, model.Gamma);
                votes[f > 0 ? d.First : d.Second]++;
            }
            int best = 0;
            for (int i = 1; i < votes.Length; i++)
                if (votes[i] > votes[best]) best = i;
            return model.Labels[best];
        }
    }
}
