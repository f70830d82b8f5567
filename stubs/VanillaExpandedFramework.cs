// Stand-in for the Vanilla Expanded Framework mod's animal product comp: its props as the defs set
// them, and a Fullness that grows as the animal ticks. In the game this comes from that mod itself.
using System.Collections.Generic;
using RimWorld;
using Verse;

namespace VEF.AnimalBehaviours
{
    public class CompProperties_AnimalProduct : CompProperties
    {
        public ThingDef resourceDef;
        public int resourceAmount;
        public float gatheringIntervalDays;
        public List<string> seasonalItems;
        public List<string> randomItems;
        public List<string> additionalItems;
        public string customResourceString;
        public bool isRandom;

        public CompProperties_AnimalProduct()
        {
            compClass = typeof(CompAnimalProduct);
        }
    }

    public class CompAnimalProduct : CompHasGatherableBodyResource
    {
        public CompProperties_AnimalProduct Props => (CompProperties_AnimalProduct)props;

        protected override float GatherResourcesIntervalDays => Props.gatheringIntervalDays;
    }
}
