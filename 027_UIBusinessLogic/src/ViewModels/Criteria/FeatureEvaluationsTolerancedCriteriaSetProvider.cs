/*
 * Exposes a pattern criterion's feature evaluations as a criteria set. The set is read once at
 * construction and re-read whenever the pattern provider raises a property change or
 * ProcessorRefresh is called. When the provider's value is not a pattern GDT criterion, the
 * previous set is kept. Every criterion counts as active here, and the set always reports all
 * active criteria as in tolerance. Dispose ends the subscription to the pattern provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria;

public class FeatureEvaluationsTolerancedCriteriaSetProvider :
    ITolerancedCriteriaSetProvider, IDisposable
{
    private readonly ITolerancedCriteriaProvider _patternProvider;
    private readonly IDisposable _listenForUpdatesToPattern;

    public FeatureEvaluationsTolerancedCriteriaSetProvider(ITolerancedCriteriaProvider patternProvider)
    {
        _patternProvider = patternProvider;
        // The set is filled before subscribing, so providers created right after construction
        // already see the evaluations.
        UpdateTolerancedCriteriaSet();

        _listenForUpdatesToPattern = _patternProvider.ObservePropertyChanged()
            .Subscribe(_ => { this.UpdateTolerancedCriteriaSet(); });
    }

    private List<ITolerancedCriteriaDouble> _tolerancedCriteriaSet = new();

    public List<ITolerancedCriteriaDouble> TolerancedCriteriaSet
    {
        get => _tolerancedCriteriaSet;
        private set
        {
            _tolerancedCriteriaSet = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Constant result: pattern feature evaluations are not judged as a group here.
    /// </summary>
    public bool AllActiveAreInTolerance => true;

    public List<ITolerancedCriteriaDouble> ActiveTolerancedCriteriaSet { get; private set; } = new();

    private void UpdateTolerancedCriteriaSet()
    {
        var pattern = _patternProvider.Value as PatternGdtTolerancedCriteriaDouble;

        if (pattern is null)
            return;

        // The setter raises PropertyChanged, which makes TolerancedCriteriaProvider instances look
        // up their criterion again.
        TolerancedCriteriaSet = pattern.FeatureEvaluations;
        // The active set is the same list instance as the full set, and this auto-property raises
        // no change notification.
        ActiveTolerancedCriteriaSet = TolerancedCriteriaSet;
    }

    public ITolerancedCriteriaProvider CreateTolerancedCriteriaProvider(CriteriaId id)
    {
        // Providers built here get the shared AllAreActive store, so calling SetIsActive on them
        // has no effect.
        return new TolerancedCriteriaProvider(this, id, AllAreActive.Instance);
    }

    public CharacteristicsIdSettings GetCharacteristicsIdSettings()
    {
        return _patternProvider.GetCharacteristicsIdSettings();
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

    public void Dispose()
    {
        _listenForUpdatesToPattern?.Dispose();
    }

    public IToyWithTolerancedCriteriaSet Toy => _patternProvider.Toy;

    /// <summary>
    /// Singleton store that reports every id as active and ignores every SetActive call.
    /// </summary>
    public class AllAreActive : IActiveCriteria
    {
        public static readonly AllAreActive Instance = new();

        private AllAreActive()
        {
        }

        public void SetActive(CriteriaId id, bool isActive)
        {
        }

        [Conditional("DEBUG")]
        private static void ThrowIfCalledInDebug()
        {
            throw new InvalidOperationException(
                "Should not be exposed to UI. Should never be called. Objects using this type are not settable since they are for inner feature evaluations on patterns.");
        }

        public bool IsActive(CriteriaId id)
        {
            return true;
        }
    }
}
