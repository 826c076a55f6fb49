/*
 * Wraps data-model cubbies in tree-node view models and keeps each node's children in step with
 * its toy's child order. The static Factory reuses an existing node from the facade's view-model
 * manager or builds one. Initialize finds or recursively creates the parent node, attaches a
 * ToyViewModel and slots the node into the parent by index. Each node holds two views of its
 * children: _orderedSet, an array positioned by index that may hold null gaps, and Children, an
 * observable collection rebuilt from that array only when it has no gaps. EnforceHierarchy and the
 * validate methods repair or remove nodes whose placement breaks the type rules, and Serialize
 * writes state in the exact order the reading constructor reads it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Injection;
using UI.BusinessLogic.Commands.UserActions;

namespace UI.BusinessLogic;

/// <summary>
/// The reading constructor tests schema versions up to 3, so each new field or removal handled
/// there is gated by this attribute's number.
/// </summary>
[Blur("CubbyViewModel", 3)]
public class CubbyViewModel : ICubbyViewModel
{
  private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CubbyViewModel");

  //These are Toy Types that refuse to allow any of their Cubbes to be included in the cubbyView tree as children.
  private static readonly List<Type> _parentTypesThatHideChildren = new List<Type>{
     typeof(ReportItemToy),
     typeof(GDTCheckToy),
     typeof(DrawingToy),
     typeof(ReportToy),
     typeof(CalloutToy),
     typeof(ReportSectionToy),
     typeof(PlayToy),
     typeof(MeshToy)
  };

  /// <summary>
  /// A parent type hides only children assignable to the listed types. For example, a
  /// GeometryConstruction parent hides GdtNode and FrameToy children but shows any other child.
  /// </summary>
  private static readonly Dictionary<Type, List<Type>> _parentTypesThatHideOnly = new Dictionary<Type, List<Type>>{
      { typeof(Alignment), new List<Type> { typeof(Instrument) } },
      { typeof(DriftCheck), new List<Type> { typeof(Instrument) } },
      { typeof(AutoMeasurePoints), new List<Type> { typeof(Instrument) } },
      { typeof(ComparisonToy), new List<Type> { typeof(FrameToy) } },
      { typeof(GeometryConstruction), new List<Type> { typeof(GdtNode), typeof(FrameToy) } },
      { typeof(PatternToy), new List<Type> { typeof(GdtNode) } }
    };

  /// <summary>
  /// Set by SetFlags from the cubby's ChildTag. It stays null for other tags and for InputBucket
  /// toys.
  /// </summary>
  public enum CubbyRole { Nominal, Actual }

  /// <summary>
  /// Packs three booleans into one byte so that Serialize can write them with a single value.
  /// </summary>
  [Flags]
  private enum Flags : byte { IsIncludedInTree = 1 << 0, IsExpandable = 1 << 1, IsReference = 1 << 2 }

  public event PropertyChangedEventHandler PropertyChanged;
  public virtual void RaisePropertyChanged([CallerMemberName] string name = null)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
  }

  /// <summary>
  /// New nodes start included in the tree and expandable. The IsReference flag starts clear.
  /// </summary>
  private Flags _flags = Flags.IsIncludedInTree | Flags.IsExpandable;
  /// <summary>
  /// Compares exact types rather than subclasses for the first two checks. CloudWithInputs is
  /// tested before the PhysicalToy check, so that exact type is never refused, whatever its base
  /// class.
  /// </summary>
  private static bool DoesParentRefuseChildren(Type type)
  {
    if (type == typeof(ObservationXyz) || type == typeof(ScanPassToy))
    {
      return true;
    }
    if (type == typeof(CloudWithInputs))
    {
      return false;
    }
    if (typeof(PhysicalToy).IsAssignableFrom(type))
    {
      return true;
    }
    return false;
  }

  private static bool ShouldWrapTypeCheck(Type parent)
  {
    return !DoesParentRefuseChildren(parent);
  }

  /// <summary>
  /// Hidden wins as soon as the parent matches the hide-all list. Otherwise, the first dictionary
  /// key the parent is assignable to decides alone.
  /// </summary>
  private static bool ShouldBeVisibleTypeCheck(Type parent, Type child)
  {
    if (_parentTypesThatHideChildren.Any(type => type.IsAssignableFrom(parent)))
    {
      return false;
    }
    foreach (var pair in _parentTypesThatHideOnly)
    {
      if (pair.Key.IsAssignableFrom(parent))
      {
        if (pair.Value.Any(type => type.IsAssignableFrom(child)))
        {
          return false;
        }
        // Stops at the first matching key even when the child passes, so later keys that the
        // parent also matches are never consulted.
        break;
      }
    }

    return true;
  }

  /// <summary>
  /// Repairs one node and returns a message describing what it did. The message is null when
  /// ValidateStructureForPossibleNulls finds nothing wrong.
  /// </summary>
  public static string EnforceHierarchy(ICubbyViewModel icvm, IManageThingViewModels manageThingViewModels)
  {
    // Anything that is not this concrete class is reported and left untouched.
    if (!(icvm as CubbyViewModel is { } cvm))
    {
      return $"{icvm} is not a CubbyViewModel - will not be processed - but why is it here?";
    }

    // The root has no parent to check against, so only its child array is repaired.
    if (cvm.Cubby is RootCubby)
    {
      return cvm.ValidateStructureForPossibleNulls(manageThingViewModels);
    }

    var badKids = new List<ICubbyViewModel>();
    // The foreach holds the array it started with, so RemoveChild replacing _orderedSet does not
    // disturb this loop.
    foreach (var kid in cvm._orderedSet)
    {
      if (kid == null)
      {
        logger.Debug("Null child found in ordered set. Removing it. You should not see this in a file saved after 1 Nov 24.");
        cvm.RemoveChild(null);
        continue;
      }

      // A child whose toy has no view model in the manager is collected and removed in a single
      // RemoveChildren pass after the loop.
      if (manageThingViewModels.ViewModelForToy(kid.GetToy()) == null)
      {
        logger.Debug(
          "Null toyViewModel found in ordered set. removing it. You should not see this in a file saved after 1 Nov 24.");
        badKids.Add(kid);
      }
    }

    cvm.RemoveChildren(badKids);

    // A toy that should not be wrapped at all is dropped from the manager and detached from its
    // parent.
    if (!ToyViewModelFactory.ShouldWrapToy(cvm.GetToy()))
    {
      manageThingViewModels.RemoveCubbyViewModels(cvm.Yield());
      cvm.TreeNodeParent?.RemoveChild(cvm);

      return
        $"{cvm.GetToy()} (Type: {cvm.GetToy()?.GetType()}) should not be included in the ViewModel collections.  Removed";
    }

    // An orphan node is re-attached only if its cubby parent is not a plain Cubby, the parent type
    // accepts children and the parent's first-holder node exists. Otherwise it is dropped from the
    // manager.
    if (cvm.TreeNodeParent == null)
    {
      var parent = cvm.Cubby.Parent;
      var parentToy = parent.GetToy();
      var parentFirstHolder = parentToy.GetFirstHolderOfMe();
      var parentsVM = manageThingViewModels.ViewModelForCubby(parentFirstHolder);

      // Uses IndexInParent so the node lands in the slot matching its cubby's position under the
      // parent.
      if (parent is not GARSALIA.Data.Framework.Cubby && ShouldWrapTypeCheck(parentToy.GetType()) && parentsVM != null)
      {
        parentsVM.InsertCubbyVmInProperIndex(cvm.Cubby.IndexInParent(), cvm);
        return
          $"{cvm.GetToy()} had no TreeNodeParent, but ParentVm ({parentsVM.GetToy()} was located.  Added";
      }

      manageThingViewModels.RemoveCubbyViewModels(cvm.Yield());
      if (parentsVM == null)
      {
        return $"{cvm.GetToy()} has no TreeNodeParent, and Parent was not wrapped. Removed";
      }

      return
        $"{cvm.GetToy()} (Parent Type: {parentToy.GetType()} - Own Type: {cvm.GetToy().GetToy()}) was not assigned to Parent, should not have been wrapped, but include in Facade Lookup.  Removed";
    }

    // From here on the node has a parent, and its type together with the child's type decides
    // whether the node stays and whether it is shown.
    var pType = cvm.TreeNodeParent.GetToy().GetType();
    var cType = cvm.GetToy().GetType();
    if (!ShouldWrapTypeCheck(pType))
    {
      manageThingViewModels.RemoveCubbyViewModels(cvm.Yield());
      icvm.TreeNodeParent.RemoveChild(icvm);
      return
      $"{cvm.GetToy()}  (Parent Type: {pType} - Own Type: {cType}) was wrapped and added, but should not have been.  Removed";
    }

    // Refreshes the role and expandability before visibility is recomputed against the current
    // parent.
    cvm.SetFlags(cvm.Cubby, cvm.GetToy());
    cvm.IsIncludedInTree = ShouldBeVisibleTypeCheck(pType, cType);

    return cvm.ValidateStructureForPossibleNulls(manageThingViewModels);
  }

  /// <summary>
  /// Returns false for a null cubby, an unwrappable toy, a plain Cubby parent, or a parent type
  /// that refuses children. It also returns false for a CAD toy held as the primary observation of
  /// a physical toy.
  /// </summary>
  public static bool ShouldWrapCubby(Cubby cubby, Toy cubbiesToy)
  {
    if (cubby is null)
    {
      logger.Error($"~~~~~~Attempted to create a CubbyVM with a null Cubby!~~~~~~");
      return false;
    }

    if (!ToyViewModelFactory.ShouldWrapToy(cubbiesToy))
    {
      return false;
    }

    var parent = cubby.GetParent();

    if (parent is Cubby)
    {
      return false;
    }

    // A cubby with no parent skips the parent-type test.
    var parentType = parent?.GetToy().GetType();
    if (parentType != null && !ShouldWrapTypeCheck(parentType))
    {
      return false;
    }

    if (cubby.ChildTag == PrescribedChild.PrimaryObservation && cubbiesToy is CADToy && parent.GetToy() is PhysicalToy)
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Returns an existing node when the manager already has one, refreshing only IsReference.
  /// Returns null when the cubby is not wrapped or Initialize fails, and only a node that
  /// initialized successfully is registered with the manager.
  /// </summary>
  public static ICubbyViewModel Factory(Cubby cubby, Toy cubbiesToy, IFacade facade, bool isCubbyFirstHolder, int index, ICubbyViewModel parentCubbyVm = null)
  {
    //since this is the static Factory function - it can't use the activeFacade - we need to give it the one IFacade that invoked it
    var found = facade.ViewModelManager.FindActiveOrInactiveCubbyViewModel(cubby);
    if (found != null)
    {
      found.IsReference = !isCubbyFirstHolder;
      return found;
    }

    // Even when the cubby gets no tree node, its toy still gets a ToyViewModel, provided it should
    // be wrapped and none exists yet.
    if (!ShouldWrapCubby(cubby, cubbiesToy))
    {
      if (facade.ViewModelManager.FindActiveOrInactiveToyViewModel(cubbiesToy) == null && ToyViewModelFactory.ShouldWrapToy(cubbiesToy))
      {
        ToyViewModelFactory.WrapToy(cubbiesToy, facade);
      }
      return null;
    }

    var cubbyParentThing = cubby.Parent;
    var created = new CubbyViewModel(facade, cubby);

    // Initialize may recursively call Factory for the parent cubby, so building one deep node can
    // create its whole missing ancestor chain.
    var initialized = created.Initialize(cubbiesToy, cubbyParentThing as Toy, isCubbyFirstHolder, index, facade, parentCubbyVm);
    if (initialized) { facade.ViewModelManager.OnCubbyViewModelCreated(created); }

    if (!initialized)
    {
      return null;
    }
    return created;
  }

  /// <summary>
  /// The root is wrapped as first holder at index 0. Having no parent toy, it takes the else branch
  /// of Initialize.
  /// </summary>
  public static ICubbyViewModel WrapRootCubby(Building bldg, IFacade facade)
  {
    var cubby = (Cubby)bldg.Root;
    var toy = cubby.Data;

    return Factory(cubby, toy, facade, true, 0);
  }

  /// <summary>
  /// Walks the toy's children depth-first, wrapping each child cubby that has no node yet. It then
  /// descends only into toys that ended up with a node.
  /// </summary>
  public static void WrapToysChildren(IFacade facade, Toy cubbiesToy, RecursionSafety circularSafety = null)
  {
    // Toys are pushed before descending and popped after, and the walk returns early when the
    // safety object reports this toy. This keeps a cycle of toys from recursing without end.
    circularSafety ??= new RecursionSafety();
    if (circularSafety.HaveBeenHereBefore(cubbiesToy))
    {
      return;
    }
    circularSafety.Push(cubbiesToy);
    // Snapshots the children into a list before Factory runs, because Factory may insert nodes
    // while the loop is still walking.
    var childCubbies = cubbiesToy.GetChildren().ToList();
    var newToys = new HashSet<Toy>();
    foreach (var childCubby in childCubbies)
    {
      var kidsToy = childCubby.GetToy();
      var idx = childCubby.IndexInParent();
      var vm = facade.ViewModelManager.FindActiveOrInactiveCubbyViewModel(childCubby);
      if (vm == null)
      {
        vm = Factory(childCubby, kidsToy, facade, childCubby.AmIFirstHolderOfToy(), idx);
      }

      if (vm != null)
      {
        newToys.Add(kidsToy);
      }
    }
    foreach (var toy in newToys)
    { 
      WrapToysChildren(facade, toy, circularSafety);
    }
    // Pop must pair with the Push above on every path that gets past the early return.
    circularSafety.Pop();
  }

  /// <summary>
  /// Starts with an empty array rather than null, because every child method reads
  /// _orderedSet.Length.
  /// </summary>
  protected CubbyViewModel()
  {
    _orderedSet = new ICubbyViewModel[] { };
    _children = new SafeObservableCollection<ICubbyViewModel> { NeverOnUiThread = false };
  }

  #region Serialization
  /// <summary>
  /// The write order must match the reading constructor field for field. Changing either side
  /// without the other misreads every later field.
  /// </summary>
  public void Serialize(BlurSerializer s)
  {
    s.Write(_isExpanded);

    s.WriteObjects(_orderedSet);

    s.Write(treeNodeParent);
    s.Write(Cubby);
    s.Write(_toyViewModel);

    s.Write(_flags);
    s.Write(RoleDescriptor);
  }

  /// <summary>
  /// Reads fields in the order Serialize writes them, and the schema checks adapt older saved
  /// layouts.
  /// </summary>
  protected CubbyViewModel(BlurSerializer s)
  {
    var schema = s.GetSavedSchema<CubbyViewModel>(this);

    _isExpanded = s.ReadBool();

    _orderedSet = s.ReadObjectArray<ICubbyViewModel>();
    if (_orderedSet == null)
    {
      _orderedSet = new ICubbyViewModel[] { };
    }

    _children = new SafeObservableCollection<ICubbyViewModel>(_orderedSet) { NeverOnUiThread = false };

    var working = new List<ICubbyViewModel>(_orderedSet);
    // Saves made before schema 3 may hold GDTCheckToy children, which are now never shown. They
    // are stripped from _orderedSet, walking backwards so RemoveAt does not skip entries.
    if (schema < 3)
    {
      for (var i = working.Count - 1; i >= 0; i--)
      {
        if (working[i]?.ToyViewModel is GDTCheckToyViewModel)
        {
          working.RemoveAt(i);
        }
      }
      _orderedSet = working.ToArray();
    }

    // Saves without a written parent link rebuild it by pointing each non-null child back at this
    // node.
    if (s.GetSavedSchema("TreeNode") == 0)
    {
      _children.Where(c => c != null).ForEach(c => ((CubbyViewModel)c).treeNodeParent = this);
    }
    else
    {
      treeNodeParent = (ICubbyViewModel)s.ReadObject();
    }
    Cubby = (Cubby)s.ReadObject();
    _toyViewModel = (IToyViewModel)s.ReadObject();

    _flags = s.Read<Flags>();
    // Saves made before schema 2 lack the reference flag, so it is derived from whether the cubby
    // is the toy's first holder.
    if (schema < 2)
    {
      IsReference = !Cubby.AmIFirstHolderOfToy();
    }

    // Saves made before schema 1 carry an extra boolean here. It must still be read so that
    // RoleDescriptor comes from the right position.
    if (schema < 1)
    {
      s.ReadBool(); //just dump it.
    }

    RoleDescriptor = s.ReadNullable<CubbyRole>();
  }

  /// <summary>
  /// Runs after loading to re-link the node using the cubby's current parent and index. No parent
  /// node is passed in, so Initialize looks it up or creates it.
  /// </summary>
  public void OnRestored()
  {
    Initialize(Cubby.GetToy(), Cubby.GetParent() as Toy, Cubby.AmIFirstHolderOfToy(), Cubby.IndexInParent(), Facade);
  }
  #endregion

  #region Construction and Initialization

  #region Construction

  /// <summary>
  /// The cubby whose Toy we will represent
  /// </summary>
  public CubbyViewModel(IFacade facade, Cubby cubby)
    : this()
  {
    Facade = facade;
    Cubby = cubby;
  }

  /// <summary>
  /// A copy-constructor of a CubbyViewModel.
  /// Does not copy any children or ToyViewModel.
  /// </summary>
  public CubbyViewModel(ICubbyViewModel source)
    : this()
  {
    Facade = source.Facade;
    Cubby = source.Cubby;

    _flags = ((CubbyViewModel)source)._flags;
  }

  /// <summary>
  /// Called as part of Factory.
  /// </summary>
  private bool Initialize(Toy cubbiesToy, Toy cubbyParentToy, bool isCubbyFirstHolder, int index, IFacade facade, ICubbyViewModel parentCubbyVm = null)
  {
    // Flags depend only on the cubby and toy, so they are set before any lookup that can fail.
    SetFlags(Cubby, cubbiesToy);

    // The root case has no parent toy and always succeeds by wrapping its toy directly.
    if (cubbyParentToy != null)
    {
      if (parentCubbyVm == null)
      {
        var parentCubby = cubbyParentToy.GetFirstHolderOfMe();
        if (parentCubby != null)
        {
          parentCubbyVm = facade.ViewModelManager.FindActiveOrInactiveCubbyViewModel(parentCubby) ??
                          Factory(parentCubby, parentCubby.GetToy(), facade, isCubbyFirstHolder, parentCubby.IndexInParent());
        }
      }

      // Without a parent node the node cannot be placed, so it is hidden and Factory returns null
      // for it.
      if (parentCubbyVm == null)
      {
        IsIncludedInTree = false;
        return false;
      }
      // A toy that already has a view model is shared, and this node is marked a reference when
      // its cubby is not the toy's first holder.
      var itvm = facade.ViewModelManager.FindActiveOrInactiveToyViewModel(cubbiesToy);
      if (itvm != null)
      {
        ToyViewModel = itvm;
        IsReference = !isCubbyFirstHolder;
      }
      else
      {
        ToyViewModel = ToyViewModelFactory.WrapToy(cubbiesToy, facade);
      }

      parentCubbyVm.InsertCubbyVmInProperIndex(index, this);
    }
    else
    {
      ToyViewModel = ToyViewModelFactory.WrapToy(cubbiesToy, facade);
    }
    return true;
  }

  /// <summary>
  /// Types that hide all children, or that refuse children, make the node non-expandable. Every
  /// other type makes it expandable.
  /// </summary>
  private void SetFlags(Cubby cubby, Toy cubbiesToy)
  {
    switch (cubby.ChildTag)
    {
      case PrescribedChild.DynamicDesignDataManager:
        if (cubbiesToy is not InputBucket)
        {
          RoleDescriptor = CubbyRole.Nominal;
        }
        break;
      case PrescribedChild.ActualObservation:
        if (cubbiesToy is not InputBucket)
        {
          RoleDescriptor = CubbyRole.Actual;
        }
        break;
    }

    var cubbyToyType = cubbiesToy.GetType();

    if (_parentTypesThatHideChildren.Any(type => type.IsAssignableFrom(cubbyToyType)) || DoesParentRefuseChildren(cubbyToyType))
    {
      _flags &= ~Flags.IsExpandable;
    }
    else
    {
      _flags |= Flags.IsExpandable;
    }
    RaisePropertyChanged(nameof(IsExpandable));
  }
  #endregion

  #endregion

  #region Properties

  public bool IsExpandable => _flags.HasFlag(Flags.IsExpandable);

  /// <summary>
  /// Raises the change event only when the stored bit actually flips. XOR toggles it because the
  /// value is known to differ.
  /// </summary>
  public bool IsIncludedInTree
  {
    get => _flags.HasFlag(Flags.IsIncludedInTree); private set
    {
      if (value == _flags.HasFlag(Flags.IsIncludedInTree))
      {
        return;
      }
      _flags ^= Flags.IsIncludedInTree;
      RaisePropertyChanged();
    }
  }

  #region Emitting Properties

  public IFacade Facade { get; set; }

  public CubbyRole? RoleDescriptor { get; private set; }

  #region Primary members

  /// <summary>
  /// This is the actual Cubby that we are a wrapper for
  /// </summary>
  public Cubby Cubby { get; protected set; }

  /// <summary>
  /// The TVM that represents the Toy that is inside of our Cubby. Not all instances of <see cref="CubbyViewModel"/> correspond to unique instances of <see cref="ToyViewModel"/>. 
  /// </summary>

  [Refreshable]
  public IToyViewModel ToyViewModel
  {
    get => _toyViewModel;
    set
    {
      // The first assignment, with no prior value, skips the visibility check, because the node
      // may not have a TreeNodeParent yet.
      if (_toyViewModel == value) return;
      var PriorToy = _toyViewModel;
      _toyViewModel = value;
      if (PriorToy != null)
      {
        IsIncludedInTree = ShouldBeVisibleTypeCheck(TreeNodeParent.GetToy().GetType(), value.GetToy().GetType());
      }

      // Expandability and role follow the new toy, and IsReference listeners are told too, since a
      // shared view model changes what the node represents.
      SetFlags(Cubby, ToyViewModel.GetToy());
      RaisePropertyChanged();
      RaisePropertyChanged(nameof(IsReference));
    }
  }

  public bool IsReference
  {
    get => _flags.HasFlag(Flags.IsReference); set
    {
      if (value == _flags.HasFlag(Flags.IsReference)) return;
      _flags ^= Flags.IsReference;
      RaisePropertyChanged();
    }
  }

  /// <summary>
  /// Only references have a master path: the path to the cubby that first holds the toy. A first
  /// holder returns null.
  /// </summary>
  public string MasterPathToRoot => IsReference ? ToyViewModel.GetToy().GetFirstHolderOfMe()?.GetPath(true) : null;

  public bool IsExpanded
  {
    get => _isExpanded;
    set
    {
      if (_isExpanded == value) return;
      _isExpanded = value;
      RaisePropertyChanged();
    }
  }

  /// <summary>
  /// Unlike IsExpanded, this raises the change event even when the value is unchanged.
  /// </summary>
  public bool InCut
  {
    get => _inCut;
    set
    {
      _inCut = value;
      RaisePropertyChanged();
    }
  }

  /// <summary>
  /// These three query the selection manager each time they are read, so nothing is cached here.
  /// </summary>
  public bool IsSelected => Facade.SelectionManager.IsSelected(this);
  public bool IsSelectedAncestor => Facade.SelectionManager.IsSelectedAncestor(this);

  public bool IsContext => Facade.SelectionManager.Context?.Equals(this) ?? false;

  #endregion

  #region Tree Linkage

  public ICubbyViewModel TreeNodeParent => treeNodeParent;

  /// <summary>
  /// Sets the link without touching either node's child array. Callers must keep both sides
  /// consistent themselves.
  /// </summary>
  public void SetParent(ICubbyViewModel par)
  { treeNodeParent = par; }
  /// <summary>
  /// Copies Children back into the array, which is the reverse direction of
  /// SyncChildrenToOrderedSet.
  /// </summary>
  public void RebuildOrderedSet()
  {
    _orderedSet = Children.ToArray();
  }

  public IList<ICubbyViewModel> Children
  {
    get { return _children; }
    private set
    {
      // Reuses the value when it is already a safe collection. Otherwise, it copies the value into
      // a new one.
      _children = value as SafeObservableCollection<ICubbyViewModel> ?? new SafeObservableCollection<ICubbyViewModel>(value) { NeverOnUiThread = false };
      RaisePropertyChanged();
    }
  }

  #region Dealing with _orderedSet

  /// <summary>
  /// While any gap remains, Children keeps its previous contents. It is replaced only once every
  /// slot is filled.
  /// </summary>
  private void SyncChildrenToOrderedSet()
  {
    foreach (var ic in _orderedSet)
    {
      if (ic == null)
      {
        return;
      }
    }

    Children = new SafeObservableCollection<ICubbyViewModel>(_orderedSet) { NeverOnUiThread = false };
  }

  #endregion

  /// <summary>
  /// Checks the toy's real child cubbies, tries to refill one null slot from the manager, then
  /// drops remaining gaps. It returns the accumulated message, or null if no gaps were found.
  /// </summary>
  private string ValidateStructureForPossibleNulls(IManageThingViewModels manageThingViewModels)
  {
    var casted = this.GetToy().Children;
    if (casted == null)
    {
      return $"{this.GetToy()} has a NULL Children collection in the building!";
    }

    string badError = null;
    
    if (_orderedSet.Any(kid => kid == null))
    {
      badError =
        $"{this.GetToy()} contains NULL CHILDREN in CubbyVm.Children.  Correcting data structure...";

      // Cubbies without toys explain the gaps, so no refill is attempted in that case.
      if (casted.Any(c => c.GetToy() == null))
      {
        badError +=
          $"{Environment.NewLine}{this.GetToy()} also contains CUBBY(S) WITH NO TOYS in the building; this is the root cause.";
      }
      else if (casted.Count == _orderedSet.Length)
      {
        // Refilling by position is trusted only when the array and the toy's children have the
        // same length, so slot i corresponds to cubby i.
        for (var i = 0; i < _orderedSet.Length; i++)
        {
          if (_orderedSet[i] == null)
          {
            var cubby = casted[i];
            if (cubby != null)
            {
              var pvm = manageThingViewModels.ViewModelForCubby(cubby);
              if (ReferenceEquals(pvm?.TreeNodeParent, this))
              {
                _orderedSet[i] = pvm;
                badError +=
                  $"{Environment.NewLine}Missing Child {pvm} was discovered in Facade lookup with properly assigned TreeNodeParent.";
                // At most one slot is refilled per call. Any other nulls are removed below.
                break;
              }
            }
          }
        }
      }

      // Removing gaps lets the sync below rebuild Children, which it skips while nulls remain.
      _orderedSet = _orderedSet.Where(k => k != null).ToArray();
      SyncChildrenToOrderedSet();
    }
    return badError;
  }
  /// <summary>
  /// This is an internal function to the class - and does not try to wrap anything.
  /// The ordered set lines up exactly with the targeted toy's children.
  /// </summary>
  private void ValidateStructure()
  {
    // For example, with toy children [c0, c1, c2] and array [vm(c2), vm(c0)], the result is
    // [vm(c0), null, vm(c2)]. Nodes whose cubby is no longer a child are dropped.
    var casted = this.GetToy().Children;
    if (casted == null)
    {
      return;
    }
    var newSet = new ICubbyViewModel[casted.Count];
    foreach (var kid in _orderedSet)
    {
      if (kid == null)
      {
        continue;
      }
      var casIdx = casted.IndexOf(kid.Cubby);
      if (casIdx < 0)
      {
        continue;
      }
      newSet[casIdx] = kid;

    }
    _orderedSet = newSet;
  }

  /// <summary>
  /// Grows the array when idx lies beyond its end, leaving null gaps that are filled later.
  /// Otherwise, it makes room when the slot is taken. The child's parent link is set after the
  /// write.
  /// </summary>
  private void SetChild(int idx, ICubbyViewModel child, bool autoGrowToAccomodate = true)
  {
    if (_orderedSet.Length <= idx)
    {
      var newSize = idx + 1;
      var newSet = new ICubbyViewModel[newSize];
      for (var i = 0; i < _orderedSet.Length; i++)
      {
        newSet[i] = _orderedSet[i];
      }
      _orderedSet = newSet;
    }
    else
    {
      // An occupied slot is first realigned to the toy's real child order, which may free it or
      // change the array's length.
      if (_orderedSet[idx] != null)
      {
        //this means that we had to add earlier and caused us to shrink. Expand this before writing.
        ValidateStructure();
        if (_orderedSet.Length <= idx)
        {
          var newSize = idx + 1;
          var newSet = new ICubbyViewModel[newSize];
          for (var i = 0; i < _orderedSet.Length; i++)
          {
            newSet[i] = _orderedSet[i];
          }
          _orderedSet = newSet;
        }
        if (_orderedSet[idx] != null)
        {

          // For example, [A, B, null, C] with idx 1 becomes [A, B, B, C] after the shift, then [A,
          // child, B, C] after the write.
          var anyNullAfterChildIndex = false;
          for (var i = idx + 1; i < _orderedSet.Length; i++)
          {
            if (_orderedSet[i] == null)
            {
              anyNullAfterChildIndex = true;
              break;
            }
          }
          if (anyNullAfterChildIndex)
          {
            // This walks from the nearest null after idx toward idx and copies each slot's left
            // neighbour into it. The shift fills that gap, so slot idx is free for the write below.
            var nullIdx = Array.IndexOf(_orderedSet, null, idx + 1);
            for (var i = nullIdx; i > idx; i--)
            {
              _orderedSet[i] = _orderedSet[i - 1];
            }
          }
          else if (autoGrowToAccomodate)
          {
            // With no gap after idx, a copy one slot longer is made with idx left empty. For
            // example, [A, B, C] at idx 1 becomes [A, null, B, C]. When auto-grow is off, the slot
            // is simply overwritten.
            var newSet = new ICubbyViewModel[_orderedSet.Length + 1];
            var j = 0;
            for (var i = 0; i < newSet.Length; i++)
            {
              if (i == idx)
              {
                continue;
              }
              newSet[i] = _orderedSet[j];
              j++;
            }
            _orderedSet = newSet;
          }
        }
      }
    }

    // The sync rebuilds Children only if no gaps remain anywhere in the array.
    _orderedSet[idx] = child;
    SyncChildrenToOrderedSet();
    ((CubbyViewModel)child).treeNodeParent = this;
  }

  /// <summary>
  /// A child under a hidden parent, or one whose type the parent hides, is itself hidden, but it is
  /// still stored in its slot.
  /// </summary>
  public void InsertCubbyVmInProperIndex(int desiredMasterIndex, ICubbyViewModel childVm)
  {
    if (!IsIncludedInTree || !ShouldBeVisibleTypeCheck(this.GetToy().GetType(), childVm.GetToy().GetType()))
    {
      ((CubbyViewModel)childVm).IsIncludedInTree = false;
    }

    SetChild(desiredMasterIndex, childVm);
  }

  /// <summary>
  /// An index past the end is handled by SetChild, which grows the array instead of shifting
  /// entries.
  /// </summary>
  public void MoveChild(ICubbyViewModel child, int newIdx)
  {
    if (newIdx >= _orderedSet.Length)
    {
      SetChild(newIdx, child);
      return;
    }
    var existingIdx = 0;
    for (var i = 0; i < _orderedSet.Length; i++)
    {
      if (_orderedSet[i] == child)
      {
        if (newIdx == i)
        {
          return;
        }
        existingIdx = i;
        break;
      }
    }
    // Moving forward shifts the entries in between one slot left. For example, moving A from 0 to
    // 2 in [A, B, C, D] gives [B, C, A, D]. Moving backward shifts them right.
    if (existingIdx < newIdx)
    {

      for (var i = existingIdx; i < newIdx; i++)
      {
        _orderedSet[i] = _orderedSet[i + 1];
      }
    }
    else
    {
      for (var i = existingIdx; i > newIdx; i--)
      {
        _orderedSet[i] = _orderedSet[i - 1];
      }
    }
    _orderedSet[newIdx] = child;
    SyncChildrenToOrderedSet();
  }

  /// <summary>
  /// Appends to the existing Children collection instead of rebuilding it, so listeners see a
  /// single add.
  /// </summary>
  public void AddChild(ICubbyViewModel child)
  {
    var newSet = new ICubbyViewModel[_orderedSet.Length + 1];
    for (var i = 0; i < _orderedSet.Length; i++)
    {
      newSet[i] = _orderedSet[i];
    }
    _orderedSet = newSet;
    _orderedSet[_orderedSet.Length - 1] = child;
    ((CubbyViewModel)child).treeNodeParent = this;
    Children.Add(child);
  }

  /// <summary>
  /// Unlike AddChild, this replaces the whole Children collection once after appending every item.
  /// </summary>
  public void AddChildren(IReadOnlyList<ICubbyViewModel> children)
  {
    if (!children.Any())
    {
      return;
    }
    var idx = _orderedSet.Length;
    var newSet = new ICubbyViewModel[_orderedSet.Length + children.Count];
    for (var i = 0; i < _orderedSet.Length; i++)
    {
      newSet[i] = _orderedSet[i];
    }
    _orderedSet = newSet;
    foreach (var newChild in children)
    {
      _orderedSet[idx] = newChild;
      ((CubbyViewModel)newChild).treeNodeParent = this;
      idx++;
    }
    Children = new SafeObservableCollection<ICubbyViewModel>(_orderedSet) { NeverOnUiThread = false };
  }

  /// <summary>
  /// Removes every entry reference-equal to the child, including null. If the child is absent, the
  /// copy would overflow, so the method returns with nothing changed.
  /// </summary>
  public void RemoveChild(ICubbyViewModel child)
  {
    if (_orderedSet.Length == 0)
    {
      return;
    }
    var newSet = new ICubbyViewModel[_orderedSet.Length - 1];
    var newIdx = 0;
    for (var i = 0; i < _orderedSet.Length; i++)
    {
      if (!ReferenceEquals(_orderedSet[i], child))
      {
        if (newIdx >= newSet.Length)
        {
          return;
        }
        newSet[newIdx] = _orderedSet[i];
        newIdx++;
      }
    }
    _orderedSet = newSet;
    Children = new SafeObservableCollection<ICubbyViewModel>(_orderedSet) { NeverOnUiThread = false };
  }

  /// <summary>
  /// More efficient than invoking RemoveChild successively, 
  /// because it will re-make _orderedSet once instead of repeatedly
  /// </summary>
  /// <param name="children">The children to remove.</param>
  public void RemoveChildren(IReadOnlyCollection<ICubbyViewModel> children)
  {
    // An empty array or an empty request leaves everything untouched.
    if (_orderedSet.Length == 0 || children.Count == 0)
    {
      return;
    }

    var target = new List<ICubbyViewModel>();
    var childrenSet = new HashSet<ICubbyViewModel>(children);

    for (var i = 0; i < _orderedSet.Length; i++)
    {
      // HashSet.Add returns false for entries already in the removal set, so those are dropped.
      // Kept entries are added to the set too, so a duplicate of a kept entry is dropped as well.
      if (childrenSet.Add(_orderedSet[i]))
      {
        target.Add(_orderedSet[i]);
      }
    }

    _orderedSet = target.ToArray();
    SyncChildrenToOrderedSet();
  }

  #endregion

  /// <summary>
  /// Looks only at direct children and does not descend.
  /// </summary>
  public List<ICubbyViewModel> GetTopLevelChildrenVisibleInTree()
  {
    var results = new List<ICubbyViewModel>();
    foreach (var child in Children.Where(c => c.IsIncludedInTree))
    {
      results.Add(child);
    }
    return results;
  }

  public HashSet<IToyViewModel> GetWrappedDescendantToyViewModels()
  {
    var results = new HashSet<IToyViewModel>();
    AddWrappedDescendantToyViewModels(results);

    return results;
  }
  /// <summary>
  /// Shared toy view models reached through reference nodes are collected once, since the set
  /// ignores repeats.
  /// </summary>
  private void AddWrappedDescendantToyViewModels(HashSet<IToyViewModel> set)
  {
    foreach (var child in Children)
    {
      set.Add(child.ToyViewModel);
      ((CubbyViewModel)child).AddWrappedDescendantToyViewModels(set);
    }
  }

  /// <summary>
  /// Loaded children are checked first. Otherwise, the toy's prescribed child is looked up and
  /// mapped to its node, which may be null.
  /// </summary>
  public ICubbyViewModel GetPrescribedChild(PrescribedChild role)
  {
    var found = Children.FirstOrDefault(c => c.Cubby.ChildTag == role);
    if (found is CubbyViewModel cvm)
    {
      return cvm;
    }

    var child = GetToy().GetPrescribedChild(role);

    return child == null
      ? null
      : Facade.ViewModelManager.ViewModelForCubby(child);
  }

  /// <summary>
  /// Follows TreeNodeParent links upward. A node is not its own descendant.
  /// </summary>
  public bool IsDescendentOf(ICubbyViewModel ancestorToCheck)
  {
    for (var checking = TreeNodeParent; checking != null; checking = checking.TreeNodeParent)
    {
      if (ReferenceEquals(checking, ancestorToCheck))
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Detaches from the parent before telling the manager, so the manager sees the node already out
  /// of the tree.
  /// </summary>
  public void Delete()
  {
    TreeNodeParent?.RemoveChild(this);
    Facade.ViewModelManager.OnCubbyViewModelDeleted(this);
  }

  /// <summary>
  /// Inside the active play list only grouping actions are offered. Clipboard, delete and show
  /// actions are added everywhere else.
  /// </summary>
  public HashSet<Type> GetMenuItems()
  {
    var results = new HashSet<Type>
                   {
                     typeof(GroupUserAction),
                     typeof(UngroupUserAction)

                   };
    if (IsDescendentOf(Facade.ActivePlayList))
    {
      return results;
    }
    results.Add(typeof(CutToClipboardUserAction));
    results.Add(typeof(CopyToClipboardUserAction));
    results.Add(typeof(PasteFromClipboardUserAction));
    results.Add(typeof(DeleteSelectedObjectsUserAction));
    results.Add(typeof(ShowAllDescendantsUserAction));
    return results;
  }

  /// <summary>
  /// The toy of the <see cref="ToyViewModel"/>. Note that you should try to avoid using this at all costs... Instead of using a Toy in the WPF model - using the ToyViewModel is a much safer approach because the ViewModels are (generally) canonically unique for a given Toy
  /// </summary>
  public Toy GetToy() => ToyViewModel.GetToy();

  /// <summary>
  /// Bound view of the children, kept in step with _orderedSet and rebuilt only when that array has
  /// no gaps.
  /// </summary>
  private SafeObservableCollection<ICubbyViewModel> _children;

  /// <summary>
  /// Children by index under the toy. Slots may be null while placements are pending.
  /// </summary>
  private ICubbyViewModel[] _orderedSet;

  /// <summary>
  /// Set by the child-adding methods and SetParent. Read through TreeNodeParent for visibility
  /// checks and ancestry walks.
  /// </summary>
  private ICubbyViewModel treeNodeParent;
  #endregion

  #endregion

  #region Backing members
  private IToyViewModel _toyViewModel;
  private bool _isExpanded;

  private bool _inCut;
  
  /// <summary>
  /// Shows only the wrapped cubby, so two nodes for the same cubby print identically.
  /// </summary>
  public override string ToString()
  {
    return $"CubbyVm: {Cubby}";
  }
  #endregion
}
