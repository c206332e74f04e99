/*
 * Abstract base for sponsor edit sections: each exposes its Panel, returns a list of validation
 * tuples, and saves.
 */
using System;
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Sponsors.SponsorItemEdit
{
    public abstract class SponsorItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }

        public abstract List<Tuple<string, BaseElement, string>> Validate();

        public abstract void Save();
    }
}
