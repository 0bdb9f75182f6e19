/*
 * Message sent from the server to clients that names the body which used the transceiver. Only the
 * client with authority over that body, and only when the body belongs to a player, builds the
 * character selection panel. The panel goes under the HUD of the camera that follows that body.
 */
using R2API.Networking.Interfaces;
using RespawnEquipment.Components;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace RespawnEquipment.Networking
{
    public class SyncOpenUI : INetMessage
    {
        NetworkInstanceId netInstanceId;

        public SyncOpenUI() { }

        public SyncOpenUI(NetworkInstanceId netInstanceId)
        {
            this.netInstanceId = netInstanceId;
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(netInstanceId);
        }

        public void Deserialize(NetworkReader reader)
        {
            netInstanceId = reader.ReadNetworkId();
        }

        public void OnReceived()
        {
            var obj = Util.FindNetworkObject(netInstanceId);
            // Every client receives the message. HasEffectiveAuthority keeps only the owner's
            // client, and the player controller is required because SetupOptions takes it.
            if (obj && Util.HasEffectiveAuthority(obj) && obj.TryGetComponent(out CharacterBody characterBody)
                && characterBody.master && characterBody.master.playerCharacterMasterController)
            {
                CameraRigController cameraRigController = null;
                // The search looks for the camera rig whose target is this body. With several
                // local players, each has a separate rig.
                foreach (CameraRigController instance in CameraRigController.readOnlyInstancesList)
                {
                    if (instance.target == obj)
                    {
                        cameraRigController = instance;
                        break;
                    }
                }

                if (cameraRigController)
                {
                    // The panel is an instance of the prefab built in
                    // Assets.CreateCharacterSelectUI, parented to the HUD's main container. If no
                    // matching rig was found, no panel is created.
                    GameObject characterSelectUIObject = UnityEngine.Object.Instantiate<GameObject>(Assets.characterSelectUI, cameraRigController.hud.mainContainer.transform);
                    var characterPickerPanel = characterSelectUIObject.GetComponent<CharacterPickerPanel>();

                    if (characterPickerPanel)
                    {
                        characterPickerPanel.SetupOptions(characterBody.master.playerCharacterMasterController);
                    }
                }
            }
        }
    }
}
