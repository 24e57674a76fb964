// Stand-in for Accord.Video.FFMPEG.VideoFileReader (Accord is not served): the members TraceView calls,
// decoding for real through OpenCvSharp4's VideoCapture.
using System.Drawing;
using OpenCvSharp;
using OpenCvSharp.Extensions;

namespace Accord.Math
{
    /// <summary>
    /// This stub's Rational holds only the double Value, without the numerator and denominator of
    /// Accord's Rational.
    /// </summary>
    public struct Rational
    {
        public double Value;
    }
}

namespace Accord.Video.FFMPEG
{
    public class VideoFileReader
    {
        private VideoCapture capture;
        private int next = -1;

        public Accord.Math.Rational FrameRate { get; private set; }

        public void Open(string fileName)
        {
            capture = new VideoCapture(fileName);
            FrameRate = new Accord.Math.Rational { Value = capture.Fps };
            next = 0;
        }

        public Bitmap ReadVideoFrame(int frameIndex)
        {
            if (frameIndex != next) capture.Set(VideoCaptureProperties.PosFrames, frameIndex);
            next = frameIndex + 1;
            using (Mat mat = new Mat())
                return capture.Read(mat) && !mat.Empty() ? BitmapConverter.ToBitmap(mat) : null;
        }

        public void Close()
        {
            if (capture != null) capture.Dispose();
        }
    }
}
