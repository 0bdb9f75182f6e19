/*
 * Generic base that registers one equipment per subclass T. Because static fields are separate for
 * each closed generic type, every subclass has its own settings and its own equipmentDef. A
 * subclass sets these protected statics in its Init override, then calls base.Init. That runs
 * CreateItem, which builds the EquipmentDef, registers its language tokens, adds it through
 * ItemAPI and hooks PerformEquipmentAction. On the server, the hook hands activations of this
 * equipment to ActivateEquipment.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using RoR2;
using UnityEngine;
using R2API;
using R2API.Utils;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using RoR2.Projectile;
using System;
using UnityEngine.Networking;
using MonoMod.Cil;
using Mono.Cecil.Cil;
using RoR2.Items;
using RoR2.CharacterAI;
using RoR2.Skills;
using RoR2BepInExPack;

namespace RespawnEquipment
{
    public abstract class BaseEquipment<T> where T : BaseEquipment<T>
    {
        protected static string prefix = "DEFAULT_DEFAULT";

        protected static string name = "DEFAULT NAME";
        protected static string desc = "DEFAULT DESC";
        protected static string pickup = "DEFAULT PICKUP";
        protected static string lore = "<style=cMono>///EMPTY TRANSMISSION///</style>";

        protected static ColorCatalog.ColorIndex colorIndex = ColorCatalog.ColorIndex.Equipment;

        protected static float cooldown = 60f;
        protected static bool canDrop = true;
        protected static bool enigmaCompatible = true;
        protected static bool isLunar = false;
        protected static bool isBoss = false;
        protected static bool foodRelated = false;
        protected static bool appearsInSinglePlayer = true;
        protected static bool appearsInMultiPlayer = true;
        protected static bool canBeRandomlyTriggered = true;
        protected static Func<Sprite> pickupIconSprite;
        protected static Func<GameObject> pickupModelPrefab;
        protected static Func<ItemDisplayRuleDict> itemDisplayRuleDict;

        public static EquipmentDef equipmentDef;

        protected abstract bool ActivateEquipment(EquipmentSlot slot);

        /// <summary>
        /// The static settings are read when this runs, so they must already be set. Each call also
        /// adds another hook, so it should run only once per equipment type.
        /// </summary>
        protected void CreateItem()
        {
            // Create the struct of our item
            equipmentDef = ScriptableObject.CreateInstance<EquipmentDef>();

            // Your tokens and language tags are created here
            equipmentDef.name = prefix + "_NAME";
            equipmentDef.nameToken = prefix + "_NAME";
            equipmentDef.pickupToken = prefix + "_PICKUP";
            equipmentDef.descriptionToken = prefix + "_DESC";
            equipmentDef.loreToken = prefix + "_LORE";

            equipmentDef.cooldown = cooldown;
            equipmentDef.canDrop = canDrop;
            equipmentDef.enigmaCompatible = enigmaCompatible;
            equipmentDef.isLunar = isLunar;
            equipmentDef.isBoss = isBoss;
            equipmentDef.foodRelated = foodRelated;
            equipmentDef.appearsInSinglePlayer = appearsInSinglePlayer;
            equipmentDef.appearsInMultiPlayer = appearsInMultiPlayer;
            equipmentDef.canBeRandomlyTriggered = canBeRandomlyTriggered;

            // If no delegate is given, or the delegate returns null, the game's mystery icon is
            // used. The model prefab below falls back in the same way.
            equipmentDef.pickupIconSprite = pickupIconSprite?.Invoke() ?? Addressables.LoadAssetAsync<Sprite>(GameAssetPathsBetter.RoR2_Base_Common_MiscIcons.texMysteryIcon_png).WaitForCompletion();
            equipmentDef.pickupModelPrefab = pickupModelPrefab?.Invoke() ?? Addressables.LoadAssetAsync<GameObject>(GameAssetPathsBetter.RoR2_Base_Mystery.PickupMystery_prefab).WaitForCompletion();

            LanguageAPI.Add(prefix + "_NAME", name);
            LanguageAPI.Add(prefix + "_DESC", desc);
            LanguageAPI.Add(prefix + "_PICKUP", pickup);
            LanguageAPI.Add(prefix + "_LORE", lore);

            // Without supplied display rules, an empty rule set is registered.
            var itemDisplayRules = itemDisplayRuleDict?.Invoke() ?? new ItemDisplayRuleDict(null);

            var customEquipment = new CustomEquipment(equipmentDef, itemDisplayRules);
            ItemAPI.Add(customEquipment);

            On.RoR2.EquipmentSlot.PerformEquipmentAction += CheckForEquipment;
        }

        protected virtual bool CheckForEquipment(On.RoR2.EquipmentSlot.orig_PerformEquipmentAction orig, EquipmentSlot self, EquipmentDef activatedEquipmentDef)
        {
            // The original action always runs first, on clients as well as the server. Its result
            // is returned unchanged unless the checks below replace it.
            var activated = orig(self, activatedEquipmentDef);

            if (NetworkServer.active)
            {
                // Only on the server, with equipment enabled and this exact def activated, is the
                // result replaced by the subclass's ActivateEquipment result.
                if (!self.equipmentDisabled && activatedEquipmentDef == equipmentDef)
                {
                    activated = ActivateEquipment(self);
                }
            }

            return activated;
        }

        public virtual void Init()
        {
            CreateItem();
        }

    }
}
