/*
 * Message that carries a body's network id and a body name. On receipt it plays the polymorph
 * effect at the body. If the body has an equipment slot, it tags the body with CharacterPickerFlag
 * and re-runs the transceiver's execution on that slot. Finally it transforms the master into the
 * named body.
 */
using MonoMod.Cil;
using R2API.Networking.Interfaces;
using RespawnEquipment.Components;
using RoR2;
using RoR2.Items;
using UnityEngine;
using UnityEngine.Networking;

namespace RespawnEquipment.Networking
{
    public class SyncRespawnRequest : INetMessage
    {
        NetworkInstanceId netInstanceId;
        string bodyName;

        public SyncRespawnRequest() { }

        public SyncRespawnRequest(NetworkInstanceId netInstanceId, string bodyName)
        {
            this.netInstanceId = netInstanceId;
            this.bodyName = bodyName;
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(netInstanceId);
            // The body name is written after the id, and Deserialize reads the two values in the
            // same order.
            writer.Write(bodyName);
        }

        public void Deserialize(NetworkReader reader)
        {
            netInstanceId = reader.ReadNetworkId();
            bodyName = reader.ReadString();
        }

        public void OnReceived()
        {
            var obj = Util.FindNetworkObject(netInstanceId);
            if (obj && obj.TryGetComponent(out CharacterBody characterBody)
                && characterBody.master)
            {
                var effectData = new EffectData() { origin = obj.transform.position };
                // transmit: true sends the effect to clients as well as playing it here.
                EffectManager.SpawnEffect(Assets.polymorphEffect, effectData, transmit: true);
                if (characterBody.equipmentSlot)
                {
                    // The flag is what ActivateEquipment looks for on the slot's object. When it
                    // finds the flag, it destroys it and reports success instead of opening the
                    // picker again.
                    characterBody.gameObject.AddComponent<CharacterPickerFlag>();
                    var equipmentLocation = characterBody.equipmentSlot.activeEquipmentLocation;
                    characterBody.equipmentSlot.OnEquipmentExecuted(ref equipmentLocation, UmbrousTransceiver.equipmentDef.equipmentIndex);
                }
                // The transformation runs even when the body has no equipment slot, and always
                // after the equipment step above.
                characterBody.master.TransformBody(bodyName);
            }
        }
    }
}
