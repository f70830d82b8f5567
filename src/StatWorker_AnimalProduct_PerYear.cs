/*
 * Converts a CompAnimalProduct's per-gathering amount into a count over 60 days, shown as a whole
 * number for pawns that pass Utils.HasCompAnimalProduct.
 */
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    public class StatWorker_AnimalProduct_PerYear : StatWorker
    {
        public override bool ShouldShowFor(StatRequest req)
        {
            return Utils.HasCompAnimalProduct(req);
        }

        public override string GetStatDrawEntryLabel(StatDef stat, float value, ToStringNumberSense numberSense, StatRequest optionalReq, bool finalized = true)
        {
            // The cast truncates toward zero, so 199.9 displays as 199.
            return ((int)value).ToString();
        }

        public override string GetExplanationUnfinalized(StatRequest req, ToStringNumberSense numberSense)
        {
            return "";
        }

        public override string GetExplanationFinalizePart(StatRequest req, ToStringNumberSense numberSense, float finalVal)
        {
            return "";
        }

        public override void FinalizeValue(StatRequest req, ref float val, bool applyPostProcess)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                // The interval must be positive to avoid dividing by zero; otherwise val keeps its
                // incoming value.
                if (comp != null && comp.Props.gatheringIntervalDays > 0)
                {
                    // For example, 10 items every 3 days gives 10 × 60 / 3 = 200.
                    val = comp.Props.resourceAmount * 60f / comp.Props.gatheringIntervalDays;
                }
            }
        }
    }
}
