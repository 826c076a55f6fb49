/*
 * Calls an action after property changes on tolerance objects. It watches each given object plus
 * the general and user-defined tolerances nested in deviation or form-and-position settings.
 * Changes are batched in 20 ms windows, and disposing the listener ends the subscription.
 */
using System.ComponentModel;
using System.Data;
using System.Reactive;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace UI.BusinessLogic.Factory.Tolerance.TrackChanges;

public class ToleranceChangedListener : IDisposable
{
    private readonly Action _onEvent;
    private readonly IDisposable _listeners;

    public ToleranceChangedListener(Action onEvent, params INotifyPropertyChanged[] tolerances)
    {
        // Null tolerances throw NoNullAllowedException before any subscription is made.
        if (tolerances.Any(t => t == null))
        {
            throw new NoNullAllowedException();
        }
        
        _onEvent = onEvent;
        _listeners = ListenForToleranceChanged(tolerances);
    }

    /// <summary>
    /// Buffer emits a list every 20 ms, empty ones included. The Where drops the empty lists, so
    /// five changes within one window cause a single call.
    /// </summary>
    private IDisposable ListenForToleranceChanged(INotifyPropertyChanged[] tolerances) =>
        tolerances
            .SelectMany(GetObservables).ObserveAnyPropertyChanged()
            .Buffer(TimeSpan.FromMilliseconds(20)) // just to "debounce" some updates
            .Where(events => events.Any())
            .Subscribe(_ => _onEvent());

    private static List<INotifyPropertyChanged> GetObservables(INotifyPropertyChanged propertyChanged)
    {
        var res = new List<INotifyPropertyChanged>
        {
            propertyChanged
        };
        if (propertyChanged is IToleranceDeviationSettings toleranceDeviationSettings)
        {
            res.Add(toleranceDeviationSettings.GeneralToleranceSettings);
            res.Add(toleranceDeviationSettings.UserDefinedTolerance);
        }

        // This check is separate from the deviation case, so an object implementing both
        // interfaces adds four nested objects.
        if (propertyChanged is IFormAndPositionToleranceSettings formAndPositionToleranceSettings)
        {
            res.Add(formAndPositionToleranceSettings.GeneralToleranceSettings);
            res.Add(formAndPositionToleranceSettings.UserDefinedTolerance);
        }
        
        return res;
    }
    
    public void Dispose()
    {
        _listeners.Dispose();
    }
}
