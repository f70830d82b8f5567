/*
 * Computes the market value of one gathering, which is the product def's base market value times
 * resourceAmount, and formats it as money.
 */
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    public class StatWorker_AnimalProduct_MarketValue : StatWorker
    {
        public override bool ShouldShowFor(StatRequest req)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                // This is narrower than Utils.HasCompAnimalProduct: it needs resourceDef and
                // excludes isRandom products, so seasonal-only animals get no value row.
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
                if (comp != null && comp.Props.resourceDef != null)
                {
                    // For example, a resource worth 2.5 gathered 20 at a time gives 2.5 × 20 = 50,
                    // shown by ToStringMoney; isRandom is not checked here because ShouldShowFor
                    // already hides that case.
                    val = comp.Props.resourceDef.BaseMarketValue * comp.Props.resourceAmount;
                }
            }
        }
    }
}
