/*
 * Holds state shared across the whole program as static members: the current Memory, the runtime,
 * settings that load lazily, and the language and article text tables. Assigning a new Memory
 * through the memory property also resets the cache factory.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Assets.Models.News;


public static class App
{
    public static bool ForVK = false;
    public static Stopwatch timer = new Stopwatch();

    private static Memory _memory = new Memory();

    public static Memory memory
    {
        get => _memory;
        set
        {
            _memory = value;
            Cache.CacheFactory.Invalidation();
        }
    }

    public static double Version = 1.1;

    public static Runtime runtime = new Runtime();

    private static GameSettings.GameSettings settings;
    public static GameSettings.GameSettings Settings
    {
        // The first read calls GameSettings.Load and keeps the result. Setting null makes the next
        // read load again.
        get => settings ??= GameSettings.GameSettings.Load();
        set => settings = value;
    }

    public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Languages = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

    public static Dictionary<string, List<ArticleText>> ArticlesText = new Dictionary<string, List<ArticleText>>();

}
