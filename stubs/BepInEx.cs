// Stand-in for BepInEx: plug-in attributes, the base plug-in with its settings and logger, and the loaded plug-ins.
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public string Name, Version;

        /// <summary>
        /// The guid is dropped here; BepInEx keeps it as GUID and parses Version.
        /// </summary>
        public BepInPlugin(string guid, string name, string version) => (Name, Version) = (name, version);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string guid) { }
    }

    public class PluginInfo { }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() => Logger = new ManualLogSource(GetType().Name);

        public ConfigFile Config { get; } = new ConfigFile();

        protected ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>();
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        /// <summary>
        /// Bind ignores section and description, saves nothing and makes a new entry on every call,
        /// while BepInEx writes a config file and reuses the entry for a repeated key.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            new ConfigEntry<T> { Definition = new ConfigDefinition { Key = key }, Value = defaultValue };
    }

    public class ConfigDefinition
    {
        public string Key;
    }

    public abstract class ConfigEntryBase
    {
        public ConfigDefinition Definition;

        public abstract object BoxedValue { set; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        private T value;

        public event EventHandler SettingChanged;

        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override object BoxedValue
        {
            set => Value = (T)Convert.ChangeType(value, typeof(T));
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public string SourceName;

        public ManualLogSource(string sourceName) => SourceName = sourceName;

        private void Log(string level, object data) => Console.WriteLine($"[{level}:{SourceName}] {data}");

        public void LogDebug(object data) => Log("Debug", data);

        public void LogError(object data) => Log("Error", data);

        public void LogFatal(object data) => Log("Fatal", data);

        public void LogInfo(object data) => Log("Info", data);

        public void LogMessage(object data) => Log("Message", data);

        public void LogWarning(object data) => Log("Warning", data);
    }
}
