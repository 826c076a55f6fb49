/*
 * Finds a view model's IRefreshable members by reflection and passes refresh, culture change, text
 * entry validity and disposal on to them. By default it takes only IRefreshable properties marked
 * with RefreshableAttribute, caching that PropertyInfo list per instance. When RefreshFieldsOnly
 * is overridden to true, it takes every IRefreshable field instead, caching the FieldInfo list per
 * runtime type in a shared dictionary. Member values are read again on each access to
 * GetRefreshables, so members assigned later are picked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Base;

public abstract class RefreshableVmBase : GarsaliaLightVmBase, IRefreshable, ICultureChanged
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("RefreshableVmBase");
    /// <summary>
    /// Shared by all instances and keyed by runtime type, so each subclass pays for the field scan
    /// once. The lists stored here are shared between instances and must not be changed.
    /// </summary>
    private static readonly GarsaliaThreadSafeDictionary<Type, List<FieldInfo>> _refreshableFields = new();
    private List<FieldInfo> _fieldInfos;
    private List<PropertyInfo> _propertyInfos;

    private List<IRefreshable> GetRefreshablesFromReflectionDictionary()
    {
        return RefreshFieldsOnly 
            ? GetRefreshableFields() 
            : GetRefreshableProperties();
    }
    
    public List<IRefreshable> GetRefreshableProperties()
    {
        if (_propertyInfos == null)
        {
            // Find out all properties of IRefreshable and cache in a dictionary.
            _propertyInfos = this.GetProperties()
                .Where(p => typeof(IRefreshable).IsAssignableFrom(p.PropertyType))
                .Select(p => new
                {
                    p,
                    attr = p.GetCustomAttributes().FirstOrDefault(a => a is RefreshableAttribute)
                })
                .Where(a => a.attr != null)
                .Select(a => a.p)
                .ToList();
        }

        // Get value of members to set off the view.
        return _propertyInfos.Select(p => new
            {
                Property = p,
                Value = p.GetValue(this)
            })
            .Select(p =>
            {
                try
                {
                    // as turns a value that is not IRefreshable into null, and the Where below
                    // drops it along with members whose value is null.
                    return p.Value as IRefreshable;
                }
                catch (Exception ex)
                {
                    logger.Error("Unable to retrieve value for property " + p.Property.Name + " in class " +
                                 GetType().Name, ex);
                    return null;
                }
            })
            .Where(p => p != null).ToList();
    }

    private List<IRefreshable> GetRefreshableFields()
    {
        // The lock makes the lookup and the Add one step, so two threads cannot both build and add
        // a list for the same type.
        lock (_refreshableFields)
            if (!_refreshableFields.TryGetValue(GetType(), out _fieldInfos))
            {
                _fieldInfos = this.GetFields()
                    .Where(p => typeof(IRefreshable).IsAssignableFrom(p.FieldType)) 
                    .ToList();
                _refreshableFields.Add(GetType(), _fieldInfos);
            }

        return _fieldInfos.Select(p => new
            {
                Field = p,
                Value = p.GetValue(this)
            })
            .Select(p =>
            {
                try
                {
                    return p.Value as IRefreshable;
                }
                catch (Exception e)
                {
                    logger.Error("Unable to retrieve value for property " + p.Field.Name + " in class " +
                                 GetType().Name, e);
                    return null;
                }
            })
            .Where(p => p != null).ToList();
    }
    
    /// <summary>
    /// Not cached: each read repeats the reflection value lookup and builds a new list.
    /// </summary>
    public IList<IRefreshable> GetRefreshables => GetRefreshablesFromReflectionDictionary();
    
    protected virtual bool RefreshFieldsOnly => false;

    #region Functions
    /// <summary>
    /// Update all IRefreshable fields.
    /// </summary>
    public virtual void ProcessorRefresh()
    {
        foreach (IRefreshable refreshable in GetRefreshables)
            // Refresh any asset found on the dictionary. Otherwise, it will skip it.
            refreshable?.ProcessorRefresh();
    }

    public virtual void OnCultureChanged()
    {
        // A nested RefreshableVmBase is both IRefreshable and ICultureChanged, so this call walks
        // down through nested view models.
        foreach (ICultureChanged cultureChanged in GetRefreshables.OfType<ICultureChanged>())
            cultureChanged.OnCultureChanged();
    }
    
    public bool TextEntryValueDisplayPropertiesAreValid()
    {
        // With no ITextEntryValue members, All returns true.
        return GetRefreshables
            .OfType<ITextEntryValue>()
            .All(displayProp => displayProp.DisplayValueIsInvalid == false);
    }
    #endregion
    protected override void OnDispose()
    {
        // Children are disposed before the base dispose runs; a nested RefreshableVmBase disposes
        // its own members in turn.
        GetRefreshables.OfType<IDisposable>().ForEach(refreshable => refreshable.Dispose());
        base.OnDispose();
    }
}
