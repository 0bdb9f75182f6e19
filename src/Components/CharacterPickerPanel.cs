/*
 * Shows a survivor choice for one player. SetupOptions stores that player's body id, takes the
 * column count from the settings and adds one button per catalog survivor, followed by a last
 * button that picks one of them at random. A click sends the server a respawn request naming the
 * chosen body prefab, then destroys the panel. Any destruction of the panel, clicked or not, sends
 * a close message for the same id. SetupOptions must run before any click or destruction, because
 * both messages carry the id it stores.
 */
using R2API.Networking;
using RespawnEquipment.Networking;
using RoR2;
using RoR2.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = System.Random;

namespace RespawnEquipment.Components
{
    public class CharacterPickerPanel : MonoBehaviour
    {
        /// <summary>
        /// Shared by all panels; Next(Count) gives each captured survivor equal odds.
        /// </summary>
        private static readonly Random random = new Random();

        public GridLayoutGroup gridlayoutGroup;
        public RectTransform buttonContainer;
        public GameObject buttonPrefab;
        public Image[] coloredImages;
        public Image[] darkColoredImages;
        public bool useLockSpriteForUnavailableOptions;

        public List<MPButton> buttons { get; } = new List<MPButton>();

        private NetworkInstanceId bodyInstanceId;

        public void SetupOptions(PlayerCharacterMasterController playerCharacterMasterController)
        {
            bodyInstanceId = playerCharacterMasterController.master.bodyInstanceId;
            gridlayoutGroup.constraintCount = Options.uiColumns.Value;

            var survivors = SurvivorCatalog.orderedSurvivorDefs.ToList();
            foreach (var survivor in survivors)
                AddButton(survivor.bodyPrefab.GetComponent<CharacterBody>().portraitIcon, survivor.displayNameToken, () => survivor);
            AddButton(Assets.texMysteryIcon, Language.randomChoiceNameToken, () => survivors[random.Next(survivors.Count)]);
        }

        private void AddButton(Texture icon, string nameToken, Func<SurvivorDef> choose)
        {
            var button = Instantiate(buttonPrefab, buttonContainer).GetComponent<MPButton>();
            button.GetComponent<ChildLocator>().FindChild("Icon").GetComponent<RawImage>().texture = icon;
            button.GetComponent<TooltipProvider>().titleToken = nameToken;
            button.onClick.AddListener(() =>
            {
                new SyncRespawnRequest(bodyInstanceId, choose().bodyPrefab.name).Send(NetworkDestination.Server);
                Destroy(gameObject);
            });
            buttons.Add(button);
        }

        private void OnDestroy()
        {
            new SyncCloseUI(bodyInstanceId).Send(NetworkDestination.Server);
        }
    }
}
