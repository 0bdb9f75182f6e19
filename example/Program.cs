// The host: loads the plug-in as the chainloader does and plays the game for one player, driven by typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using RespawnEquipment;
using RespawnEquipment.Components;
using RiskOfOptions;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.Networking;

var game = new Game();
Console.WriteLine(game.Show());
// Runs until input ends; each trimmed line goes to Run and its reply is printed.
for (string line; (line = Console.ReadLine()) != null;)
    Console.WriteLine(game.Run(line.Trim()));

public class Game
{
    /// <summary>
    /// Static, so only the first Game in a process sets up the server and adds the plug-in; later
    /// games share it.
    /// </summary>
    private static BaseUnityPlugin plugin;
    public readonly CharacterMaster master;
    public readonly CameraRigController rig;

    public Game()
    {
        if (plugin == null)
        {
            // These are set before AddComponent, which runs the plug-in's Awake immediately.
            NetworkServer.active = true;
            Chainloader.PluginInfos["com.rune580.riskofoptions"] = new PluginInfo();
            var info = typeof(RespawnEquipment.RespawnEquipment).GetCustomAttribute<BepInPlugin>();
            Console.WriteLine($"Loading [{info.Name} {info.Version}]");
            plugin = new GameObject("BepInEx_Manager").AddComponent<RespawnEquipment.RespawnEquipment>();
        }
        // TransformBody spawns the Commando body and stores its id on the master, which body
        // resolves and the rig targets.
        master = new GameObject("PlayerMaster").AddComponent<CharacterMaster>();
        master.gameObject.AddComponent<PlayerCharacterMasterController>();
        master.equipmentIndex = UmbrousTransceiver.equipmentDef.equipmentIndex;
        master.TransformBody("CommandoBody");
        rig = new GameObject("CameraRig").AddComponent<CameraRigController>();
        rig.target = body.gameObject;
        rig.hud = new GameObject("HUD").AddComponent<HUD>();
        rig.hud.mainContainer = new GameObject("MainContainer");
    }

    /// <summary>
    /// Resolved on each use, since TransformBody replaces the body object and its id.
    /// </summary>
    public CharacterBody body => Util.FindNetworkObject(master.bodyInstanceId).GetComponent<CharacterBody>();

    public CharacterPickerPanel panel => rig.hud.mainContainer.GetComponentInChildren<CharacterPickerPanel>();

    public static string Name(MPButton button) => RoR2.Language.GetString(button.GetComponent<TooltipProvider>().titleToken);

    /// <summary>
    /// Splits at the first space only, so arguments keep their inner spaces. Handled commands
    /// advance one frame and return the state; rejected ones return a message without advancing
    /// time.
    /// </summary>
    public string Run(string line)
    {
        var words = line.Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "use":
                body.equipmentSlot.ExecuteIfReady();
                break;
            case "pick":
                var button = panel ? panel.buttons.FirstOrDefault(b => Name(b) == argument) : null;
                if (!button)
                    return $"No button \"{argument}\".";
                button.onClick.Invoke();
                break;
            case "close":
                if (!panel)
                    return "No panel is open.";
                // Destroying the object runs the panel's OnDestroy, which sends its close message.
                UnityEngine.Object.Destroy(panel.gameObject);
                break;
            // A non-numeric argument falls through to the default reply. "wait 1" runs 16 frames
            // of 1/16 s.
            case "wait" when float.TryParse(argument, out var seconds):
                Time.Advance(seconds);
                break;
            case "set":
                // The key is the text before the last space and the value is the text after it;
                // split > 0 rejects an argument with no space (-1) or a leading one (0) before
                // anything is sliced.
                var split = argument.LastIndexOf(' ');
                var option = ModSettingsManager.options.FirstOrDefault(o => split > 0 && o.entry.Definition.Key == argument[..split]);
                if (option == null || !float.TryParse(argument[(split + 1)..], out var value))
                    return $"No setting in \"{argument}\".";
                // BoxedValue converts to the entry's type, so 2.7 on an int entry becomes 3, and
                // the assignment raises SettingChanged.
                option.entry.BoxedValue = value;
                break;
            default:
                return $"Unknown command \"{line}\".";
        }
        Time.Advance(Time.deltaTime);
        return Show();
    }

    public string Show()
    {
        var lines = new List<string>();
        // Copies are named with "(Clone)"; destroying the effect once found means each flash is
        // reported only once.
        var effect = GameObject.Find(Assets.polymorphEffect.name + "(Clone)");
        if (effect)
        {
            lines.Add($"The polymorph effect flashes at {effect.transform.position}.");
            UnityEngine.Object.Destroy(effect);
        }
        if (panel)
        {
            // For example, 5 labels in 2 columns give rows of 2, 2 and 1.
            var columns = panel.gridlayoutGroup.constraintCount;
            lines.Add(RoR2.Language.GetString(panel.gameObject.GetComponentInChildren<LanguageTextMeshController>().token));
            lines.AddRange(panel.buttons.Select(Name).Chunk(columns).Select(row => "  [" + string.Join("] [", row) + "]"));
            lines.Add($"  ({columns} columns, panel height {panel.GetComponent<CharacterPickerPanelSizeAdjuster>().rectToAdjust.sizeDelta.y})");
        }
        // The remaining cooldown is clamped at zero and printed in whole seconds by the :0 format.
        lines.Add($"Body: {body.gameObject.name}, immunity {(body.HasBuff(Assets.immunityBd) ? "on" : "off")}, equipment cooldown {Math.Max(0, master.equipmentReadyTime - Time.time):0} of {UmbrousTransceiver.equipmentDef.cooldown} s");
        return string.Join("\n", lines);
    }
}
