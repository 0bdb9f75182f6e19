/*
 * BepInEx plugin entry point. Awake stores the config file and starts the mod's parts in a fixed
 * order.
 */
using BepInEx;
using BepInEx.Configuration;
using R2API;
using R2API.Networking;
using R2API.Utils;
using RespawnEquipment.Networking;
using RoR2;
using RoR2.CharacterAI;
using RoR2.Orbs;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;

namespace RespawnEquipment
{
    [BepInDependency(LanguageAPI.PluginGUID)]
    [BepInDependency(NetworkingAPI.PluginGUID)]
    [BepInDependency(ItemAPI.PluginGUID)]
    [BepInDependency(PrefabAPI.PluginGUID)]
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    public class RespawnEquipment : BaseUnityPlugin
    {
        public const string PluginGUID = PluginAuthor + "." + PluginName;
        public const string PluginAuthor = "milalor";
        public const string PluginName = "RespawnEquipment";
        public const string PluginVersion = "1.1.0";

        public static ConfigFile config;

        public void Awake()
        {
            // The config file is kept in a static field so that Options.Init can bind its entries
            // to it.
            config = Config;

            Log.Init(Logger);
            // This order is required: Language before Assets for the header token, Assets before
            // Options for the icon, and Options before the transceiver for the cooldown value.
            Language.Init();
            Assets.Init();

            NetworkMessages.Init();

            Options.Init();

            new UmbrousTransceiver().Init();
        }
    }
}
