using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

#nullable enable
// ReSharper disable UnusedMember.Global

namespace BrasaVel.Data;

/// <summary>
/// Represents a designated place to specify command arguments for scripting purposes where each element of the Command argument list will be
/// an instance of an NVector or UnitVector struct with an X, Y, and Z number representing a vector point within the machine's coordinate system.
/// </summary>
public class VectorListInputAttribute : ListInputAttribute
{
    /// <summary>
    /// Chooses whether each NVector3 in the list is wrapped as IN_NVector or IN_UnitVector during
    /// conversion.
    /// </summary>
    public VectorType VectorType { get; set; }
    
    public VectorListInputAttribute(string description, VectorType vectorType, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = "", string? mappedArgument = null,
        int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", int order = 0)
        : base(description, null, typeof(NVector3), validationMessage, ordinalPosition + order, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
    {
        this.VectorType = vectorType;
    }

    /// <summary>
    /// Converts the value specified as the argument to the data type specified within this attribute (originally specified in the script argument attribute list)  
    /// </summary>
    /// <typeparam name="TType">The data type that the script argument value will go to</typeparam>
    /// <typeparam name="T">Data type of the script arg property (from the script arg attribute list)</typeparam>
    /// <param name="listValues">The actual value of the script arg property (from the script arg attribute list)</param>
    /// <param name="cmd">The command that is being converted to a script command</param>
    public override List<TType>? ConvertCommandValueToDataType<T, TType>(T listValues, ICommandBase cmd)
    {
        // The argument must be a list whose items are NVector3. A null argument makes the loop
        // throw, and an item of another type fails the cast.
        var vects = listValues as IList;
        var lst = new List<TType>();
        // The vector type picks the wrapper: IN_NVector keeps the value as a point, IN_UnitVector
        // as a direction. TType must accept the wrapper through Convert.ChangeType.
        if (VectorType == VectorType.NVector)
        {
            foreach(var v in vects)
            {
                var vect = (NVector3)v;
                var typed = (TType)Convert.ChangeType(new IN_NVector(vect), typeof(TType));
                lst.Add(typed);
            }
            
            // An empty input list returns null rather than an empty list, so an omitted argument
            // reads as unset.
            if (!lst.Any())
            {
                return null;
            }

        }
        
        // Only one branch runs because VectorType has one value, so the shared list never mixes
        // the two wrapper types.
        if (VectorType == VectorType.UnitVector)
        {
            foreach(var v in vects)
            {
                var vect = (NVector3)v;
                var typed = (TType)Convert.ChangeType(new IN_UnitVector(vect), typeof(TType));
                lst.Add(typed);
            }
            
            if (!lst.Any())
            {
                return null;
            }
        }
        
        // For any VectorType other than these two, the loop is skipped and an empty list is
        // returned.
        return lst;
    }
}

#region Cloud Selection
/// <summary>Represents a designated place to specify command arguments for scripting purposes where each element of the Command argument list will be
/// an instance of an CloudSelection class with the name of the actual cloud and points (in the cloud).</summary>
/// <remarks>See <see cref="IN_CloudSelection"/> class for the actual data object</remarks>
public class CloudSelectionListInputAttribute : ListInputAttribute
{
    public CloudSelectionListInputAttribute(string description, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = null, 
        string? mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", int order = 0) :
        base(description, null, typeof(CloudSelection), validationMessage, ordinalPosition + order, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
    {
    }
    
    /// <summary>
    /// Converts the value specified as the argument to the data type specified within this attribute (originally specified in the script argument attribute list)  
    /// </summary>
    /// <typeparam name="TType">The data type that the script argument value will go to</typeparam>
    /// <typeparam name="T">Data type of the script arg property (from the script arg attribute list)</typeparam>
    /// <param name="listValues">The actual value of the script arg property (from the script arg attribute list)</param>
    /// <param name="cmd">The command that is being converted to a script command</param>
    public override List<TType>? ConvertCommandValueToDataType<T, TType>(T listValues, ICommandBase cmd)
    {
        var selections = listValues as IList;
        var lst = new List<TType>();
        // A null or empty argument skips the loop and returns an empty list, not null, unlike the
        // vector list conversion.
        if (listValues.YieldList().Count > 0)
        {
            // While the selections are converted, every data object announced through
            // SetDataContextEvent receives this command's facade and the building's length and
            // angle units. The subscription lives only until the loop ends.
            var subscription = IoC.GetInstance<IEventAggregator>().GetEvent<SetDataContextEvent>().Subscribe(dataObject =>
            {
                dataObject.SetFacade(cmd.Facade);
                dataObject.SetLengthUnits(cmd.Facade.Building.Converter.BuildingUnits.LengthUnits);
                dataObject.SetAngleUnits(cmd.Facade.Building.Converter.BuildingUnits.AngleUnits);
            });
            
            foreach (CloudSelection selection in selections)
            {
                // Only the first selected point, first selected index and first selection ray of
                // each selection are used; a selection with no points, indices or rays throws
                // here. The ray's start point stays in world units while its direction and length
                // go through the converter to display units.
                var inputSelection = new IN_CloudSelection(selection.Cloud.GetPath(), new IN_NVector(selection.SelectedPointsInWorld.First()),
                    selection.SelectedIndices.First(), new IN_Ray(new IN_NVector(selection.SelectionRaysInWorld[0].startPoint),
                        new IN_UnitVector(cmd.Facade.Building.Converter.ToDisplayUnitVector(selection.SelectionRaysInWorld[0].normal).Value),
                        cmd.Facade.Building.Converter.ToDisplay(selection.SelectionRaysInWorld[0].Length).Value));
                var typed = (TType)Convert.ChangeType(inputSelection, typeof(TType));
                lst.Add(typed);
            }
            // If a conversion or cast in the loop throws, this line is skipped and the
            // subscription stays attached.
            subscription.Dispose();
        }
        
        return lst;
    }
}
#endregion Cloud Selection

#region BucketInput
/// <summary>
/// Represents a script command data object that can be specified on a property within the Script Callable data class.  <br />
/// This provides additional validation capabilities for the resulting command sent from the DSL.  Note - can be applied via the inherited attribute to
/// derived data classes.
/// </summary>
/// <remarks>
/// This input allows you to specify a Prescribed Child Toy for the property in the DSL.
/// When the command reaches the server, the server will extract the accessible paths for the Prescribed Child toy, specified via the bucketTag, and these paths are sent back to the DSL.
/// </remarks>
///<example>
/// <code>
/// [ToyTypeInput("Assembly", typeof(BrasaVel.Data.IN_Assembly), 1, isRequired: true, hideFromUI: true, mappedArgument: nameof(MappableTestVM.CreatedObjectName))]
///         public string AssemblyName { get; set; }
/// </code>
/// </example>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class BucketInputAttribute : InputAttributeWithValidation
{
    /// <summary>
    /// The identifier for the Prescribed Child of interest
    /// </summary>
    /// <example>AssemblyInputBucketAsPrescribedChild</example>
    public PrescribedChild BucketTag { get; set; }

    public BucketInputAttribute(string description, PrescribedChild requiredChildType, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = "",
        int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
        int order = 0, int position = 0, bool optional = true, string? defaultStateLiterals = null, string? defaultValuesSeparatedByComma = null) : 
        base(description, validationMessage, ordinalPosition + order + position, isRequired || !optional, defaultStateLiterals ?? defaultValuesSeparatedByComma ?? defaultValue, null, filterArgIndex, hideFromUI, constructor)
    {
        BucketTag = requiredChildType;
    }

    /// <summary>
    /// Converts the value specified as the argument to the data type specified within this attribute (originally specified in the script argument attribute list)  
    /// </summary>
    /// <typeparam name="T">Data type of the script arg property (from the script arg attribute list)</typeparam>
    /// <param name="commandValue">The actual value of the script arg property (from the script arg attribute list)</param>
    /// <param name="propKey">Key for the property within the command</param>
    /// <param name="cmd">The command that is being converted to a script command</param>
    public override object? ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
    {
        #pragma warning disable IDE0060 // Remove unused parameter - needed for interface
        // The bucket comes from the toy the command has just created. No created toy, or a
        // prescribed child that is not an InputBucket, leaves the argument unset.
        var bucket = GetCommandInputBucket(cmd);
        if (bucket == null)
        {
            return null;
        }

        var cubbies = bucket.Children;
        var paths = new List<string>();
        
        // Paths keep the bucket's child order. An empty bucket gives an empty list, not null.
        foreach (var cubby in cubbies)
        {
            paths.Add(cubby.GetToy().GetPath());
        }
        
        return paths;
        #pragma warning restore IDE0060
    }

    /// <summary>
    /// Looks up the prescribed child named by BucketTag on the command's created toy. The result is
    /// null when there is no created toy or the child is not an InputBucket.
    /// </summary>
    protected InputBucket? GetCommandInputBucket(ICommandBase cmd)
    {
        var toy = GetNewToy(cmd);
        if (toy == null)
        {
            return null;
        }
        return toy.GetPrescribedChildsToy(BucketTag) as InputBucket;
    }
}

/// <summary>
/// Represents a script command data object that can be specified on a property within the Script Callable data class.  <br />
/// This is modified from BucketInput that allows you to automatically convert the path to a string if there is only one item in the input bucket.
/// </summary>
/// <remarks>
/// This input allows you to specify a Prescribed Child Toy for the property in the DSL.
/// When the command reaches the server, the server will extract the accessible paths for the Prescribed Child toy, specified via the bucketTag, and these paths are sent back to the DSL.
/// </remarks>
///<example>
/// <code>
/// [ToyTypeInput("Assembly", typeof(BrasaVel.Data.IN_Assembly), 1, isRequired: true, hideFromUI: true, mappedArgument: nameof(MappableTestVM.CreatedObjectName))]
///         public string AssemblyName { get; set; }
/// </code>
/// </example>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class BucketSingleInputAttribute : BucketInputAttribute
{
    public BucketSingleInputAttribute(string description, PrescribedChild bucketTag, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = "",
        int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
        int order = 0, int position = 0, bool optional = true, string? defaultStateLiterals = null) : 
        base(description, bucketTag, validationMessage, ordinalPosition + order + position, isRequired || !optional, defaultStateLiterals ?? defaultValue, filterArgIndex, hideFromUI, constructor)
    {
    }

    /// <summary>
    /// Converts the value specified as the argument to the data type specified within this attribute (originally specified in the script argument attribute list)  
    /// </summary>
    /// <typeparam name="T">Data type of the script arg property (from the script arg attribute list)</typeparam>
    /// <param name="commandValue">The actual value of the script arg property (from the script arg attribute list)</param>
    /// <param name="propKey">Key for the property within the command</param>
    /// <param name="cmd">The command that is being converted to a script command</param>
    public override object? ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
    {
        #pragma warning disable IDE0060 // Remove unused parameter - needed for interface
        var bucket = GetCommandInputBucket(cmd);
        if (bucket == null)
        {
            return null;
        }

        var cubbies = bucket.Children.ToList();
        // Zero or several children both give null. Only a single child is turned into its path
        // string.
        if (cubbies.Count != 1)
        {
            return null;
        }

        return cubbies[0].GetToy().GetPath();
        #pragma warning restore IDE0060
    }
}

/// <summary>
/// Represents a script command data object that can be specified on a property within the Script Callable data class.  <br />
/// This provides additional validation capabilities for the resulting command sent from the DSL.  This is a variation of BucketInput that will use an
/// internal ViewModel to create a VM bound Construction instead of a created toy via the DSL.
/// </summary>
/// <remarks>
/// This input allows you to specify a Prescribed Child Toy for the property in the DSL.
/// When the command reaches the server, the server will extract the accessible paths for the Prescribed Child toy, specified via the bucketTag, and these paths are sent back to the DSL.
/// </remarks>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class ConstructionFromViewModelBucketInputAttribute : BucketInputAttribute
{
    public ConstructionFromViewModelBucketInputAttribute(string description, Type viewModelType, PrescribedChild bucketTag, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = "",
        string? mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", int position = 0) : 
        base(description, bucketTag, validationMessage, ordinalPosition + position, isRequired, defaultValue, filterArgIndex, hideFromUI, constructor)
    {
        // mappedArgument is taken but not passed to the base constructor. GetVmInputBucket reads
        // MappedArgument, so it depends on the base class setting that value some other way.
        ViewModelType = viewModelType;
    }

    public Type ViewModelType { get; set; }
    internal PropertyInfo ScriptPropertyInfo { get; set; }

    /// <summary>
    /// Converts the value specified as the argument to the data type specified within this attribute (originally specified in the script argument attribute list)  
    /// </summary>
    /// <typeparam name="T">Data type of the script arg property (from the script arg attribute list)</typeparam>
    /// <param name="commandValue">The actual value of the script arg property (from the script arg attribute list)</param>
    /// <param name="propKey">Key for the property within the command</param>
    /// <param name="cmd">The command that is being converted to a script command</param>
    public override object? ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
    {
        #pragma warning disable IDE0060 // Remove unused parameter - needed for interface
        var bucket = GetVmInputBucket(cmd);
        if (bucket == null)
        {
            return null;
        }
        // An empty bucket gives null only when the script property carries CanBeNull. Otherwise an
        // empty bucket gives an empty path list. ScriptPropertyInfo must be set before conversion.
        var nullCheck = ScriptPropertyInfo.GetCustomAttribute<CanBeNullAttribute>();
        if (!bucket.Children.Any() && nullCheck != null)
        {
            return null;
        }
        var cubbies = bucket.Children.ToList();
        var paths = new List<string>();
        cubbies.ForEach(c => paths.Add(c.GetToy().GetPath()));
        return paths;
        #pragma warning restore IDE0060
    }
    
    protected InputBucket? GetVmInputBucket(ICommandBase cmd)
    {
        // Without a view model type or a bucket tag there is nothing to look up, so the argument
        // stays unset.
        if (ViewModelType == null || BucketTag == default)
            return null;

        var toy = GetNewToy(cmd);
        if (toy == null)
        {
            return null;
        }
        // The toy lookup has to hold a view model for the toy the command created, and its exact
        // runtime type must match ViewModelType; a derived type is rejected.
        var vm = cmd.Facade.ViewModelManager.ToyLookup[toy];
        if (vm == null)
        {
            throw new ScriptCommandException("View model for command created object not found", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        if (vm.GetType() != ViewModelType)
        {
            throw new ScriptCommandException("View model is incorrect type", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // MappedArgument names the property on the view model that holds the construction. A
        // missing or null property records a validation message and leaves the argument unset; it
        // does not throw.
        var mappedVmProperty = ReflectionHelper.GetProperties(vm).FirstOrDefault(p => p.Name.Equals(MappedArgument));
        if (mappedVmProperty == null)
        {
            ValidationMessage = $"Property '{MappedArgument}' not found";
            return null;
        }
        var bucketProp = mappedVmProperty.GetValue(vm);
        if (bucketProp == null)
        {
            ValidationMessage = $"Property '{MappedArgument}' is not an object with any prescribed children";
            return null;
        }

        // The mapped property may hold either a toy view model or the construction itself. Either
        // way it has to be a Construction, or the cast throws.
        var prop = bucketProp as IToyViewModel;
        Construction construction;
        if (prop != null)
        {
            construction = (Construction) prop.GetToy();
        }
        else
        {
            construction = (Construction) bucketProp;
        }
        
        var bucket = construction.GetInputBucket();
        return bucket.GetPrescribedChildsToy(BucketTag) as InputBucket;
    }
}

/// <summary>
/// Represents a script command data object that can be specified on a property within the Script Callable data class.  <br />
/// This provides additional validation capabilities for the resulting command sent from the DSL.  This is a variation of BucketInput that will use an
/// internal ViewModel to create a VM bound Construction instead of a created toy via the DSL.  Also modified to not be a list, rather a single object.
/// </summary>
/// <remarks>
/// This input allows you to specify a Prescribed Child Toy for the property in the DSL.
/// When the command reaches the server, the server will extract the accessible paths for the Prescribed Child toy, specified via the bucketTag, and these paths are sent back to the DSL.
/// </remarks>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class ConstructionFromViewModelBucketSingleInputAttribute : ConstructionFromViewModelBucketInputAttribute
{
    public ConstructionFromViewModelBucketSingleInputAttribute(string description, Type viewModelType, PrescribedChild bucketTag, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = "",
        string? mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", int position = 0) : 
        base(description, viewModelType, bucketTag, validationMessage, ordinalPosition + position, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
    {
        // The base constructor already sets the same value, so this assignment changes nothing.
        ViewModelType = viewModelType;
    }

    /// <summary>
    /// Converts the value specified as the argument to the data type specified within this attribute (originally specified in the script argument attribute list)  
    /// </summary>
    /// <typeparam name="T">Data type of the script arg property (from the script arg attribute list)</typeparam>
    /// <param name="commandValue">The actual value of the script arg property (from the script arg attribute list)</param>
    /// <param name="propKey">Key for the property within the command</param>
    /// <param name="cmd">The command that is being converted to a script command</param>
    public override object? ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
    {
        #pragma warning disable IDE0060 // Remove unused parameter - needed for interface
        var bucket = GetVmInputBucket(cmd);
        if (bucket == null)
        {
            return null;
        }
        // An empty bucket gives null with or without CanBeNull on the script property.
        var nullCheck = ScriptPropertyInfo.GetCustomAttribute<CanBeNullAttribute>();
        if (!bucket.Children.Any() && nullCheck != null)
        {
            return null;
        }

        // More than one child records a validation message and yields null. Exactly one child
        // yields its path as a single string.
        if (bucket.Children.Count > 1)
        {
            ValidationMessage = $"Can only have object for {BucketTag}";
            return null;
        }
        return bucket.Children.FirstOrDefault()?.Data.GetPath();
        #pragma warning restore IDE0060
    }
}

#endregion BucketInput

#region View Model

/// <summary>
/// Represents a script command data object that can be specified on a property within the Script Callable data class.  <br />
/// This provides additional validation capabilities for the resulting command sent from the DSL.  This is specically intended for use
/// within local commands that will use a VM to create the desired Toy, under the hood.
/// </summary>
/// <remarks>
/// This input allows you to specify a VM to create for the property in the DSL.
/// </remarks>
///<example>
/// <code>
/// Local commands with standalone results
/// </code>
/// </example>
public class ViewModelInputAttribute : InputAttributeWithValidation
{
    /// <summary>
    /// Type of view model to use when the command is created.
    /// </summary>
    public Type VmType { get; set; }

    /// <summary>
    /// A command that has not run yet (no toy) gives no value instead of a failure.
    /// </summary>
    public bool IgnoreUnexecutedCommand { get; set; }
    
    public ViewModelInputAttribute(string description, Type viewModelType, string? validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string? defaultValue = "",
        string? mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "") : 
        base(description, validationMessage, ordinalPosition, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
    {
        VmType = viewModelType;
    }

    /// <summary>
    /// Returns the view model behind the command's created toy. When no toy was created yet, a new
    /// view model is built from a default instance of the command's first generic argument.
    /// </summary>
    public IToyViewModel? GetVm(ICommandBase cmd)
    {
        if (VmType == null)
        {
            return null;
        }
        IToyViewModel vm = null;
        var toy = GetNewToy(cmd);
        // The toy type is taken from the command's own generic arguments, or else from its base
        // type's. If neither is generic, null is passed on to the factory.
        if (toy == null)
        {
            // cube, sphere creation is not actually stored in a viewmodel.  Only recipes and imports biulds within DraftResolver
            object obToy = cmd.GetType().GetGenericArguments().Any()
                ? Activator.CreateInstance(cmd.GetType().GetGenericArguments()[0])
                : cmd.GetType().BaseType?.GetGenericArguments().Any() == true
                    ? Activator.CreateInstance(cmd.GetType().BaseType.GetGenericArguments()[0])
                    : null;
            // The instance created from the generic argument must be a PlayToy, or this cast
            // throws.
            vm = ToyViewModelFactory.CreateNewToyVm((PlayToy) obToy, cmd.Facade);
            if (vm == null)
            {
                return null;
            }
        }
        else
        {
            vm = cmd.Facade.ViewModelManager.ToyLookup[toy];
        }
        // A created toy without a lookup entry ends here as a failure. A factory that returns null
        // was already treated above as no view model.
        if (vm == null)
        {
            throw new ScriptCommandException("View model for command created object not found", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        return vm;
    }
}
#endregion View Model
