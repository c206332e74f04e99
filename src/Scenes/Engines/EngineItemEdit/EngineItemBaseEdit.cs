/*
 * Base for an engine editor tab: subclasses build Panel, return validation tuples, and write edits
 * in Save.
 */
using System;
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Engines.EngineItemEdit
{
    public abstract class EngineItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }
        public abstract List<Tuple<String, BaseElement, String>> Validate();
        public abstract void Save();
    }
}
