// Stand-in for RoR2BepInExPack: the keys of the game's assets that the plug-in loads.
namespace RoR2BepInExPack
{
    /// <summary>
    /// Keys here are bare file names; RoR2BepInExPack holds the full Addressables paths.
    /// </summary>
    public static class GameAssetPathsBetter
    {
        public static class RoR2_Base_Command
        {
            public const string CommandPickerPanel_prefab = "CommandPickerPanel.prefab";
        }

        public static class RoR2_Base_Common
        {
            public const string bdImmune_asset = "bdImmune.asset";
        }

        public static class RoR2_Base_Common_MiscIcons
        {
            public const string texMysteryIcon_png = "texMysteryIcon.png";
        }

        public static class RoR2_Base_DroneBackup
        {
            public const string PickupRadio_prefab = "PickupRadio.prefab";
        }

        public static class RoR2_Base_Mystery
        {
            public const string PickupMystery_prefab = "PickupMystery.prefab";
        }

        public static class RoR2_DLC4_ShrineCompulsion
        {
            public const string SurvivorPolymorphCharge_prefab = "SurvivorPolymorphCharge.prefab";
        }

        public static class RoR2_DLC4_survival_common
        {
            public const string matMalachiteOverlay_mat = "matMalachiteOverlay.mat";
        }
    }
}
