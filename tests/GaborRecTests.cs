/*
 * Tests GaborRecognize on generated glyphs. Glyph draws X, O or L, antialiased, in a 16x16 bitmap
 * at a sub-pixel offset with seeded grey dots. WriteSamples saves nine shifted copies of each
 * glyph into one folder per glyph. One test trains on such a folder tree and recognises copies at
 * an offset none of the samples had. The other checks Train's message when it finds no folder, and
 * that Train then reads a training folder placed beside the library.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using GaborRec;
using Xunit;

namespace Pyramid.Tests
{
    public class GaborRecTests
    {
        // A glyph drawn black on white, smoothed, in a 16x16 bitmap, moved by (dx, dy) pixels, with 20 grey dots
        // placed by seed.
        static Bitmap Glyph(char c, float dx, float dy, int seed)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.Black, 2))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (c == 'X') { g.DrawLine(pen, 3 + dx, 3 + dy, 11 + dx, 11 + dy); g.DrawLine(pen, 11 + dx, 3 + dy, 3 + dx, 11 + dy); }
                if (c == 'O') g.DrawEllipse(pen, 3 + dx, 3 + dy, 8, 8);
                if (c == 'L') { g.DrawLine(pen, 4 + dx, 3 + dy, 4 + dx, 11 + dy); g.DrawLine(pen, 4 + dx, 11 + dy, 11 + dx, 11 + dy); }
            }
            // A fixed seed gives the same noise on every run, so the samples and held-out glyphs
            // are reproducible.
            Random random = new Random(seed);
            for (int n = 0; n < 20; n++)
            {
                int grey = random.Next(256);
                bmp.SetPixel(random.Next(16), random.Next(16), Color.FromArgb(grey, grey, grey));
            }
            return bmp;
        }

        // One folder per glyph ("sampleX" stands for 'X'), each glyph at offsets 0, 1 and 2 both ways.
        static void WriteSamples(string dir)
        {
            foreach (char c in "XOL")
            {
                string folder = Path.Combine(dir, "sample" + c);
                Directory.CreateDirectory(folder);
                for (int dx = 0; dx <= 2; dx++)
                    for (int dy = 0; dy <= 2; dy++)
                        using (Bitmap bmp = Glyph(c, dx, dy, dx * 3 + dy))
                            bmp.Save(Path.Combine(folder, dx + "_" + dy + ".bmp"), ImageFormat.Bmp);
            }
        }

        [Fact]
        public void TrainsOnSampleFoldersAndRecognisesHeldOutGlyphs()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gaborrec-" + Guid.NewGuid().ToString("N"));
            try
            {
                WriteSamples(dir);
                GaborRecognize rec = new GaborRecognize();
                rec.Train(dir);
                foreach (char c in "XOL")
                    using (Bitmap held = Glyph(c, 1.5f, 0.5f, 10))
                        Assert.Equal(c, rec.Recognize(held));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TrainWithoutAFolderTakesTheTrainingFolderBesideTheLibraryOrSaysWhereItLooked()
        {
            string training = Path.Combine(Path.GetDirectoryName(typeof(GaborRecognize).Assembly.Location), "training");
            GaborRecognize rec = new GaborRecognize();
            Exception e = Assert.Throws<Exception>(() => rec.Train());
            // The message names two places in turn. The first is GaborRec/Training beside the
            // parent of the library's folder. The second is the training folder beside the
            // library, which the test then fills and removes in finally.
            Assert.Equal("找不到目录‘" + Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(training)), "GaborRec", "Training") + "’或目录‘" + training + "’！", e.Message);
            try
            {
                WriteSamples(training);
                rec.Train();
                using (Bitmap held = Glyph('O', 1.5f, 0.5f, 10))
                    Assert.Equal('O', rec.Recognize(held));
            }
            finally
            {
                Directory.Delete(training, true);
            }
        }
    }
}
