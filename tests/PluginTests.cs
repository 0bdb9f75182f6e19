/*
 * xUnit tests drive the plugin through a Game harness, whose Run method takes text commands (use,
 * pick, close, wait, set) and returns a text picture of the picker panel and the player's body.
 * Each test builds a fresh Game, but option values are static, so tests that change a setting with
 * set restore its default before they end. The tests cover loading, options, picker layout, the
 * conditions that block opening, picking, closing and immunity timing.
 */
using System.Linq;
using R2API;
using RespawnEquipment;
using RiskOfOptions;
using RiskOfOptions.OptionConfigs;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    /// <summary>
    /// Expected body line for an untouched player: the starting body, no cooldown spent and the
    /// default 300 s cooldown.
    /// </summary>
    private static string Commando(string immunity) => $"Body: CommandoBody(Clone), immunity {immunity}, equipment cooldown 0 of 300 s";

    [Fact]
    public void LoadingRegistersTheTokensThePickerThePickupModelAndTheEquipment()
    {
        new Game();
        Assert.Equal("matMalachiteOverlay", Assets.pickupTransceiverPrefab.GetComponentInChildren<MeshRenderer>().sharedMaterials[1].name);
        var equipment = EquipmentCatalog.GetEquipmentDef(UmbrousTransceiver.equipmentDef.equipmentIndex);
        Assert.Equal(("Umbrous Transceiver", "texRadioIcon", false), (RoR2.Language.GetString(equipment.nameToken), equipment.pickupIconSprite.name, equipment.canBeRandomlyTriggered));
        Assert.True(Addressables.LoadAssetAsync<GameObject>("CommandPickerPanel.prefab").WaitForCompletion().GetComponent<PickupPickerPanel>().buttonPrefab.GetComponent<Image>());
    }

    [Fact]
    public void SettingsHaveTheirDefaultsReachTheEquipmentAndGoIntoRiskOfOptionsOnlyWhenItIsLoaded()
    {
        var game = new Game();
        Assert.Equal((8, 60f, 5f, 300f), (Options.uiColumns.Value, Options.immunityPeriod.Value, Options.immunityDuration.Value, Options.cooldown.Value));
        // UI Columns is read as an int slider and the others as step sliders; any other config
        // type makes the cast throw.
        Assert.Equal(new[] { "UI Columns 30", "Immunity Period 3000", "Immunity Duration 600", "Cooldown 3000" },
            ModSettingsManager.options.Select(o => $"{o.entry.Definition.Key} {(o.config as IntSliderConfig)?.max ?? ((StepSliderConfig)o.config).max}"));
        Assert.Equal(("Config options for the Umbrous Transceiver mod.", "texRadioIcon"), (ModSettingsManager.description, ModSettingsManager.icon.name));
        // Setting the option must write through to the equipment's cooldown; the default is
        // restored so later tests still see 300 s.
        game.Run("set Cooldown 120");
        Assert.Equal(120f, UmbrousTransceiver.equipmentDef.cooldown);
        game.Run("set Cooldown 300");
    }

    [Fact]
    public void UsingOpensThePickerOnThePlayersHudWithEverySurvivorAndRandomInTheSetColumns()
    {
        var game = new Game();
        // Five buttons fit in one row of 8 columns, giving one 72-unit row.
        Assert.Equal("Select your Replacement.\n  [Commando] [Huntress] [Engineer] [Artificer] [Random]\n  (8 columns, panel height 72)\n"
            + Commando("on"), game.Run("use"));
        // Icons follow button order, so index 1 is Huntress and index 4 is the Random entry.
        var icons = game.panel.buttons.Select(b => b.GetComponent<ChildLocator>().FindChild("Icon").GetComponent<RawImage>().texture.name).ToList();
        Assert.Equal(("texHuntressIcon", "texMysteryIcon"), (icons[1], icons[4]));
        game.Run("close");
        game.Run("set UI Columns 3");
        // With 3 columns the five buttons wrap into two rows, so the height is 2 × 72 = 144.
        Assert.StartsWith("Select your Replacement.\n  [Commando] [Huntress] [Engineer]\n  [Artificer] [Random]\n  (3 columns, panel height 144)", game.Run("use"));
        game.Run("set UI Columns 8");
    }

    [Fact]
    public void NothingOpensWithoutAuthorityAPlayerAnEnabledSlotOrTheTransceiver()
    {
        var game = new Game();
        // Without authority, use prints only the body line and no picker.
        game.body.GetComponent<NetworkIdentity>().hasAuthority = false;
        Assert.Equal(Commando("on"), game.Run("use"));

        game = new Game();
        game.body.equipmentSlot.equipmentDisabled = true;
        game.Run("use");
        game.body.equipmentSlot.equipmentDisabled = false;
        var other = ScriptableObject.CreateInstance<EquipmentDef>();
        ItemAPI.Add(new CustomEquipment(other, null));
        game.master.equipmentIndex = other.equipmentIndex;
        game.Run("use");
        // The transceiver is restored before the controller is removed, so only the missing player
        // differs in the last use.
        game.master.equipmentIndex = UmbrousTransceiver.equipmentDef.equipmentIndex;
        UnityEngine.Object.Destroy(game.master.playerCharacterMasterController);
        Assert.Equal(Commando("off"), game.Run("use"));
    }

    [Fact]
    public void PickingShowsTheEffectSpendsTheEquipmentAndTransformsTheBody()
    {
        var game = new Game();
        game.body.transform.position = new Vector3 { x = 4 };
        game.Run("use");
        // Picking ends immunity and spends the full cooldown.
        Assert.Equal("The polymorph effect flashes at (4, 0, 0).\nBody: HuntressBody(Clone), immunity off, equipment cooldown 300 of 300 s", game.Run("pick Huntress"));
        // Waiting out the 300 s cooldown lets use open the picker again.
        game.Run("wait 300");
        game.Run("use");
        Assert.Matches("Body: (Commando|Huntress|Engineer|Artificer)Body.* cooldown 300 ", game.Run("pick Random"));
    }

    [Fact]
    public void ClosingEndsTheImmunityAndKeepsTheBodyAndTheEquipment()
    {
        var game = new Game();
        game.Run("use");
        Assert.Equal(Commando("off"), game.Run("close"));
    }

    [Fact]
    public void ImmunityLastsAtMostTheDurationAndComesBackOnlyAfterThePeriod()
    {
        var game = new Game();
        game.Run("use");
        // 4.5 s is still inside the 5 s duration; one more second takes it to 5.5 s, past the
        // limit.
        Assert.Contains("immunity on", game.Run("wait 4.5"));
        Assert.Contains("immunity off", game.Run("wait 1"));
        game.Run("close");
        Assert.EndsWith(Commando("off"), game.Run("use"));
        game.Run("close");
        // The wait matches the 60 s immunity period, after which opening grants immunity again.
        game.Run("wait 60");
        Assert.EndsWith(Commando("on"), game.Run("use"));
    }
}
