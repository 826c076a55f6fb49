/*
 * Opens, reuses and closes one drawing editor window, and keeps the editor's selection in step
 * with deletions. ShowEditor and CloseEditor do their window work through the dispatcher. The
 * window is found each time through the application helper's first IDrawingWindow, not through a
 * kept reference. _vm is set only when ShowEditor creates a new window and is cleared by
 * CloseEditor. CubbiesWillBeDeleted relies on _vm, so it does nothing while that field is null.
 */
using GARSALIA.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic;
using UI.Settings;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.Reporting.Wpf.ViewModels;
using UI.Reporting.Wpf.Views;

namespace UI.Reporting.Wpf
{
    [Export] [Export(typeof(IDrawingManager))] [Shared]
	public class DrawingManager : ViewModelBase, IDrawingManager
	{
        private DrawingWindowView _editor;
        private DrawingWindowViewModel _vm;

        public DrawingManager() : base(true, true, true, true, null)
        {
        }

        /// <summary>
        /// Returns at once when not licensed. Otherwise a null toy is passed to LoadDrawing
        /// unchanged.
        /// </summary>
        public async void ShowEditor(DrawingToy toy = null)
        {
            if (!Inspire.IsLicensed) return;
            await Dispatcher.BeginInvoke(new Action(delegate
            {
                // The field is refreshed from the live window list, so a window closed elsewhere
                // is not reused.
                _editor = (DrawingWindowView) FindExistingWindow();

                if (_editor == null)
                {
                    _vm = new DrawingWindowViewModel(Facade);
                    _vm.LoadDrawing(toy);
                    _vm.ShowAndForget();
                    // The view model opens the window itself, so the window is looked up again to
                    // get a reference to it.
                    _editor = (DrawingWindowView)FindExistingWindow();
                }
                else
                {
                    // A minimized window is restored to Normal. Otherwise it is only activated.
                    if (_editor.WindowState == WindowState.Minimized)
                        _editor.WindowState = WindowState.Normal;
                    else
                        _editor.Activate();

                    ((DrawingWindowViewModel)(_editor.DataContext)).LoadDrawing(toy);
                }
				// Runs for both new and reused windows, so the view fits whichever drawing was
				// just loaded.
				_editor.RefitAndCenterView();
            }));
	    }

	    
      public void CubbiesWillBeDeleted(IEnumerable<Cubby> cubbiesToDelete)
        {
            // A local copy keeps the lambda below working even if CloseEditor nulls _vm meanwhile.
            var vm = _vm;
            if (vm == null) return;
            // Only toys that are DrawingItemBase are mapped to their view models and removed from
            // the selection. Other cubbies are skipped.
            cubbiesToDelete.Select(cub => cub.GetToy()).
                    Where(t => t is DrawingItemBase).
                    Select(dib => (DrawingItemBaseToyViewModel)vm.Facade.ViewModelManager.ViewModelForToy(dib)).
                    ToList().ForEach(
                        dtvm =>
                        {
                            vm.SelectionManager.RemoveFromSelection(dtvm);
                        });
        }

        public async void CloseEditor()
        {
            await Dispatcher.BeginInvoke(new Action(delegate
            {
                // The null check lets CloseEditor run when no window was ever shown.
                _editor?.Close();
				_editor = null;
                _vm = null;
            }));
        }

        public bool IsDrawingEditorOpen()
        {
            return FindExistingWindow() != null;
        }

        public IDrawingWindow FindExistingWindow()
        {
            return Injector.GetInstance<IApplicationHelper>().FirstWindowOfType<IDrawingWindow>();
        }

        //the following is used for drawing item copy and paste
        public List<DrawingItemCopyContainer> DrawingItemCopyBuffer { get; set; }

    }
}
