/*
 * Contract for one tab of the mod.io save editor: it exposes a Panel, reports validation messages
 * as tuples, and writes its values back in Save.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.ModIOSave.ModIOSaveItemEdit
{
  public abstract class ModIOSaveItemBaseEdit
  {
    public VisualElement Panel { get; protected set; }
    
    public abstract List<System.Tuple<string, BaseElement, string>> Validate();
    public abstract void Save();
    
    public virtual Task Initialize()
    {
      // Tabs that need no asynchronous setup inherit this already-completed task.
      return Task.CompletedTask;
    }
  }
}
