/*
 * Base for the staff editor's tabs: each one exposes its panel, reports validation errors and
 * saves its changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit {
    public abstract class StaffItemBaseEdit {
        public VisualElement Panel { get; protected set; }

        public abstract List<Tuple<string, Scenes.Elements.BaseElement, string>> Validate();

        public abstract void Save();
    }
}
