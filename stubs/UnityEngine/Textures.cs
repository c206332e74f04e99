// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (SetPixels, Apply), Sprite and ImageConversion; an image is kept as its encoded bytes.
using System;
using System.IO;
using System.Linq;
using Bitmap = System.Drawing.Bitmap;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace UnityEngine
{
    /// <summary>Base of the textures.</summary>
    public class Texture : Object
    {
        protected Texture()
        {
        }

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    /// <summary>A picture; <see cref="ImageConversion.LoadImage(Texture2D, byte[])"/> keeps the file's bytes and takes its size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The PNG or JPEG bytes last loaded, or null.</summary>
        internal byte[] EncodedData { get; set; }

        /// <summary>No pixels are kept here: the texture becomes the blank (transparent) picture of its size.</summary>
        public void SetPixels(Color[] colors) => EncodedData = null;

        /// <summary>Unity uploads the pixels to the graphics card; nothing to do here.</summary>
        public void Apply()
        {
        }
    }

    /// <summary>A picture made of a part of a texture.</summary>
    public class Sprite : Object
    {
        private Sprite(Texture2D texture)
        {
            this.texture = texture;
        }

        public Texture2D texture { get; }

        /// <summary>A sprite of the texture (the part and pivot are not kept).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite(texture) { name = texture.name };
        }
    }

    /// <summary>Reading and writing image files (System.Drawing).</summary>
    public static class ImageConversion
    {
        private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);

        /// <summary>Takes the size of a PNG or JPEG image and keeps its bytes; false when the bytes are no image.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            if (data == null) throw new ArgumentNullException(nameof(data));
            try
            {
                using (var stream = new MemoryStream(data))
                using (var image = System.Drawing.Image.FromStream(stream))
                {
                    tex.width = image.Width;
                    tex.height = image.Height;
                }
            }
            catch (Exception exception) when (exception is ArgumentException || exception is OutOfMemoryException || exception is System.Runtime.InteropServices.ExternalException)
            {
                return false;
            }

            tex.EncodedData = (byte[])data.Clone();
            return true;
        }

        /// <summary>The texture as PNG bytes: the loaded bytes if they are PNG, else re-encoded; null for an empty texture.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            var data = tex.EncodedData;
            if (data != null && data.Take(PngSignature.Length).SequenceEqual(PngSignature)) return (byte[])data.Clone();
            if (data == null && (tex.width <= 0 || tex.height <= 0)) return null;

            using (var output = new MemoryStream())
            {
                if (data != null)
                {
                    using (var input = new MemoryStream(data))
                    using (var image = System.Drawing.Image.FromStream(input))
                    {
                        image.Save(output, ImageFormat.Png);
                    }
                }
                else
                {
                    using (var bitmap = new Bitmap(tex.width, tex.height))
                    {
                        bitmap.Save(output, ImageFormat.Png);
                    }
                }

                return output.ToArray();
            }
        }
    }
}
