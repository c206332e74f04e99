/*
 * Base for the driver editor tabs: a subclass builds Panel, Validate reports field errors as
 * triples, and Save commits the tab.
 */
using System;
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    public abstract class DriverItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }
        public abstract List<Tuple<string, BaseElement, string>> Validate();
        public abstract void Save();
    }
}
