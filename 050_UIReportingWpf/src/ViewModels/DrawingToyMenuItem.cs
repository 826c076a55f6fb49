/*
 * Menu entry that, when invoked, loads its drawing toy into the window view model.
 */
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology;

namespace UI.Reporting.Wpf.ViewModels
{
    public class DrawingToyMenuItem
    {
        public DrawingWindowViewModel WindowVm { get; set; }

        public DrawingToyViewModel DrawingToyViewModel { get; set; }

        /// <summary>
        /// A new command is built on each read, and WindowVm and DrawingToyViewModel are read only
        /// when it runs.
        /// </summary>
        public ICommand Command =>
            new DelegateCommand(
                () =>
                {
                    WindowVm.LoadDrawing(DrawingToyViewModel.Toy);
                });
    }
}
