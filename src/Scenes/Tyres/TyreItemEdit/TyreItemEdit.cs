/*
 * Builds the tyre editor with one tab per TabTypes value, in declaration order, and wires up the
 * bottom Save and Cancel buttons. On Save, every tab is validated first and each returned message
 * (or null) is pushed to its element. Only when no tab reports a non-blank error are all tabs
 * saved in order and SaveClicked raised. Cancel only raises CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Scenes.Elements.Tab;
using Models.Suppliers.Tyre;
using UnityEngine.UIElements;

namespace Scenes.Tyres.TyreItemEdit
{
    public class TyreItemEdit
    {
        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        private enum TabTypes
        {
            General,
            Parameters
        }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TyreEdit", item).LineBreaks();

        public TyreItemEdit(VisualElement root, VisualElement container, DisplayTyreCompany tyre)
        {
            var values = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();

            var tabContainer = new TabContainer(container);

            var tabs = new List<TyreItemBaseEdit>();
            foreach (var value in values)
            {
                TyreItemBaseEdit tab = value switch
                {
                    TabTypes.General => new TyreItemGeneralEdit(root, container, tyre),
                    TabTypes.Parameters => new TyreItemParametersEdit(root, container, tyre),
                    _ => throw new ArgumentOutOfRangeException()
                };
                
                tabs.Add(tab);

                tab.Panel.TranslateUIToolkitText();

                tabContainer.AddTab(translate($"{value}"), tab.Panel);
            }

            var buttonsContainer = new TabBottomButtons(container);
            buttonsContainer.SaveClicked += () =>
            {
                // All tabs are validated before any tab saves, so one failing field blocks every
                // write. For example, an empty name also leaves edits on the parameters tab
                // unsaved.
                var result = tabs.SelectMany(item => item.Validate()).ToList();

                foreach (var (name, element, error) in result)
                {
                    // A null message is passed on too, so fields that now pass can clear an error
                    // that was shown earlier.
                    element.SetError(name, error);
                }

                // All() is true for an empty list, so tabs that return no entries never block
                // saving. Null or whitespace messages count as passing.
                if (!result.All(item => string.IsNullOrWhiteSpace(item.Item3)))
                {
                    return;
                }

                foreach (var tab in tabs)
                {
                    tab.Save();
                }

                SaveClicked?.Invoke();
            };
            buttonsContainer.CancelClicked += () =>
            {
                CancelClicked?.Invoke();
            };
        }
    }
}
