/*
 * Wraps one auto-measure point view model for display inside the collection, and adds a remove
 * button and an expand/collapse flag. When the button is clicked, it finds the child of the toy's
 * auto-measure bucket whose Data is the wrapped point, and runs a DeleteCommand on that child in
 * the default deletion mode.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using RefreshableAttribute = UI.Interfaces.Attributes.RefreshableAttribute;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.DisplayProperties;
using System.Linq;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class AutoMeasurePointsInCollectionViewModel : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly PlayAutoMeasureToys _playAutoMeasure;
        /// <summary>
        /// Rows start expanded.
        /// </summary>
        private bool _isExpanded = true;

        public AutoMeasurePointsInCollectionViewModel(IFacade facade, AutoMeasurePointsViewModel viewModel, PlayAutoMeasureToys playAutoMeasure)
        {
            _facade = facade;
            _playAutoMeasure = playAutoMeasure;
            ViewModel = viewModel;
            RemoveThisAutoMeasure = CreateRemoveThisAutoMeasure();
        }

        public AutoMeasurePointsViewModel ViewModel { get; }

        [Refreshable]
        public ButtonValue RemoveThisAutoMeasure { get; }

        private ButtonValue CreateRemoveThisAutoMeasure()
        {
            return new ButtonValue()
            {
                OnUserClicked = () =>
                                {
                                    // First throws InvalidOperationException when no bucket child
                                    // matches, for example when the point has already left the
                                    // bucket. Data is compared to the point with ==.
                                    var cubby = _playAutoMeasure.GetAutoMeasureBucket().Children.First(cub => cub.Data == ViewModel.Toy);
                                    var command = new DeleteCommand(_facade, cubby.Yield(), DeletionMode.Default);
                                    command.Run();
                                    return default;
                                }
            };
        }
        
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // The guard makes sure PropertyChanged is raised only on a real change.
                if (_isExpanded == value)
                {
                    return;
                }
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }
    }
}
