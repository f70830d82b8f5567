// Does the game's part for the mod: loads the mod folders named on the command line, in load order,
// starts the mods, lets game days pass, and prints each animal's info card and the Animals table.
// Usage: Example FOLDER... [--days N] [--sort COLUMN]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RimWorld;
using Verse;

var folders = new List<string>();
var days = 0f;
string sort = null;
for (var i = 0; i < args.Length; i++)
{
    if (args[i] == "--days")
    {
        days = float.Parse(args[++i], CultureInfo.InvariantCulture);
    }
    else if (args[i] == "--sort")
    {
        sort = args[++i];
    }
    else
    {
        folders.Add(args[i]);
    }
}
LoadedModManager.LoadAll(folders);
StaticConstructorOnStartupUtility.CallAll();

// One pawn of each animal, ticked through the days.
var pawns = DefDatabase<ThingDef>.AllDefs.Where(d => d.race != null).Select(d => new Pawn(d)).ToList();
for (var tick = 0; tick < days * 60000; tick++)
{
    pawns.ForEach(p => p.Tick());
}

foreach (var pawn in pawns)
{
    Console.WriteLine();
    Console.WriteLine(pawn.def.LabelCap);
    var req = StatRequest.For(pawn);
    foreach (var stat in DefDatabase<StatDef>.AllDefs.Where(s => s.Worker.ShouldShowFor(req)))
    {
        Console.WriteLine("  " + stat.LabelCap + ": " + stat.Worker.GetStatDrawEntryLabel(stat, stat.Worker.GetValue(req), ToStringNumberSense.Absolute, req));
        foreach (var link in stat.Worker.GetInfoCardHyperlinks(req))
        {
            Console.WriteLine("    link: " + link.def.LabelCap);
        }
    }
}

// A click on a column's header sorts the rows by its Compare.
if (sort != null)
{
    pawns = pawns.OrderBy(p => p, Comparer<Pawn>.Create(DefDatabase<PawnColumnDef>.GetNamed(sort).Worker.Compare)).ToList();
}
var columns = DefDatabase<PawnTableDef>.GetNamed("Animals").columns;
Console.WriteLine();
Console.WriteLine("Animals" + (sort == null ? "" : ", sorted by " + sort));
Console.WriteLine(("".PadRight(12) + string.Concat(columns.Select(c => "|" + c.LabelCap.PadRight(c.width)))).TrimEnd());
foreach (var pawn in pawns)
{
    var line = pawn.def.LabelCap.PadRight(12);
    var tips = new List<string>();
    foreach (var column in columns)
    {
        line += "|" + column.Worker.DoCell(pawn, out var tip).PadRight(column.width);
        if (tip != null)
        {
            tips.Add("    " + column.LabelCap + ": " + tip);
        }
    }
    Console.WriteLine(line.TrimEnd());
    tips.ForEach(Console.WriteLine);
}
