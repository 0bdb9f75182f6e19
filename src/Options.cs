/*
 * Binds the mod's config entries and, when Risk of Options is loaded, adds sliders for them to its
 * settings menu. Whenever the cooldown entry changes, its value is pushed into the live equipment
 * def. Init must follow Assets.Init, because RoOInit loads the icon from the asset bundle. It must
 * also come before UmbrousTransceiver.Init, which reads cooldown.Value.
 */
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using RiskOfOptions;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;
using System;

namespace RespawnEquipment
{
    public class Options
    {
        /// <summary>
        /// The nullable value caches the plugin lookup. It is null until the first read of
        /// rooEnabled fills it.
        /// </summary>
        private static bool? _rooEnabled;
        public static bool rooEnabled
        {
            get
            {
                if (!_rooEnabled.HasValue)
                {
                    _rooEnabled = Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions");
                }
                return _rooEnabled.Value;
            }
        }

        public static ConfigEntry<int> uiColumns { get; set; }
        public static ConfigEntry<float> immunityPeriod { get; set; }
        public static ConfigEntry<float> immunityDuration { get; set; }
        public static ConfigEntry<float> cooldown { get; set; }

        public static void Init()
        {
            uiColumns = RespawnEquipment.config.Bind("Umbral Transceiver", "UI Columns", 8, "The number of columns in the character selection UI. Increase this if icons start to overflow. (Client-side)");
            immunityPeriod = RespawnEquipment.config.Bind("Umbral Transceiver", "Immunity Period", 60f, "The minimum period, in seconds, between the application of temporary immunity buffs. (Server-side)");
            immunityDuration = RespawnEquipment.config.Bind("Umbral Transceiver", "Immunity Duration", 5f, "The maximum amount of seconds the temporary immunity buff can last while in the menu. (Server-side)");
            cooldown = RespawnEquipment.config.Bind("Umbral Transceiver", "Cooldown", 300f, "The cooldown of the equipment, in seconds. (Server-side)");
            // The handler writes to UmbrousTransceiver.equipmentDef, which exists only once
            // UmbrousTransceiver.Init has run CreateItem.
            cooldown.SettingChanged += (object sender, EventArgs e) =>
            {
                UmbrousTransceiver.equipmentDef.cooldown = cooldown.Value;
            };

            if (rooEnabled)
            {
                RoOInit();
            }
        }

        private static void RoOInit()
        {
            // The slider ranges are 1 to 30 for columns, 0 to 3000 seconds for the period and the
            // cooldown, and 0 to 600 seconds for the duration, all three in steps of 0.1.
            ModSettingsManager.AddOption(new IntSliderOption(uiColumns, new IntSliderConfig { min = 1, max = 30 }));
            ModSettingsManager.AddOption(new StepSliderOption(immunityPeriod, new StepSliderConfig { min = 0f, max = 3000f, increment = 0.1f }));
            ModSettingsManager.AddOption(new StepSliderOption(immunityDuration, new StepSliderConfig { min = 0f, max = 600f, increment = 0.1f }));
            ModSettingsManager.AddOption(new StepSliderOption(cooldown, new StepSliderConfig { min = 0f, max = 3000f, increment = 0.1f }));
            ModSettingsManager.SetModDescription("Config options for the Umbrous Transceiver mod.");
            ModSettingsManager.SetModIcon(Assets.assetBundle.LoadAsset<UnityEngine.Sprite>("texRadioIcon"));
        }
    }
}
