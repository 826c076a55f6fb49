/*
 * Sets normals on the given point toys. With no projection targets it opens a dialog to edit the
 * normal by hand; otherwise it runs a command that projects the points onto the targets. Both
 * branches block on Wait until the dialog closes or the command finishes. Copies share the same
 * two lists.
 */
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using CADToy = GARSALIA.Data.Metrology.CADToy;
using PointToy = GARSALIA.Data.Metrology.PointToy;

namespace UI.BusinessLogic.Prompting.Steps
{
    public class CreatePointNormalStep : PromptStepBase
    {
        #region Private Fields

        private readonly List<IProjectionTarget> _projectionHolder;
        private readonly List<PointToyViewModel> _ptToyVms;

        #endregion

        #region Constructors

        public CreatePointNormalStep(IFacade facade, List<IProjectionTarget> projectionTarget, List<PointToyViewModel> pointToyVms)
            : base(facade)
        {
            this._projectionHolder = projectionTarget;
            _ptToyVms = pointToyVms;
        }

        #endregion

        #region head callbacks

        protected override IPromptStep OnMakeCopy()
        {
            return new CreatePointNormalStep(Facade, _projectionHolder, _ptToyVms);
        }

        protected override void OnBegin()
        {
            // Manual editing is used only when the target list is empty.
            if (!_projectionHolder.Any())
            {
                EditManualNormal();
            }
            else
            {
                // Each target is cast to CADToy and each view model's toy to PointToy. A target or
                // toy of any other type makes its cast throw.
                var cmd = new SetProjectedPointNormalCommand(Facade, _projectionHolder.Select(h => (CADToy) h), _ptToyVms.Select(tvm => (PointToy) tvm.Toy).ToList());
                cmd.Run().Wait();
            }
        }


        private void EditManualNormal()
        {
            var dialog = new EditNormalVectorViewModel(Facade, _ptToyVms, () => { return Facade.PropertyPanelViewModel; }, () => PropertyStrings.Edit_Normal);
            dialog.Show().Wait();
        }

        #endregion
    }
}
