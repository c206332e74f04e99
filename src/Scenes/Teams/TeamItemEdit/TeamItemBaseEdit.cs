/*
 * Common base for team editor tabs: each exposes its root Panel plus abstract validation,
 * activation and save hooks.
 */
using System;
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    public abstract class TeamItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }
        public abstract List<Tuple<string, BaseElement, string>> Validate();
        public abstract void SetActiveEvent();
        public abstract void Save();
    }
}
