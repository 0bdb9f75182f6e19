/*
 * Builds and holds the assets that the rest of the mod reads. It loads the embedded asset bundle,
 * clones the game's command picker panel into a character selection panel, and clones the pickup
 * radio into a retextured pickup model. The fields with initializers are loaded synchronously
 * through WaitForCompletion the first time the class is touched. Init's order matters: the bundle
 * must be loaded before CreatePickupModel reads textures from it.
 */
using BepInEx.Configuration;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using R2API;
using System.Reflection;
using RoR2.UI;
using System;
using Random = System.Random;
using RoR2.Skills;
using UnityEngine.UI;
using RoR2BepInExPack;

namespace RespawnEquipment
{
    public class Assets
    {
        public static AssetBundle assetBundle;
        public static BuffDef immunityBd = Addressables.LoadAssetAsync<BuffDef>(GameAssetPathsBetter.RoR2_Base_Common.bdImmune_asset).WaitForCompletion();
        public static GameObject polymorphEffect = Addressables.LoadAssetAsync<GameObject>(GameAssetPathsBetter.RoR2_DLC4_ShrineCompulsion.SurvivorPolymorphCharge_prefab).WaitForCompletion();
        public static GameObject characterSelectUI;
        public static GameObject pickupTransceiverPrefab;
        public static Texture2D texMysteryIcon = Addressables.LoadAssetAsync<Texture2D>(GameAssetPathsBetter.RoR2_Base_Common_MiscIcons.texMysteryIcon_png).WaitForCompletion();

        public static void Init()
        {
            GetAssetBundle();
            CreateCharacterSelectUI();
            CreatePickupModel();
        }

        private static void GetAssetBundle()
        {
            // The manifest resource name is the default namespace plus the embedded file name. If
            // the resource is absent, assetBundle stays null, yet CreatePickupModel, the pickup
            // icon and the options icon all read from it, so the bundle must be embedded.
            var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RespawnEquipment.mwmwrespawnequipmentbundle");
            if (assetStream is not null)
                assetBundle = AssetBundle.LoadFromStream(assetStream);
        }

        private static void CreateCharacterSelectUI()
        {
            // Load the command panel, with the new purpose of running as our UI.
            characterSelectUI = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>(GameAssetPathsBetter.RoR2_Base_Command.CommandPickerPanel_prefab).WaitForCompletion(), "CharacterPickerPanel", false);
            characterSelectUI.GetComponent<MPButton>().enabled = false;

            // Set the panel's header text.
            var headerTextMesh = characterSelectUI.transform.Find("MainPanel/Juice/Label").GetComponent<LanguageTextMeshController>();
            // This reads the token created by Language.Init, so Language.Init has to run before
            // Assets.Init.
            headerTextMesh.token = Language.interactionHeaderToken;

            // Let's get setting up these components!
            var charPickerPanel = characterSelectUI.AddComponent<Components.CharacterPickerPanel>();
            var pickupPickerPanel = characterSelectUI.GetComponent<PickupPickerPanel>();
            charPickerPanel.gridlayoutGroup = pickupPickerPanel.gridlayoutGroup;
            charPickerPanel.buttonContainer = pickupPickerPanel.buttonContainer;
            // The button prefab is cloned so that the edits below change only this mod's button
            // and not the game's picker button.
            charPickerPanel.buttonPrefab = PrefabAPI.InstantiateClone(pickupPickerPanel.buttonPrefab, "CharacterPickerButton", false);
            charPickerPanel.coloredImages = pickupPickerPanel.coloredImages;
            charPickerPanel.darkColoredImages = pickupPickerPanel.darkColoredImages;
            charPickerPanel.useLockSpriteForUnavailableOptions = pickupPickerPanel.useLockSpriteForUnavailableOptions;

            // Change up the button
            var hGButton = charPickerPanel.buttonPrefab.GetComponent<HGButton>();
            // The button's color block is a struct copy, so the change only takes effect once it
            // is assigned back.
            var colors = hGButton.colors;
            colors.normalColor = Color.white;
            hGButton.colors = colors;

            // Modifying the icon display to be raw instead of an image
            var childLocator = hGButton.GetComponent<ChildLocator>();
            var icon = childLocator.FindChild("Icon");
            // DestroyImmediate removes both graphics at once. Unity allows one Graphic per
            // GameObject, so AddComponent<RawImage> would fail while the Image still existed.
            UnityEngine.Object.DestroyImmediate(icon.GetComponent<AsyncImage>());
            UnityEngine.Object.DestroyImmediate(icon.GetComponent<Image>());
            var img = icon.gameObject.AddComponent<RawImage>();
            hGButton.targetGraphic = img;
            // Remove the source components.
            UnityEngine.Object.Destroy(hGButton.GetComponent<Image>());
            // The source picker component is removed only after its fields have been copied onto
            // the new panel above.
            UnityEngine.Object.Destroy(pickupPickerPanel);

            // Let's get setting up these components!
            var charPickerAdjuster = characterSelectUI.AddComponent<Components.CharacterPickerPanelSizeAdjuster>();
            var pickupPickerAdjuster = characterSelectUI.GetComponent<PickerPanelSizeAdjuster>();
            charPickerAdjuster.pickerPanel = charPickerPanel;
            charPickerAdjuster.rectToAdjust = pickupPickerAdjuster.rectToAdjust;
            charPickerAdjuster.minRows = pickupPickerAdjuster.minRows;
            charPickerAdjuster.maxRows = pickupPickerAdjuster.maxRows;
            charPickerAdjuster.adjustmentPerRow = pickupPickerAdjuster.adjustmentPerRow;
            // Remove the source component.
            UnityEngine.Object.Destroy(pickupPickerAdjuster);
        }

        private static void CreatePickupModel()
        {
            pickupTransceiverPrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>(GameAssetPathsBetter.RoR2_Base_DroneBackup.PickupRadio_prefab).WaitForCompletion(), "PickupNkuhanaTransceiver", false);
            var pickupTransceiverRenderer = pickupTransceiverPrefab.GetComponentInChildren<MeshRenderer>();
            // The renderer's material is copied so that setting the textures does not alter the
            // material of the original radio.
            var newPickupMat = new Material(pickupTransceiverRenderer.material);
            newPickupMat.SetTexture("_MainTex", assetBundle.LoadAsset<Texture>("texRadioDiffuse"));
            newPickupMat.SetTexture("_EmTex", assetBundle.LoadAsset<Texture>("texRadioEmission"));
            // The first slot takes the retextured copy and the second adds the overlay material on
            // top.
            pickupTransceiverRenderer.sharedMaterials = new Material[] { newPickupMat, Addressables.LoadAssetAsync<Material>(GameAssetPathsBetter.RoR2_DLC4_survival_common.matMalachiteOverlay_mat).WaitForCompletion() };
        }
    }
}
