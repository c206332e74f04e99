// Stand-in for StandaloneFileBrowser (namespace SFB), the native file dialog: it asks for a path on the console.
using System;
using System.Linq;

namespace SFB
{
    /// <summary>A file type of the dialog: a name and its extensions (without the dot).</summary>
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    /// <summary>The file dialog. It prints its title and filters on standard output and reads one path from
    /// standard input; an empty line or the end of the input chooses no file.</summary>
    public static class StandaloneFileBrowser
    {
        /// <summary>Asks for a file and hands the chosen path (or none) to <paramref name="cb"/>.</summary>
        public static void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            var filters = extensions == null
                ? ""
                : string.Join("; ", extensions.Select(filter => $"{filter.Name}: {string.Join(", ", (filter.Extensions ?? new string[0]).Select(item => "*." + item))}"));
            Console.Out.WriteLine(string.IsNullOrEmpty(filters) ? title : $"{title} ({filters})");
            Console.Out.Write("Path (empty for none): ");
            Console.Out.Flush();

            var line = Console.In.ReadLine()?.Trim();
            cb?.Invoke(string.IsNullOrEmpty(line) ? new string[0] : new[] { line });
        }
    }
}
