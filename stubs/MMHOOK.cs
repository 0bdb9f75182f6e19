// Stand-in for MMHOOK's On.RoR2 hooks: a chain of subscribers; the innermost, the game's own, knows no modded equipment.
using System;
using Def = RoR2.EquipmentDef;
using Slot = RoR2.EquipmentSlot;

namespace On.RoR2
{
    public static class EquipmentSlot
    {
        public delegate bool orig_PerformEquipmentAction(Slot self, Def equipmentDef);

        public delegate bool hook_PerformEquipmentAction(orig_PerformEquipmentAction orig, Slot self, Def equipmentDef);

        public static event hook_PerformEquipmentAction PerformEquipmentAction;

        /// <summary>
        /// Hooks run only through this call; real MMHOOK runs them on every game call.
        /// </summary>
        internal static bool Perform(Slot self, Def equipmentDef)
        {
            orig_PerformEquipmentAction chain = (slot, def) => false;
            foreach (hook_PerformEquipmentAction hook in PerformEquipmentAction?.GetInvocationList() ?? new Delegate[0])
            {
                var orig = chain;
                chain = (slot, def) => hook(orig, slot, def);
            }
            return chain(self, equipmentDef);
        }
    }
}
