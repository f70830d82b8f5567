/*
 * Displays which item an animal's CompAnimalProduct yields and links to that item's info cards.
 * The stat's number has no meaning of its own: FinalizeValue sets it to 1, and
 * GetStatDrawEntryLabel replaces it with text taken from the comp. GetInfoCardHyperlinks builds
 * links from the product def and from the item name lists in the comp's properties.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using VEF.AnimalBehaviours;

namespace QuariNo.BetterAnimalInfo
{
    public class StatWorker_AnimalProduct_Type : StatWorker
    {
        public override bool ShouldShowFor(StatRequest req)
        {
            return Utils.HasCompAnimalProduct(req);
        }

        public override string GetStatDrawEntryLabel(StatDef stat, float value, ToStringNumberSense numberSense, StatRequest optionalReq, bool finalized = true)
        {
            if (optionalReq.HasThing && optionalReq.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                if (comp == null) return "None";
                
                // resourceDef wins when it is set; customResourceString is used only when
                // resourceDef is null and seasonalItems is set, and any other case falls through
                // to "None".
                if (comp.Props.resourceDef != null)
                {
                    return comp.Props.resourceDef.LabelCap;
                }
                if (comp.Props.seasonalItems != null)
                {
                    return comp.Props.customResourceString.Translate();
                }
            }
            return "None";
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
            // The value is set only so the row has a number to draw; the label above ignores it.
            if (Utils.HasCompAnimalProduct(req))
            {
                val = 1f;
            }
        }

        public override IEnumerable<Dialog_InfoCard.Hyperlink> GetInfoCardHyperlinks(StatRequest statRequest)
        {
            if (statRequest.HasThing && statRequest.Thing is Pawn pawn)
            {
                var comp = pawn.TryGetComp<CompAnimalProduct>();
                // Because of the null-conditional chain, a pawn without the comp produces no links
                // at all.
                if (comp?.Props?.resourceDef != null || comp?.Props?.seasonalItems != null)
                {
                    // Handle resourceDef
                    if (comp.Props.resourceDef != null && !comp.Props.isRandom)
                    {
                        yield return new Dialog_InfoCard.Hyperlink(comp.Props.resourceDef);
                    }
                    // Handle seasonalItems
                    if (comp.Props.seasonalItems != null)
                    {
                        foreach (var itemName in comp.Props.seasonalItems)
                        {
                            // GetNamed with false returns null instead of logging an error for an
                            // unknown name, so misspelled or unloaded entries are skipped
                            // silently.
                            var itemDef = DefDatabase<ThingDef>.GetNamed(itemName, false);
                            if (itemDef != null)
                            {
                                yield return new Dialog_InfoCard.Hyperlink(itemDef);
                            }
                        }
                    }
                    // Handle randomItems
                    if (comp.Props.isRandom)
                    {
                        foreach (var itemName in comp.Props.randomItems)
                        {
                            var itemDef = DefDatabase<ThingDef>.GetNamed(itemName, false);
                            if (itemDef != null)
                            {
                                yield return new Dialog_InfoCard.Hyperlink(itemDef);
                            }
                        }
                    }
                    // Handle additionalItems
                    if (comp.Props.additionalItems != null)
                    {
                        foreach (var itemName in comp.Props.additionalItems)
                        {
                            var itemDef = DefDatabase<ThingDef>.GetNamed(itemName, false);
                            if (itemDef != null)
                            {
                                yield return new Dialog_InfoCard.Hyperlink(itemDef);
                            }
                        }
                    }
                }
            }
        }
    }
}
