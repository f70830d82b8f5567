/*
 * Supplies an animal-table column that shows the minimum handling skill from TrainableUtility,
 * centered, with a fixed tooltip; sorting compares the same number.
 */
using System;
using UnityEngine;
using Verse;
using RimWorld;

namespace QuariNo.BetterAnimalInfo
{
	public class PawnColumnWorker_MinHandlingSkill : PawnColumnWorker_Text
	{

      protected override TextAnchor Anchor {
         get {
            return TextAnchor.MiddleCenter;
         }
      }

      protected override string GetTextFor(Pawn pawn) {
         var skill = TrainableUtility.MinimumHandlingSkill(pawn);
         // A result of 0 is shown as a dash, but sorting still uses the raw 0, so those rows come
         // first in ascending order.
         if (skill == 0) {
            return "-";
         } else {
            return skill.ToString();
         }
      }

      protected override string GetTip(Pawn pawn) {
         return "The minimum handling skill required to tame or train animal.";
      }

	   public override int Compare(Pawn a, Pawn b) {
         return TrainableUtility.MinimumHandlingSkill(a).CompareTo(TrainableUtility.MinimumHandlingSkill(b));
	   }
	}
}
