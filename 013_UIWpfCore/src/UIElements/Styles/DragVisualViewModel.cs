/*
 * Holds the cubbies being dragged and exposes at most the first five for the drag visual, plus
 * localized text counting the rest.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;

namespace UI.WpfCore.UIElements.Styles
{
    public class DragVisualViewModel
    {
        List<ICubbyViewModel> _currentDraggedCubbies;
        public string TruncationText { get; private set; }
        private const int MAX_LIST_SIZE = 5;

        public List<ICubbyViewModel> TruncatedListForDragVisual => _currentDraggedCubbies.Take(MAX_LIST_SIZE).ToList();

        public List<ICubbyViewModel> CurrentDraggedCubbies
        {
            get
            {
                return _currentDraggedCubbies;
            }
            set
            {
                _currentDraggedCubbies = value;
                // The value must not be null, because Count is read. For example, 8 cubbies format
                // NMoreForDragVisual with 3, while 5 or fewer leave the text empty.
                int count = value.Count;
                TruncationText = count > MAX_LIST_SIZE ? string.Format(global::UI.Localization.Strings.NMoreForDragVisual, count - MAX_LIST_SIZE) : string.Empty;
            }
        }
    }
}
