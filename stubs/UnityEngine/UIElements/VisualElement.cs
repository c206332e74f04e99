// Stand-in for the Unity engine (UnityEngine.UIElements): VisualElement, the element tree, its classes, state and event dispatch; and the panel.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
    /// <summary>The surface a tree of elements is shown on; a UIDocument's root is in one.</summary>
    public interface IPanel
    {
        VisualElement visualTree { get; }
    }

    internal sealed class Panel : IPanel
    {
        public Panel(VisualElement visualTree)
        {
            this.visualTree = visualTree;
        }

        public VisualElement visualTree { get; }
    }

    /// <summary>An element of the UI tree. Add, Insert, Remove, Clear and Children work on the
    /// <see cref="contentContainer"/>; queries and <see cref="parent"/> see the real tree.</summary>
    public class VisualElement : CallbackEventHandler
    {
        private readonly List<VisualElement> children = new List<VisualElement>();
        private readonly List<string> classes = new List<string>();

        public VisualElement()
        {
            style = new InlineStyle();
            resolvedStyle = new ResolvedStyle(style);
        }

        public string name { get; set; } = "";

        /// <summary>The path of the bound property (Unity's BindableElement); here every element has it.</summary>
        public string bindingPath { get; set; }

        public IStyle style { get; }

        public IResolvedStyle resolvedStyle { get; }

        /// <summary>Set through style.visibility.</summary>
        public bool visible
        {
            get => style.visibility.value == Visibility.Visible;
            set => style.visibility = value ? Visibility.Visible : Visibility.Hidden;
        }

        public bool enabledSelf { get; private set; } = true;

        public bool enabledInHierarchy => enabledSelf && (parent == null || parent.enabledInHierarchy);

        /// <summary>The panel the element is in, or null.</summary>
        public IPanel panel { get; private set; }

        public VisualElement parent { get; private set; }

        /// <summary>Where Add puts children: the element itself, or an inner element (ScrollView).</summary>
        public virtual VisualElement contentContainer => this;

        private VisualElement Content => contentContainer ?? this;

        public void SetEnabled(bool value) => enabledSelf = value;

        public void Add(VisualElement child) => Content.HierarchyInsert(Content.children.Count, child);

        public void Insert(int index, VisualElement element) => Content.HierarchyInsert(index, element);

        public void Remove(VisualElement element) => Content.HierarchyRemove(element);

        public void Clear()
        {
            foreach (var child in Content.children.ToList())
            {
                Content.HierarchyRemove(child);
            }
        }

        public IEnumerable<VisualElement> Children() => Content.children.ToList();

        public int IndexOf(VisualElement element) => Content.children.IndexOf(element);

        /// <summary>Takes the element out of its parent.</summary>
        public void RemoveFromHierarchy() => parent?.HierarchyRemove(this);

        public void AddToClassList(string className)
        {
            if (!string.IsNullOrEmpty(className) && !classes.Contains(className)) classes.Add(className);
        }

        public void RemoveFromClassList(string className) => classes.Remove(className);

        public bool ClassListContains(string cls) => classes.Contains(cls);

        public IEnumerable<string> GetClasses() => classes.ToList();

        public void EnableInClassList(string className, bool enable)
        {
            if (enable) AddToClassList(className);
            else RemoveFromClassList(className);
        }


        /// <summary>Sends the event to this element: down from the root (TrickleDown callbacks), at this
        /// element, then up again if it bubbles. A ClickEvent is dropped when the element is disabled.</summary>
        public override void SendEvent(EventBase e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            if (e is ClickEvent && !enabledInHierarchy) return;
            if (e.target == null) e.target = this;

            var ancestors = new List<VisualElement>();
            for (var element = parent; element != null; element = element.parent) ancestors.Add(element);

            if (e.tricklesDown)
            {
                for (int i = ancestors.Count - 1; i >= 0; i--) ancestors[i].InvokeCallbacks(e, TrickleDown.TrickleDown);
            }

            InvokeCallbacks(e, TrickleDown.TrickleDown);
            InvokeCallbacks(e, TrickleDown.NoTrickleDown);

            if (e.bubbles)
            {
                foreach (var ancestor in ancestors) ancestor.InvokeCallbacks(e, TrickleDown.NoTrickleDown);
            }
        }

        /// <summary>Applies a UXML attribute; the controls add their own.</summary>
        internal virtual void SetUxmlAttribute(string attribute, string value)
        {
            switch (attribute)
            {
                case "name":
                    name = value;
                    break;
                case "class":
                    foreach (var className in value.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)) AddToClassList(className);
                    break;
                case "binding-path":
                    bindingPath = value;
                    break;
            }
        }

        /// <summary>Puts the element in the panel, it and its descendants (used by UIDocument).</summary>
        internal void SetPanel(IPanel newPanel)
        {
            panel = newPanel;
            foreach (var child in children) child.SetPanel(newPanel);
        }

        private void HierarchyInsert(int index, VisualElement child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child == this) throw new ArgumentException("Cannot insert element as its own child");
            child.RemoveFromHierarchy();
            children.Insert(index, child);
            child.parent = this;
            if (panel == null) return;

            child.SetPanel(panel);
            foreach (var element in child.SelfAndDescendants().ToList())
            {
                element.SendEvent(new GeometryChangedEvent { target = element });
            }
        }

        private void HierarchyRemove(VisualElement child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.parent != this) throw new ArgumentException("This VisualElement is not my child");
            children.Remove(child);
            child.parent = null;
            if (child.panel == null) return;

            foreach (var element in child.SelfAndDescendants().ToList())
            {
                element.SendEvent(new DetachFromPanelEvent { target = element });
            }

            child.SetPanel(null);
        }

        /// <summary>The element and all its descendants in the real tree, depth first.</summary>
        internal IEnumerable<VisualElement> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in children.ToList())
            {
                foreach (var element in child.SelfAndDescendants()) yield return element;
            }
        }

        /// <summary>Adds a child to the real tree, not to the content container.</summary>
        internal void HierarchyAdd(VisualElement child) => HierarchyInsert(children.Count, child);
    }
}
