/*
 * Contract for one edit tab: its panel, a Validate returning (key, element, message) triples, and
 * Save.
 */
using System;
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Tracks.TrackItemEdit
{
    public abstract class TrackItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }

        public abstract List<Tuple<string, BaseElement, string>> Validate();
        
        public abstract void Save();
    }
}
