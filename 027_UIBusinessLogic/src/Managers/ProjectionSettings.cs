/*
 * Holds the selected projection mode and plane for a measurement manager and raises change
 * notifications for both. The plane's view model is looked up through the facade on each read. Its
 * notification is raised only after the view model manager has wrapped the plane, so listeners
 * re-read it once a view model exists.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Managers
{
    public class ProjectionSettings : RefreshableVmBase, IProjectionSettings
    {
        private readonly IFacade _facade;
        private ProjectionMode _selectedProjectionMode;
        private PlaneToy _projectionPlane;

        public ProjectionMode SelectedProjectionMode
        {
            get => _selectedProjectionMode;
            set
            {
                // Unlike ProjectionPlane, this setter has no equality check and raises a
                // notification even when the value is unchanged.
                _selectedProjectionMode = value;
                RaisePropertyChanged(nameof(SelectedProjectionMode));
            }
        }



        public PlaneToy ProjectionPlane
        {
            get => _projectionPlane;
            set
            {
                if (ReferenceEquals(value, _projectionPlane))
                {
                    return;
                }

                _projectionPlane = value;
                RaisePropertyChanged(nameof(ProjectionPlane));

                if (value != null)
                {
                    // The callback's view model argument is unused; the callback only signals that
                    // ProjectionPlaneVm can now be resolved.
                    _facade.ViewModelManager.OnToyWrapped(value, vm =>
                    {
                        RaisePropertyChanged(nameof(ProjectionPlaneVm));
                    });
                }
                else
                {
                    // With no plane, ProjectionPlaneVm is immediately null, so it is announced at
                    // once.
                    RaisePropertyChanged(nameof(ProjectionPlaneVm));
                }
            }
        }

        public IToyViewModel ProjectionPlaneVm => ProjectionPlane?.GetViewModel(_facade);

        public ProjectionSettings(IFacade facade, ProjectionMode defaultMode = ProjectionMode.Default)
        {
            _facade = facade;
            // Assigning through the property raises the first notification. _facade is set first,
            // so it is available to anything that handles that notification.
            SelectedProjectionMode = defaultMode;
        }

    }
}
