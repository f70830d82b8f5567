/*
 * Holds the shared check that most of the animal product stats use to decide whether their row
 * appears.
 */
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    internal static class Utils
    {
        public static bool HasCompAnimalProduct(StatRequest req)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                // This is true only for a pawn whose CompAnimalProduct sets resourceDef or
                // seasonalItems; requests without a thing, or for a non-pawn, give false.
                return comp != null && (comp.Props.resourceDef != null || comp.Props.seasonalItems != null);
            }
            return false;
        }
    }
}
