// Stand-in for the Animal Tab mod's wool column: for shearable animals, the wool's fullness and a tip
// naming the wool and its amount; other animals get an empty cell. In the game this comes from that
// mod itself, and the class exists only when it is loaded.
using System;
using RimWorld;
using Verse;

namespace AnimalTab
{
    public class PawnColumnWorker_Wool : PawnColumnWorker
    {
        public override string DoCell(Pawn pawn, out string tip)
        {
            tip = null;
            if (!ShouldDraw(pawn))
            {
                return "";
            }
            tip = GetTip(pawn);
            return Math.Round(GetProgress(pawn) * 100) + "%";
        }

        // Virtual, so that no call to them is inlined past Harmony's patches.
        public virtual bool ShouldDraw(Pawn pawn) => pawn.TryGetComp<CompShearable>() != null;

        public virtual float GetProgress(Pawn pawn) => pawn.TryGetComp<CompShearable>().Fullness;

        public virtual string GetTip(Pawn pawn)
        {
            var props = pawn.TryGetComp<CompShearable>().Props;
            return "AnimalTab.GatherableTip".Translate(props.woolDef.LabelCap, props.woolAmount);
        }
    }
}
