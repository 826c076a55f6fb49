/*
 * Combines trackers into one that reports a change when any of them does, and the second
 * constructor collects each object's tolerance tracker.
 */
using UI.Interfaces;

namespace UI.BusinessLogic.Factory.Tolerance.TrackChanges;

public class MultiObjectChangedTracker : IObjectChangedTracker
    {
        private readonly List<IObjectChangedTracker> _changeTrackers;

        public MultiObjectChangedTracker(List<IObjectChangedTracker> changeTrackers)
        {
            _changeTrackers = changeTrackers;
        }
        
        public MultiObjectChangedTracker(List<ICheckIfToleranceChanges> obs) 
            : this(obs.Select(s=>s.GetToleranceChangedTracker()).ToList())
        {
        }

        public bool HasChanged()
        {
            // Any stops at the first change, so later trackers are not queried in that call, and
            // an empty list reports no change.
            return _changeTrackers.Any(c => c.HasChanged());
        }
    }
