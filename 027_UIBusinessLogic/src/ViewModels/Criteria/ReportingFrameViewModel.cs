/*
 * Shows the name of the reporting frame held by a criteria-set view model and offers commands to
 * reset it or pick a new frame. SetCriteriaSetVm can swap the source at any time: it drops the old
 * update subscription, subscribes to the new source and refreshes the name. When there is no
 * source, or the source gives no name, the localized working-frame text is shown. Picking a frame
 * disables the view model until the prompt workflow ends.
 */
using System;
using System.Windows.Input;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Prompting;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria;

public class ReportingFrameViewModel : RefreshableVmBase
{
    private readonly UI.Interfaces.Data.IFacade _facade;

    [CanBeNull]
    private IHaveReportingFrameInfo _critSetViewModel;

    private DelegateCommand _pickFrame;
    private IDisposable _observeTolerancedCriteriaSetChanges;
    private bool _isEnabled = true;

    public ReportingFrameViewModel(IFacade facade, IHaveReportingFrameInfo critSetViewModel)
    {
        _facade = facade;
        SetCriteriaSetVm(critSetViewModel);
    }

    public void SetCriteriaSetVm(IHaveReportingFrameInfo reportingFrameInfo)
    {
        _critSetViewModel = reportingFrameInfo;
        // The old subscription is disposed before it is replaced, so updates from a previous
        // source can no longer overwrite the name.
        _observeTolerancedCriteriaSetChanges?.Dispose();
        _observeTolerancedCriteriaSetChanges = _critSetViewModel?.ObserveUpdatedEvent().Subscribe(_ => { UpdateReportingFrameName(); });
        UpdateReportingFrameName();
    }

    private void UpdateReportingFrameName()
    {
        var frameName = _critSetViewModel?.GetReportingFrameName() ?? Strings.Working_Frame;
        // A notification is raised only when the text actually changes.
        if (frameName == FrameName)
            return;

        FrameName = frameName;
        RaisePropertyChanged(nameof(FrameName));
    }

    public string FrameName { get; private set; }

    /// <summary>
    /// A new command is built on each read, and it asks the source for a set-frame command with a
    /// null frame.
    /// </summary>
    public ICommand SetToWorkingFrame => new DelegateCommand(() => { _facade.CommandRunner.Run(_critSetViewModel.CreateSetReportingFrameCommand(null)); });

    /// <summary>
    /// Created once on first access and reused after that.
    /// </summary>
    public ICommand PickFrame => _pickFrame ??= CreatePickFrame();

    private DelegateCommand CreatePickFrame()
    {
        return new DelegateCommand(() =>
        {
            IsEnabled = false;
            // The picked toy is cast to FrameToy, which yields null for other toy types. The same
            // check through CanUseAsReportingFrame decides which items can be selected.
            var pickFrameStep = new SelectFrameStep(_facade, toyVm => _critSetViewModel.CreateSetReportingFrameCommand(toyVm.GetToy() as FrameToy), frameToy => _critSetViewModel.CanUseAsReportingFrame(frameToy as FrameToy));
            var workFlow = new PromptWorkflow(_facade, pickFrameStep, () => PromptingStrings.Select_reference_frame_);
            // Re-enables the view model however the prompt finishes, so the pick button does not
            // stay disabled.
            workFlow.DoWhenEnded(() => IsEnabled = true);
            _facade.PromptingManager.BeginPrompt(workFlow);
        });
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            if (value == _isEnabled)
                return;
            _isEnabled = value;
            RaisePropertyChanged();
        }
    }

    protected override void OnDispose()
    {
        _observeTolerancedCriteriaSetChanges?.Dispose();
        base.OnDispose();
    }

    public override void OnCultureChanged()
    {
        // The fallback name is a localized string, so it is read again after a culture change.
        UpdateReportingFrameName();
        base.OnCultureChanged();
    }
}
