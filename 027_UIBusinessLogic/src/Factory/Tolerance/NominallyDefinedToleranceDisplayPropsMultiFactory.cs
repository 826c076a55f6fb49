/*
 * Combines several single nominally-defined factories so that a multi-selection can be edited as
 * one. The class settings are merged with a watermark for values that disagree, a class change is
 * applied to every adapter, and listeners and trackers cover all sources. It is built only through
 * CanCreate, and only when every underlying display factory qualifies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.Tolerance.TrackChanges;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class NominallyDefinedToleranceDisplayPropsMultiFactory : INominallyDefinedToleranceDisplayPropsMultiFactory
    {
        private readonly List<INominallyDefinedToleranceDisplayPropsSingleFactory> _sources;

        public List<IToyWithToleranceSettingsAdapter> ToysWithTolerance { get; }

        private NominallyDefinedToleranceDisplayPropsMultiFactory(IEnumerable<INominallyDefinedToleranceDisplayPropsSingleFactory> createNominallyDefinedToleranceDisplayProperties)
        {
            // The sources are materialised once, and ToysWithTolerance keeps the same order, with
            // one adapter per source.
            _sources = createNominallyDefinedToleranceDisplayProperties.ToList();
            ToleranceClassDisplaySettings = new SelectableValueMultiSettings<string>(
                _sources.Select(s => s.ToleranceClassDisplaySettings).ToList(),
                DisplayProperty.MultipleWatermark, true);
            ToysWithTolerance = _sources.Select(source => source.ToyWithTolerance).ToList();
        }

        public static bool CanCreate(IToleranceDisplayMultiFactory multiFactory,
            out INominallyDefinedToleranceDisplayPropsFactory nominallyDefinedDisplayFactory)
        {
            nominallyDefinedDisplayFactory = null;
            var createNominallyDefinedToleranceDisplayProperties = new List<INominallyDefinedToleranceDisplayPropsSingleFactory>();
            foreach (var factory in multiFactory.Factories)
            {
                if (NominallyDefinedToleranceDisplayPropsFactory.CanCreate(factory, out var nextFactory))
                {
                    createNominallyDefinedToleranceDisplayProperties.Add(nextFactory);
                    continue;
                }

                // One factory that does not qualify rejects the whole selection and leaves the out
                // value null, so no partial multi factory is made; an empty Factories list yields
                // a multi factory with no sources.
                return false;
            }

            nominallyDefinedDisplayFactory =
                new NominallyDefinedToleranceDisplayPropsMultiFactory(createNominallyDefinedToleranceDisplayProperties);
            return true;
        }

        public ISelectableValue<string> CreateToleranceClassDisplayProperty(IFacade facade)
        {
            return DisplayProperties.SelectableValueBuilder.CreateMulti(
                _sources.Select(s => s.ToleranceClassDisplaySettings).ToList(),
                s => NominallyDefinedToleranceDisplayPropsFactory.GetSetToleranceClassCommand(facade, s,
                    ToysWithTolerance), DisplayProperty.MultipleWatermark, true);
        }

        public bool? ToleranceIsNominallyDefined =>
            _sources.Define(source => source.ToleranceIsNominallyDefined, false);

        public ISelectableValueSettings<string> ToleranceClassDisplaySettings { get; }

        public IDisposable CreateListenerForToleranceChanges(Action onEventFired)
        {
            // Each adapter's general settings are watched through INotifyPropertyChanged, and the
            // Cast throws if any settings object does not implement it.
            var generalTolerances =
                ToysWithTolerance.Select(a => a.GetTolerance().GeneralToleranceSettings).Cast<INotifyPropertyChanged>()
                    .ToArray();
            return new ToleranceChangedListener(onEventFired, generalTolerances);
        }

        [CanBeNull]
        public IToleranceTable ToleranceTable
        {
            get
            {
                // Returns the shared table only when every source's table equals the first, e.g.
                // tables A, A, A give A while A, B give null; this needs at least one source,
                // because _sources[0] is indexed.
                var yieldList = _sources.Select(source => source.ToleranceTable).ToList();
                IToleranceTable firstTable = _sources[0].ToleranceTable;
                if (yieldList.All(s => s.Equals(firstTable)))
                {
                    return firstTable;
                }

                return null;
            }
        }

        /// <summary>
        /// Each source serves directly as one change check inside the combined tracker.
        /// </summary>
        public IObjectChangedTracker GetToleranceChangedTracker() => 
            new MultiObjectChangedTracker(new List<ICheckIfToleranceChanges>(_sources));
    }
}
