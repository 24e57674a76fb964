// Stand-in for OpenCvSharp.Extensions.BitmapConverter (OpenCvSharp4.Extensions is not served):
// copies the pixels of a decoded 8-bit BGR Mat into a 24bpp Bitmap.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Bitmap ToBitmap(Mat src)
        {
            Bitmap bmp = new Bitmap(src.Width, src.Height, PixelFormat.Format24bppRgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            byte[] line = new byte[src.Width * 3];
            for (int y = 0; y < src.Height; y++)
            {
                Marshal.Copy(src.Ptr(y), line, 0, line.Length);
                Marshal.Copy(line, 0, data.Scan0 + y * data.Stride, line.Length);
            }
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}
