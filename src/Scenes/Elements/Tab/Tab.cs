/*
 * Handle from TabContainer.AddTab; Clicked fires after its header selects its panel.
 */
using System;

namespace Scenes.Elements.Tab
{
    public class Tab
    {
        public Action Clicked { get; set; }
    }
}
