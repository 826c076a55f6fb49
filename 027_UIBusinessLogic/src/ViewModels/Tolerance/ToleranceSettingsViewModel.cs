/*
 * Combines the two ways a tolerance can be defined: a nominally defined view model built from the
 * nominally defined factory, and a user-defined edit view model built from a factory derived from
 * the tolerance display factory. A selectable value chooses between them. It reads each item's
 * ToleranceDefinedBy and applies a change through one SetToleranceDefinedByCommand that covers all
 * the items. A listener from the tolerance display factory calls ProcessorRefresh when the
 * tolerance changes, and it is disposed together with this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.Commands.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.NominallyDefined;
using UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance;

namespace UI.BusinessLogic.ViewModels.Tolerance;

/// <summary>
/// A view model representing a manager responsible for defining dimension tolerances.
/// </summary>
public class ToleranceSettingsViewModel : RefreshableVmBase, IEditToleranceViewModel
{
    /// <summary>
    /// Created in the constructor and disposed in OnDispose, so tolerance changes stop triggering
    /// refreshes once this view model is disposed.
    /// </summary>
    private readonly IDisposable _listenForToleranceChanges;

    /// <summary>
    /// The tolerance display factory, used to listen for changes of the tolerance.
    /// </summary>
    public ICheckIfToleranceChanges Factory { get; }

    /// <summary>
    /// Constructor for the <see cref="ToleranceSettingsViewModel"/> class.
    /// </summary>
    /// <param name="nominallyDefinedFactory">A <see cref="INominallyDefinedToleranceDisplayPropsFactory"/> responsible for creating Nominally Defined Tolerance settings.
    /// It is used as a manager that handles the application of Nominally Defined Tolerance settings.</param>
    public ToleranceSettingsViewModel(IFacade facade, INominallyDefinedToleranceDisplayPropsFactory nominallyDefinedFactory,
        IToleranceDisplayFactory toleranceDisplayFactory)
    {
        Factory = toleranceDisplayFactory;
        ToleranceNominallyDefinedViewModel =
            new ToleranceNominallyDefinedViewModel(facade, nominallyDefinedFactory);

        var userDefinedFactory =
            UserDefinedToleranceDisplayFactoryBuilder.CreateFactory(facade, toleranceDisplayFactory);

        UserDefinedToleranceViewModel =
            EditToleranceViewModelBuilder.Create(userDefinedFactory, facade);
        // Built from the nominally defined factory's list of items, and that same list is the one
        // the generated command later changes.
        ToleranceDefinedBySelectableValue =
            CreateSelectableValue(facade, nominallyDefinedFactory.GetToleranceSettings());

        // Subscribes last, after every child view model and the selector have been assigned.
        _listenForToleranceChanges = toleranceDisplayFactory.CreateListenerForToleranceChanges(ProcessorRefresh);
    }

    /// <summary>
    /// Static, so one provider maps enum values to localization keys for every instance and every
    /// item.
    /// </summary>
    public static readonly IProvideLocalizedEnumKey<ToleranceDefinedBy> LocalizedProvider =
        new EnumLocalizedKeyProvider<ToleranceDefinedBy>(type => type.GetLocalizationKey(), () => "Defined By (not used)");

    private static SelectableValue<string> CreateSelectableValue(IFacade facade,
        List<IToyWithToleranceSettingsAdapter> toysWithTolerances)
    {
        var selectableSettings = toysWithTolerances
            .Select(t => CreateSelectableSettings(t, GetCommand))
            .ToList();

        // One item gives a plain selectable value; any other count, zero included, gives a multi
        // value built with the multiple watermark, e.g. three items give CreateMulti over three
        // settings.
        return selectableSettings.Count == 1
            ? SelectableValueBuilder.Create(selectableSettings[0])
            : SelectableValueBuilder.CreateMulti(selectableSettings, DisplayPropertyConstants.MultipleWatermark, true);

        #region local methods

        // Captures the whole toysWithTolerances list, so picking a value through any one item's
        // settings builds a command that sets ToleranceDefinedBy on every item, e.g. all three of
        // three.
        ICommandBase GetCommand(ToleranceDefinedBy newDefinedBy)
        {
            return new SetToleranceDefinedByCommand(facade, toysWithTolerances, newDefinedBy);
        }

        #endregion
    }

    private static ISelectableValueSettings_withCommand<string> CreateSelectableSettings(
        IToyWithToleranceSettingsAdapter toyWithToleranceSettings, Func<ToleranceDefinedBy, ICommandBase> getCommand)
    {
        // The current value is read through the lambda from the item's tolerance each time it is
        // asked for, not stored here.
        return EnumToStringSelectableValueSettings.Create<ToleranceDefinedBy>(
            () => toyWithToleranceSettings.GetTolerance().ToleranceDefinedBy,
            LocalizedProvider,
            getCommand);
    }

    #region IEditToleranceViewModel

    [Refreshable]
    public ToleranceNominallyDefinedViewModel ToleranceNominallyDefinedViewModel { get; }

    [Refreshable]
    public IEditToleranceViewModel UserDefinedToleranceViewModel { get; }

    [Refreshable]
    public SelectableValue<string> ToleranceDefinedBySelectableValue { get; }
    #endregion

    #region RefreshableVmBase implementation

    protected override void OnDispose()
    {
        _listenForToleranceChanges.Dispose();
        base.OnDispose();
    }
    #endregion

    /// <summary>
    /// Validity depends only on the user-defined view model; neither the nominally defined view
    /// model nor the selector is checked.
    /// </summary>
    public bool DisplayPropertiesAreValid()
    {
        return UserDefinedToleranceViewModel.DisplayPropertiesAreValid();
    }
}
