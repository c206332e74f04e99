/*
 * Base for one tyre editor tab: it owns a panel, reports validation errors as tuples, and saves
 * its own inputs.
 */
using System;
using System.Collections.Generic;
using Helpers;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Tyres.TyreItemEdit
{
    public abstract class TyreItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }
        
        public abstract List<Tuple<string, BaseElement, string>> Validate();
        public abstract void Save();
    }
}
