/*
 * Validates a view model through the DataAnnotations attributes on its public properties and
 * reports the result to WPF through IDataErrorInfo. The constructor builds two dictionaries with
 * the same keys: property name to attributes, and property name to getter. A name found in one is
 * therefore found in the other. Validity is the count of properties whose attributes all pass,
 * less a count of validation exceptions reported from outside, compared with the number of
 * validated properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Base;

public abstract class ValidationViewModelBase : ViewModelBase, IDataErrorInfo, IValidationExceptionHandler
{
    private readonly Dictionary<string, Func<ValidationViewModelBase, object>> _propertyGetters;
    private int _validationExceptionCount;
    private readonly Dictionary<string, ValidationAttribute[]> _validators;

    protected ValidationViewModelBase() : base(true, true, true, true)
    {
        _validators = GetType().GetProperties()
            .Where(p => GetValidations(p).Length > 0)
            .ToDictionary(p => p.Name, GetValidations);

        _propertyGetters = GetType().GetProperties()
            .Where(p => GetValidations(p).Length > 0)
            .ToDictionary(p => p.Name, GetValueGetter);
    }

    #region Implementation of IDataErrorInfo
    public string this[string propertyName]
    {
        get
        {
            if (_propertyGetters.ContainsKey(propertyName))
            {
                var propertyValue = _propertyGetters[propertyName](this);
                // Example: a value of "abcdefg" under Required and StringLength(5) passes Required
                // and fails StringLength, so only StringLength's message is returned.
                var errors = _validators[propertyName].Where(v => !v.IsValid(propertyValue))
                    .Select(v => v.ErrorMessage).ToArray();

                return string.Join(Environment.NewLine, errors);
            }

            // Names with no validation attributes report no error.
            return string.Empty;
        }
    }

    public string Error
    {
        get
        {
            var errors = _validators.SelectMany(validator => validator.Value,
                    (validator, attribute) => new { validator, attribute })
                .Where(a => !a.attribute.IsValid(_propertyGetters[a.validator.Key](this)))
                .Select(a => a.attribute.ErrorMessage);
            return String.Join(Environment.NewLine, errors.ToArray());
        }
    }
    #endregion

    #region Properties
    public int ValidPropertiesCount
    {
        get
        {
            // Example: three validated properties with two passing and one reported exception give
            // 2 - 1 = 1, so IsValid is false. Any positive exception count keeps IsValid false.
            return _validators.Where(validator => validator.Value.All(attribute => 
                attribute.IsValid(_propertyGetters[(validator.Key)](this)))).Count() - _validationExceptionCount;
        }
    }
    public int TotalPropertiesWithValidationCount { get { return _validators.Count; } }
    #endregion
    #region Functions
    private ValidationAttribute[] GetValidations(PropertyInfo property)
    {
        return (ValidationAttribute[]) property.GetCustomAttributes(typeof (ValidationAttribute), true);
    }

    private Func<ValidationViewModelBase, object> GetValueGetter(PropertyInfo property)
    {
        return viewmodel => property.GetValue(viewmodel, null);
    }

    public void ValidationExceptionsChanged(int count)
    {
        // The count replaces the previous one rather than adding to it.
        _validationExceptionCount = count;
        RaisePropChangedSpecial("ValidPropertiesCount");
    }
    protected void RaisePropChangedSpecial(string name)
    {
        RaisePropertyChanged(name);
        // Skipping IsValid itself keeps it from being raised twice. OnIsValidChanged runs on every
        // raise, whether or not validity actually changed.
        if(name != "IsValid")
        {
            RaisePropertyChanged("IsValid");
            OnIsValidChanged();
        }
    }

    protected virtual void OnIsValidChanged() { }
    #endregion

    public bool IsValid => ValidPropertiesCount == TotalPropertiesWithValidationCount;
}
