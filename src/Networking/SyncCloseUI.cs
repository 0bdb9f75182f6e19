/*
 * Network message that carries one object's network id. On receipt it looks the object up and, if
 * the object has a TransceiverImmunityController, calls RemoveBuff on it.
 */
using R2API.Networking.Interfaces;
using RespawnEquipment.Components;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace RespawnEquipment.Networking
{
    public class SyncCloseUI : INetMessage
    {
        NetworkInstanceId netInstanceId;

        /// <summary>
        /// The parameterless constructor lets the networking layer create an instance that
        /// Deserialize then fills.
        /// </summary>
        public SyncCloseUI() { }

        public SyncCloseUI(NetworkInstanceId netInstanceId)
        {
            this.netInstanceId = netInstanceId;
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(netInstanceId);
        }

        public void Deserialize(NetworkReader reader)
        {
            // The read order must match Serialize, which here is a single network id.
            netInstanceId = reader.ReadNetworkId();
        }

        public void OnReceived()
        {
            var obj = Util.FindNetworkObject(netInstanceId);
            if (obj && obj.TryGetComponent(out TransceiverImmunityController transceiverImmunityController))
            {
                transceiverImmunityController.RemoveBuff();
            }
        }
    }
}
