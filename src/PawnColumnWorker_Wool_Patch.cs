/*
 * Extends an Animal Tab wool column, found by type name at runtime, to cover animals whose produce
 * comes from CompAnimalProduct rather than shearing. ApplyAnimalTabPatches attaches a postfix to
 * ShouldDraw and prefixes to GetProgress and GetTip. The prefixes step aside for pawns with
 * CompShearable so the original code handles them. For other pawns they supply the fullness value
 * or the tip text and skip the original.
 */
using HarmonyLib;
using Verse;
using VEF.AnimalBehaviours;
using RimWorld;

namespace QuariNo.BetterAnimalInfo
{
    public static class PawnColumnWorker_Wool_Patch
    {
        public static void ApplyAnimalTabPatches(Harmony harmony)
        {
            var animalTabType = AccessTools.TypeByName("AnimalTab.PawnColumnWorker_Wool");
            
            // TypeByName returns null when that type is not loaded, and in that case nothing is
            // patched or logged.
            if (animalTabType != null)
            {
                harmony.Patch(
                    AccessTools.Method(animalTabType, "ShouldDraw"),
                    postfix: new HarmonyMethod(typeof(PawnColumnWorker_Wool_Patch), nameof(ShouldDraw_Postfix))
                );

                harmony.Patch(
                    AccessTools.Method(animalTabType, "GetProgress"),
                    prefix: new HarmonyMethod(typeof(PawnColumnWorker_Wool_Patch), nameof(GetProgress_Prefix))
                );

                harmony.Patch(
                    AccessTools.Method(animalTabType, "GetTip"),
                    prefix: new HarmonyMethod(typeof(PawnColumnWorker_Wool_Patch), nameof(GetTip_Prefix))
                );
                
                Log.Message("[Better Animal Info] Patched Fluffy.AnimalTab");
            }
        }

        private static void ShouldDraw_Postfix(Pawn pawn, ref bool __result)
        {
            // This only turns a false result into true; a pawn that is already drawable is left
            // alone.
            if (!__result) // If vanilla check failed
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                if (comp != null && (comp.Props.resourceDef != null || comp.Props.seasonalItems != null))
                {
                    __result = true;
                }
            }
        }

        private static bool GetProgress_Prefix(Pawn pawn, ref float __result)
        {
            if (pawn.TryGetComp<CompShearable>() != null) return true; // Let vanilla handle shearable
            
            var comp = pawn.TryGetComp<CompAnimalProduct>();
            // Any CompAnimalProduct qualifies here, without the resourceDef or seasonalItems check
            // that the other two patches make.
            if (comp != null)
            {
                __result = comp.Fullness;
                return false; // Skip original method
            }
            
            return true;
        }

        private static bool GetTip_Prefix(Pawn pawn, ref string __result)
        {
            if (pawn.TryGetComp<CompShearable>() != null) return true; // Let vanilla handle shearable

            var comp = pawn.TryGetComp<CompAnimalProduct>();
            if (comp != null && (comp.Props.resourceDef != null || comp.Props.seasonalItems != null))
            {
                // resourceDef takes priority for the label; with only seasonalItems set,
                // customResourceString is translated instead, and resourceAmount fills the second
                // argument in both cases.
                if (comp.Props.resourceDef != null)
                {
                    __result = "AnimalTab.GatherableTip".Translate(comp.Props.resourceDef.LabelCap, comp.Props.resourceAmount);
                }
                else
                {
                    __result = "AnimalTab.GatherableTip".Translate(comp.Props.customResourceString.Translate(), comp.Props.resourceAmount);
                }
                return false;
            }

            return true;
        }
    }
}
