using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory;
using UI.BusinessLogic.Factory.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Tolerance;

/// <summary>
/// View model for a button that will open a window prompting the user to edit the limits for a tolerance object.
/// </summary>
public class EditToleranceButtonViewModel : RefreshableVmBase
{
    private readonly AcceptAction _acceptAction;
    private readonly IFacade _facade;
    private readonly IDisposable _listenForToleranceChanges;
    private ButtonValue _editTolerance;

    public Func<bool> VisibilityCheck { get; set; } = () => true;

    /// <summary>
    /// Constructor of the view model using IToleranceDisplayFactory.
    /// </summary>
    /// <param name="facade">Facade</param>
    /// <param name="toleranceDisplayFactory">Factory to create tolerance deviation properties</param>
    /// <param name="acceptAction">specify how SetCriteriaCommand should check results</param>
    public EditToleranceButtonViewModel(IFacade facade, IToleranceDisplayFactory toleranceDisplayFactory,
        AcceptAction acceptAction)
    {
        _facade = facade;
        _acceptAction = acceptAction;
        ToleranceDisplayFactory = toleranceDisplayFactory;
        _listenForToleranceChanges =
            ToleranceDisplayFactory.CreateListenerForToleranceChanges(ProcessorRefresh);
    }

    /// <summary>
    /// Constructor of the view model using IDoubleDisplayTolFactory
    /// </summary>
    /// <param name="facade">Facade</param>
    /// <param name="toleranceProvider">Object providing tolerance object to view and edit</param>
    /// <param name="doubleDisplayFactory">Factory to create tolerance deviation properties</param>
    /// <param name="acceptAction">specify how SetCriteriaCommand should check results</param>
    public EditToleranceButtonViewModel(IFacade facade, ISetToleranceProvider toleranceProvider,
        IDoubleDisplayTolFactory doubleDisplayFactory,
        AcceptAction acceptAction) : this(facade,
        ToleranceDisplayFactoryBuilder.Create(facade, toleranceProvider, doubleDisplayFactory), acceptAction)
    {
    }

    public IToleranceDisplayFactory ToleranceDisplayFactory { get; }

    /// <summary>
    /// Main property. Prompts user to edit limits.
    /// </summary>
    [Property(Group.None, isWaterfallProperty: true, priority: 30,
        compositeGroup: CompositeGroup.ComparisonSummary)]
    public ButtonValue EditTolerance
    {
        get
        {
            if (_editTolerance == null)
            {
                Func<List<EditToleranceButtonViewModel>> getEditToleranceVms = () =>
                    (_editTolerance?.Data()?.OfType<EditToleranceButtonViewModel>())?.ToList() ?? [this];

                _editTolerance =
                    new ButtonValue(GetToleranceLabel, () => ToleranceStringInDisplayUnits(getEditToleranceVms),
                        DisplayPropertyTooltip.None,
                        HorizontalAlignment.Left)
                    {
                        OnUserClicked = () =>
                        {
                            // The list is fetched at click time, so the dialog covers every view
                            // model the button represents at that moment.
                            CreateEditToleranceDialog(getEditToleranceVms()).ShowAndForget();
                            return null;
                        },
                        Data = () => new List<object> { this },
                        VisibilityCheck = VisibilityCheck,
                        EnabledCheck = () => ToleranceDisplayFactory.NotLocked()
                    };
            }

            return _editTolerance;
        }
    }

    private string ToleranceStringInDisplayUnits(Func<List<EditToleranceButtonViewModel>> getEditToleranceVms)
    {
        var viewModels = getEditToleranceVms();
        var factory = GetFactory(viewModels);
        return factory.GetToleranceStringInDisplayUnits();
    }

    /// <summary>
    /// If this is provided, this is used as label of EditTolerance button instead of
    /// the label provided by the <see cref="ToleranceDisplayFactory"/>
    /// </summary>
    public Func<string> ToleranceLabel { get; set; }

    private string GetToleranceLabel()
    {
        // A custom label, when set, takes precedence over the factory's label.
        return ToleranceLabel?.Invoke() ?? ToleranceDisplayFactory.DoubleDisplayFactory.GetToleranceLabel();
    }

    private IViewBoss CreateEditToleranceDialog(List<EditToleranceButtonViewModel> editToleranceVms)
    {
        return EditCriteriaDialogBuilder.Create(GetFactory(editToleranceVms), _facade, _acceptAction);
    }

    private IToleranceDisplayFactory GetFactory(List<EditToleranceButtonViewModel> vms)
    {
        IToleranceDisplayFactory factory = ToleranceDisplayFactory;
        // One view model uses its own factory; two or more are merged into a multi-factory so they
        // are shown and edited together.
        if (vms.Count > 1)
        {
            factory = CreateMultiFactory(vms);
        }

        return factory;
    }

    private IToleranceDisplayMultiFactory CreateMultiFactory(List<EditToleranceButtonViewModel> vms)
    {
        // The cast throws if any factory is not a single deviation factory, so only view models of
        // that kind can be combined.
        var factories = vms.Select(vm => vm.ToleranceDisplayFactory)
            .Cast<IToleranceDeviationDisplaySingleFactory>()
            .ToList();

        return new ToleranceDeviationDisplayMultiFactory(_facade, factories);
    }


    #region RefreshableVmBase implementation

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        // Visibility is re-read from VisibilityCheck on refresh because it is a computed property
        // with no notification of its own.
        RaisePropertyChanged(nameof(IsVisible));
        // Reading EditTolerance here creates the button if it does not exist yet.
        EditTolerance.ProcessorRefresh();
    }

    protected override void OnDispose()
    {
        // The listener is disposed before base clean-up so a tolerance change cannot trigger a
        // refresh while the object is torn down.
        _listenForToleranceChanges.Dispose();
        base.OnDispose();
    }

    #endregion

    public bool IsVisible => VisibilityCheck();
}
