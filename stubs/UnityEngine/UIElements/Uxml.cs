// Stand-in for the Unity engine (UnityEngine.UIElements): VisualTreeAsset, a UXML document that CloneTree turns into elements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    /// <summary>A UXML template. Each XML element names an element type: a Unity one (ui:Label, Button, ...)
    /// or an own class by its full name (&lt;Scenes.Elements.BetterTextField/&gt;, or &lt;se:BetterTextField/&gt;
    /// with xmlns:se="Scenes.Elements"), made with its parameterless constructor.</summary>
    public class VisualTreeAsset : Object
    {
        private readonly XElement root;
        private readonly string source;

        private VisualTreeAsset(XElement root, string source)
        {
            this.root = root;
            this.source = source;
        }

        /// <summary>A new TemplateContainer holding the template's elements.</summary>
        public TemplateContainer CloneTree()
        {
            var container = new TemplateContainer();
            CloneTree(container);
            return container;
        }

        /// <summary>Adds the template's elements to <paramref name="target"/>.</summary>
        public void CloneTree(VisualElement target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            foreach (var element in root.Elements().Select(Create).Where(item => item != null).ToList())
            {
                target.Add(element);
            }
        }

        /// <summary>Reads a UXML document; null (and an error in the log) when it is not XML.</summary>
        internal static VisualTreeAsset Parse(string text, string source)
        {
            try
            {
                return new VisualTreeAsset(XDocument.Parse(text).Root, source);
            }
            catch (XmlException exception)
            {
                Debug.LogError($"UXML {source}: {exception.Message}");
                return null;
            }
        }

        private VisualElement Create(XElement node)
        {
            var type = Uxml.FindElementType(node.Name);
            if (type == null)
            {
                Debug.LogWarning($"UXML {source}: no element type for <{node.Name.LocalName}> (namespace '{node.Name.NamespaceName}'); skipped.");
                return null;
            }

            var element = (VisualElement)Activator.CreateInstance(type);
            var attributes = node.Attributes().Where(item => !item.IsNamespaceDeclaration);
            foreach (var attribute in attributes)
            {
                element.SetUxmlAttribute(attribute.Name.LocalName, attribute.Value);
            }

            foreach (var child in node.Elements().Select(Create).Where(item => item != null).ToList())
            {
                element.Add(child);
            }

            return element;
        }
    }

    internal static class Uxml
    {
        private const string UnityNamespace = "UnityEngine.UIElements";

        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        /// <summary>The element type a tag names: its full name, its XML namespace + its name, or a Unity element.</summary>
        public static Type FindElementType(XName tag)
        {
            var names = new List<string>();
            if (tag.LocalName.Contains(".")) names.Add(tag.LocalName);
            if (!string.IsNullOrEmpty(tag.NamespaceName)) names.Add(tag.NamespaceName + "." + tag.LocalName);
            names.Add(UnityNamespace + "." + tag.LocalName);
            return names.Select(FindType).FirstOrDefault(item => item != null);
        }

        private static Type FindType(string fullName)
        {
            lock (Types)
            {
                if (Types.TryGetValue(fullName, out var known) && known != null) return known;
                var type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(fullName, false))
                    .FirstOrDefault(item => item != null && typeof(VisualElement).IsAssignableFrom(item) && !item.IsAbstract &&
                                            item.GetConstructor(Type.EmptyTypes) != null);
                Types[fullName] = type;
                return type;
            }
        }
    }
}
