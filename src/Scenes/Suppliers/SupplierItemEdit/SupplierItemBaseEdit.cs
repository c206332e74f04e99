/*
 * Abstract base for one supplier edit tab: it exposes a root panel, reports validation results and
 * persists its edits.
 */
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Suppliers.SupplierItemEdit
{
    public abstract class SupplierItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }

        public abstract List<System.Tuple<string, BaseElement, string>> Validate();

        public abstract void Save();
    }
}
