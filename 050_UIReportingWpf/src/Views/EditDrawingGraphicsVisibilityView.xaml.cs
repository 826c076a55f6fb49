/*
 * Wires a drawing-graphics visibility editor window to a shared tree visibility helper and turns
 * eyeball presses, drags and clicks in its tree into visibility commands. The constructor creates
 * the helper and stops the tree view from mapping keys to grid commands. The first Loaded event
 * reads the view model from DataContext and hands the helper four delegates: one for the press,
 * one for each hovered item, one for clicks and one refresh after a command has run. The two
 * eyeball mouse handlers only pass their events on to the helper.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Navigation.Wpf.Views.Tree;
using UI.WpfCore.WindowSupport;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Keyboard provider for the tree view that hands back no commands, so key presses start no
    /// grid actions such as edit or navigation.
    /// </summary>
    public class EditDrawingGraphicsVisibilityKeyboardCommandProvider : DefaultKeyboardCommandProvider
    {
        #region Constructors

        public EditDrawingGraphicsVisibilityKeyboardCommandProvider(GridViewDataControl dataControl)
            : base(dataControl) {}

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets a collection of all commands that the pressed key triggers.
        /// </summary>
        /// <param name="key">Combination of Key and ModifierKeys pressed.</param>
        /// <returns>All commands that are invoked by the ICommand.</returns>
        public override IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            // A new empty list is returned on each call, whatever the key or modifiers.
            return new List<ICommand>();
        }

        #endregion Methods
    }

    /// <summary>
    /// Interaction logic for EditDrawingGraphicsVisibilityView.xaml
    /// </summary>
    [Export]
    public partial class EditDrawingGraphicsVisibilityView : GarsaliaWindow
    {
        #region Fields

        /// <summary>
        /// Built once in the constructor and given the delegates in OnLoaded, so it has no actions
        /// until the window has loaded.
        /// </summary>
        private readonly TreeVisibilityHelper _treeVisHelper;

        #endregion Fields

        #region Constructors

        public EditDrawingGraphicsVisibilityView()
        {
            // Must run first, because TreeView is a named element that exists only after the XAML
            // loads.
            InitializeComponent();

            Loaded += OnLoaded;

            TreeView.KeyboardCommandProvider = new EditDrawingGraphicsVisibilityKeyboardCommandProvider(TreeView);

            _treeVisHelper = new TreeVisibilityHelper(this);
        }

        #endregion Constructors

        #region Methods

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the setup run only once, even if Loaded fires again.
            Loaded -= OnLoaded;

            // DataContext must already be an EditDrawingGraphicsVisibilityViewModel here, or the
            // cast throws; the drawing view model and facade are captured by every delegate below.
            var dwgGraphicalBaseToyVm = ((EditDrawingGraphicsVisibilityViewModel)DataContext).DrawingGraphicalBaseToyVm;
            var facade = dwgGraphicalBaseToyVm.Facade;
            // On mouse down, the pressed item's current state picks the target state for the whole
            // gesture: Invisible or Visible go to PartiallyVisible, anything else goes to
            // Invisible.
            _treeVisHelper.DownAction = (IToyViewModel tvm, out VisibilityState desiredVisState) =>
                                        {
                                            var toyViewModel = (ToyViewModelWrapper)tvm;
                                            bool someInvisible;
                                            // The someInvisible result is read but not used in
                                            // this choice.
                                            var currVisState = dwgGraphicalBaseToyVm.VisibilityStateForToyVm(toyViewModel, out someInvisible);

                                            if (currVisState == VisibilityState.Invisible || currVisState == VisibilityState.Visible)
                                                desiredVisState = VisibilityState.PartiallyVisible;
                                            else
                                                desiredVisState = VisibilityState.Invisible;

                                            // Only the pressed item goes into the first command,
                                            // even when other rows are selected.
                                            var vmModelWrappers = new List<ToyViewModelWrapper> { (ToyViewModelWrapper)tvm };

                                            return new SetDrawingGraphicsVisibilityCommand(facade, dwgGraphicalBaseToyVm, vmModelWrappers, desiredVisState);
                                        };

            // Runs after a command so the facade redraws the drawing view model.
            _treeVisHelper.AfterDo = () => { facade.RequestRefresh(dwgGraphicalBaseToyVm); };

            _treeVisHelper.MoveAction = (but, hoveredButton, desiredVisState) =>
                                        {
                                            // The sender's DataContext must be an ICubbyViewModel,
                                            // whose toy view model must be a ToyViewModelWrapper.
                                            var cubbyVm = (ICubbyViewModel)but.DataContext;
                                            var toyViewModel = (ToyViewModelWrapper)cubbyVm.ToyViewModel;

                                            bool someInvisible;
                                            var currVisState = dwgGraphicalBaseToyVm.VisibilityStateForToyVm(toyViewModel, out someInvisible);
                                            // Returning null means no command for an item that
                                            // already has the gesture's target state, so dragging
                                            // over such rows changes nothing.
                                            if (currVisState == desiredVisState)
                                                return null;

                                            var fToyViewModel = new HashSet<ToyViewModelWrapper> { toyViewModel };
                                            // This uses the hovered item's own facade rather than
                                            // the one captured above.
                                            return new SetDrawingGraphicsVisibilityCommand(cubbyVm.Facade,
                                                                                           dwgGraphicalBaseToyVm,
                                                                                           fToyViewModel,
                                                                                           desiredVisState);
                                        };

            _treeVisHelper.ClickAction = (cubVm, desiredVisState) =>
                                         {
                                             var vm = (EditDrawingGraphicsVisibilityViewModel)DataContext;

                                             List<ToyViewModelWrapper> fToyViewModel;

                                             // A click on a row in the selection applies to the
                                             // whole selection; for example, with A, B and C
                                             // selected, clicking B targets all three, while
                                             // clicking an unselected D targets only D.
                                             if (vm.SelectedItems.Contains(cubVm))
                                                 fToyViewModel = vm.SelectedItems.OfType<CubbyViewModel>()
                                                                   .Select(cvm => (ToyViewModelWrapper)cvm.ToyViewModel)
                                                                   .ToList();
                                             else
                                                 fToyViewModel = new List<ToyViewModelWrapper> { (ToyViewModelWrapper)cubVm.ToyViewModel };

                                             return new SetDrawingGraphicsVisibilityCommand(cubVm.Facade,
                                                                                            dwgGraphicalBaseToyVm,
                                                                                            fToyViewModel,
                                                                                            desiredVisState);
                                         };
        }

        private void Eyeball_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The helper decides from its delegates which command to build for the press.
            _treeVisHelper.Eyeball_OnPreviewMouseDown(sender, e);
        }

        private void Eyeball_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the gesture in the helper, which owns the press, drag and click logic.
            _treeVisHelper.Eyeball_OnPreviewMouseUp(sender, e);
        }

        #endregion Methods
    }
}
