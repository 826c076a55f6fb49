/*
 * Holds what a drag in a tree list view carries and shows: the dragged cubby view models, the
 * element they came from, the current drop position and visibility. When the dragged list is set,
 * it derives a shortened list of at most MAX_LIST_SIZE items and a truncation text for the rest,
 * so the drag visual stays small. DropMessage is rebuilt from the drop position. Set
 * CurrentDraggedCubbies before reading TruncatedListForDragVisual, because that getter enumerates
 * the field directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.WpfCore.Behaviors
{
    /// <summary>
    /// Describes the items being dragged in a tree list view and what is shown for them while dragging.
    /// </summary>
    public class DropIndicationDetails : GarsaliaLightVmBase
    {
        #region fields

        /// <summary>
        /// Caps the shown list and sets the point past which TruncationText is filled. For example,
        /// with 8 dragged items, 5 are shown and the text is formatted with 3.
        /// </summary>
        private const int MAX_LIST_SIZE = 5;

        private TreeListViewDropPosition _currentDropPosition;
        private List<ICubbyViewModel> _currentDraggedCubbies;
        private object _dropContent;
        private object _dropTargetContent;
        /// <summary>
        /// Starts true, so a new instance is visible until something sets it otherwise.
        /// </summary>
        private bool _isVisible = true;

        #endregion

        #region properties

        public FrameworkElement DragSource { get; set; }

        /// <summary>
        /// Assigned only by the CurrentDraggedCubbies setter, and empty when five or fewer items
        /// are dragged.
        /// </summary>
        public string TruncationText { get; private set; }

        public TreeListViewDropPosition CurrentDropPosition
        {
            get
            {
                return _currentDropPosition;
            }
            set
            {
                // An unchanged position raises no notification.
                if (_currentDropPosition == value)
                    return;

                _currentDropPosition = value;
                // DropMessage is formatted from this value, so its change is raised here.
                RaisePropertyChanged(nameof(DropMessage));
            }
        }

        /// <summary>
        /// Gets at most the first few dragged items to show in the drag visual
        /// </summary>
        public List<ICubbyViewModel> TruncatedListForDragVisual
        {
            get
            {
                // Builds a new list on each read; with fewer than five items, all of them are
                // returned.
                return _currentDraggedCubbies.Take(MAX_LIST_SIZE).ToList();
            }
        }

        public List<ICubbyViewModel> CurrentDraggedCubbies
        {
            get
            {
                return _currentDraggedCubbies;
            }
            set
            {
                _currentDraggedCubbies = value;
                var count = value.Count;
                // With 7 items, 7 > 5 and the text is formatted with 2; with exactly 5 items it is
                // empty.
                TruncationText = count > MAX_LIST_SIZE ? string.Format(Strings.NMoreForDragVisual, count - MAX_LIST_SIZE) : string.Empty;
                RaisePropertyChanged(nameof(TruncationText));
                // Both values depend on the list just stored, so they are raised after
                // TruncationText is assigned.
                RaisePropertyChanged(nameof(TruncatedListForDragVisual));
            }
        }

        public string DropMessage
        {
            get
            {
                // Formatted from the current enum value on every read and never cached.
                return string.Format(Strings.Drop__0_, CurrentDropPosition);
            }
        }

        public object DropContent
        {
            get
            {
                return _dropContent;
            }
            set
            {
                // This setter and the two below raise their notification even when the new value
                // equals the old one.
                _dropContent = value;
                RaisePropertyChanged(nameof(DropContent));
            }
        }

        public object DropTargetContent
        {
            get
            {
                return _dropTargetContent;
            }
            set
            {
                _dropTargetContent = value;
                RaisePropertyChanged(nameof(DropTargetContent));
            }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        #endregion
    }
}
