/*
 * Once the alignment toy has both a fixed and a moving cloud, the step creates a cloud-to-cloud
 * view model through the injector and initializes it with that toy. It then completes by handing
 * off to an AddCloudToCloudMarkerStep that shares the guide point delegate. If either cloud is
 * missing, OnBegin does not complete the step. Undo clears the shared guide points and closes the
 * view model's transient pane.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.PopupViews;
using UI.Interfaces.Prompting;
using GARSALIA.Core;

namespace UI.BusinessLogic.Prompting;

public class CloudToCloudGuidePointsStep : PromptStepBase
{
    private readonly Func<CloudToCloudAlignmentToy> _alignmentToy;
    private readonly Func<List<BestFitPoint>> _resultGuidePoints;
    /// <summary>
    /// Set only in OnBegin when both clouds exist. OnUndo uses it to close the pane.
    /// </summary>
    private ICloudToCloudViewModel _cloudToCloudViewModel;

    public CloudToCloudGuidePointsStep(
        IFacade facade,
        Func<CloudToCloudAlignmentToy> alignmentToy,
        Func<List<BestFitPoint>> resultGuidePoints)
        : base(facade)
    {
        _alignmentToy = alignmentToy;
        _resultGuidePoints = resultGuidePoints;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new CloudToCloudGuidePointsStep(Facade, _alignmentToy, _resultGuidePoints);
    }
    
    protected override void OnBegin()
    {
        var alignmentToy = _alignmentToy();
         
        if (alignmentToy.GetFixedCloud() != null && alignmentToy.GetMovingCloud() != null)
        {
            _cloudToCloudViewModel = GarsaliaLightVmBase.Injector.GetInstance<ICloudToCloudViewModel>();
            _cloudToCloudViewModel.Initialize(_alignmentToy());

            StepComplete(new AddCloudToCloudMarkerStep(Facade, _cloudToCloudViewModel, _resultGuidePoints)
                         {
                             IsCopy = true
                         }.Yield());
        }
    }

    protected override void OnUndo()
    {
        // The list is cleared in place, so anything holding the same list sees it empty as well.
        _resultGuidePoints().Clear();
        GarsaliaLightVmBase.Injector.GetInstance<IWorkspaceManager>().CloseTransientPane(_cloudToCloudViewModel);
    }
}
