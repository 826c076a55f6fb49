/*
 * Presents several single-criterion factories as one set of display properties for a
 * multi-selection. Each Create method asks every source factory for its property and merges the
 * results into a multi value. Bool and text results are cast to the concrete BoolValue and
 * TextValue types, so the source factories must return those. For the override and active flags,
 * the combined property's command spans all providers, so one change reaches the whole selection
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

public class CriteriaDisplayMultiFactory : ICriteriaDisplayMultiFactory
{
    private readonly IFacade _facade;
    public CriteriaDisplayMultiFactory(IFacade facade, List<ICriteriaDisplaySingleFactory> sourceFactories)
    {
        _facade = facade;
        Factories = sourceFactories;
        // Captured once at construction; later changes to the Factories list do not update it.
        TolerancedCriteriaProviders = Factories.Select(f => f.TolerancedCriteriaProvider).ToList();
    }

    /// <summary>
    /// Shares the source list with the original rather than copying it.
    /// </summary>
    public CriteriaDisplayMultiFactory(CriteriaDisplayMultiFactory f) : this(f._facade, f.Factories) { }

    public List<ICriteriaDisplaySingleFactory> Factories { get; }
    public List<ITolerancedCriteriaProvider> TolerancedCriteriaProviders { get; }

    protected IDoubleDisplayValue CreateMultiDoubleDisplayProp(IEnumerable<IDoubleDisplayValue> displayProperties)
    {
        // The first factory's double display factory merges all the values, so Factories must be
        // non-empty.
        return Factories[0].DoubleDisplayFactory.CreateMultiDisplayValue(displayProperties);
    }

    private static MultiBoolValue CreateMultiBoolValue<T>(List<T> sourceFactories, Func<T, IBoolValue> getDataSource, IFacade facade) where T : class
    {
        return new MultiBoolValue(facade, sourceFactories.Select(factory => (BoolValue)getDataSource(factory)), sourceFactories, () => facade.CriteriaPanelViewModel);
    }
    
    private static MultiTextValue CreateMultiTextValue<T>(List<T> sourceFactories, Func<T, ITextValue> getDataSource, IFacade facade) where T : class
    {
        return new MultiTextValue(facade, sourceFactories.Select(factory => (TextValue)getDataSource(factory)), sourceFactories, () => facade.CriteriaPanelViewModel);
    }

    public ITextValue CreateSourceNameDisplayProperty()
    {
        return 
            CreateMultiTextValue(Factories, factory => factory.CreateSourceNameDisplayProperty(), _facade);
    }
    
    public ITextValue CreateNameDisplayProperty()
    {
        return 
            CreateMultiTextValue(Factories, factory => factory.CreateNameDisplayProperty(), _facade);
    }

    public ITextValue CreateCharacteristicIdDisplayProperty()
    {
        return CreateMultiTextValue(Factories, factory => factory.CreateCharacteristicIdDisplayProperty(), _facade);
    }

    public IDoubleDisplayValue CreateNominalDisplayProperty()
    {
        return CreateMultiDoubleDisplayProp(Factories.Select(s => s.CreateNominalDisplayProperty()));
    }

    public IBoolValue CreateNominalOverriddenDisplayProperty()
    {
        var result =
            CreateMultiBoolValue(Factories, factory => factory.CreateNominalOverriddenDisplayProperty(), _facade);
        // Replaces the command so that one override command covers every selected provider.
        result.CommandWhenChanged = newVal =>
            SetCriteriaNominalOverrideCommand.Create(_facade, TolerancedCriteriaProviders, newVal);
        return result;
    }

    public IBoolValue CreateIsActiveDisplayProperty()
    {
        return new MultiBoolValue(_facade, Factories.Select(s => (BoolValue)s.CreateIsActiveDisplayProperty()), Factories, () => _facade.CriteriaPanelViewModel) {
            CommandWhenChanged = isActive => new SetCriteriaActiveCommand(_facade, new List<IExposeActiveTolerancedCriteria>(TolerancedCriteriaProviders), isActive)
        };
    }

    public IDoubleDisplayValue CreateActualDisplayProperty()
    {
        return CreateMultiDoubleDisplayProp(Factories.Select(s => s.CreateActualDisplayProperty()));
    }

    public IDoubleDisplayValue CreateDeltaDisplayProperty()
    {
        List<IDoubleDisplayValue> deltaDisplayProperties = Factories.Select(s => s.CreateDeltaDisplayProperty()).ToList();
        var displayProperty = CreateMultiDoubleDisplayProp(deltaDisplayProperties);
        // Visible when at least one selected criterion has a delta.
        displayProperty.VisibilityCheck = () => deltaDisplayProperties.Any(d => d.IsVisible);
        return displayProperty;
    }

    public IDoubleDisplayValue CreateAmountOutDisplayProperty()
    {
        return CreateMultiDoubleDisplayProp(Factories.Select(s => s.CreateAmountOutDisplayProperty()));
    }

    public CriteriaDeviationState GetCriteriaDeviationState()
    {
        // The per-factory states are folded into one through a list extension.
        return Factories
            .Select(si => si.GetCriteriaDeviationState())
            .ToList()
            .GetCriteriaDeviationState();
    }

    /// <summary>
    /// Deviation shows if any factory shows it, while IsActive needs every factory to be active; on
    /// an empty list these give false and true.
    /// </summary>
    public bool IsDeviationVisible() => Factories.Any(s => s.IsDeviationVisible());
    public bool IsActive() => Factories.All(f => f.IsActive());
    /// <summary>
    /// Merges the characteristic-id streams of all criteria, so a change to any one fires the
    /// combined stream.
    /// </summary>
    public IObservable<EventArgs> CreateCharacteristicsIdChangedObserver() => Factories.Select(f => f.CreateCharacteristicsIdChangedObserver()).Merge();
    /// <summary>
    /// The tag of the first factory stands for the whole selection.
    /// </summary>
    public GARSALIA.Data.Metrology.Criteria Tag => Factories[0].Tag;
}
