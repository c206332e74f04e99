// Stand-in for the Unity engine (UnityEngine.UIElements): Q and Query, finding elements by type, name and class.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
    /// <summary>Finds elements in the tree under an element, the element itself included, depth first.</summary>
    public static class UQueryExtensions
    {
        /// <summary>The first element of type T with the name and the class given (null for any).</summary>
        public static T Q<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement =>
            e.Query<T>(name, className).First();

        public static VisualElement Q(this VisualElement e, string name = null, string className = null) =>
            e.Query<VisualElement>(name, className).First();

        public static UQueryBuilder<VisualElement> Query(this VisualElement e, string name = null, string className = null) =>
            e.Query<VisualElement>(name, className);

        public static UQueryBuilder<T> Query<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            return new UQueryBuilder<T>(e, name, className);
        }
    }

    /// <summary>The elements of type T under a root (root included) that have the name and class asked for.</summary>
    public struct UQueryBuilder<T> where T : VisualElement
    {
        private readonly VisualElement root;
        private readonly string name;
        private readonly string className;

        internal UQueryBuilder(VisualElement root, string name, string className)
        {
            this.root = root;
            this.name = name;
            this.className = className;
        }

        public T First() => Matches().FirstOrDefault();

        public List<T> ToList() => Matches().ToList();

        public void ForEach(Action<T> funcCall)
        {
            foreach (var element in ToList()) funcCall(element);
        }

        private IEnumerable<T> Matches()
        {
            string wantedName = name, wantedClass = className;
            return root.SelfAndDescendants().OfType<T>()
                .Where(element => (wantedName == null || element.name == wantedName) &&
                                  (wantedClass == null || element.ClassListContains(wantedClass)));
        }
    }
}
