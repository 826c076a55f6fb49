/*
 * A view model for a cubby node in a tree. It exposes its parent and children and lets callers
 * reorder, add and remove children one at a time or in batches. It tracks expansion, selection,
 * reference and cut state, and links to its facade, its cubby and a toy view model. It can also
 * collect menu item types and the wrapped toy view models of its descendants.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;

public interface ICubbyViewModel : IExposeToy,
                                   IExposeToy<Toy>,
                                   ISelectedItem,
                                   IBlurSerializable,
                                   INotifyPropertyChanged
{
    ICubbyViewModel TreeNodeParent { get; }
    IList<ICubbyViewModel> Children { get; }

    /// <summary>
    /// Repositions a child among Children at newIdx.
    /// </summary>
    void MoveChild(ICubbyViewModel child, int newIdx);

    void AddChild(ICubbyViewModel child);
    void AddChildren(IReadOnlyList<ICubbyViewModel> children);
    void RemoveChild(ICubbyViewModel child);
    void RemoveChildren(IReadOnlyCollection<ICubbyViewModel> children);

    bool IsExpandable { get; }
    bool IsExpanded { get; set; }
    bool IsSelected { get; }
    bool IsSelectedAncestor { get; }
    bool IsReference { get; set; }
    bool InCut { get; set; }

    void RaisePropertyChanged(string propName);

    bool IsIncludedInTree { get; }
    bool IsContext { get; }
    string MasterPathToRoot { get; }

    List<ICubbyViewModel> GetTopLevelChildrenVisibleInTree();
    bool IsDescendentOf(ICubbyViewModel ancestorToCheck);
    IFacade Facade { get; set; }

    Cubby Cubby { get; }
    void Delete();
    void OnRestored();

    IToyViewModel ToyViewModel { get;
    }

    HashSet<Type> GetMenuItems();
    /// <summary>
    /// Gathers toy view models across descendants, returned as a set so each appears once.
    /// </summary>
    HashSet<IToyViewModel> GetWrappedDescendantToyViewModels();

    /// <summary>
    ///     Creating Cubby ViewModels may be triggered by nodes in unpredictable order.
    ///     Inserts the new child in ORDER (not by index)
    /// </summary>
    void InsertCubbyVmInProperIndex(int masterIndex, ICubbyViewModel cubVm);

    /// <summary>
    /// Looks up the child that fills the given prescribed role.
    /// </summary>
    ICubbyViewModel GetPrescribedChild(PrescribedChild role);
}
