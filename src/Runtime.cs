/*
 * Holds per-session helpers and fixed settings next to the saved Memory: a view of the player's
 * team, a random source, scene navigation, reputation helpers, the unsaved-changes flag, and
 * constant paths and level bounds. The level bounds are 1 to 10, or up to 5 for buildings.
 */
using System;
using Helpers;
using Helpers.Save;
using Models.Team;
using Newtonsoft.Json;
using Scenes.ModIOLoad;
using UnityEngine;
using Random = System.Random;
using ModIO;

public class Runtime
{
    public bool CheckMemoryChange = true;
    public SavingResources Resources { get; set; }
    public DisplayTeam MyTeam => new DisplayTeam(App.memory.MyTeam);
    public int MemoryHashCode { get; set; }
    public Action<bool> MenuReload { get; set; }
    public ThreadSafeRandom Rnd { get; set; } = new ThreadSafeRandom();
    public SceneNavigation SceneNavigation { get; set; } = new SceneNavigation();
    private bool isUnsaved = true;


    public Tuple<ModEditType, ModId?> ModInformation { get; set; }

    public bool IsUnsaved
    {
        get => isUnsaved;
        // Each assignment calls MenuReload with false, even when the value does not change.
        // Nothing is called while no handler is set.
        set
        {
            isUnsaved = value;
            MenuReload?.Invoke(false);
        }
    }

    public ReputationCompare ReputationCompare { get; set; } = new ReputationCompare();
    public TeamReputations TeamReputations { get; set; } = new TeamReputations();
    public string SettingsFile => "Settings/settings.json";
    public string CarsPath => "Cars";
    public int BuildMaxLevel => 5;
    public int MaxLevel => 10;
    public int MinLevel => 1;
}
