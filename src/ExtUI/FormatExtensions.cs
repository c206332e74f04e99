/*
 * Extension helpers: money and interval text for display, and System.Drawing image resizing and
 * PNG encoding.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Helpers;

namespace ExtUI
{
    public static class ValueFormatter
    {
        /// <summary>
        /// With shortFormat, values of a million or more show in millions to two decimals, so
        /// 2345678 gives $2.35M; otherwise thousands are separated, giving $2,345,678.
        /// </summary>
        public static string BalanceFormat(this int value, bool shortFormat = false) =>
            shortFormat && System.Math.Abs(value) >= 1000000 ? $"${(value / 1000000.0).ToString("0.##", CultureInfo.InvariantCulture)}M"
            : "$" + value.ToString("N0", CultureInfo.InvariantCulture);

        /// <summary>
        /// Equal bounds print once: (5, 5) gives 5, while (3, 7) gives 3 - 7.
        /// </summary>
        public static string FormatInterval(this Pair<int, int> interval) =>
            interval.First == interval.Second ? $"{interval.First}" : $"{interval.First} - {interval.Second}";
    }

    public static class ImageExtensions
    {
        public static System.Drawing.Image Resize(this System.Drawing.Image image, int width, int height, bool keepAspect = false)
        {
            if (keepAspect)
            {
                // The smaller ratio makes the whole image fit the box: 400x200 into 100x100 uses
                // 0.25 and gives 100x50, the casts truncating.
                var scale = System.Math.Min((double)width / image.Width, (double)height / image.Height);
                width = (int)(image.Width * scale);
                height = (int)(image.Height * scale);
            }

            // A new bitmap the caller owns; the source image is left as it was.
            var result = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }

        public static byte[] ToBytes(this System.Drawing.Image image)
        {
            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
