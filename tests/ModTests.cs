using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnimalTab;
using HarmonyLib;
using RimWorld;
using Verse;
using Xunit;

namespace QuariNo.BetterAnimalInfo.Tests
{
    // Runs the mod as the example does: the game's data, the Animal Tab stand-in, the mod folder and
    // the tests' own animals, loaded once, then the mod started.
    public class ModTests
    {
        /// <summary>
        /// The names after the AnimalProduct_ prefix that Shown adds; the hiding test checks all of
        /// them.
        /// </summary>
        private static readonly string[] Stats = { "Type", "Amount", "Interval", "MarketValue", "PerYear", "ValuePerYear" };

        static ModTests()
        {
            var root = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..");
            // Folders load in this order, and LoadAll applies every Patches/ folder only after all
            // Defs/ are combined, so the mod's patches also reach the animals in tests/Animals
            // that load after it.
            LoadedModManager.LoadAll(new[] { "stubs/Core", "stubs/AnimalTab", ".", "tests/Animals" }.Select(f => Path.Combine(root, f)));
            // Must follow LoadAll, which fills the assembly list whose marked types this runs;
            // called earlier, it would start nothing.
            StaticConstructorOnStartupUtility.CallAll();
        }

        private static Pawn Make(string animal) => new Pawn(DefDatabase<ThingDef>.GetNamed(animal));

        // What the animal's info card shows for the stat, or null where the stat is hidden.
        private static string Shown(string stat, Pawn pawn)
        {
            var def = DefDatabase<StatDef>.GetNamed("AnimalProduct_" + stat);
            var req = StatRequest.For(pawn);
            // Works in the same order as the info card: the worker decides visibility first, and
            // only a shown stat has its value computed and formatted.
            return def.Worker.ShouldShowFor(req) ? def.Worker.GetStatDrawEntryLabel(def, def.Worker.GetValue(req), ToStringNumberSense.Absolute, req) : null;
        }

        /// <summary>
        /// Cow's figures fit together: 20 per gathering at $60 is $3 each, 400 per year is 20
        /// gatherings of 20, and 400 × $3 gives $1200.
        /// </summary>
        [Theory]
        [InlineData("Type", "Cow", "Milk")]
        [InlineData("Type", "Deer", "forage")]
        [InlineData("Amount", "Cow", "20")]
        [InlineData("Interval", "Deer", "2 days")]
        [InlineData("MarketValue", "Cow", "$60.00")]
        [InlineData("PerYear", "Cow", "400")]
        [InlineData("ValuePerYear", "Cow", "$1200.00")]
        // A zero interval keeps the stat's base value.
        [InlineData("PerYear", "Snail", "0")]
        [InlineData("ValuePerYear", "Snail", "$0.00")]
        // Values are hidden for random products and without a fixed product.
        [InlineData("MarketValue", "Goat", null)]
        [InlineData("ValuePerYear", "Goat", null)]
        [InlineData("MarketValue", "Deer", null)]
        public void InfoCardShowsTheStat(string stat, string animal, string shown)
        {
            Assert.Equal(shown, Shown(stat, Make(animal)));
        }

        [Fact]
        public void StatsAreHiddenWithoutAProductOrAComp()
        {
            foreach (var animal in new[] { "Dog", "Bare" })
            {
                Assert.All(Stats, stat => Assert.Null(Shown(stat, Make(animal))));
            }
        }

        [Fact]
        public void LinksFollowTheirOrderAndSkipUnknownNames()
        {
            var worker = DefDatabase<StatDef>.GetNamed("AnimalProduct_Type").Worker;
            string Links(string animal) => string.Join(",", worker.GetInfoCardHyperlinks(StatRequest.For(Make(animal))).Select(l => l.def.defName));
            Assert.Equal("Milk,Berry,Nut", Links("Cow"));
            Assert.Equal("Nut,Berry", Links("Goat"));
        }

        [Fact]
        public void AnimalsTableShowsTheMinimumHandlingSkillColumn()
        {
            var column = DefDatabase<PawnTableDef>.GetNamed("Animals").columns.Single(c => c.defName == "MinHandlingSkill");
            // Width 14 less the one-character text leaves 13 spaces, 6 before and 7 after, so this
            // column centres its text.
            Assert.Equal("      3       ", column.Worker.DoCell(Make("Cow"), out var tip));
            Assert.Equal("      -       ", column.Worker.DoCell(Make("Dog"), out _));
            Assert.Contains("handling skill", tip);
            // Compare sorts ascending, so Dog, whose cell shows -, comes before Cow's 3 and then
            // Goat.
            var sorted = new[] { "Goat", "Cow", "Dog" }.Select(Make).OrderBy(p => p, Comparer<Pawn>.Create(column.Worker.Compare));
            Assert.Equal(new[] { "Dog", "Cow", "Goat" }, sorted.Select(p => p.def.defName));
        }

        [Fact]
        public void StartPatchesTheWoolColumnUnderTheModsId()
        {
            foreach (var name in new[] { "ShouldDraw", "GetProgress", "GetTip" })
            {
                // Owners holds the Harmony ids that patched a method, so each of the three methods
                // must carry the mod's own id.
                Assert.Contains("QuariNo.BetterAnimalInfo", Harmony.GetPatchInfo(AccessTools.Method(typeof(PawnColumnWorker_Wool), name)).Owners);
            }
        }

        // The animal's cell in the wool column after the given game days.
        private static string Wool(string animal, float days, out string tip)
        {
            var pawn = Make(animal);
            // Runs days × 60000 ticks through every comp of the pawn, so 1.5 days is 90000 ticks.
            for (var tick = 0; tick < days * 60000; tick++)
            {
                pawn.Tick();
            }
            return DefDatabase<PawnColumnDef>.GetNamed("Wool").Worker.DoCell(pawn, out tip);
        }

        [Fact]
        public void WoolColumnDrawsProductAnimals()
        {
            // 50% after 90000 ticks means a 3-day interval, the same Cow interval that the stat
            // figures imply.
            Assert.Equal("50%", Wool("Cow", 1.5f, out var tip));
            Assert.Equal("Yields 20 Milk when full", tip);
            Wool("Deer", 0, out tip);
            Assert.Equal("Yields 5 forage when full", tip);
            Assert.Equal("", Wool("Bare", 0, out _));
        }

        [Fact]
        public void ShearableAnimalsKeepTheWoolColumnsOwnProgressAndTip()
        {
            // After 60000 ticks, 25% fits a 4-day shear interval in Fullness: 60000 / 240000.
            Assert.Equal("25%", Wool("Yak", 1, out var tip));
            Assert.Equal("Yields 10 Wool when full", tip);
        }
    }
}
