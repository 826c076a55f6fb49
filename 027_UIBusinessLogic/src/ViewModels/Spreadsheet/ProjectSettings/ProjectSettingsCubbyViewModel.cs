/*
 * Wraps a ProjectSettingsToyViewModel as a leaf tree node that is left out of the tree and holds
 * no children. The Facade property reads and writes straight through to the toy view model, and
 * Cubby is found from that toy's first holder. Selection, ancestor and context flags are read live
 * from the facade's SelectionManager, not stored. Every child-editing call throws
 * NotSupportedException.
 */
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.ProjectSettings;

public class ProjectSettingsCubbyViewModel : ICubbyViewModel
{
    public ProjectSettingsCubbyViewModel(IFacade facade)
    {
        ToyViewModel = new ProjectSettingsToyViewModel(facade);
    }

    public IToyViewModel ToyViewModel { get; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public ICubbyViewModel? TreeNodeParent { get; }

    public IList<ICubbyViewModel> Children { get; }

    public IFacade Facade
    {
        get => ToyViewModel.Facade;
        set => ToyViewModel.Facade = value;
    }

    /// <summary>
    /// Re-evaluated on each read, so it follows whatever toy the toy view model returns at that
    /// moment.
    /// </summary>
    public Cubby Cubby => GetToy().GetFirstHolderOfMe();

    public Toy GetToy() => ToyViewModel.GetToy();

    public bool IsExpandable => false;
    public bool IsExpanded { get; set; }
    public bool IsReference { get; set; }
    public bool InCut { get; set; }
    public bool IsIncludedInTree => false;
    /// <summary>
    /// These three flags ask the current facade's SelectionManager at call time; IsContext is false
    /// when no context is set.
    /// </summary>
    public bool IsSelected => Facade.SelectionManager.IsSelected(this);
    public bool IsSelectedAncestor => Facade.SelectionManager.IsSelectedAncestor(this);
    public bool IsContext => Facade.SelectionManager.Context?.Equals(this) ?? false;
    /// <summary>
    /// Null unless IsReference is set; then the cubby's path, built with true as the argument.
    /// </summary>
    public string MasterPathToRoot => IsReference ? Cubby?.GetPath(true) : null;

    /// <summary>
    /// Walks up the TreeNodeParent chain comparing by reference, stopping at the first null parent;
    /// with no parent set it returns false at once.
    /// </summary>
    public bool IsDescendentOf(ICubbyViewModel ancestorToCheck)
    {
        for (var checking = TreeNodeParent; checking != null; checking = checking.TreeNodeParent)
        {
            if (ReferenceEquals(checking, ancestorToCheck))
                return true;
        }
        return false;
    }

    public List<ICubbyViewModel> GetTopLevelChildrenVisibleInTree() => new();
    /// <summary>
    /// With Children null, the ?? [] gives an empty set, and GetPrescribedChild below returns null.
    /// </summary>
    public HashSet<IToyViewModel> GetWrappedDescendantToyViewModels() => new(Children?.Select(c => c.ToyViewModel) ?? []);
    public ICubbyViewModel GetPrescribedChild(PrescribedChild role) => Children?.FirstOrDefault(c => c.Cubby.ChildTag == role);
    public HashSet<Type> GetMenuItems() => ToyViewModel.GetMenuItems();
    public void OnRestored() => ToyViewModel.OnRestored();

    /// <summary>
    /// Detaches from a parent if there is one, then tells the facade's ViewModelManager the node is
    /// gone.
    /// </summary>
    public void Delete()
    {
        TreeNodeParent?.RemoveChild(this);
        Facade.ViewModelManager.OnCubbyViewModelDeleted(this);
    }

    /// <summary>
    /// The row holds no children, so none can be added, moved or removed.
    /// </summary>
    public void MoveChild(ICubbyViewModel child, int newIdx) => throw new NotSupportedException();
    public void AddChild(ICubbyViewModel child) => throw new NotSupportedException();
    public void AddChildren(IReadOnlyList<ICubbyViewModel> children) => throw new NotSupportedException();
    public void RemoveChild(ICubbyViewModel child) => throw new NotSupportedException();
    public void RemoveChildren(IReadOnlyCollection<ICubbyViewModel> children) => throw new NotSupportedException();
    public void InsertCubbyVmInProperIndex(int masterIndex, ICubbyViewModel cubVm) => throw new NotSupportedException();

    public void RaisePropertyChanged(string propName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));

    /// <summary>
    /// The spreadsheet rebuilds this row for every facade, so nothing is stored.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
    }
}
