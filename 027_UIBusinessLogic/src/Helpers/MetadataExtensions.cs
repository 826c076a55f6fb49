namespace UI.BusinessLogic.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
///     Interface for property and field info to be used to set values.
/// </summary>
public interface IPropFieldEx
{
    /// <summary>
    ///     Set value on instance.
    /// </summary>
    /// <param name="instance">
    ///     The instance to set the value on.
    /// </param>
    /// <param name="value">
    ///     The value to set.
    /// </param>
    /// <param name="safelySet">
    ///     True if check should be performed on readonly fields or properties without setter
    /// </param>
    /// <exception cref="InvalidOperationException">
    ///     An <see cref="InvalidOperationException" /> is thrown if the property being set is readonly (property without
    ///     setter or field with readonly)
    /// </exception>
    void SetValue(
        object instance,
        object value,
        bool safelySet = true);

    /// <summary>
    ///     Get value from instance.
    /// </summary>
    /// <param name="instance">
    ///     The instance to get the value on.
    /// </param>
    /// <returns>
    ///     Returns the value.
    /// </returns>
    object GetValue(object instance);

    /// <summary>
    ///     Value indicates if underlying type is a value type.
    /// </summary>
    bool IsValueType { get; }

    /// <summary>
    ///     Checks if type is of the underlying property or field.
    /// </summary>
    bool TypeCheck(Type type);

    /// <summary>
    ///     Gets the name of the property or field
    /// </summary>
    string Name { get; }
}

/// <summary>
///     Contains a reference to a property info.
///     Due to PropertyInfo.GetValue(Object) requiring a object instance, the instance is passed to each call.
/// </summary>
public class PropertyInfoEx : IPropFieldEx
{
    /// <summary>
    ///     Get the value of PropertyInfo.
    /// </summary>
    public PropertyInfo Value { get; }

    /// <summary>
    ///     Value is a property on parent instance.
    /// </summary>
    /// <param name="property">The property to save a reference to.</param>
    public PropertyInfoEx(PropertyInfo property)
    {
        Value = property;
    }

    /// <summary>
    ///     Set value using property.
    /// </summary>
    public void SetValue(
        object instance,
        object value,
        bool safelySet = true)
    {
        // With safelySet false the CanWrite check is skipped and PropertyInfo.SetValue itself
        // decides whether the set succeeds.
        if (safelySet && !Value.CanWrite)
        {
            throw new InvalidOperationException(
                "Attempted to set value on private setter. CanWrite=false for " + Value.Name);
        }

        Value.SetValue(instance, value);
    }

    /// <summary>
    ///     Get value using property.
    /// </summary>
    public object GetValue(object instance)
    {
        return Value.GetValue(instance);
    }

    public bool IsValueType => Value.PropertyType.IsValueType;

    public string Name => Value.Name;

    public bool TypeCheck(Type type)
    {
        return Value.PropertyType == type;
    }

    /// <summary>
    ///     Overridden equals for two PropertyInfoEx instances to be compared.
    /// </summary>
    public override bool Equals(
        object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Only another PropertyInfoEx can be equal; a FieldInfoEx wrapping a member of the same
        // name never is.
        var field = obj as PropertyInfoEx;

        return field != null && Value == field.Value;
    }

    /// <summary>
    /// The hash follows the wrapped PropertyInfo, matching Equals, so wrappers of one property
    /// collapse in sets and dictionaries.
    /// </summary>
    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}

/// <summary>
///     Contains a reference to a field info.
///     Due to FieldInfo.GetValue(Object) requiring a object instance, the instance is passed to each call.
/// </summary>
public class FieldInfoEx : IPropFieldEx
{
    /// <summary>
    ///     Get the value of FieldInfo.
    /// </summary>
    public FieldInfo Value { get; }

    /// <summary>
    ///     Value is a field on parent instance.
    /// </summary>
    /// <param name="field">The field to save a reference to.</param>
    public FieldInfoEx(FieldInfo field)
    {
        Value = field;
    }

    /// <summary>
    ///     Set value using field.
    /// </summary>
    public void SetValue(
        object instance,
        object value,
        bool safelySet = true)
    {
        // IsInitOnly marks a readonly field; with safelySet false the write goes straight to
        // FieldInfo.SetValue.
        if (safelySet && Value.IsInitOnly)
        {
            throw new InvalidOperationException(
                "Attempting to set value on a readonly field. " + Value.Name + " is readonly!");
        }

        Value.SetValue(instance, value);
    }

    /// <summary>
    ///     Get value using field.
    /// </summary>
    public object GetValue(object instance)
    {
        return Value.GetValue(instance);
    }

    public bool IsValueType => Value.FieldType.IsValueType;

    public string Name => Value.Name;

    public bool TypeCheck(Type type)
    {
        return Value.FieldType == type;
    }

    /// <summary>
    ///     Overridden equals for two FieldInfoEx instances to be compared.
    /// </summary>
    public override bool Equals(
        object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Only another FieldInfoEx can be equal; a PropertyInfoEx never is.
        var field = obj as FieldInfoEx;

        return field != null && Value == field.Value;
    }

    /// <summary>
    /// The hash follows the wrapped FieldInfo, matching Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}

/// <summary>
///     A static class containing extensions methods for a object in regards to find a Field/Property.
/// </summary>
public static class ReflectionExtensions
{
    private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger(nameof(ReflectionExtensions));

    #region Attribute Extensions

    /// <summary>
    ///     Gets a reference to a property or field for the given instance and name.
    ///     If a property is found first it will be returned before any field.
    ///     If neither is found null is returned.
    /// </summary>
    /// <param name="instance">The object instance that contains the field or property.</param>
    /// <param name="name">The attribute name of the field or property.</param>
    /// <returns>
    ///     A reference to the field or property that is defined in the specified object instance with the specified name.
    /// </returns>
    public static IPropFieldEx GetPropOrField(this object instance, string name)
    {
        // Properties are searched before fields, so when both share a name the property wins;
        // matching is exact and case-sensitive.
        PropertyInfo prop = instance.GetProperties().FirstOrDefault(p => p.Name == name);

        if (prop != null)
        {
            return new PropertyInfoEx(prop);
        }

        FieldInfo field = instance.GetFields().FirstOrDefault(p => p.Name == name);

        if (field != null)
        {
            return new FieldInfoEx(field);
        }

        // A missing name is logged and yields null rather than throwing, so callers must check the
        // result.
        logger.Error("Could not find prop/field for " + name + " in " + instance.GetType().Name);

        return null;
    }

    /// <summary>
    /// Properties come first in the list, then fields, in the order GetProperties and GetFields
    /// return them.
    /// </summary>
    public static List<IPropFieldEx> GetPropsAndFields(this object instance)
    {
        var fullList = new List<IPropFieldEx>();
        fullList.AddRange(instance.GetProperties().Select(t => new PropertyInfoEx(t)));
        fullList.AddRange(instance.GetFields().Select(t => new FieldInfoEx(t)));
        return fullList;
    }

    /// <summary>
    /// Find the value of a field/property with the given name
    /// </summary>
    public static object FindValue(this object instance, string name)
    {
        // Throws NullReferenceException when no property or field has the given name, because
        // GetPropOrField returns null in that case.
        return instance.GetPropOrField(name).GetValue(instance);
    }

    #endregion Attribute Extensions
}
