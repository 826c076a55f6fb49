/*
 * Builds the display properties for one toleranced criterion. Every property gets lambdas rather
 * than stored values, so each read goes back through TolerancedCriteriaProvider and shows the
 * criterion's current state. Edits become commands built with the shared facade. Bool properties
 * and the nominal are disabled while the criterion's toy is locked. The behavior resolved from the
 * criterion tag decides whether the nominal may go negative and whether it may be overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

public class CriteriaDisplayFactory : ICriteriaDisplaySingleFactory
{
    protected readonly IFacade _facade;

    public CriteriaDisplayFactory(IFacade facade, ITolerancedCriteriaProvider tolerancedCriteriaProvider, IDoubleDisplayFactory doubleDisplayFactory)
    {
        _facade = facade;
        TolerancedCriteriaProvider = tolerancedCriteriaProvider;
        DoubleDisplayFactory = doubleDisplayFactory;
        // Resolved once from the provider's id tag, so the behavior stays fixed for the factory's
        // lifetime.
        CriteriaBehavior = CriteriaBehavior.GetBehavior(tolerancedCriteriaProvider.Id.Tag);
    }
    /// <summary>
    /// Copy constructor for derived factories: it rebuilds from the same facade, provider and
    /// double factory, so the behavior is resolved again from the same tag.
    /// </summary>
    protected CriteriaDisplayFactory(CriteriaDisplayFactory f) : this(f._facade, f.TolerancedCriteriaProvider, f.DoubleDisplayFactory) { }

    /// <summary>
    /// Both accessors re-read the provider's value on every call, so the lambdas below always read
    /// the provider's current criterion rather than a captured one.
    /// </summary>
    private IHighTolerance? Tolerance => TolerancedCriteriaProvider.Value.GetTolerance();
    private ICriteriaDouble Criteria => TolerancedCriteriaProvider.Value.Criteria;

    public ITolerancedCriteriaProvider TolerancedCriteriaProvider { get; }
    public IDoubleDisplayFactory DoubleDisplayFactory { get; }
    public CriteriaBehavior CriteriaBehavior { get; }

    protected IDoubleDisplayValue CreateDisplayProperty(Func<string> label, bool isReadOnly)
    {
        return DoubleDisplayFactory.CreateDisplayProperty(label, isReadOnly);
    }

    public ITextValue CreateSourceNameDisplayProperty()
    {
        return new TextValue(
            () => _facade, 
            () => Strings.Name, 
            DisplayPropertyTooltip.None, 
            true
        ) {
            DataSource = () => TolerancedCriteriaProvider.ToyWithTolerance.GetToy().Name,
        };
    }
    
    public ITextValue CreateNameDisplayProperty()
    {
        return new TextValue(
               () => _facade, 
               () => Strings.Name, 
               DisplayPropertyTooltip.None, 
               true
           ) {
               DataSource = () => Criteria.Id.CriteriaName(), 
           };
    }

    public ITextValue CreateCharacteristicIdDisplayProperty()
    {
        return new TextValue(
            () => _facade,
            () => Strings.Name,
            DisplayPropertyTooltip.None, 
            false
        ) {
            DataSource = () =>
            {
                var characteristicsIdSettings = TolerancedCriteriaProvider.GetCharacteristicsIdSettings();
                // Criteria without an entry in the settings map display null.
                if (characteristicsIdSettings.CharacteristicIds.TryGetValue(Criteria.Id, out var id))
                {
                    return id;
                }

                return null;
            },
            CommandWhenChanged = newVal => new ModifyCharacteristicsIdCommand(_facade, TolerancedCriteriaProvider.GetCharacteristicsIdSettings(), Criteria.Id, newVal),
            ValidChange = value =>
            {
                var isAlreadyUsed = TolerancedCriteriaProvider.GetCharacteristicsIdSettings().CharacteristicIds.Values.Contains(value);
                return isAlreadyUsed ? string.Format(CommandStrings._0__is_already_used_, value) : null!;
            },
        };
    }

    public IDoubleDisplayValue CreateNominalDisplayProperty()
    {
        IDoubleDisplayValue displayProperty;
        // GDT criteria whose nominal override is an angle get an angle editor; all others use the
        // injected double factory.
        if (Criteria is CriteriaGDT { NominalOverrideIsAnAngle: true })
        {
            displayProperty = new AngleValue(() => _facade, () => Strings.Nominal, DisplayPropertyTooltip.None, readOnly: false);
        }
        else
        {
            displayProperty = CreateDisplayProperty(() => Strings.Nominal, false);
        }

        // A missing nominal displays as 0.
        displayProperty.DataSource = () => Criteria.Nominal ?? 0;
        displayProperty.CommandWhenChanged = newVal => new SetCriteriaNominalOverrideCommand(_facade, this.TolerancedCriteriaProvider.YieldList(), newVal);
        // The lower bound is 0 unless the tag behavior allows negative nominals, in which case it
        // is double.MinValue.
        displayProperty.MinValue = GetNominalMinValue();
        // Editable only while the nominal is overridden and the toy is unlocked.
        displayProperty.EnabledCheck = () => Criteria.NominalOverridden && NotLocked;
        return displayProperty;
    }

    private bool NotLocked => !TolerancedCriteriaProvider.ToyWithTolerance.GetToy().Locked;

    private double GetNominalMinValue()
    {
        if (CriteriaBehavior.CanNominalBeNegative)
            return double.MinValue;
        return 0;
    }

    private BoolValue CreateBoolValue(Func<string> label, Func<bool?> dataSource, Func<bool, ICommandBase>? commandWhenChanged)
    {
        // Each bool property built here is disabled while the owning toy is locked.
        return new BoolValue(label, DisplayPropertyTooltip.None)
        {
            CommandWhenChanged = commandWhenChanged,
            DataSource = dataSource,
            EnabledCheck = () => NotLocked
        };
    }

    /// <summary>
    /// Needs both the parent to support nominal overrides and the tag behavior to allow them; this
    /// drives the override checkbox's visibility.
    /// </summary>
    protected bool CanOverrideNominal => TolerancedCriteriaProvider.ParentHasNominalOverrides() && CriteriaBehavior.CanOverrideNominal;


    public IBoolValue CreateNominalOverriddenDisplayProperty()
    {
        var result = CreateBoolValue(
            () => null!,
            () => Criteria.NominalOverridden,
            state => SetCriteriaNominalOverrideCommand.Create(_facade, this.TolerancedCriteriaProvider.YieldList(), state)
        );

        result.VisibilityCheck = () => CanOverrideNominal;
        return result;
    }

    public virtual IBoolValue CreateIsActiveDisplayProperty()
    {
        return CreateBoolValue(
                () => PropertyStrings.Criteria_Active,
                () => TolerancedCriteriaProvider.GetIsActive(),
                isActive => new SetCriteriaActiveCommand(_facade, new List<IExposeActiveTolerancedCriteria>() { TolerancedCriteriaProvider }, isActive)
                );
    }

    public IDoubleDisplayValue CreateActualDisplayProperty()
    {
        var displayProperty = CreateDisplayProperty(() => Strings.Actual, isReadOnly: true);
        displayProperty.DataSource = () => Criteria.Actual;
        // Hidden until a measurement has produced an actual value.
        displayProperty.VisibilityCheck = () => Criteria.Actual.HasValue;
        return displayProperty;
    }

    public virtual IDoubleDisplayValue CreateDeltaDisplayProperty()
    {
        var displayProperty = CreateDisplayProperty(() => PropertyStrings.Delta, isReadOnly: true);
        displayProperty.DataSource = () => Criteria.Delta;
        displayProperty.VisibilityCheck = () => Criteria.Delta.HasValue;
        return displayProperty;
    }

    public virtual IDoubleDisplayValue CreateAmountOutDisplayProperty()
    {
        var displayProperty = CreateDisplayProperty(() => PropertyStrings.Amount_Out, isReadOnly: true);
        // Null unless there is a delta and a tolerance result other than None. For example, a
        // delta of 0.3 with a result present goes to the tolerance's EvaluateAmountOut, while a
        // criterion without a tolerance still yields null.
        displayProperty.DataSource = () =>
        {
            var delta = Criteria.Delta;
            if (!delta.HasValue)
                return null;
            var criteriaState = TolerancedCriteriaProvider.Value.ToleranceResult?.Result;
            if (criteriaState is null or TolResult.None)
                return null;

            return Tolerance?.EvaluateAmountOut(delta.Value);
        };
        return displayProperty;
    }

    public CriteriaDeviationState GetCriteriaDeviationState() => TolerancedCriteriaProvider.Value.GetCriteriaDeviationState();
    /// <summary>
    /// Deviation is shown for every state except Accepted.
    /// </summary>
    public bool IsDeviationVisible() => GetCriteriaDeviationState() != CriteriaDeviationState.Accepted;
    public bool IsActive() => TolerancedCriteriaProvider.GetIsActive();
    public IObservable<EventArgs> CreateCharacteristicsIdChangedObserver() => TolerancedCriteriaProvider.GetCharacteristicsIdSettings().CreateCharacteristicsIdChangedObserver();
    /// <summary>
    /// Tag and Id read the current criterion, not the provider id used to pick the behavior.
    /// </summary>
    public GARSALIA.Data.Metrology.Criteria Tag => Criteria.Id.Tag;
    public CriteriaId Id => Criteria.Id;
}
