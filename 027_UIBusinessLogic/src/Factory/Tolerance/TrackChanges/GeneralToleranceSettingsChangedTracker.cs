/*
 * Reports a change in general tolerance settings when either the settings object or the tolerance
 * returned by its GetTolerance changes.
 */
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;

namespace UI.BusinessLogic.Factory.Tolerance.TrackChanges;

public class GeneralToleranceSettingsChangedTracker : MultiObjectChangedTracker
{
    public GeneralToleranceSettingsChangedTracker(Func<IGeneralToleranceSettings> getValue) 
        : base(GetToleranceTrackers(getValue))
    {
    }
        
    private static List<IObjectChangedTracker> GetToleranceTrackers(Func<IGeneralToleranceSettings> getValue)
    {
        // The lambda calls getValue each time it runs, so the tolerance comes from whichever
        // settings object getValue returns at that moment.
        var toleranceChanged = new ToleranceChangedTracker(()=>getValue.Invoke().GetTolerance());
        var settingsChanged = new ObjectChangedTracker<IGeneralToleranceSettings>(getValue, EqualityComparer<IGeneralToleranceSettings>.Default);
        return new List<IObjectChangedTracker>{toleranceChanged, settingsChanged};
    }
}
