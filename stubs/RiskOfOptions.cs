// Stand-in for Risk of Options: the settings menu keeps the options, description and icon that mods hand it.
using System.Collections.Generic;
using BepInEx.Configuration;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;
using UnityEngine;

namespace RiskOfOptions
{
    public static class ModSettingsManager
    {
        public static List<BaseOption> options = new List<BaseOption>();
        public static string description;
        public static Sprite icon;

        /// <summary>
        /// The option is only stored in a list here; Risk of Options also builds a settings menu
        /// entry from each option.
        /// </summary>
        public static void AddOption(BaseOption option) => options.Add(option);

        public static void SetModDescription(string text) => description = text;

        public static void SetModIcon(Sprite sprite) => icon = sprite;
    }
}

namespace RiskOfOptions.OptionConfigs
{
    public class IntSliderConfig
    {
        public int min, max;
    }

    public class StepSliderConfig
    {
        public float min, max, increment;
    }
}

namespace RiskOfOptions.Options
{
    public abstract class BaseOption
    {
        public ConfigEntryBase entry;
        public object config;
    }

    public class IntSliderOption : BaseOption
    {
        public IntSliderOption(ConfigEntry<int> entry, IntSliderConfig config) => (this.entry, this.config) = (entry, config);
    }

    public class StepSliderOption : BaseOption
    {
        public StepSliderOption(ConfigEntry<float> entry, StepSliderConfig config) => (this.entry, this.config) = (entry, config);
    }
}
