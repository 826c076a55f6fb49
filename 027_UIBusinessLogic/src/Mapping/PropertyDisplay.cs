/*
 * Wraps one reflected property of a source object for display. It pairs the PropertyInfo with its
 * PropertyAttribute and reads the current value by reflection on each access. Displays can be
 * linked into a synced group that always starts with the instance itself. SimilarTo compares two
 * displays by attribute settings, property and group size. ValueChangedEvent fires only when
 * ValueMayHaveChanged is called. DataContextChangedEvent fires when PreparedDataContext receives a
 * different reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;

namespace UI.BusinessLogic.Mapping
{
    [DebuggerDisplay("{Property.Name} - '{Value}', Order: {Attribute.Order}, Group: {Attribute.Group}")]
    public class PropertyDisplay
    {
        private object _propertyValueSource;
        private readonly List<PropertyDisplay> _syncedProperties = new List<PropertyDisplay>();
        private object _preparedDataContext;

        public event EventHandler ValueChangedEvent;
        public event EventHandler DataContextChangedEvent;

        public PropertyDisplay(PropertyInfo prop, PropertyAttribute attribute, object propertyValueSource, string compositeGroupTemplate)
        {
            _propertyValueSource = propertyValueSource;
            Attribute = attribute;
            Property = prop;
            // The read-only wrapper is a view over _syncedProperties, so later AddSyncedProperty
            // calls show up through SyncedProperties.
            SyncedProperties = new ReadOnlyCollection<PropertyDisplay>(_syncedProperties);
            // Because the group starts with this instance, SyncedProperties.Count is at least 1,
            // and that count feeds SimilarTo.
            _syncedProperties.Add(this);
            CompositeGroupTemplate = compositeGroupTemplate;
        }

        public PropertyInfo Property { get; }

        public PropertyAttribute Attribute { get; }

        public string CompositeGroupTemplate { get; private set; }

        public ReadOnlyCollection<PropertyDisplay> SyncedProperties { get; }

        public object PreparedDataContext
        {
            get => _preparedDataContext;
            set
            {
                // Comparing object operands uses reference equality, so assigning a different
                // boxed copy of an equal value still raises the event.
                if (_preparedDataContext == value)
                    return;

                _preparedDataContext = value;
                DataContextChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public object ValueSource => _propertyValueSource;

        /// <summary>
        /// Read through reflection on every access, with no caching. It yields null when Property
        /// is null.
        /// </summary>
        public object Value => Property?.GetValue(_propertyValueSource);

        public bool IsVisible
        {
            get
            {
                // No context means hidden, an IVisible context supplies its own flag, and any
                // other non-null context counts as visible.
                if (PreparedDataContext == null)
                    return false;

                if (PreparedDataContext is UI.Interfaces.Data.IVisible vis)
                    return vis.IsVisible;

                return true;
            }
        }

        public void AddSyncedProperty(PropertyDisplay property)
        {
            // PropertyDisplay does not override Equals, so this is a reference check; re-adding a
            // member, including this instance, does nothing.
            if (_syncedProperties.Contains(property))
                return;
            // When the incoming display uses a different composite template and has its own
            // non-empty preferred template, this display drops its composite template and adopts
            // that preferred template. The adoption writes into the Attribute object, so every
            // holder of that attribute instance sees the change.
            if (CompositeGroupTemplate != property.CompositeGroupTemplate && !string.IsNullOrEmpty(property.Attribute.PreferedTemplate))
            {
                CompositeGroupTemplate = string.Empty;
                Attribute.PreferedTemplate = property.Attribute.PreferedTemplate;
            }
            _syncedProperties.Add(property);
        }

        public void ValueMayHaveChanged()
        {
            ValueChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool SimilarTo(PropertyDisplay other)
        {
            // Values and value sources are not compared, so two displays over different objects
            // can still be similar.
            return other.Attribute.Hide == this.Attribute.Hide &&
                other.Attribute.Intersectable == this.Attribute.Intersectable &&
                other.Attribute.Group == this.Attribute.Group &&
                other.Attribute.Order == this.Attribute.Order &&
                other.Attribute.PreferedTemplate == this.Attribute.PreferedTemplate &&
                this.Property == other.Property &&
                this.SyncedProperties.Count == other.SyncedProperties.Count &&
                this.Attribute.Composite == other.Attribute.Composite;
        }

        public void UpdateValueSource(PropertyDisplay other)
        {
            // Only the source object is replaced, and no event is raised; Value reads from the new
            // source from then on.
            this._propertyValueSource = other._propertyValueSource;
        }
    }
}
