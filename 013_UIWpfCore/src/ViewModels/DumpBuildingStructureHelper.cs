/*
 * Writes two diagnostic dumps of the building tree under facade.Building.Root and opens each one
 * with the shell. Run first walks the tree through DumpBuildingStructureWorker, which fills one
 * shared DumpBuildingStructureContext with indented text lines, first-seen line numbers, counters
 * and deferred subtrees, and appends the summary sections when it finishes the root. Run then
 * builds a producer-to-consumer map over IComputable toys with BuildDependencyGraph.
 * BuildUniqueNameMap gives every node in that map a distinct identifier, and
 * WalkDependencyGraphAndGenerateGraphvizDotFile emits the Graphviz digraph. The name map has to be
 * built from the finished graph before the dot text, because each edge is written by looking both
 * ends up in it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Logging;

using UI.Interfaces.Data;

namespace UI.WpfCore.ViewModels
{
    internal class DumpBuildingStructureHelper
    {
        /// <summary>
        /// One static logger for every instance; Run uses it only for the timing traces.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("DumpBuildingStructureHelper");

        /// <summary>
        /// Builds the indented text file at outBasePath + ".txt" and the dot file at outBasePath +
        /// ".dot.txt", overwriting either if present. After writing, it opens each file through the
        /// shell's handler for its extension.
        /// </summary>
        public void Run(IFacade facade, string outBasePath)
        {
            // The stopwatch is restarted between the two phases, so each trace line reports only
            // its own phase's time.
            var stopwatch = Stopwatch.StartNew();
            //--------------------------------------------------------------------------------
            var ctx = new DumpBuildingStructureContext();

            var buildingRoot = facade.Building.Root;
            // The empty indent and the root's null Parent make the worker write the header first
            // and the summaries last.
            DumpBuildingStructureWorker("", ctx, buildingRoot);
            var indentDumpFile = outBasePath + ".txt";
            File.WriteAllLines(indentDumpFile, ctx.Lines);
            // UseShellExecute makes Process.Start open the file with its associated program
            // instead of trying to run it as an executable.
            Process.Start(new ProcessStartInfo(indentDumpFile) { UseShellExecute = true });
            logger.Trace($"dumped building structure to text file, {ctx.Lines.Count} lines, in {stopwatch.Elapsed.TotalMilliseconds} ms");
            //--------------------------------------------------------------------------------
            stopwatch.Restart();

            var dependencyGraph = new Dictionary<Thing, HashSet<Thing>>();
            // Passing null makes the first call create its own recursion tracker.
            BuildDependencyGraph(dependencyGraph, facade.Building.Root, null);

            var nameMap = BuildUniqueNameMap(dependencyGraph);
            var dotLines = new List<string>();
            WalkDependencyGraphAndGenerateGraphvizDotFile(dependencyGraph, nameMap, dotLines);

            var dotDumpFile = outBasePath + ".dot.txt";
            File.WriteAllLines(dotDumpFile, dotLines);
            // The ".dot.txt" name keeps a .txt extension, so the shell opens the Graphviz source
            // in the text-file handler rather than a renderer.
            Process.Start(new ProcessStartInfo(dotDumpFile) { UseShellExecute = true });
            logger.Trace($"dumped building structure to Graphviz dot file, {dotLines.Count} lines, in {stopwatch.Elapsed.TotalMilliseconds} ms");
        }

        /// <summary>
        /// IDrillableContainer items are kept out of the graph as input nodes. Their children are
        /// still examined by the caller, and outputs are not filtered here at all.
        /// </summary>
        private static bool ShouldItemBeOmittedFromGraph(Thing item)
        {
            return item is IDrillableContainer;
        }

        /// <summary>
        /// Records the edge thing -&gt; dependent, meaning thing feeds dependent. The key's set is
        /// created on first sight, so a null dependent still registers thing as a node with no
        /// edges. The HashSet drops repeated edges, so an input reached twice for the same consumer
        /// yields one line in the dot file.
        /// </summary>
        static void AddDependentToGraph(Dictionary<Thing, HashSet<Thing>> dependencyGraph, Thing thing, Thing dependent)
        {
            HashSet<Thing> dependents = null;
            if (!dependencyGraph.TryGetValue(thing, out dependents))
            {
                dependents = new HashSet<Thing>();
                dependencyGraph[thing] = dependents;
            }
            if (dependent != null)
            {
                dependents.Add(dependent);
            }
        }

        /// <summary>
        /// Walks the tree depth-first. A Cubby hands off to its toy. An IComputable toy adds an
        /// edge from each prescribed input (and that input's children) to itself, and from itself
        /// to each output (and each output's children). Every thing's Children are then visited
        /// whatever its type. The tracker check comes before Push, so an early return never leaves
        /// an unmatched Pop.
        /// </summary>
        private void BuildDependencyGraph(Dictionary<Thing, HashSet<Thing>> dependencyGraph, Thing thing, RecursionSafety circularSafety = null)
        {
            // On the very first call the tracker is created and the visited check is skipped.
            // Recursive calls return at once for anything the tracker reports as already on its
            // path.
            if (circularSafety == null) { circularSafety = new RecursionSafety(); }
            else if (circularSafety.HaveBeenHereBefore(thing)) { return; }
            circularSafety.Push(thing);

            if (thing is Cubby)
            {
                Cubby cubby = thing as Cubby;
                var toy = cubby.GetToy();
                if (toy != null)
                {
                    BuildDependencyGraph(dependencyGraph, toy, circularSafety);
                }
            }
            else if (thing is Toy)
            {
                Toy toy = thing as Toy;
                if (thing is IComputable)
                {
                    var computable = thing as IComputable;
                    // ShouldItemBeOmittedFromGraph(t) checks could be in the AddDependentToGraph, but
                    // the HashSet containing the normal dependency thingies is not null, and with a count of 1.
                    // If this code returns, we get some false dependencies (e.g., one extra MyLens feeding a toy that uses it as well)
                    var protoInputs = computable.GetPrescribedInputs()
                        .Select(thing.GetPrescribedChildsToy).Where(t => t != null);
                    foreach (var protoInput in protoInputs)
                    {
                        if (!ShouldItemBeOmittedFromGraph(protoInput))
                        {
                            AddDependentToGraph(dependencyGraph, protoInput, toy);
                        }

                        // Children of an input are linked to the consumer even when the input
                        // itself was omitted as a drill container.
                        var protoInputChildren = protoInput.GetChildToysAndDrillContainers();
                        if (protoInputChildren.HasElements())
                        {
                            foreach (var protoInputChild in protoInputChildren)
                            {
                                if (!ShouldItemBeOmittedFromGraph(protoInputChild))
                                {
                                    AddDependentToGraph(dependencyGraph, protoInputChild, toy);
                                }
                            }
                        }
                    }

                    var computableOutputs = computable.GetOutputs();
                    if (computableOutputs.HasElements())
                    {
                        foreach (var computableOutput in computableOutputs)
                        {
                            // Outputs are linked without the omission check, so drill-container
                            // outputs and their children do appear as nodes.
                            AddDependentToGraph(dependencyGraph, toy, computableOutput);

                            var outputChildren = computableOutput.GetChildrenAndDrillContainers();
                            if (outputChildren.HasElements())
                            {
                                foreach (var outputChild in outputChildren)
                                {
                                    AddDependentToGraph(dependencyGraph, toy, outputChild);
                                }
                            }
                        }
                    }
                }
            }
            // Children are walked after the computable links, so nested computables add their own
            // edges as well.
            if (thing.Children.HasElements())
            {
                foreach (var child in thing.Children)
                {
                    BuildDependencyGraph(dependencyGraph, child, circularSafety);
                }
            }
            // Pop undoes the Push above and keeps the tracker matched to the current recursion
            // path.
            circularSafety.Pop();
        }

        /// <summary>
        /// Every key and every dependent in the graph gets an identifier. This guarantees the
        /// dictionary lookups in the dot writer find an entry for both ends of each edge. Names are
        /// handed out in dictionary enumeration order, so whichever item comes first keeps the bare
        /// name.
        /// </summary>
        private Dictionary<Thing, string> BuildUniqueNameMap(Dictionary<Thing, HashSet<Thing>> dependencyGraph)
        {
            // A Cubby is named after its toy with a "cub_" prefix, and a Toy by its own name.
            // "no_toy_name" stands in for a missing name, and any other thing falls back to its
            // runtime type name.
            string GetItemName(Thing item)
            {
                string name = null;
                if (item == null)
                {
                    name = "null";
                }
                else if (item is Cubby)
                {
                    var cubby = item as Cubby;
                    name = "cub_" + (cubby.GetToy()?.Name ?? "no_toy_name");
                }
                else if (item is Toy)
                {
                    var toy = item as Toy;
                    name = toy.Name ?? "no_toy_name";
                }
                else
                {
                    name = item.GetType().Name;
                }
                return name;
            }
            // Turns a name into an unquoted Graphviz identifier: a leading digit gets an
            // underscore, and every character outside ASCII letters, digits, underscore and the
            // \200-\377 range becomes an underscore. Example: "3D Lens#2" becomes "_3D Lens#2",
            // then "_3D_Lens_2".
            string GetCleanID(string id)
            {
                if (!id.HasElements()) { return "noid"; }
                if (char.IsDigit(id.First())) { id = "_" + id; }
                id = Regex.Replace(id, @"[^a-zA-Z\200-\377_0-9]", "_");
                return id;
            }

            var nameMap = new Dictionary<Thing, string>();
            var uniqueNames = new HashSet<string>();

            void AddItem(Thing item)
            {
                // An item reached both as a key and as a dependent keeps the identifier it got
                // first.
                if (nameMap.ContainsKey(item)) { return; }

                var name = GetItemName(item);
                name = GetCleanID(name);

                if (!uniqueNames.Contains(name))
                {
                    uniqueNames.Add(name);
                    nameMap[item] = name;
                    return;
                }

                // Collisions get a counter suffix tried from 1 upward until it is free. Three toys
                // cleaned to "Lens" become "Lens", "Lens_1" and "Lens_2"; a later toy actually
                // named "Lens_1" would then become "Lens_1_1".
                var paddingIndex = 1;
                string paddedName = name;
                do
                {
                    paddedName = $"{name}_{paddingIndex++}";
                }
                while (uniqueNames.Contains(paddedName));
                uniqueNames.Add(paddedName);
                nameMap[item] = paddedName;
            }

            foreach (var mapEntry in dependencyGraph)
            {
                var cubby = mapEntry.Key;
                var dependencies = mapEntry.Value;
                AddItem(cubby);
                if (dependencies.HasElements())
                {
                    foreach (var dependee in dependencies)
                    {
                        AddItem(dependee);
                    }
                }
            }
            return nameMap;
        }

        /// <summary>
        /// Emits an unnamed digraph with one "a -&gt; b" line per edge, or a bare node line for a
        /// key with no dependents. A null list produces nothing.
        /// </summary>
        private void WalkDependencyGraphAndGenerateGraphvizDotFile(Dictionary<Thing, HashSet<Thing>> dependencyGraph, Dictionary<Thing, string> nameMap, List<string> lines)
        {
            if (lines == null) { return; }
            lines.Add("digraph");
            lines.Add("{");

            if (dependencyGraph.HasElements())
            {
                foreach (var mapEntry in dependencyGraph)
                {
                    var cubby = mapEntry.Key;
                    var cleanName = nameMap[cubby];
                    var dependencies = mapEntry.Value;
                    if (dependencies.HasElements())
                    {
                        foreach (var dependee in dependencies)
                        {
                            var depCleanName = nameMap[dependee];
                            lines.Add("   " + cleanName + " -> " + depCleanName);
                        }
                    }
                    else
                    {
                        lines.Add("   " + cleanName);
                    }
                }
            }

            lines.Add("}");
        }

        /// <summary>
        /// Toys whose exact runtime type is in this set have their subtrees postponed until the
        /// rest of the tree has been written. The check uses GetType, so subclasses are not
        /// matched. The effect is that toys reached both elsewhere and through a PlayList get their
        /// full entry outside the PlayList.
        /// </summary>
        private HashSet<Type> DeferredTypes = new HashSet<Type>() { typeof(GARSALIA.Data.Metrology.PlayList) };

        /// <summary>
        /// Expects thing to be a Cubby, since Parent and Children are read from the cast result.
        /// Each call appends one line for the cubby and its toy, recurses into the cubby's children
        /// and then into the toy's children. When called on the root (Parent null), it also runs
        /// the deferred pass, patches back-references and appends the summary sections.
        /// </summary>
        private void DumpBuildingStructureWorker(string indent, DumpBuildingStructureContext ctx, Thing thing)
        {
            var cubby = thing as Cubby;
            // The cubby's type is counted on every visit, while a toy's type is counted only on
            // its first report.
            ctx.AddToCountByType(cubby);
            if (cubby.Parent == null)
            {
                ctx.Lines.Add("================================================================================");
                ctx.Lines.Add("Building Tree");
                ctx.Lines.Add("================================================================================");
                ctx.Lines.Add("Legend:");
                ctx.Lines.Add("   .            tracks indentation");
                ctx.Lines.Add("   [            cubby");
                ctx.Lines.Add("   |            child of toy");
                ctx.Lines.Add("   \\            child of cubby");
                ctx.Lines.Add("   (N)          line # of 1st ref (go there for more details and children)");
                ctx.Lines.Add("   <Id>         Prescribed Child ID");
                ctx.Lines.Add("   <<Id>>       Prescribed Output of an IComputable parent toy");
                ctx.Lines.Add("   >>Id<<       Prescribed Input of an IComputable parent toy");
                ctx.Lines.Add("   ><Id><       Prescribed Output and Input of an IComputable parent toy");
                ctx.Lines.Add("   {Toy}        Toy that computed this (MyComputable for ICanBeComputableOutput)");
                ctx.Lines.Add("   V|NV(reason) if IComputable, Valid or Not Valid");
                ctx.Lines.Add("   C/B/D/L      For constructions, type/behavior/desired_method/last_method");
                ctx.Lines.Add("   A/A/IA       For alignments, alignment/active|inactive");
                ctx.Lines.Add("================================================================================");
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(indent);
            sb.Append("[");
            var toy = cubby.GetToy();
            bool done = false;
            if (toy != null)
            {
                // A deferred cubby writes nothing yet. The same indent and thing are replayed at
                // the root once the main walk is done, so neither its line nor its children appear
                // here.
                if (ctx.EnableDeferral && DeferredTypes.Contains(toy.GetType()))
                {
                    ctx.DeferredThings.Add(new DeferredThing() { Indent = indent, Thing = thing });
                    return;
                }
                sb.Append($"\"{toy.Name}\", {toy.GetType().Name}");
                ctx.AddToyRefCount(toy);
                // A toy seen before prints only a back-reference to its first line. Setting done
                // stops its children from being expanded a second time.
                if (ctx.ToyFirstReportedLine.TryGetValue(toy, out var lineNum))
                {
                    done = true;
                    sb.Append($", ({lineNum})");
                }
                else
                {
                    ctx.AddToCountByType(toy);
                    ctx.AddToDuplicateNameCounts(toy.Name);
                    // Stored numbers are 1-based to match an editor's line numbers. With 14 lines
                    // already written, this line lands at index 14 and is recorded as 15.
                    ctx.ToyFirstReportedLine[toy] = ctx.Lines.Count + 1; // the 1 is for the line we haven't added yet.

                    var construction = toy as GARSALIA.Data.Metrology.Construction;
                    if (construction != null)
                    {
                        var behavior = construction.Behavior;
                        if (behavior != null)
                        {
                            sb.Append($"/{behavior.GetType().Name}/{behavior.DesiredConstructionMethod}/{behavior.LastConstructionMethod}");
                        }
                    }

                    var alignmentToy = toy as GARSALIA.Data.Metrology.Alignment;
                    if (alignmentToy != null)
                    {
                        if (alignmentToy.IsFrozen) { sb.Append("/Frozen"); }
                        else { sb.Append("/Active"); }
                    }
                    var canBeComputableOutput = toy as GARSALIA.Data.Framework.Interfaces.ICanBeComputableOutput;
                    if (canBeComputableOutput != null)
                    {
                        var compToy = canBeComputableOutput.MyComputable as Toy;
                        if (compToy != null)
                        {
                            sb.Append($", {{\"{compToy.Name}\"}}");
                            if (!ctx.LineNumRefsWaitingForToys.TryGetValue(compToy, out var insertLocations))
                            {
                                insertLocations = new List<Tuple<int, int>>();
                                ctx.LineNumRefsWaitingForToys[compToy] = insertLocations;
                            }
                            var insertAt = sb.ToString().Length;
                            // Remembers where to insert the computing toy's line number later: the
                            // 0-based index this line will take, and the position of the closing
                            // '}' just appended. That toy may not have been reported yet, so the
                            // number cannot be written now. Later appends to this line come after
                            // that position, so the index stays valid.
                            insertLocations.Add(new Tuple<int, int>(ctx.Lines.Count, insertAt-1));
                        }
                    }

                    var pointCloud = toy as Cloud;
                    if (pointCloud != null)
                    {
                        sb.Append($", {pointCloud.PointCount} pts");
                    }

                    var vectorGroup = toy as VectorGroupToy;
                    if (vectorGroup != null)
                    {
                        // A null vector collection is reported as 0 vecs.
                        sb.Append($", {vectorGroup.Vectors?.Count ?? 0} vecs");
                    }

                    var computable = toy as IComputable;
                    if (computable != null)
                    {
                        var reasonInvalid = computable.InvalidComputationReason;
                        // A null reason means the computable is reported valid ("V"); otherwise
                        // the reason is printed.
                        if (reasonInvalid == null)
                        {
                            sb.Append(", V");
                        }
                        else
                        {
                            sb.Append($", NV({reasonInvalid})");
                        }
                    }
                }
            }

            // The slot tag is marked by its role in the parent: for an IComputable parent, a tag
            // in both prescribed lists gives "><Tag><", only in outputs "<<Tag>>", and only in
            // inputs ">>Tag<<". Any other parent gives "<Tag>".
            if (cubby.ChildTag != PrescribedChild.undefined)
            {
                var partOf = "<*>";
                var computable = cubby.Parent as IComputable;
                if (computable != null)
                {
                    var compOuts = computable.GetPrescribedOutputs().Contains(cubby.ChildTag);
                    var compIns = computable.GetPrescribedInputs().Contains(cubby.ChildTag);
                    if (compOuts && compIns) { partOf = "><*><"; }
                    else if (compOuts) { partOf = "<<*>>"; }
                    else if (compIns) { partOf = ">>*<<"; }
                }
                sb.Append($", {partOf.Replace("*", cubby.ChildTag.ToString())}");
            }

            ctx.Lines.Add(sb.ToString());
            if (cubby.Children.HasElements())
            {
                // Earlier markers turn into dots and a trailing backslash marks a cubby child.
                // From indent ".\" the children get "..\".
                var followingIndent = indent.Replace("\\", ".").Replace("|", ".") + "\\";
                foreach (var child in cubby.Children)
                {
                    DumpBuildingStructureWorker(followingIndent, ctx, child);
                }
            }
            // Toy children are expanded only at the toy's first report. From indent ".\" they get
            // "...|".
            if (!done && toy != null && toy.Children.HasElements())
            {
                var nextIndline = indent.Replace("\\", ".").Replace("|", ".") + ".|";
                foreach (var child in toy.Children)
                {
                    DumpBuildingStructureWorker(nextIndline, ctx, child);
                }
            }
            if (cubby.Parent == null)
            {
                // do the deferred set of dos 
                if (ctx.DeferredThings.HasElements())
                {
                    // Turning deferral off makes the replayed subtrees print in place. It also
                    // keeps them from adding to DeferredThings while that list is being
                    // enumerated, which would throw.
                    ctx.EnableDeferral = false;
                    foreach (var dos in ctx.DeferredThings)
                    {
                        DumpBuildingStructureWorker(dos.Indent, ctx, dos.Thing);
                    }
                }

                // Stuff a " (n)" ref string after each reference to a computing toy
                foreach (var kvpair in ctx.LineNumRefsWaitingForToys)
                {
                    var toyToGetInvalidComputationReason = kvpair.Key;
                    var toyInvalidReference_To_Lines_And_CharIndexes = kvpair.Value;
                    if (ctx.ToyFirstReportedLine.TryGetValue(toyToGetInvalidComputationReason, out var toyDefinitionLine))
                    {
                        var insertMe = $" ({toyDefinitionLine})";
                        foreach (var insertPoint in toyInvalidReference_To_Lines_And_CharIndexes)
                        {
                            int lineNum = insertPoint.Item1;
                            int charNum = insertPoint.Item2;
                            ctx.Lines[lineNum] = ctx.Lines[lineNum].Insert(charNum, insertMe);
                        }
                    }
                }

                // Count output by type
                ctx.Lines.Add("");
                ctx.Lines.Add("================================================================================");
                ctx.Lines.Add("Unique Instance Counts by Type");
                ctx.Lines.Add("================================================================================");
                // Sorted by count, highest first, with ties broken by type name.
                foreach (var entry in ctx.UniqueInstanceCountsByType.OrderByDescending(entry => entry.Value).ThenBy(entry => entry.Key.Name))
                {
                    ctx.Lines.Add($"{entry.Key.Name}, {entry.Value}");
                }

                // output Toy reference counts
                ctx.Lines.Add("");
                ctx.Lines.Add("================================================================================");
                ctx.Lines.Add("Toy Multi-Reference Counts");
                ctx.Lines.Add("================================================================================");

                // Sorted first by ref count, descending, and the by toy name, ascending.
                foreach (var entry in ctx.ToyRefCounts.OrderByDescending(entry => entry.Value).ThenBy(entry => entry.Key.Name))
                {
                    // A toy reported only once is left out of this section.
                    if (entry.Value >= 2)
                    {
                        ctx.Lines.Add($"\"{entry.Key.Name}\", {entry.Key.GetType().Name}, {entry.Value}");
                    }
                }

                // Output duplicate toy name counts
                ctx.Lines.Add("");
                ctx.Lines.Add("================================================================================");
                ctx.Lines.Add("Duplicate Names (across unique Toy instances) Counts");
                ctx.Lines.Add("================================================================================");

                // Sorted first by count, descending, and then by toy name, ascending.
                foreach (var entry in ctx.DuplicateNameCounts.OrderByDescending(entry => entry.Value).ThenBy(entry => entry.Key))
                {
                    if (entry.Value >= 2)
                    {
                        ctx.Lines.Add($"\"{entry.Key}\", {entry.Value}");
                    }
                }
            }
        }

        /// <summary>
        /// Holds the state shared by every recursive call of one text dump. A new instance is used
        /// per Run, so the line numbers and counts start from zero each time.
        /// </summary>
        private class DumpBuildingStructureContext
        {
            public readonly List<string> Lines = new List<string>();
            /// <summary>
            /// Maps each toy to the 1-based line number of its first full entry; the deferred pass
            /// and the reference patching both read it.
            /// </summary>
            public readonly Dictionary<Toy, int> ToyFirstReportedLine = new Dictionary<Toy, int>();
            public readonly Dictionary<Type, int> UniqueInstanceCountsByType = new Dictionary<Type, int>();
            public readonly Dictionary<Toy, int> ToyRefCounts = new Dictionary<Toy, int>();
            public readonly Dictionary<string, int> DuplicateNameCounts = new Dictionary<string, int>();
            /// <summary>
            /// Maps a computing toy to the places that refer to it, each held as a 0-based line
            /// index and a character position for the insert.
            /// </summary>
            public Dictionary<Toy, List<Tuple<int, int>>> LineNumRefsWaitingForToys = new Dictionary<Toy, List<Tuple<int, int>>>();
            public readonly List<DeferredThing> DeferredThings = new List<DeferredThing>();
            /// <summary>
            /// Stays true during the main walk; the root turns it off just before replaying the
            /// deferred subtrees.
            /// </summary>
            public bool EnableDeferral = true;

            /// <summary>
            /// Counts by runtime type, so subclasses are tallied separately from their base types.
            /// </summary>
            public void AddToCountByType(object obj)
            {
                var key = obj.GetType();
                if (!UniqueInstanceCountsByType.TryGetValue(key, out var count)) { count = 0; }
                ++count;
                UniqueInstanceCountsByType[key] = count;
            }
            public void AddToyRefCount(Toy toy)
            {
                if (!ToyRefCounts.TryGetValue(toy, out var count)) { count = 0; }
                ++count;
                ToyRefCounts[toy] = count;
            }
            public void AddToDuplicateNameCounts(string name)
            {
                if (name == null) { return; }
                if (!DuplicateNameCounts.TryGetValue(name, out var count)) { count = 0; }
                ++count;
                DuplicateNameCounts[name] = count;
            }
        }

        /// <summary>
        /// Stores the indent and the cubby needed to replay a postponed subtree at its original
        /// depth.
        /// </summary>
        private class DeferredThing
        {
            public string Indent;
            public Thing Thing;
        }
    }
}
