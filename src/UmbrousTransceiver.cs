/*
 * Defines the transceiver equipment. Init fills the base class's static settings and then
 * registers the equipment. When it is activated on the server, a body carrying CharacterPickerFlag
 * just loses the flag and the activation succeeds. Otherwise a player's body gets the picker
 * opened on its owning client, an immunity controller is attached, and the activation reports
 * false.
 */
using JetBrains.Annotations;
using R2API;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RespawnEquipment.Components;
using RespawnEquipment.Networking;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace RespawnEquipment
{
    public class UmbrousTransceiver : BaseEquipment<UmbrousTransceiver>
    {
        public override void Init()
        {
            // These statics belong to BaseEquipment<UmbrousTransceiver>, so they must be set
            // before base.Init reads them in CreateItem.
            prefix = "RESPAWNEQUIPMENT_UMBROUSTRANSCEIVER";

            name = "Umbrous Transceiver";
            desc = "<style=cIsUtility>Transform</style> into another survivor of your choice. Gain brief <style=cIsUtility>immunity</style> while selecting.";
            pickup = "Transform into another survivor of your choice.";
            lore = "> Patient claimed to be one of the troops who went missing. Tried prescribing quetiapine.\n\n> Drug seemed to have no effect. Patient continuing to state that a \"weird device\" transformed them. Considering stronger medication.\n\n> Patient revealed a concerning amount of accurate information about the missing troop. Suspect they were involved in foul play.\n\n> Patient managed to contact the family of the missing troop. Don't know why the caretakers allowed that. But, for some reason, the family is corroborating the patient's claims.\n\n> Patient has been released to the family of the missing troop, despite clearly being something alien. What a mess.";

            // The cooldown is taken from config once here. Later changes reach the def through the
            // SettingChanged handler in Options.
            cooldown = Options.cooldown.Value;
            canBeRandomlyTriggered = false;

            // Both lambdas run only when CreateItem invokes them, after Assets.Init has loaded the
            // bundle and built the prefab.
            pickupIconSprite = () => Assets.assetBundle.LoadAsset<Sprite>("texRadioIcon");
            pickupModelPrefab = () => Assets.pickupTransceiverPrefab;

            base.Init();
        }

        protected override bool ActivateEquipment(EquipmentSlot slot)
        {
            if (slot.TryGetComponent(out CharacterPickerFlag characterPickerFlag))
            {
                UnityEngine.Object.Destroy(characterPickerFlag);
                // This path is taken when SyncRespawnRequest re-runs the equipment after a choice
                // is made. Destroying the flag means the next activation opens the picker again.
                return true;
            }

            if (slot.characterBody && slot.characterBody.master && slot.characterBody.master.playerCharacterMasterController)
            {
                // The body's instance id is broadcast to all clients, and SyncOpenUI acts only on
                // the client with authority over that body.
                new SyncOpenUI(slot.characterBody.master.bodyInstanceId).Send(NetworkDestination.Clients);
                // At most one immunity controller is added to a slot's object, even across
                // repeated activations.
                if (!slot.TryGetComponent(out TransceiverImmunityController transceiverImmunityController))
                    slot.gameObject.AddComponent<TransceiverImmunityController>();
            }

            // Neither the picker path nor a non-player body reports success here. A true result
            // comes only from the flagged re-run triggered by SyncRespawnRequest.
            return false;
        }
    }
}
