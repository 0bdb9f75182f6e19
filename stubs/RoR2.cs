// Stand-in for the game Risk of Rain 2 (RoR2, RoR2.UI) with a few survivors and the assets the plug-in loads: no renderer, no real network.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static RoR2BepInExPack.GameAssetPathsBetter;

namespace RoR2.CharacterAI { internal class Namespace { } }

namespace RoR2.Items { internal class Namespace { } }

namespace RoR2.Orbs { internal class Namespace { } }

namespace RoR2.Projectile { internal class Namespace { } }

namespace RoR2.Skills { internal class Namespace { } }

namespace RoR2
{
    public static class ColorCatalog
    {
        public enum ColorIndex { Equipment }
    }

    public enum EquipmentIndex { None = -1 }

    public class BuffDef : ScriptableObject { }

    public class EquipmentDef : ScriptableObject
    {
        public string nameToken, pickupToken, descriptionToken, loreToken;
        public float cooldown;
        public bool canDrop, enigmaCompatible, isLunar, isBoss, foodRelated, appearsInSinglePlayer, appearsInMultiPlayer;
        public bool canBeRandomlyTriggered = true;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
    }

    public static class EquipmentCatalog
    {
        internal static List<EquipmentDef> equipmentDefs = new List<EquipmentDef>();

        public static EquipmentDef GetEquipmentDef(EquipmentIndex index) => equipmentDefs.ElementAtOrDefault((int)index);
    }

    public class EquipmentSlot : MonoBehaviour
    {
        public bool equipmentDisabled;
        public byte activeEquipmentLocation;

        public CharacterBody characterBody => GetComponent<CharacterBody>();

        public void ExecuteIfReady()
        {
            var master = characterBody.master;
            if (Time.time >= master.equipmentReadyTime && On.RoR2.EquipmentSlot.Perform(this, EquipmentCatalog.GetEquipmentDef(master.equipmentIndex)))
                OnEquipmentExecuted(ref activeEquipmentLocation, master.equipmentIndex);
        }

        public void OnEquipmentExecuted(ref byte location, EquipmentIndex index) =>
            characterBody.master.equipmentReadyTime = Time.time + EquipmentCatalog.GetEquipmentDef(index).cooldown;
    }

    public class CharacterBody : MonoBehaviour
    {
        public CharacterMaster master;
        public Texture portraitIcon;
        private readonly List<BuffDef> buffs = new List<BuffDef>();

        public EquipmentSlot equipmentSlot => GetComponent<EquipmentSlot>();

        public void AddBuff(BuffDef buff) => buffs.Add(buff);

        public void RemoveBuff(BuffDef buff) => buffs.Remove(buff);

        public bool HasBuff(BuffDef buff) => buffs.Contains(buff);
    }

    public class CharacterMaster : MonoBehaviour
    {
        public NetworkInstanceId bodyInstanceId;
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
        public float equipmentReadyTime;

        public PlayerCharacterMasterController playerCharacterMasterController => GetComponent<PlayerCharacterMasterController>();

        public void TransformBody(string bodyName)
        {
            var prefab = SurvivorCatalog.orderedSurvivorDefs.FirstOrDefault(s => s.bodyPrefab.name == bodyName)?.bodyPrefab;
            if (!prefab)
                return;
            var old = Util.FindNetworkObject(bodyInstanceId);
            var body = UnityEngine.Object.Instantiate(prefab);
            body.GetComponent<CharacterBody>().master = this;
            NetworkServer.Spawn(body);
            bodyInstanceId = body.GetComponent<NetworkIdentity>().netId;
            if (!old)
                return;
            body.transform.position = old.transform.position;
            foreach (var rig in CameraRigController.readOnlyInstancesList.Where(r => r.target == old))
                rig.target = body;
            UnityEngine.Object.Destroy(old);
        }
    }

    public class PlayerCharacterMasterController : MonoBehaviour
    {
        public CharacterMaster master => GetComponent<CharacterMaster>();
    }

    public static class Util
    {
        public static GameObject FindNetworkObject(NetworkInstanceId id) =>
            GameObject.all.FirstOrDefault(o => id.Value != 0 && o.GetComponent<NetworkIdentity>()?.netId.Value == id.Value);

        public static bool HasEffectiveAuthority(GameObject obj) => obj.GetComponent<NetworkIdentity>().hasAuthority;
    }

    public class CameraRigController : MonoBehaviour
    {
        public static List<CameraRigController> readOnlyInstancesList = new List<CameraRigController>();
        public GameObject target;
        public HUD hud;

        /// <summary>
        /// Rigs are added in Awake and never removed here, whereas the game keeps only enabled rigs
        /// in the list.
        /// </summary>
        private void Awake() => readOnlyInstancesList.Add(this);
    }

    public class EffectData
    {
        public Vector3 origin;
    }

    public static class EffectManager
    {
        /// <summary>
        /// transmit is ignored and the copy stays until something destroys it; the game sends the
        /// effect to clients when transmit is set.
        /// </summary>
        public static void SpawnEffect(GameObject prefab, EffectData data, bool transmit) => UnityEngine.Object.Instantiate(prefab).transform.position = data.origin;
    }

    public class SurvivorDef : ScriptableObject
    {
        public GameObject bodyPrefab;
        public string displayNameToken;
    }

    public static class SurvivorCatalog
    {
        /// <summary>
        /// Four survivors are built from names here; the game's catalog holds every survivor it
        /// ships.
        /// </summary>
        public static List<SurvivorDef> orderedSurvivorDefs = new[] { "Commando", "Huntress", "Engineer", "Artificer" }.Select(GameAssets.Survivor).ToList();
    }

    public static class Language
    {
        internal static Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string token) => strings.TryGetValue(token, out var text) ? text : token;
    }

    public class ChildLocator : MonoBehaviour
    {
        /// <summary>
        /// The name is looked up among direct children here; the game's ChildLocator finds children
        /// through its own named list, set on the prefab.
        /// </summary>
        public Transform FindChild(string name) => transform.Find(name);
    }

    // The game's assets, by their Addressables keys.
    internal static class GameAssets
    {
        internal static SurvivorDef Survivor(string name)
        {
            var body = new GameObject(name + "Body", typeof(NetworkIdentity), typeof(EquipmentSlot), typeof(CharacterBody));
            body.GetComponent<CharacterBody>().portraitIcon = new Texture { name = "tex" + name + "Icon" };
            var token = name.ToUpper() + "_BODY_NAME";
            Language.strings[token] = name;
            return new SurvivorDef { bodyPrefab = body, displayNameToken = token };
        }

        private static GameObject Child(GameObject parent, string name, params Type[] types)
        {
            var child = new GameObject(name, types.Prepend(typeof(RectTransform)).ToArray());
            child.transform.SetParent(parent.transform);
            return child;
        }

        internal static Dictionary<string, object> Load()
        {
            var panel = new GameObject("CommandPickerPanel", typeof(RectTransform), typeof(MPButton), typeof(PickupPickerPanel), typeof(PickerPanelSizeAdjuster));
            var mainPanel = Child(panel, "MainPanel", typeof(Image));
            var juice = Child(mainPanel, "Juice");
            Child(juice, "Label", typeof(LanguageTextMeshController));
            var container = Child(juice, "IconContainer", typeof(GridLayoutGroup));
            var button = new GameObject("PickupButton", typeof(RectTransform), typeof(HGButton), typeof(Image), typeof(ChildLocator), typeof(TooltipProvider));
            Child(button, "Icon", typeof(AsyncImage), typeof(Image));
            var picker = panel.GetComponent<PickupPickerPanel>();
            picker.gridlayoutGroup = container.GetComponent<GridLayoutGroup>();
            picker.gridlayoutGroup.constraintCount = 5;
            picker.buttonContainer = (RectTransform)container.transform;
            picker.buttonPrefab = button;
            picker.coloredImages = new[] { mainPanel.GetComponent<Image>() };
            var adjuster = panel.GetComponent<PickerPanelSizeAdjuster>();
            adjuster.rectToAdjust = (RectTransform)mainPanel.transform;
            adjuster.minRows = 1;
            adjuster.maxRows = 6;
            adjuster.adjustmentPerRow = 72;
            var radio = new GameObject("PickupRadio", typeof(MeshRenderer));
            radio.GetComponent<MeshRenderer>().material = new Material();
            return new Dictionary<string, object>
            {
                [RoR2_Base_Common.bdImmune_asset] = new BuffDef { name = "bdImmune" },
                [RoR2_DLC4_ShrineCompulsion.SurvivorPolymorphCharge_prefab] = new GameObject("SurvivorPolymorphCharge"),
                [RoR2_Base_Common_MiscIcons.texMysteryIcon_png] = new Texture2D { name = "texMysteryIcon" },
                [RoR2_Base_Command.CommandPickerPanel_prefab] = panel,
                [RoR2_Base_DroneBackup.PickupRadio_prefab] = radio,
                [RoR2_DLC4_survival_common.matMalachiteOverlay_mat] = new Material { name = "matMalachiteOverlay" },
            };
        }
    }
}

namespace RoR2.UI
{
    public class HUD : MonoBehaviour
    {
        public GameObject mainContainer;
    }

    public class MPButton : Button { }

    public class HGButton : MPButton { }

    public class LanguageTextMeshController : MonoBehaviour
    {
        public string token;
    }

    public class TooltipProvider : MonoBehaviour
    {
        public string titleToken;
    }

    public class AsyncImage : MonoBehaviour { }

    public class PickupPickerPanel : MonoBehaviour
    {
        public GridLayoutGroup gridlayoutGroup;
        public RectTransform buttonContainer;
        public GameObject buttonPrefab;
        public Image[] coloredImages, darkColoredImages;
        public bool useLockSpriteForUnavailableOptions;
    }

    public class PickerPanelSizeAdjuster : MonoBehaviour
    {
        public RectTransform rectToAdjust;
        public int minRows, maxRows;
        public float adjustmentPerRow;
    }
}
