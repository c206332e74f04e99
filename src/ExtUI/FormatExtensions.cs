using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Helpers;

namespace ExtUI
{
    public static class ValueFormatter
    {
        /// <summary>A sum of money: "$1,250,000", or "$1.25M" when short.</summary>
        public static string BalanceFormat(this int value, bool shortFormat = false) =>
            shortFormat && System.Math.Abs(value) >= 1000000 ? $"${(value / 1000000.0).ToString("0.##", CultureInfo.InvariantCulture)}M"
            : "$" + value.ToString("N0", CultureInfo.InvariantCulture);

        /// <summary>Years from First to Second: "2024 - 2026", or one year when they are equal.</summary>
        public static string FormatInterval(this Pair<int, int> interval) =>
            interval.First == interval.Second ? $"{interval.First}" : $"{interval.First} - {interval.Second}";
    }

    public static class ImageExtensions
    {
        /// <summary>The image drawn at width x height; with keepAspect, scaled to fit inside them.</summary>
        public static System.Drawing.Image Resize(this System.Drawing.Image image, int width, int height, bool keepAspect = false)
        {
            if (keepAspect)
            {
                var scale = System.Math.Min((double)width / image.Width, (double)height / image.Height);
                width = (int)(image.Width * scale);
                height = (int)(image.Height * scale);
            }

            var result = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }

        /// <summary>The image as PNG bytes.</summary>
        public static byte[] ToBytes(this System.Drawing.Image image)
        {
            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
