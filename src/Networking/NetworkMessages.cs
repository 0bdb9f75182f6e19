/*
 * Registers the three message types with R2API networking so they can be sent and handled. It runs
 * once at plugin startup, before any of these messages is sent.
 */
using R2API.Networking;

namespace RespawnEquipment.Networking
{
    public static class NetworkMessages
    {
        public static void Init()
        {
            NetworkingAPI.RegisterMessageType<SyncOpenUI>();
            NetworkingAPI.RegisterMessageType<SyncCloseUI>();
            NetworkingAPI.RegisterMessageType<SyncRespawnRequest>();
        }
    }
}
