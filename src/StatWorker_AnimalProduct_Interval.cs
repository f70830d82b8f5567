/*
 * Shows the gatheringIntervalDays of a pawn's CompAnimalProduct as a stat labelled in days, for
 * pawns that pass Utils.HasCompAnimalProduct, with blank explanation text.
 */
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    public class StatWorker_AnimalProduct_Interval : StatWorker
    {
        public override bool ShouldShowFor(StatRequest req)
        {
            return Utils.HasCompAnimalProduct(req);
        }

        public override string GetStatDrawEntryLabel(StatDef stat, float value, ToStringNumberSense numberSense, StatRequest optionalReq, bool finalized = true)
        {
            // The cast truncates, so an interval of 2.5 is shown as "2 days".
            return ((int)value).ToString() + " days";
        }

        public override string GetExplanationUnfinalized(StatRequest req, ToStringNumberSense numberSense)
        {
            return "";
        }

        public override string GetExplanationFinalizePart(StatRequest req, ToStringNumberSense numberSense, float finalVal)
        {
            return "";
        }

        /// <summary>
        /// Replaces val with the interval itself, ignoring the base value and post-processing;
        /// pawns without the comp keep the incoming value.
        /// </summary>
        public override void FinalizeValue(StatRequest req, ref float val, bool applyPostProcess)
        {
            if (req.HasThing && req.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                if (comp != null)
                {
                    val = comp.Props.gatheringIntervalDays;
                }
            }
        }
    }
}
