using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Event args for whether there are unsaved changes
    /// </summary>
    public class UnsavedChangesStatusChangedEventArgs
    : EventArgs
    {
        /// <summary>
        /// Creates a new <see cref="UnsavedChangesStatusChangedEventArgs"/>
        /// </summary>
        /// <param name="areThereUnsavedChanges">true if there are changes, false if not</param>
        public UnsavedChangesStatusChangedEventArgs(bool areThereUnsavedChanges)
        {
            this.AreThereChanges = areThereUnsavedChanges;
        }

        /// <summary>
        /// Gets true if there are changes, false otherwise
        /// </summary>
        public bool AreThereChanges { get; }
    }

    /// <summary>
    /// Keep track of changes to an object's properties
    /// </summary>
    public sealed class ChangeTracker
    : IDisposable
    {
        /// <summary>
        /// Dictionary containing original values for each registered object's properties.
        /// </summary>
        private readonly Dictionary<INotifyPropertyChanged, Dictionary<string, object?>> _originalValues = new Dictionary<INotifyPropertyChanged, Dictionary<string, object?>>();

        /// <summary>
        /// A dictionary containing any changes in properties that have occurred
        /// </summary>
        private Dictionary<INotifyPropertyChanged, HashSet<string>>? _propertiesWithChanges;

        /// <summary>
        /// Flag indicating whether a reset is happening, prevents registering
        /// as a change.
        /// </summary>
        private bool _cancelling;

        /// <summary>
        /// Event fired when the unsaved change status changes.
        /// </summary>
        public event EventHandler<UnsavedChangesStatusChangedEventArgs>? UnsavedChangesStatusChanged;

        /// <summary>
        /// Register for changes on an object.
        /// </summary>
        /// <param name="dataObject">The object to register.</param>
        /// <param name="propNames">
        /// List of Property Names of properties to register for changes
        /// and track their original values.
        /// </param>
        /// <exception cref="AmbiguousMatchException">
        /// If more than one property is found with the specified name
        /// and matching binding constraints.
        /// </exception>
        public void RegisterForChanges(INotifyPropertyChanged dataObject, List<string> propNames)
        {
            if (!this._originalValues.ContainsKey(dataObject))
            {
                this._originalValues.Add(dataObject, new Dictionary<string, object?>());
                // Subscribes only on first registration, so registering the same object again
                // never adds a second handler.
                dataObject.PropertyChanged += this.DataObjectOnPropertyChanged;
            }

            var originalDatum = this._originalValues[dataObject];
            var cType = dataObject.GetType();
            foreach (var propName in propNames)
            {
                // Throws if the named property does not exist on the runtime type, because
                // GetProperty returns null and the result is dereferenced.
                var value = cType.GetProperty(propName)!.GetValue(dataObject);
                // Registering again overwrites the stored original, so later edits are measured
                // against the value at the latest registration.
                if (!originalDatum.ContainsKey(propName))
                {
                    originalDatum.Add(propName, value);
                }
                else
                {
                    originalDatum[propName] = value;
                }
            }
        }

        /// <summary>
        /// Reverts all the changes that have occurred since the list began keeping track
        /// </summary>
        public void ResetChanges()
        {
            // Null means no changes are recorded, so there is nothing to revert and no event is
            // raised.
            if (this._propertiesWithChanges is null)
            {
                return;
            }

            // Raised during the reverts so the setter notifications they trigger are not recorded
            // as new changes.
            this._cancelling = true;
            foreach (var ph in this._propertiesWithChanges)
            {
                var dataObject = ph.Key;
                var type = dataObject.GetType();
                foreach (var changedProp in ph.Value)
                {
                    var pInfo = type.GetProperty(changedProp);
                    var originalValue = this._originalValues[dataObject][changedProp];
                    pInfo!.SetValue(dataObject, originalValue);
                }
            }

            this._cancelling = false;
            // Clearing to null rather than emptying keeps AreThereChanges false, since that
            // property tests for null.
            this._propertiesWithChanges = null;
            this.UnsavedChangesStatusChanged?.Invoke(this, new UnsavedChangesStatusChangedEventArgs(false));
        }

        /// <summary>
        /// Gets whether there are any registered unsaved changes
        /// </summary>
        public bool AreThereChanges => this._propertiesWithChanges is not null;

        /// <summary>
        /// True only if the property currently differs from its registered original on that object.
        /// </summary>
        public bool DidPropertyChange(INotifyPropertyChanged dataObject, string setting)
        {
            if (this._propertiesWithChanges is null)
            {
                return false;
            }

            if (!this._propertiesWithChanges.TryGetValue(dataObject, out var changes))
            {
                return false;
            }

            return changes.Contains(setting);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Unsubscribes every registered object; the stored originals and recorded changes are
            // left in place.
            foreach (var dataObject in this._originalValues.Keys)
            {
                dataObject.PropertyChanged -= this.DataObjectOnPropertyChanged;
            }
        }

        private void DataObjectOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._cancelling)
            {
                return;
            }

            var dataObject = (INotifyPropertyChanged)sender;
            var propertyName = e.PropertyName;

            // Notifications for properties that were not registered, or with a null name, are
            // ignored.
            if (propertyName is null || !this._originalValues[dataObject].ContainsKey(propertyName))
            {
                return;
            }

            // The first recorded change creates the set and raises the event with true exactly
            // once until the set is cleared again.
            if (this._propertiesWithChanges is null)
            {
                this._propertiesWithChanges = [];

                this.UnsavedChangesStatusChanged?.Invoke(this, new UnsavedChangesStatusChangedEventArgs(true));
            }

            if (!this._propertiesWithChanges.ContainsKey(dataObject))
            {
                // The first change to an object is recorded without comparing against the
                // original, even if the new value equals it.
                this._propertiesWithChanges.Add(dataObject, [propertyName]);
            }
            else
            {
                var currentValue = dataObject.GetType().GetProperty(propertyName)!.GetValue(dataObject);
                var originalValue = this._originalValues[dataObject][propertyName];

                // A value set back to its original removes the entry; when no object has changes
                // left, the set becomes null and the event fires with false.
                if (Equals(currentValue, originalValue))
                {
                    this._propertiesWithChanges[dataObject].Remove(propertyName);
                    if (!this._propertiesWithChanges[dataObject].Any())
                    {
                        this._propertiesWithChanges.Remove(dataObject);
                        if (!this._propertiesWithChanges.Any())
                        {
                            this._propertiesWithChanges = null;

                            this.UnsavedChangesStatusChanged?.Invoke(this, new UnsavedChangesStatusChangedEventArgs(false));
                        }
                    }

                    return;
                }

                this._propertiesWithChanges[dataObject].Add(propertyName);
            }
        }
    }
}
