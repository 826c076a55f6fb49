/*
 * Drives the building, cubby and toy rules on a building with nothing of its own. Each test hangs
 * plain toys under the root, each wrapped in a cubby, then checks names, paths and holders,
 * deletion and move trackers with their undo, and compute sweeps. A toy may sit in several cubbies
 * at once: WhoHoldsMe lists them and the first holder is the owning place. ValueToy and SumToy
 * form the smallest computable: a SumToy holds a ValueToy as its Actual output and adds up the
 * ValueToys attached to it as inputs.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Tests.Data;

/// <summary>A building with nothing of its own, to drive the framework rules.</summary>
[Blur("TestFrameworkBuilding", 0)]
public class TestBuilding : Building
{
    /// <summary>
    /// Parameterless constructor the tests use to make a fresh building.
    /// </summary>
    public TestBuilding() { }

    /// <summary>
    /// Load constructor: only the base reads from the serializer.
    /// </summary>
    protected TestBuilding(BlurSerializer s) : base(s) { }
}

/// <summary>A toy holding one number; as the output of a <see cref="SumToy"/> it knows its computable.</summary>
[Blur("TestValueToy", 0)]
public class ValueToy : Toy, ICanBeComputableOutput
{
    public double Value { get; set; }
    public IComputable MyComputable { get; set; }

    public ValueToy(string name, double value = 0) { Name = name; Value = value; }

    /// <summary>
    /// Reads Value, then MyComputable, after the base part, in the same order Serialize writes
    /// them; if the two orders drift apart, loading misreads every later field.
    /// </summary>
    protected ValueToy(BlurSerializer s) : base(s)
    {
        Value = s.ReadDouble();
        MyComputable = (IComputable)s.ReadObject();
    }

    /// <summary>
    /// Writes the base part first, then Value, then MyComputable, matching the load constructor.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Value);
        s.Write(MyComputable);
    }
}

/// <summary>Adds the values held as Inputs into its Actual output.</summary>
[Blur("TestSumToy", 0)]
public class SumToy : Toy, IComputable
{
    /// <summary>
    /// Counts Compute calls so a test can tell whether the engine ran this computable at all; the
    /// circular test expects zero.
    /// </summary>
    public int ComputeCount;
    /// <summary>
    /// Dirty, IsFrozen and InvalidComputationReason are left for the engine to use; the tests
    /// expect Dirty to be cleared by a sweep and a reason to be set on a cycle.
    /// </summary>
    public bool Dirty { get; set; }
    public bool IsFrozen { get; set; }
    public string InvalidComputationReason { get; set; }

    public SumToy(string name)
    {
        Name = name;
        // The Result toy becomes the Actual prescribed child at construction, so Output can be
        // read before any compute.
        AddPrescribedChild(new ValueToy("Result"), PrescribedChild.Actual);
    }

    protected SumToy(BlurSerializer s) : base(s) { }

    /// <summary>
    /// The cast throws if the Actual child is not a ValueToy.
    /// </summary>
    public ValueToy Output => (ValueToy)GetPrescribedChildsToy(PrescribedChild.Actual);

    /// <summary>
    /// Wraps the input in a new cubby tagged as an Inputs child, so the toy gains one more holder
    /// and stays where it already lives.
    /// </summary>
    public void AddInput(Toy input) => AddChild(new Cubby(input, PrescribedChild.Inputs), false, false);

    /// <summary>
    /// A prescribed child's default name is the name of its enum value.
    /// </summary>
    public override string GetDefaultNameForPrescribedChild(PrescribedChild pc) => pc.ToString();

    /// <summary>
    /// Sums Value over the inputs that are ValueToys and skips any other toy; for example, inputs X
    /// = 2 and Y = 3 set Output.Value to 5.
    /// </summary>
    public string Compute(ComputeInformation computeInfo)
    {
        ComputeCount++;
        Output.Value = GetInputs().OfType<ValueToy>().Sum(v => v.Value);
        return null;
    }

    /// <summary>
    /// Inputs hold what gets summed and Actual holds the result; GetOutputs and GetInputs defer to
    /// the framework's default helpers.
    /// </summary>
    public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => PrescribedChildHelper.Inputs;
    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => PrescribedChildHelper.Actual;
    public HashSet<Toy> GetOutputs() => this.DefaultComputedDependents();
    public HashSet<Toy> GetInputs() => this.DefaultInputs();
}

/// <summary>
/// The building, cubby and toy rules the engine rests on: naming and paths, shared toys, delete with
/// undo, moves, compute sweeps and the save/load round trip.
/// </summary>
public class DataFrameworkTests
{
    /// <summary>
    /// Adds a named plain toy under parent in its own owning cubby. The framework may change the
    /// name, so callers should read the returned toy's Name rather than reuse the argument.
    /// </summary>
    private static Toy Add(Thing parent, string name)
    {
        var toy = new Toy { Name = name };
        parent.AddChild(new Cubby(toy));
        return toy;
    }

    [Fact]
    public void SiblingNamesStayUniqueAndPathsFindToys()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        // The slash is the path separator, so the name is stored as "Group-1".
        var group = Add(root, "Group/1");
        var a = Add(group, "Plane");
        // Sibling names are compared ignoring case, so this toy is given a name different from
        // "Plane".
        var b = Add(group, "plane");

        Assert.Equal("Group-1", group.Name);
        Assert.NotEqual(a.Name, b.Name, StringComparer.OrdinalIgnoreCase);
        Assert.Equal("Group-1/Plane", a.GetPath());
        Assert.Same(a, bld.FindToy("Group-1/Plane"));
        Assert.Same(b, root.FindToy($"Group-1/{b.Name}"));
        Assert.Same(bld, a.GetBuilding());
        Assert.Null(bld.FindToy("Group-1/Missing"));

        // Each refused rename returns false and keeps the old name: a slash is rejected here, a
        // sibling's name on the next line.
        Assert.False(bld.RenameToy(a, "bad/name"));
        Assert.False(bld.RenameToy(a, b.Name));
        Assert.True(bld.RenameToy(a, "Datum A"));
        Assert.Same(a, bld.FindToy("Group-1/Datum A"));
    }

    [Fact]
    public void ASharedToyLivesUntilItsLastHolderGoes()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        var folder = Add(root, "Folder");
        var shared = Add(root, "Shared");
        // A second cubby holding the same toy: it is a reference, not the owner, so the toy now
        // has two holders.
        var reference = new Cubby(shared);
        folder.AddChild(reference);

        Assert.Equal(2, shared.WhoHoldsMe.Count);
        Assert.False(reference.AmIFirstHolderOfToy());

        // Removing the reference leaves the toy in place under the root.
        bld.RemoveCubby(reference);
        Assert.Single(shared.WhoHoldsMe);
        Assert.Empty(folder.Children);
        Assert.Same(shared, bld.FindToy("Shared"));

        // Removing the last holder takes the toy out of the building.
        bld.RemoveCubby(shared.GetFirstHolderOfMe());
        Assert.Empty(shared.WhoHoldsMe);
        Assert.Null(bld.FindToy("Shared"));
    }

    [Fact]
    public void DeletionTakesTheSubtreeAndUndoPutsItBackInPlace()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        Add(root, "First");
        var parent = Add(root, "Parent");
        Add(root, "Last");
        var child = Add(parent, "Child");
        var grandChild = Add(child, "GrandChild");
        // A second holder for GrandChild directly under the root, used to check the
        // delete-all-holders setting.
        var elsewhere = new Cubby(grandChild);
        root.AddChild(elsewhere);

        // Deleting the owning holder of a toy takes it from every place that references it.
        var tracker = bld.PrepareToDelete(new DeletionTrackerSettings(), new Thing[] { parent.GetFirstHolderOfMe() });
        Assert.True(tracker.IsAnythingToBeDeleted());
        // Deleted toys are listed deepest first: GrandChild, then Child, then Parent.
        Assert.Equal(new[] { "GrandChild", "Child", "Parent" }, tracker.deletedItems.OfType<DeletedToyInfo>().Select(d => d.removedToy.Name));
        bld.PerformDeletion(tracker);
        Assert.Null(bld.FindToy("Parent"));
        Assert.Equal(new[] { "First", "Last" }, root.GetDirectChildToys().Select(t => t.Name));
        // With the default settings the reference under the root goes too, so GrandChild has no
        // holders left.
        Assert.Empty(grandChild.WhoHoldsMe);

        bld.UndoDeletion(tracker);
        // Undo puts Parent back between First and Last, and the reference at the end of the root's
        // list.
        Assert.Equal(new[] { "First", "Parent", "Last", "GrandChild" }, root.GetDirectChildToys().Select(t => t.Name));
        Assert.Same(grandChild, bld.FindToy("Parent/Child/GrandChild"));
        Assert.Equal(2, grandChild.WhoHoldsMe.Count);
        // The cubby under Child is again the first holder, so undo keeps the order of holders.
        Assert.Same(child, grandChild.GetFirstHolderOfMe().GetParent());

        // Deleting only this instance leaves a toy that is still held elsewhere.
        var instanceOnly = bld.PrepareToDelete(new DeletionTrackerSettings { deleteAllHoldersIfFirstCubbyRemoved = false }, new Thing[] { parent.GetFirstHolderOfMe() });
        Assert.DoesNotContain(instanceOnly.deletedItems.OfType<DeletedToyInfo>(), d => d.removedToy == grandChild);
        bld.PerformDeletion(instanceOnly);
        // With deleteAllHoldersIfFirstCubbyRemoved off, GrandChild stays in the root through its
        // reference.
        Assert.Equal(new[] { "First", "Last", "GrandChild" }, root.GetDirectChildToys().Select(t => t.Name));
        Assert.Same(elsewhere, Assert.Single(grandChild.WhoHoldsMe));
    }

    [Fact]
    public void LockedToysAndComputedOutputsAreBlockedUnlessTheSettingsAllow()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        var locked = Add(root, "Locked");
        locked.Locked = true;
        var sum = new SumToy("Sum");
        root.AddChild(new Cubby(sum));

        var blocked = bld.PrepareToDelete(new DeletionTrackerSettings(), new Thing[] { locked.GetFirstHolderOfMe(), sum.Output.GetFirstHolderOfMe() });
        Assert.False(blocked.IsAnythingToBeDeleted());
        // Blocked results come back in the order the things were passed.
        Assert.Equal(new[] { DeleteQueryResultType.BlockedToyLocked, DeleteQueryResultType.BlockComputableOutput },
            blocked.deletionBlockedResults.Select(r => r.Result));
        // The root's cubby can never be deleted.
        Assert.Equal(DeleteQueryResultType.BlockedNonDeletable, bld.Root.CanBeDeleted());
        // A pending parent delete skips the lock but not the computable output.
        Assert.Equal(DeleteQueryResultType.Allowed, locked.CanBeDeleted(isParentDeletePending: true));
        Assert.Equal(DeleteQueryResultType.BlockComputableOutput, sum.Output.CanBeDeleted(isParentDeletePending: true));

        // The toy itself is passed here rather than its holder, and the force setting overrides
        // the lock.
        var forced = bld.PrepareToDelete(new DeletionTrackerSettings { forceDeletionOfLockedToys = true }, new Thing[] { locked });
        bld.PerformDeletion(forced);
        Assert.Null(bld.FindToy("Locked"));
    }

    [Fact]
    public void MovingCubbiesCanBeUndoneAndRefusesToNestAnAncestor()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        var a = Add(root, "A");
        var b = Add(root, "B");
        var item = Add(a, "Item");

        var move = new MoveCubbiesTracker(bld, new List<Cubby> { item.GetFirstHolderOfMe() }, b);
        // Moves Item's cubby from A to B; Success reports the outcome.
        move.MoveCubbies();
        Assert.True(move.Success);
        Assert.Same(item, bld.FindToy("B/Item"));
        Assert.Empty(a.Children);

        move.UndoMoveCubbies();
        Assert.Same(item, bld.FindToy("A/Item"));

        var intoChild = new MoveCubbiesTracker(bld, new List<Cubby> { a.GetFirstHolderOfMe() }, item);
        // A into its own descendant Item is refused: the error is stored in Exception and not
        // thrown, and Success is false.
        intoChild.MoveCubbies();
        Assert.False(intoChild.Success);
        Assert.IsType<AncestorMovedToDescendent>(intoChild.Exception);
    }

    [Fact]
    public void ASweepComputesDirtyComputablesInDependencyOrder()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        var x = new ValueToy("X", 2);
        var y = new ValueToy("Y", 3);
        root.AddChild(new Cubby(x));
        root.AddChild(new Cubby(y));
        var first = new SumToy("First");
        var second = new SumToy("Second");
        // Second is added before First, so the sweep has to order by dependency rather than by
        // position in the tree.
        root.AddChild(new Cubby(second));
        root.AddChild(new Cubby(first));
        first.AddInput(x);
        first.AddInput(y);
        second.AddInput(first.Output);
        second.AddInput(x);

        // x and y are marked dirty by hand: First = 2 + 3 = 5, then Second = 5 + 2 = 7.
        bld.ComputeEngine.MarkDirty(new Thing[] { x, y });
        Assert.True(bld.ComputeEngine.IsBuildingDirty);
        bld.ComputeEngine.DemandSweep();

        Assert.Equal(5, first.Output.Value);
        Assert.Equal(7, second.Output.Value);
        Assert.False(first.Dirty || second.Dirty);
        Assert.False(bld.ComputeEngine.IsBuildingDirty);

        y.Value = 10;
        // Only y is marked, yet both sums update: First = 2 + 10 = 12 and Second = 12 + 2 = 14.
        bld.ComputeEngine.MarkDirty(y);
        bld.ComputeEngine.DemandSweep();
        Assert.Equal(14, second.Output.Value);
        // x feeds both sums, and the test expects First, its first consumer.
        Assert.Same(first, x.GetFirstComputableForWhichIAmAnInput());

        // Once Second is frozen it keeps 14 while First drops to 2 + 0 = 2.
        bld.ComputeEngine.SetFrozen(second, true);
        y.Value = 0;
        bld.ComputeEngine.MarkDirty(y);
        bld.ComputeEngine.DemandSweep();
        Assert.Equal(2, first.Output.Value);
        Assert.Equal(14, second.Output.Value);
    }

    [Fact]
    public void ACircularDependencyIsReportedAndNotComputed()
    {
        using var bld = new TestBuilding();
        var root = bld.Root.GetToy();
        var a = new SumToy("A");
        var b = new SumToy("B");
        root.AddChild(new Cubby(a));
        root.AddChild(new Cubby(b));
        // Each sum takes the other's output, which forms a cycle.
        a.AddInput(b.Output);
        b.AddInput(a.Output);

        bld.ComputeEngine.MarkDirty(a);
        bld.ComputeEngine.DemandSweep();

        Assert.Equal(0, a.ComputeCount + b.ComputeCount);
        Assert.Equal("ThisComputableIsCircular", a.InvalidComputationReason);
        Assert.Equal("ThisComputableIsCircular", b.InvalidComputationReason);
    }
}
