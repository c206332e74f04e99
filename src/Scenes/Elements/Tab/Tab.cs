using System;

namespace Scenes.Elements.Tab
{
    /// <summary>A tab of a <see cref="TabContainer"/>; Clicked is raised when its header is clicked.</summary>
    public class Tab
    {
        public Action Clicked { get; set; }
    }
}
