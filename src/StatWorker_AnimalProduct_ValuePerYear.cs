/*
 * Estimates the money an animal's product earns over 60 days: the product def's base market value
 * times resourceAmount per gathering, scaled by 60 divided by the gathering interval, and
 * formatted as money.
 */
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    public class StatWorker_AnimalProduct_ValuePerYear : StatWorker
    {
        public override bool ShouldShowFor(StatRequest req)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                // Like the market value stat, this is shown only with a fixed resourceDef and not
                // for isRandom products.
                return comp != null && comp.Props.resourceDef != null && !comp.Props.isRandom;
            }
            return false;
        }

        public override string GetStatDrawEntryLabel(StatDef stat, float value, ToStringNumberSense numberSense, StatRequest optionalReq, bool finalized = true)
        {
            return value.ToStringMoney();
        }

        public override string GetExplanationFinalizePart(StatRequest req, ToStringNumberSense numberSense, float finalVal)
        {
            return "";
        }

        public override string GetExplanationUnfinalized(StatRequest req, ToStringNumberSense numberSense)
        {
            return "";
        }

        public override void FinalizeValue(StatRequest req, ref float val, bool applyPostProcess)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                // A positive interval is required to avoid dividing by zero; when any check fails,
                // val stays as it was computed.
                if (comp != null && comp.Props.resourceDef != null && comp.Props.gatheringIntervalDays > 0)
                {
                    float pricePerGathering = comp.Props.resourceDef.BaseMarketValue * comp.Props.resourceAmount;
                    // For example, an item valued at 3 gathered 10 at a time every 2 days gives 30
                    // per gathering and 30 × 60 / 2 = 900.
                    val = pricePerGathering * 60f / comp.Props.gatheringIntervalDays;
                }
            }
        }
    }
}
