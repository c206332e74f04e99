// Stand-in for the Unity engine (UnityEngine): Shader, Material, MeshRenderer, colliders, AudioSource, Camera and RenderTexture, as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Shader property ids: one stable id per property name.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            lock (Ids)
            {
                if (!Ids.TryGetValue(name, out var id)) Ids[name] = id = Ids.Count + 1;
                return id;
            }
        }
    }

    /// <summary>Keeps the colours and textures set on it.</summary>
    public class Material : Object
    {
        private Dictionary<int, Color> colors = new Dictionary<int, Color>();
        private Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public Material(Material source)
        {
            colors = new Dictionary<int, Color>(source.colors);
            textures = new Dictionary<int, Texture>(source.textures);
            name = source.name;
        }

        public Color color
        {
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            set => SetTexture("_MainTex", value);
        }

        public void SetColor(int nameID, Color value) => colors[nameID] = value;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);

        public void SetTexture(int nameID, Texture value) => textures[nameID] = value;

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);

        internal override Object CloneObject() => new Material(this);
    }

    /// <summary>Draws a mesh with its materials (no drawing here).</summary>
    public class MeshRenderer : Component
    {
        private Material[] materialList = new Material[0];

        public Material material
        {
            get => materialList.Length > 0 ? materialList[0] : null;
            set
            {
                if (materialList.Length == 0) materialList = new Material[1];
                materialList[0] = value;
            }
        }

        /// <summary>A copy of the array, as in Unity; assign it back to change it.</summary>
        public Material[] materials
        {
            get => (Material[])materialList.Clone();
            set => materialList = (Material[])(value ?? new Material[0]).Clone();
        }
    }

    public class MeshCollider : Component
    {
    }

    public class BoxCollider : Component
    {
    }

    public class AudioSource : Component
    {
        public float volume { get; set; } = 1f;
    }

    /// <summary>Renders the scene into its target texture (no drawing here: the texture stays empty).</summary>
    public class Camera : Component
    {
        public RenderTexture targetTexture { get; set; }

        public float fieldOfView { get; set; } = 60;
    }

    /// <summary>A texture a camera renders into; here it stays empty.</summary>
    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture { width = width, height = height };
    }
}
