/*
 * Picks the drag-and-drop behavior for a RadTreeListView from its current DataContext. A
 * ReportSectionsBindable gets ReportSectionsControlDragDropBehavior and a SectionInputsBindable
 * gets ReportInputsControlDragDropBehavior. Each DataContext change detaches the previous behavior
 * and attaches a fresh instance, so no drag state carries over.
 */
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables;

namespace UI.WpfCore.Behaviors
{
    public class ReportInputsDragDropBehaviorSelector : Behavior<RadTreeListView>
    {
        #region Private Instance Fields

        private ReportInputsDragDropBehaviorBase _desiredDragDropBehavior;

        #endregion Private Instance Fields

        protected override void OnAttached()
        {
            // A DataContext already set at attach time raises no change, so a behavior is chosen
            // only when the DataContext changes.
            AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
            base.OnAttached();
        }

        #region Private Instance Methods

        private void AssociatedObject_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext keeps whichever behavior is currently attached.
            if (AssociatedObject.DataContext == null)
            {
                return;
            }

            if (_desiredDragDropBehavior != null)
            {
                _desiredDragDropBehavior.Detach();
            }

            if (AssociatedObject.DataContext is ReportSectionsBindable)
            {
                _desiredDragDropBehavior = new ReportSectionsControlDragDropBehavior();
            }
            else if (AssociatedObject.DataContext is SectionInputsBindable)
            {
                _desiredDragDropBehavior = new ReportInputsControlDragDropBehavior();
            }

            // If the first change brings neither type, the field is null and nothing is attached.
            _desiredDragDropBehavior?.Attach(AssociatedObject);
        }

        #endregion
    }
}
