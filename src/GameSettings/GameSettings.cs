/*
 * Holds the game's options in one object that is written as text to App.runtime.SettingsFile and
 * applied to Unity's screen, quality and audio state. Load builds defaults, writes them when no
 * file exists, then replaces them with the decoded file and applies resolution, window mode,
 * refresh rate and vSync before loading the language. Save writes the serialized object and
 * reapplies the display values plus music volume. Sub-setting fields are null until set, and the
 * matching read-only properties create defaults on first read.
 */
using System;
using System.IO;
using ExtUI;
using GameSettings.CommonSettings;
using GameSettings.ScreenSettings;
using GameSettings.UnitsSettings;
using GameSettings.HotKeysSettings;
using Helpers;
using UnityEngine;

namespace GameSettings
{
    public class GameSettings
    {
        /// <summary>
        /// Volumes use a 0–100 scale; Save divides MusicVolume by 100 for AudioSource.volume.
        /// </summary>
        public float MusicVolume { get; set; }
        public float SoundEffectsVolume { get; set; }
        /// <summary>
        /// This 100 default stays unless the decoded file sets it, whereas the music and effects
        /// defaults come from Load.
        /// </summary>
        public float VoiceCommentaryVolume { get; set; } = 100;

        /// <summary>
        /// These fields may be null; read them through the capitalized properties below, which fill
        /// them with defaults.
        /// </summary>
        public LanguageSetting languageSetting;
        public AutoSaveSetting autoSaveSetting;
        public DayGenerationSetting dayGenerationSetting;
        public HidePreRaceScreenSetting hidePreRaceScreenSetting;
        public DisableRaceOrdersSetting disableRaceOrdersSetting;

        public CurrencySetting currencySetting;
        public TemperatureSetting temperatureSetting;
        public DistanceUnitSetting distanceUnitSetting;
        public DateFormatSetting dateFormatSetting;

        public FrameRateSetting frameRateSetting;
        /// <summary>
        /// Unlike the fields above, this has no lazy default; Load assigns it before the first
        /// Save.
        /// </summary>
        public ResolutionSetting ResolutionSetting { get; set; }
        public FullScreenSetting fullScreenSetting;

        public HotKeysSetting hotKeysSetting;

        /// <summary>
        /// The first read stores the new instance in the field, so later reads return the same
        /// object.
        /// </summary>
        public LanguageSetting LanguageSetting => languageSetting ?? (languageSetting = new LanguageSetting { Language = 0 });

        public AutoSaveSetting AutoSaveSetting => autoSaveSetting ?? (autoSaveSetting = new AutoSaveSetting { CurrentCount = AutoSaveCount.One, CurrentInterval = AutoSaveInterval.FourWeek });

        public DayGenerationSetting DayGenerationSetting => dayGenerationSetting ?? (dayGenerationSetting = new DayGenerationSetting { CurrentInterval = DayGenerationInterval.Week });

        public HidePreRaceScreenSetting HidePreRaceScreenSetting => hidePreRaceScreenSetting ?? (hidePreRaceScreenSetting = new HidePreRaceScreenSetting { CurrentValue = HidePreRaceScreen.No });

        public DisableRaceOrdersSetting DisableRaceOrdersSetting => disableRaceOrdersSetting ?? (disableRaceOrdersSetting = new DisableRaceOrdersSetting { CurrentValue = DisableRaceOrders.No });

        /// <summary>
        /// Currency = 1 selects CurrencyFormats[1] and stores the culture name "en-US".
        /// </summary>
        public CurrencySetting CurrencySetting => currencySetting ?? (currencySetting = new CurrencySetting { Currency = 1 });

        public TemperatureSetting TemperatureSetting => temperatureSetting ?? (temperatureSetting = new TemperatureSetting { Temperature = 0 });

        public DistanceUnitSetting DistanceUnitSetting => distanceUnitSetting ?? (distanceUnitSetting = new DistanceUnitSetting { DistanceUnit = 0 });

        public DateFormatSetting DateFormatSetting => dateFormatSetting ?? (dateFormatSetting = new DateFormatSetting { DateFormat = 0 });

        /// <summary>
        /// Defaults to vSync count 1 and the monitor's refresh rate at the moment of first access.
        /// </summary>
        public FrameRateSetting FrameRateSetting => frameRateSetting ?? (frameRateSetting = new FrameRateSetting { CurrentVSync = 1, CurrentRefreshRate = Screen.currentResolution.refreshRate });

        /// <summary>
        /// FullScreen = 0 maps to FullScreenTypes[0], Windowed.
        /// </summary>
        public FullScreenSetting FullScreenSetting => fullScreenSetting ?? (fullScreenSetting = new FullScreenSetting { FullScreen = 0 });
        
        public HotKeysSetting HotKeysSetting => hotKeysSetting ?? (hotKeysSetting = new HotKeysSetting());

        public static GameSettings Load()
        {
            var actualScreenResolution = new DisplayResolution { Width = Screen.currentResolution.width, Height = Screen.currentResolution.height };
            // The UI size defaults to 1366x768 but becomes the whole screen size when either
            // dimension is smaller, so a 1920x720 screen gives 1920x720, not 1366x720.
            var minimalValue = ResolutionSetting.RecommendedUIResolution;

            if (minimalValue.Width > actualScreenResolution.Width || minimalValue.Height > actualScreenResolution.Height)
            {
                minimalValue = actualScreenResolution.Clone();
            }

            var settings = new GameSettings
            {
                ResolutionSetting = new ResolutionSetting { CurrentScreenResolution = actualScreenResolution, CurrentUiResolution = minimalValue },
                MusicVolume = 65,
                SoundEffectsVolume = 70
            };

            // Save also applies resolution, audio and vSync, so on a first run those are applied
            // twice.
            if (!File.Exists(App.runtime.SettingsFile))
                settings.Save();

            // Checked again rather than using else, so a file just written by Save is read back
            // through the same decode path and the defaults above are replaced.
            if (File.Exists(App.runtime.SettingsFile))
                settings = Decode(File.ReadAllText(App.runtime.SettingsFile));

            var screenResolution = settings.ResolutionSetting.CurrentScreenResolution;
            // Values come from the decoded object; reading FullScreenSetting or FrameRateSetting
            // creates their defaults if the file lacked them.
            var fullScreen = settings.FullScreenSetting.CurrentFullScreen;
            Screen.SetResolution(screenResolution.Width, screenResolution.Height, fullScreen, settings.FrameRateSetting.CurrentRefreshRate);
            // VSync is a list position, which equals the vSync count because the VSyncs entries
            // are numbered 0 to 4 in order; unknown counts fall back to 0.
            QualitySettings.vSyncCount = settings.FrameRateSetting.VSync;

            // Language loading runs last, after the settings file has been decoded.
            LangHelper.LoadLang();

            return settings;
        }

        public void Save()
        {
            // GetDirectoryName yields null for a root path; then a relative "Settings" folder is
            // created instead.
            string dataPath = Path.GetDirectoryName(App.runtime.SettingsFile);
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath ?? "Settings");
            }

            // ToString serializes the whole object, giving the text that Decode reads back in
            // Load.
            File.WriteAllText(App.runtime.SettingsFile, ToString());

            var screenResolution = ResolutionSetting.CurrentScreenResolution;
            var fullScreen = FullScreenSetting.CurrentFullScreen;
            Screen.SetResolution(screenResolution.Width, screenResolution.Height, fullScreen, FrameRateSetting.CurrentRefreshRate);

            // MusicVolume goes to every AudioSource FindObjectsOfType returns, 65 becoming 0.65;
            // the effects and voice volumes are not applied here.
            foreach (var audioSource in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            {
                audioSource.volume = MusicVolume / 100;
            }

            QualitySettings.vSyncCount = FrameRateSetting.VSync;
        }

        private static GameSettings Decode(string value) => value.DeserializeObject<GameSettings>();

        public override string ToString() => this.SerializeObject();
    }
}
