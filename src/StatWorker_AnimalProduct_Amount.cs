/*
 * Reports the resourceAmount from a pawn's CompAnimalProduct as a stat, shown only where
 * Utils.HasCompAnimalProduct passes, with empty explanation text so no calculation breakdown
 * appears.
 */
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    public class StatWorker_AnimalProduct_Amount : StatWorker
    {
        public override bool ShouldShowFor(StatRequest req)
        {
            return Utils.HasCompAnimalProduct(req);
        }

        public override string GetExplanationFinalizePart(StatRequest req, ToStringNumberSense numberSense, float finalVal)
        {
            return "";
        }

        public override string GetExplanationUnfinalized(StatRequest req, ToStringNumberSense numberSense)
        {
            return "";
        }

        /// <summary>
        /// Overwrites val outright instead of adjusting it, so the base value and applyPostProcess
        /// have no effect; without the comp, val is left as it was computed.
        /// </summary>
        public override void FinalizeValue(StatRequest req, ref float val, bool applyPostProcess)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                if (comp != null)
                {
                    val = comp.Props.resourceAmount;
                }
            }
        }
    }
}
