// Stand-in for the game, RimWorld 1.6 (namespace RimWorld): stats, pawn table columns, gatherable
// animal comps and handling skill, plainly. In the game these come from the game itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Verse;

namespace RimWorld
{
    public class StatCategoryDef : Def
    {
    }

    public class StatDef : Def
    {
        public Type workerClass;
        public StatCategoryDef category;
        public float defaultBaseValue;
        private StatWorker worker;

        public StatWorker Worker
        {
            get
            {
                if (worker == null)
                {
                    worker = (StatWorker)Activator.CreateInstance(workerClass);
                    worker.InitSetStat(this);
                }
                return worker;
            }
        }
    }

    public struct StatRequest
    {
        public Thing Thing { get; private set; }

        public bool HasThing => Thing != null;

        public static StatRequest For(Thing thing) => new StatRequest { Thing = thing };
    }

    public class StatWorker
    {
        protected StatDef stat;

        public void InitSetStat(StatDef newStat)
        {
            stat = newStat;
        }

        // The stat's base value, passed through FinalizeValue.
        public float GetValue(StatRequest req)
        {
            var val = stat.defaultBaseValue;
            // The game starts from the thing def's own stat base where one is set; this always
            // starts from defaultBaseValue.
            FinalizeValue(req, ref val, true);
            return val;
        }

        public virtual bool ShouldShowFor(StatRequest req) => true;

        public virtual void FinalizeValue(StatRequest req, ref float val, bool applyPostProcess)
        {
        }

        public virtual string GetStatDrawEntryLabel(StatDef stat, float value, ToStringNumberSense numberSense, StatRequest optionalReq, bool finalized = true)
        {
            // The game formats by the stat's style and number sense; this ignores both and prints
            // the raw number.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public virtual string GetExplanationUnfinalized(StatRequest req, ToStringNumberSense numberSense) => "";

        public virtual string GetExplanationFinalizePart(StatRequest req, ToStringNumberSense numberSense, float finalVal) => "";

        public virtual IEnumerable<Dialog_InfoCard.Hyperlink> GetInfoCardHyperlinks(StatRequest statRequest)
        {
            return Enumerable.Empty<Dialog_InfoCard.Hyperlink>();
        }
    }

    public class Dialog_InfoCard
    {
        public struct Hyperlink
        {
            public Def def;

            public Hyperlink(Def def)
            {
                this.def = def;
            }
        }
    }

    public class PawnTableDef : Def
    {
        public List<PawnColumnDef> columns;
    }

    public class PawnColumnDef : Def
    {
        public Type workerClass;
        public int width = 14;
        private PawnColumnWorker worker;

        public PawnColumnWorker Worker
        {
            get
            {
                if (worker == null)
                {
                    worker = (PawnColumnWorker)Activator.CreateInstance(workerClass);
                    worker.def = this;
                }
                return worker;
            }
        }
    }

    public abstract class PawnColumnWorker
    {
        public PawnColumnDef def;

        // Draws the pawn's cell as text in the column's width, with the tip that hovering shows.
        public abstract string DoCell(Pawn pawn, out string tip);

        public virtual int Compare(Pawn a, Pawn b) => 0;
    }

    public abstract class PawnColumnWorker_Text : PawnColumnWorker
    {
        protected virtual TextAnchor Anchor => TextAnchor.MiddleLeft;

        protected abstract string GetTextFor(Pawn pawn);

        protected virtual string GetTip(Pawn pawn) => null;

        /// <summary>
        /// The game's DoCell draws into a Rect of the table and returns nothing; here the cell is
        /// text padded to the width and placed by Anchor.
        /// </summary>
        public override string DoCell(Pawn pawn, out string tip)
        {
            tip = GetTip(pawn);
            var text = GetTextFor(pawn);
            var space = Math.Max(0, def.width - text.Length);
            var left = Anchor == TextAnchor.MiddleLeft ? 0 : Anchor == TextAnchor.MiddleRight ? space : space / 2;
            return new string(' ', left) + text + new string(' ', space - left);
        }
    }

    public static class TrainableUtility
    {
        // The stand-in's rule: the race's wildness (0 to 1) × 10, rounded.
        public static int MinimumHandlingSkill(Pawn pawn) => (int)Math.Round(pawn.def.race.wildness * 10f);
    }

    public abstract class CompHasGatherableBodyResource : ThingComp
    {
        private int ticks;

        protected abstract float GatherResourcesIntervalDays { get; }

        // Grows evenly from 0 to 1 over the interval, then stays full.
        public float Fullness
        {
            get
            {
                var full = GatherResourcesIntervalDays * 60000f;
                return ticks >= full ? 1f : ticks / full;
            }
        }

        public override void CompTick()
        {
            ticks++;
        }
    }

    public class CompProperties_Shearable : CompProperties
    {
        public ThingDef woolDef;
        public int woolAmount;
        public float shearIntervalDays;

        public CompProperties_Shearable()
        {
            compClass = typeof(CompShearable);
        }
    }

    public class CompShearable : CompHasGatherableBodyResource
    {
        public CompProperties_Shearable Props => (CompProperties_Shearable)props;

        protected override float GatherResourcesIntervalDays => Props.shearIntervalDays;
    }
}
