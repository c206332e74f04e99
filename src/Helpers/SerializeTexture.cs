/*
 * Wraps a texture as PNG bytes for JSON: only Data is serialized, the texture is decoded on first
 * read, and it converts implicitly to Texture, Texture2D or Sprite.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Helpers
{
    public class SerializeTexture
    {
        public byte[] Data { get; set; }

        private Texture2D texture;

        public SerializeTexture()
        {
        }

        public SerializeTexture(Texture2D texture)
        {
            Data = texture.EncodeToPNG();
            this.texture = texture;
        }

        [JsonIgnore]
        public Texture2D Texture
        {
            get
            {
                // The decoded texture is kept for later reads; with no Data the result is null.
                // LoadImage resizes the 2x2 texture to the image's size.
                if (texture != null || Data == null) return texture;
                texture = new Texture2D(2, 2);
                texture.LoadImage(Data);
                return texture;
            }
        }

        public static implicit operator Texture(SerializeTexture value) => value?.Texture;

        public static implicit operator Texture2D(SerializeTexture value) => value?.Texture;

        /// <summary>
        /// Each conversion creates a new Sprite over the whole texture with its pivot centred.
        /// </summary>
        public static implicit operator Sprite(SerializeTexture value) =>
            value?.Texture == null ? null : Sprite.Create(value.Texture, new Rect(0, 0, value.Texture.width, value.Texture.height), new Vector2(0.5f, 0.5f));
    }
}
