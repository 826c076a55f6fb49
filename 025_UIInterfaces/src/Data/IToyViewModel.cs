using System.ComponentModel;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Data
{
    /// <summary>
    /// A view model designed to expose a single toy
    /// </summary>
    public interface IToyViewModel : INotifyPropertyChanged, IHaveToyVmEventManager, IExposeToy, IExposeToy<Toy>, IRefreshable, IBlurSerializable
    {
        /// <summary>
        /// Called when the toy is deleted; OnRestored is its counterpart for undo.
        /// </summary>
        void OnDeleted();
        void OnRestored();
        void OnFacadeAssigned();
        void OnProjectFileProtectionToggled();

        /// <summary>
        /// True when the user has locked the node.
        /// </summary>
        bool LockedByUser { get; }

        /// <summary>
        /// Is this node's NAME editable?
        /// </summary>
        bool IsNameEditable();

        /// <summary>
        /// Set once the user renames the node, so code does not overwrite the name.
        /// </summary>
        bool NameChangedByUser { get; set; }

        /// <summary>
        /// The safety argument is passed through recursive calls so cycles in the graph of affected
        /// items end.
        /// </summary>
        HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null);

        bool IsGraphicallyHighlighted { get; set; }

        bool IsGraphicalContext { get; set; }

        bool IsGraphicallySelected { get; set; }

        /// <summary>
        /// Facing is a logical member of this class, but only the Root of a facing branch
        /// will connect with anything. Other nodes' Facade members will be null.
        /// If the a non-root node is dragged from one facing to another, that is an intercontextual
        /// action and will required a new facing to be built rather then transferred by toyTree.OnNodeShouldEnsureCommonFacingWithParent()
        /// </summary>
        IFacade Facade { get; set; }

        void RaisePropertyChanged(string propName);

        /// <summary>
        /// promptIsActive defaults to true for creation within an active prompt.
        /// </summary>
        void OnViewModelCreatedWithinPrompt(bool promptIsActive = true);

        string IconResource { get; }

        ITextValue Name { get; }

        VisibilityState VisibilityState { get; set; }

        bool IsSelectable { get; set; }

        bool IsComputing { get; set; }

        /// <summary>
        /// The tooltip, icon and click command go together to describe one adornment on the node.
        /// </summary>
        string AdornmentToolTip { get; }
        AdornmentIcon AdornmentIcon { get; }
        ICommand OnAdornmentClick { get; }
        /// <summary>
        /// Spelled Adorment in this name; implementers must match the spelling.
        /// </summary>
        bool IsAdormentClickEnabled { get; }

        bool IsValid { get; }
        bool IsFrozen { get; }
        /// <summary>
        /// new hides the inherited SetToy so the view model can replace its toy with its own
        /// handling.
        /// </summary>
        new void SetToy(Toy toy);

        /// <summary>
        /// Returns types, not instances; the menu items are built from them.
        /// </summary>
        HashSet<Type> GetMenuItems();
        void AddToMainGraphicsFilterIfAppropriate();
    }

    /// <summary>
    /// Generic form that exposes the toy with its exact type.
    /// </summary>
    public interface IToyViewModel<TToy>
    {
        TToy Toy { get; }
    }
}
