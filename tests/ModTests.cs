using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RimWorld;
using Verse;
using Xunit;

namespace QuariNo.BetterAnimalInfo.Tests
{
    // Runs the mod as the example does: the game's data, the mod folder and the tests' own animals,
    // loaded once, then the mod started.
    public class ModTests
    {
        private static readonly string[] Stats = { "Type", "Amount", "Interval", "MarketValue", "PerYear", "ValuePerYear" };

        static ModTests()
        {
            var root = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..");
            LoadedModManager.LoadAll(new[] { "stubs/Core", ".", "tests/Animals" }.Select(f => Path.Combine(root, f)));
            StaticConstructorOnStartupUtility.CallAll();
        }

        private static Pawn Make(string animal) => new Pawn(DefDatabase<ThingDef>.GetNamed(animal));

        // What the animal's info card shows for the stat, or null where the stat is hidden.
        private static string Shown(string stat, Pawn pawn)
        {
            var def = DefDatabase<StatDef>.GetNamed("AnimalProduct_" + stat);
            var req = StatRequest.For(pawn);
            return def.Worker.ShouldShowFor(req) ? def.Worker.GetStatDrawEntryLabel(def, def.Worker.GetValue(req), ToStringNumberSense.Absolute, req) : null;
        }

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
        [InlineData("ValuePerYear", "Deer", null)]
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
            Assert.Equal("      3       ", column.Worker.DoCell(Make("Cow"), out var tip));
            Assert.Equal("      -       ", column.Worker.DoCell(Make("Dog"), out _));
            Assert.Contains("handling skill", tip);
            var sorted = new[] { "Goat", "Cow", "Dog" }.Select(Make).OrderBy(p => p, Comparer<Pawn>.Create(column.Worker.Compare));
            Assert.Equal(new[] { "Dog", "Cow", "Goat" }, sorted.Select(p => p.def.defName));
        }
    }
}
