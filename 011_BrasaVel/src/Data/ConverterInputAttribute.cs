using System;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
   /// <summary>
   /// Defines a Input Attribute to a Command that converts
   /// internal building units to display units where necessary
   /// </summary>
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
   public class ConverterInputAttribute : InputAttribute
   {
      /// <summary>
      /// Gets or sets the type of the object value.
      /// </summary>
      public Type ValueType { get; set; }

      /// <summary>
      /// Gets or sets the type of the converter to apply.
      /// </summary>
      public Type ConverterType { get; set; }

      /// <summary>
      /// Constructs the InputAttribute.
      /// </summary>
      /// <param name="description">The input description.</param>
      /// <param name="valueType">Optional: The type of the object value.</param>
      /// <param name="converterType">Optional: The type of converter to use.</param>
      /// <param name="ordinalPosition">Optional: The order the input appears in.</param>
      /// <param name="isRequired">Optional: Determines if the user must input or select a value for this input.</param>
      /// <param name="defaultValue">Optional: The default value for this input.</param>
      /// <param name="mappedArgument">Optional: Overrides the argument name this input will map to.</param>
      /// <param name="filterArgIndex">Optional: The argument this property can be filtered by.</param>
      /// <param name="hideFromUI">Optional: Hide the argument from the UI.</param>
      /// <param name="constructor">Optional: The constructor for the Command Associated with the ScriptCommandViewModel.</param>
      public ConverterInputAttribute(string description, Type valueType = null, Type converterType = null,
         int ordinalPosition = 0, bool isRequired = false, string defaultValue = null, string mappedArgument = null,
         int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", string defaultArg = null) 
         : base(description, ordinalPosition, isRequired, defaultArg ?? defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
      {
         // Without explicit types the attribute converts a double length, the most common case.
         ValueType = valueType ?? typeof(double);
         ConverterType = converterType ?? typeof(DisplayLength);
      }

      /// <summary>
      /// Convert the command value to an Integrated Users Script value.
      /// </summary>
      /// <param name="commandValue">The command value.</param>
      /// <param name="propKey">The name of the property.</param>
      /// <param name="cmd">The Command being evaluated.</param>
      /// <returns>A converted command value to be evaluated by a script.
      /// Returns <i>null</i> if handling of this type of command is not defined.</returns>
      public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
      {
         // commandValue must not be null: GetType throws first, so the null test on t never
         // triggers.
         Type t = commandValue.GetType();
         if (t == null) return null;

         var facade = cmd.Facade;

         // Only the listed value and converter pairs convert; any other pair returns null.
         if (t == typeof(double) && ConverterType == typeof(DisplayLength))
         {
            var buildingDoubleValue = (double)Convert.ChangeType(commandValue, typeof(T));

            // Length conversion passes the display units, whereas every other branch passes the
            // building units.
            return ScriptableObject.ConvertFromBuildingToDisplayLength(facade, facade.Building.Converter.DisplayFormatter.LengthUnits, facade.Building.Converter.DisplayFormatter.AngleUnits, buildingDoubleValue);
         }
         // Angles are expected as building-unit doubles; the result is in display units.
         if (t == typeof(double) && ConverterType == typeof(DisplayAngle))
         {
            var buildingDoubleValue = (double)Convert.ChangeType(commandValue, typeof(T));

            return ScriptableObject.ConvertFromBuildingToDisplayAngle(facade, facade.Building.Converter.BuildingUnits.LengthUnits, facade.Building.Converter.BuildingUnits.AngleUnits, buildingDoubleValue);
         }
         // The same NVector3 is treated as a position or as a direction depending on
         // ConverterType.
         if (t == typeof(NVector3) && ConverterType == typeof(DisplayCoordinate))
         {
            var buildingNVectorValue = (NVector3)Convert.ChangeType(commandValue, typeof(T));

            return ScriptableObject.ConvertFromBuildingToDisplayCoordinate(facade, facade.Building.Converter.BuildingUnits.LengthUnits, facade.Building.Converter.BuildingUnits.AngleUnits, buildingNVectorValue);
         }
         if (t == typeof(NVector3) && ConverterType == typeof(DisplayUnitVector))
         {
            var buildingNVectorValue = (NVector3)Convert.ChangeType(commandValue, typeof(T));

            return ScriptableObject.ConvertFromBuildingToDisplayUnitVector(facade, facade.Building.Converter.BuildingUnits.LengthUnits, facade.Building.Converter.BuildingUnits.AngleUnits, buildingNVectorValue);
         }
         if (t == typeof(NTransform) && ConverterType == typeof(DisplayTransform))
         {
            var buildingNTransformValue = (NTransform)Convert.ChangeType(commandValue, typeof(T));

            return ScriptableObject.ConvertFromBuildingToDisplayTransform(facade, facade.Building.Converter.BuildingUnits.LengthUnits, facade.Building.Converter.BuildingUnits.AngleUnits, buildingNTransformValue);
         }
         // Null marks a value and converter pair with no defined conversion.
         return null;
      }

   }
}
