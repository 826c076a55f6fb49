/*
 * Builds a toy's toleranced criteria in a frame of reference given by a delegate, using the
 * default tolerances from application settings. It can remove criteria types the toy view model
 * asks to hide. From the result it derives the active subset and whether every active criterion is
 * in tolerance. The set is recomputed at construction, on every property change of the
 * active-criteria store and on ProcessorRefresh. The frame is read at each recompute, so a frame
 * change shows only after the next one. Criterion providers created here share this set and the
 * same active-criteria store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels.Criteria;

public class TolerancedCriteriaSetProvider :
    ITolerancedCriteriaSetProvider, IDisposable
{
    private readonly Func<NTransform> _getFrameOfReference;
    private readonly ActiveCriteria _activeCriteria;
    private readonly IToyWithTolerancedCriteriaSet _toyWithTolerancedCriteriaSet;
    private readonly IDisposable _listenForActiveChanges;

    public TolerancedCriteriaSetProvider(ICriteria toyVm, Func<NTransform> getFrameOfReference, ActiveCriteria activeCriteria)
    {
        _toyWithTolerancedCriteriaSet = toyVm.Toy;
        // The hidden types are kept as a delegate, so they are read again on every recompute.
        if (toyVm is IFilterCriteria filter)
        {
            GetFilter = filter.CriteriaTypesToHide;
        }

        _getFrameOfReference = getFrameOfReference;
        _activeCriteria = activeCriteria;
        ActiveComparer = new ActiveEqualityComparer(_activeCriteria);

        UpdateTolerancedCriteriaSet();

        _listenForActiveChanges = activeCriteria.ObservePropertyChanged()
            .Subscribe(_ => this.UpdateTolerancedCriteriaSet());
    }

    private Func<List<GARSALIA.Data.Metrology.Criteria>> GetFilter { get; }

    public static TolerancedCriteriaSetProvider CreateUsingWorkingFrame(ICriteria toyVm, IFacade facade)
    {
        // The working frame is looked up at each recompute; a null facade or building gives a null
        // frame.
        return new TolerancedCriteriaSetProvider(toyVm, () => facade?.Building?.Converter.WorkingFrameRef, toyVm.ActiveCriteria);
    }

    private List<ITolerancedCriteriaDouble> _tolerancedCriteriaSet = new();
    private bool _allActiveAreInTolerance;
    private List<ITolerancedCriteriaDouble> _activeTolerancedCriteriaSet;
    private readonly IEqualityComparer<ITolerancedCriteriaDouble> ActiveComparer;

    public List<ITolerancedCriteriaDouble> TolerancedCriteriaSet
    {
        get => _tolerancedCriteriaSet;
        private set
        {
            _tolerancedCriteriaSet = value;
            OnPropertyChanged();
        }
    }

    public bool AllActiveAreInTolerance
    {
        get => _allActiveAreInTolerance;
        private set
        {
            // A notification is raised only when the verdict flips.
            if (value == _allActiveAreInTolerance)
                return;
            _allActiveAreInTolerance = value;
            OnPropertyChanged();
        }
    }

    public List<ITolerancedCriteriaDouble> ActiveTolerancedCriteriaSet
    {
        get => _activeTolerancedCriteriaSet;
        private set
        {
            _activeTolerancedCriteriaSet = value;
            OnPropertyChanged();
        }
    }

    private bool GetAllActiveAreInTolerance()
    {
        bool IsWithinTolerance(ITolerancedCriteriaDouble tolerancedCriteriaDouble)
        {
            if (tolerancedCriteriaDouble.Criteria is CriteriaGDT gdt)
            {
                // A GDT criterion passes only when DidPass is true; false or null count as a
                // failure.
                return gdt.DidPass is true;
            }

            // Other criteria pass when the amount out of tolerance is zero within tolerance, and a
            // missing result counts as a pass.
            return tolerancedCriteriaDouble.ToleranceResult?.AmountOut.IsZeroWithinTolerance() ?? true;
        }
        // All returns true on an empty list, so having no active criteria counts as in tolerance.
        return ActiveTolerancedCriteriaSet.All(IsWithinTolerance);
    }

    private void UpdateTolerancedCriteriaSet()
    {
        var tolerancedCriteriaSet = _toyWithTolerancedCriteriaSet.GetTolerancedCriteriaSetInFrame(_getFrameOfReference.Invoke(), OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances);
        // A null set leaves all three properties as they were and raises nothing.
        if (tolerancedCriteriaSet is null)
            return;

        // Filtering comes before publishing, so hidden types are missing from both the full and
        // the active set.
        Filter(tolerancedCriteriaSet);

        TolerancedCriteriaSet = tolerancedCriteriaSet;
        // Example: with three criteria of which two are active, this gives a new two-item list,
        // and the verdict below checks only those two.
        ActiveTolerancedCriteriaSet = tolerancedCriteriaSet.Where(c => _activeCriteria.IsActive(c.Id)).ToList();
        // Must come after the active set is assigned, because the check reads
        // ActiveTolerancedCriteriaSet.
        AllActiveAreInTolerance = GetAllActiveAreInTolerance();
    }

    private void Filter(List<ITolerancedCriteriaDouble> tolerancedCriteriaSet)
    {
        var typesToHide = GetFilter?.Invoke();
        if (typesToHide is null)
            return;

        // Removes entries in place, matching on the Tag of each criterion's Id.
        tolerancedCriteriaSet.RemoveAll(c => typesToHide.Contains(c.Criteria.Id.Tag));
    }

    public ITolerancedCriteriaProvider CreateTolerancedCriteriaProvider(CriteriaId id)
    {
        // Providers share this store, so their SetIsActive writes reach the same state this set
        // reads when it recomputes.
        return new TolerancedCriteriaProvider(this, id, _activeCriteria);
    }

    public CharacteristicsIdSettings GetCharacteristicsIdSettings()
    {
        return _toyWithTolerancedCriteriaSet.CharacteristicsIdSettings;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public void ProcessorRefresh()
    {
        UpdateTolerancedCriteriaSet();
    }

    public IToyWithTolerancedCriteriaSet Toy => _toyWithTolerancedCriteriaSet;

    public void Dispose()
    {
        _listenForActiveChanges?.Dispose();
    }
}
