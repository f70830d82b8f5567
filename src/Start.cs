/*
 * At game startup, applies this mod's Harmony patches under one id: the Animal Tab patches only
 * when that mod is active, then every attribute-marked patch class in this assembly.
 */
using System.Reflection;
using HarmonyLib;
using Verse;

namespace QuariNo.BetterAnimalInfo
{
    [StaticConstructorOnStartup]
    public static class Start
    {
        static Start()
        {
            Log.Message("Better Animal Info loaded");
            var harmony = new Harmony("QuariNo.BetterAnimalInfo");
            
            if (ModsConfig.IsActive("Fluffy.AnimalTab"))
            {
                PawnColumnWorker_Wool_Patch.ApplyAnimalTabPatches(harmony);
            }

            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }
    }
}
