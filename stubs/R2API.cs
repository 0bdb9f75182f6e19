// Stand-in for R2API: tokens, custom equipment, prefab clones and network messages, delivered in this one process (server and client at once).
using System;
using System.Collections.Generic;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace R2API.Utils { internal class Namespace { } }

namespace R2API
{
    public static class LanguageAPI
    {
        public const string PluginGUID = "com.bepis.r2api.language";

        public static void Add(string token, string text) => Language.strings[token] = text;
    }

    public class ItemDisplayRuleDict
    {
        public ItemDisplayRuleDict(object rules) { }
    }

    public class CustomEquipment
    {
        public EquipmentDef EquipmentDef;

        public CustomEquipment(EquipmentDef equipmentDef, ItemDisplayRuleDict itemDisplayRules) => EquipmentDef = equipmentDef;
    }

    public static class ItemAPI
    {
        public const string PluginGUID = "com.bepis.r2api.items";

        public static void Add(CustomEquipment item)
        {
            item.EquipmentDef.equipmentIndex = (EquipmentIndex)EquipmentCatalog.equipmentDefs.Count;
            EquipmentCatalog.equipmentDefs.Add(item.EquipmentDef);
        }
    }

    public static class PrefabAPI
    {
        public const string PluginGUID = "com.bepis.r2api.prefab";

        /// <summary>
        /// registerNetwork is ignored here; R2API registers the clone as a network prefab when it
        /// is true.
        /// </summary>
        public static GameObject InstantiateClone(GameObject original, string name, bool registerNetwork)
        {
            var clone = UnityEngine.Object.Instantiate(original);
            clone.name = name;
            return clone;
        }
    }
}

namespace R2API.Networking
{
    public enum NetworkDestination { Clients, Server }

    public static class NetworkingAPI
    {
        public const string PluginGUID = "com.bepis.r2api.networking";
        internal static HashSet<Type> messageTypes = new HashSet<Type>();

        public static void RegisterMessageType<T>() where T : INetMessage, new() => messageTypes.Add(typeof(T));
    }

    public static class NetworkingHelpers
    {
        /// <summary>
        /// Whatever the destination, a new message is read back from the bytes and its OnReceived
        /// runs before Send returns; R2API delivers over the network instead.
        /// </summary>
        public static void Send(this INetMessage message, NetworkDestination destination)
        {
            if (!NetworkingAPI.messageTypes.Contains(message.GetType()))
                throw new InvalidOperationException(message.GetType() + " is not a registered message type.");
            var writer = new NetworkWriter();
            message.Serialize(writer);
            var received = (INetMessage)Activator.CreateInstance(message.GetType());
            received.Deserialize(new NetworkReader(writer.ToArray()));
            received.OnReceived();
        }
    }
}

namespace R2API.Networking.Interfaces
{
    public interface INetMessage
    {
        void Serialize(NetworkWriter writer);

        void Deserialize(NetworkReader reader);

        void OnReceived();
    }
}
