/*
 * Follows one criterion, found by Id, inside a criteria set provider, and exposes its value,
 * active flag and a toy-with-tolerance adapter. The constructor subscribes only to changes of the
 * provider's TolerancedCriteriaSet. It then looks up the current value and builds the adapter from
 * that value's tolerance. The adapter is built once and is not rebuilt on later updates. Nominal
 * overrides are written into the parent's override dictionary. After that, either the GDT check is
 * marked dirty or the whole set provider recomputes. The active state is read from and written to
 * the IActiveCriteria passed in.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

namespace UI.BusinessLogic.ViewModels.Criteria;

[DebuggerDisplay("Id: {Id}, Toy: {" + nameof(ToyWithTolerance) + "}")]
public class TolerancedCriteriaProvider : IDisposable, ITolerancedCriteriaProvider,
    IExposeActiveTolerancedCriteria
{
    private readonly ITolerancedCriteriaSetProvider _tolerancedCriteriaSetProvider;
    private readonly IActiveCriteria _activeCriteria;

    public TolerancedCriteriaProvider(
        ITolerancedCriteriaSetProvider tolerancedCriteriaSetProvider,
        CriteriaId id,
        IActiveCriteria activeCriteria)
    {
        Id = id;
        _tolerancedCriteriaSetProvider = tolerancedCriteriaSetProvider;
        _activeCriteria = activeCriteria;
        // Other property changes, such as the active subset or in-tolerance flag, are ignored
        // because they cannot change which criterion has this Id.
        _onTolerancedCriteriaSetChanged = tolerancedCriteriaSetProvider.ObservePropertyChanged()
            .Where(args => args.EventArgs.PropertyName == nameof(ITolerancedCriteriaSetProvider.TolerancedCriteriaSet))
            .Subscribe(_ => Update());

        // Must run before the adapter is built, since CreateToyWithTolerance reads Value.
        Update();
        ToyWithTolerance = CreateToyWithTolerance();
    }

    public CriteriaId Id { get; }

    public ITolerancedCriteriaDouble Value { get; private set; }
    private readonly IDisposable _onTolerancedCriteriaSetChanged;

    public IToyWithTolerance ToyWithTolerance { get; }

    public CharacteristicsIdSettings GetCharacteristicsIdSettings()
    {
        return _tolerancedCriteriaSetProvider.GetCharacteristicsIdSettings();
    }

    public void SetNominalOverride(double nominalOverride)
    {
        var dict = this.ParentsNominalOverrides();
        // Without a parent override dictionary the call does nothing and nothing is refreshed.
        if (dict is null)
        {
            return;
        }

        // The indexer adds a new entry or replaces an existing one.
        dict[Id] = nominalOverride;
        MarkDirtyOrRefresh();
    }

    public void RemoveNominalOverride()
    {
        var nominalOverrides = this.ParentsNominalOverrides();
        if (nominalOverrides is null)
        {
            return;
        }

        nominalOverrides.Remove(Id);
        MarkDirtyOrRefresh();
    }

    private void MarkDirtyOrRefresh()
    {
        // GDT criteria recompute through their own check. Other criteria need the set provider to
        // rebuild, and its TolerancedCriteriaSet notification then refreshes Value here.
        if (Value.Criteria is CriteriaGDT gdt)
        {
            gdt.Check.MarkDirty();
        }
        else
        {
            _tolerancedCriteriaSetProvider.ProcessorRefresh();
        }
    }

    private IToyWithTolerance CreateToyWithTolerance()
    {
        var toyWithToleranceAdapter =
            ToyWithHighTolerance.Create(_tolerancedCriteriaSetProvider.Toy, Value.GetTolerance());

        // The deviation adapter is used when it can be built from the high-tolerance adapter;
        // otherwise the high-tolerance adapter is used as it is.
        if (ToyWithToleranceDeviation.CanCreate(toyWithToleranceAdapter, out var toyWithToleranceDeviation))
            return toyWithToleranceDeviation;

        return toyWithToleranceAdapter;
    }

    private void Update()
    {
        var newCriteria = GetCriteria();
        // If the Id is no longer in the set, the last found value is kept instead of becoming
        // null.
        if (newCriteria is not null)
            Value = newCriteria;
    }

    private ITolerancedCriteriaDouble GetCriteria()
    {
        var tolerancedCriteriaDoubles = _tolerancedCriteriaSetProvider.TolerancedCriteriaSet;
        // A null set is treated as an error, while an Id that is not found only yields null.
        if (tolerancedCriteriaDoubles == null)
            throw new NoNullAllowedException();

        // If several entries share the Id, the first one in list order wins.
        return tolerancedCriteriaDoubles.FirstOrDefault(i => i.Criteria.Id.Equals(Id));
    }

    public bool GetIsActive()
    {
        return _activeCriteria.IsActive(Id);
    }

    public void SetIsActive(bool isActive)
    {
        _activeCriteria.SetActive(Id, isActive);
    }

    public void Dispose()
    {
        _onTolerancedCriteriaSetChanged.Dispose();
    }

    public IToyWithTolerancedCriteriaSet Toy => _tolerancedCriteriaSetProvider.Toy;

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
