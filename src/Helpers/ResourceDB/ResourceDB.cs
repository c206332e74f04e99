/*
 * Browses the folder tree under Resources.Root on disk. GetFolder wraps a directory as a Folder,
 * whose Children lists its subfolders and then its files, skipping .meta files, each group sorted
 * by path. Every item carries a slash-separated path relative to the root, which LoadAsync hands
 * to Resources. Children is rebuilt from disk on every access.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Helpers.ResourceDB
{
    public static class ResourceDB
    {
        public static Folder GetFolder(string path)
        {
            // A null path means the root, and a missing directory gives null. Slashes at either
            // end are trimmed from the stored path.
            var directory = Path.Combine(Resources.Root, path ?? "");
            return Directory.Exists(directory) ? new Folder((path ?? "").Trim('/'), directory) : null;
        }
    }

    public class ResourceItem
    {
        public enum Type { Folder, Asset }

        public string Name { get; }
        public string ResourcesPath { get; }
        public Type ItemType { get; }

        public ResourceItem(string name, string resourcesPath, Type type)
        {
            Name = name;
            ResourcesPath = resourcesPath;
            ItemType = type;
        }

        public ResourceRequest LoadAsync<T>() where T : Object => Resources.LoadAsync<T>(ResourcesPath);
    }

    public class Folder : ResourceItem
    {
        private readonly string directory;

        public Folder(string resourcesPath, string directory) : base(Path.GetFileName(directory.TrimEnd('/')), resourcesPath, Type.Folder)
        {
            this.directory = directory;
        }

        public List<ResourceItem> Children =>
            Directory.GetDirectories(directory).OrderBy(item => item)
                .Select(item => (ResourceItem)new Folder(Combine(Path.GetFileName(item)), item))
                .Concat(Directory.GetFiles(directory).Where(item => !item.EndsWith(".meta")).OrderBy(item => item)
                    .Select(item => new ResourceItem(Path.GetFileNameWithoutExtension(item), Combine(Path.GetFileNameWithoutExtension(item)), Type.Asset)))
                .ToList();

        /// <summary>
        /// Needs an exact name and type match, and re-reads the directory on every call.
        /// </summary>
        public ResourceItem GetChild(string name, Type type) =>
            Children.FirstOrDefault(item => item.Name == name && item.ItemType == type);

        /// <summary>
        /// A recursive search lists each folder before its contents. Names match as substrings, so
        /// "Tyre" also finds "TyreLogo".
        /// </summary>
        public IEnumerable<ResourceItem> GetChildren(string name, Type type, bool recursive = false) =>
            Children.SelectMany(item => recursive && item is Folder folder ? new[] { item }.Concat(folder.GetChildren(name, type, true)) : new[] { item })
                .Where(item => item.ItemType == type && item.Name.Contains(name));

        /// <summary>
        /// At the root the path is just the name, so paths never start with a slash.
        /// </summary>
        private string Combine(string name) => string.IsNullOrEmpty(ResourcesPath) ? name : ResourcesPath + "/" + name;
    }
}
