// Stand-in for the Unity engine (UnityEngine): Resources (Load, LoadAsync, UnloadUnusedAssets), ResourceRequest and TextAsset, read from files under a resources root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using UnityEngine.UIElements;

namespace UnityEngine
{
    /// <summary>Loads assets from the files under <see cref="Root"/>. A path has no extension; the file's
    /// extension gives the asset: .uxml a VisualTreeAsset, .xml/.json/.txt/.bytes a TextAsset,
    /// .png/.jpg/.jpeg a Texture2D (or a Sprite of it), .prefab a GameObject (the file is a tree of
    /// &lt;GameObject name="..."&gt; elements: the objects that scripts look up, without meshes). A missing asset gives null.</summary>
    public static class Resources
    {
        private const string DefaultFolder = "src/Assets/Resources";

        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        private static string root;

        /// <summary>The resources folder: src/Assets/Resources, found by walking up from the current directory
        /// or from this assembly's directory.</summary>
        public static string Root => root ?? (root = DefaultRoot());

        public static T Load<T>(string path) where T : Object
        {
            foreach (var file in FindFiles(path))
            {
                if (LoadFile(file, typeof(T)) is T asset) return asset;
            }

            return null;
        }

        /// <summary>Loads at once; the request is done when returned.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { asset = Load<T>(path), isDone = true };

        /// <summary>Nothing is unloaded here: the assets stay cached; the operation is done when returned.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        private static string DefaultRoot()
        {
            var starts = new[] { Directory.GetCurrentDirectory(), Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) };
            foreach (var start in starts.Where(item => !string.IsNullOrEmpty(item)))
            {
                for (var directory = new DirectoryInfo(start); directory != null; directory = directory.Parent)
                {
                    var candidate = Path.Combine(directory.FullName, DefaultFolder);
                    if (Directory.Exists(candidate)) return candidate;
                }
            }

            return null;
        }

        // The files named by a resources path, whatever their extension.
        private static IEnumerable<string> FindFiles(string path)
        {
            if (Root == null || string.IsNullOrEmpty(path)) return Enumerable.Empty<string>();
            var file = Path.Combine(Root, path.Replace('\\', '/').TrimStart('/'));
            var directory = Path.GetDirectoryName(file);
            if (!Directory.Exists(directory)) return Enumerable.Empty<string>();

            var name = Path.GetFileName(file);
            return Directory.GetFiles(directory).Where(item => !item.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && Path.GetFileNameWithoutExtension(item) == name);
        }

        // The asset held by a file, in the form asked for (a Sprite or a Texture2D for an image).
        private static Object LoadFile(string file, Type type)
        {
            var extension = Path.GetExtension(file).ToLowerInvariant();
            bool isImage = extension == ".png" || extension == ".jpg" || extension == ".jpeg";
            bool wantsSprite = isImage && type.IsAssignableFrom(typeof(Sprite)) && !type.IsAssignableFrom(typeof(Texture2D));
            var key = file + (wantsSprite ? "|sprite" : "");
            if (Cache.TryGetValue(key, out var cached) && cached != null) return cached;

            var name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (extension)
            {
                case ".uxml":
                    asset = VisualTreeAsset.Parse(File.ReadAllText(file), file);
                    break;
                case ".xml":
                case ".json":
                case ".txt":
                case ".bytes":
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
                case ".prefab":
                    asset = LoadPrefab(XElement.Load(file));
                    break;
                case ".png":
                case ".jpg":
                case ".jpeg":
                    if (!wantsSprite)
                    {
                        asset = LoadTexture(file);
                        break;
                    }

                    var texture = (Texture2D)LoadFile(file, typeof(Texture2D));
                    asset = texture == null ? null : CreateSprite(texture);
                    break;
                default:
                    asset = null;
                    break;
            }

            if (asset == null) return null;
            asset.name = name;
            Cache[key] = asset;
            return asset;
        }

        private static GameObject LoadPrefab(XElement element)
        {
            var gameObject = new GameObject((string)element.Attribute("name") ?? "");
            foreach (var child in element.Elements("GameObject")) LoadPrefab(child).transform.SetParent(gameObject.transform, false);
            return gameObject;
        }

        private static Texture2D LoadTexture(string file)
        {
            var texture = new Texture2D(2, 2);
            if (texture.LoadImage(File.ReadAllBytes(file))) return texture;
            Debug.LogError($"Resources: {file} is not a readable image.");
            return null;
        }

        private static Sprite CreateSprite(Texture2D texture) =>
            Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>The request of Resources.LoadAsync; <see cref="asset"/> is set when it is done.</summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>A text file of the resources.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public override string ToString() => text;
    }
}
